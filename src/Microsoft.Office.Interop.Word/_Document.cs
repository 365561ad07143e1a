/*
 * Embeds two members of Word's document interface: the read-only Name and ExportAsFixedFormat,
 * which writes the document to a PDF or XPS file. Both are reached by dispatch ID through
 * IDispatch. The export's option parameters use the enums from the Word Enums.cs, and they reach
 * Word as the numeric values declared there.
 */
namespace Microsoft.Office.Interop.Word {
    
    /// <summary>
    /// The interface is declared as dispatch-only, so every call goes through IDispatch by the
    /// dispatch IDs below, and the order of members in this interface does not decide which Word
    /// member is reached.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("0002096B-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Reflection.DefaultMemberAttribute("Name")]
    public interface _Document {
        /// <summary>
        /// Name has dispatch ID 0, which makes it the default member, and it is read-only here,
        /// coming back from Word as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        string Name {
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Only OutputFileName and ExportFormat are required, and the C# compiler fills every other
        /// omitted argument from its declared default. For example, ExportAsFixedFormat(path,
        /// WdExportFormat.wdExportFormatPDF) exports the whole document's content without markup,
        /// optimised for print. It adds no bookmarks and leaves out document properties. It keeps
        /// IRM, writes structure tags, bitmaps missing fonts and does not use ISO 19005-1. It does
        /// not open the file afterwards. From and To both default to 1 and pair with
        /// wdExportFromTo. FixedFormatExtClassPtr is passed by reference as a VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(552)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExportAsFixedFormat(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string OutputFileName, 
                    [System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Interop.Word.WdExportFormat ExportFormat, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool OpenAfterExport, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint)] Microsoft.Office.Interop.Word.WdExportOptimizeFor OptimizeFor, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(Microsoft.Office.Interop.Word.WdExportRange.wdExportAllDocument)] Microsoft.Office.Interop.Word.WdExportRange Range, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(1)] int From, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(1)] int To, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(Microsoft.Office.Interop.Word.WdExportItem.wdExportDocumentContent)] Microsoft.Office.Interop.Word.WdExportItem Item, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool IncludeDocProps, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool KeepIRM, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateNoBookmarks)] Microsoft.Office.Interop.Word.WdExportCreateBookmarks CreateBookmarks, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool DocStructureTags, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool BitmapMissingFonts, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool UseISO19005_1, 
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref object FixedFormatExtClassPtr);
    }
}
