/*
 * Embeds three Word interfaces as COM types that the runtime matches to Word's own by GUID. They
 * are an enumerable document collection that exposes Count, and Application and Document, which
 * declare nothing and take all their members from _Application and _Document.
 */
namespace Microsoft.Office.Interop.Word {
    
    [System.Runtime.InteropServices.GuidAttribute("0002096C-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Reflection.DefaultMemberAttribute("Item")]
    public interface Documents : System.Collections.IEnumerable {
        /// <summary>
        /// Word's IDispatch finds Count by dispatch ID 2, so this ID has to stay as declared.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        int Count {
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }
    
    [System.Runtime.InteropServices.GuidAttribute("00020970-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface Application : Microsoft.Office.Interop.Word._Application {
    }
    
    /// <summary>
    /// Document repeats the GUID of _Document and adds no members, so a reference typed as Document
    /// reaches the same interface.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("0002096B-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface Document : Microsoft.Office.Interop.Word._Document {
    }
}
