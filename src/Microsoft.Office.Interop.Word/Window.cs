/*
 * Embeds Word's Window interface with only its Caption property, which is read and written through
 * IDispatch as a BSTR.
 */
namespace Microsoft.Office.Interop.Word {
    
    [System.Runtime.InteropServices.GuidAttribute("00020962-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Reflection.DefaultMemberAttribute("Caption")]
    public interface Window {
        /// <summary>
        /// Dispatch ID 0 makes Caption the interface's default value, which matches the
        /// DefaultMember attribute above, so late-bound reads of the window itself return its
        /// caption.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        string Caption {
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter shares dispatch ID 0 with the getter, and the new caption is passed in
            // only, marshalled as a BSTR.
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
    }
}
