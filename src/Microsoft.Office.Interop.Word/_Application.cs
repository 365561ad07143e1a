/*
 * Declares the part of Word's COM automation interface that the add-in calls late-bound through
 * IDispatch: the open-documents collection, the active document, the active window and a screen
 * repaint. Each call is dispatched by the DispId number on the member, not by its name or its
 * position, so every number must match the one Word assigns, or a different Word member is called.
 * The GUID together with TypeIdentifier lets this embedded copy count as the same type as Word's
 * own interop interface.
 */
namespace Microsoft.Office.Interop.Word {
    
    [System.Runtime.InteropServices.GuidAttribute("00020970-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _Application {
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        Microsoft.Office.Interop.Word.Documents Documents {
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        Microsoft.Office.Interop.Word.Document ActiveDocument {
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        Microsoft.Office.Interop.Word.Window ActiveWindow {
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// ScreenRefresh is dispatch member 301 and takes no arguments; like the getters, it has no
        /// managed body and the runtime routes the call to the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(301)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ScreenRefresh();
    }
}
