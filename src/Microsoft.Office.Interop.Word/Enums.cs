/*
 * Mirrors Word's fixed-format export option sets as embedded enums. Their numbers are passed to
 * Word unchanged, so each member's value has to equal Word's own constant.
 */
namespace Microsoft.Office.Interop.Word {
    
    [System.Runtime.InteropServices.GuidAttribute("42A64EC8-BC68-3DBC-8BF0-58A8CBA4AB3E")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdExportCreateBookmarks")]
    public enum WdExportCreateBookmarks {
        wdExportCreateNoBookmarks = 0,
        wdExportCreateHeadingBookmarks = 1,
        wdExportCreateWordBookmarks = 2,
    }
    
    [System.Runtime.InteropServices.GuidAttribute("5D7E6F43-3E57-353C-95E1-52E9783BE2BE")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdExportFormat")]
    public enum WdExportFormat {
        /// <summary>
        /// Values start at 17, not 0, so an uninitialised WdExportFormat (0) names neither PDF nor
        /// XPS.
        /// </summary>
        wdExportFormatPDF = 17,
        wdExportFormatXPS = 18,
    }
    
    [System.Runtime.InteropServices.GuidAttribute("D67854FC-9A45-33F6-A4D3-DC0002A53CE9")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdExportItem")]
    public enum WdExportItem {
        wdExportDocumentContent = 0,
        /// <summary>
        /// Only two item choices are declared here, and the gap from 0 to 7 keeps Word's numbering.
        /// </summary>
        wdExportDocumentWithMarkup = 7,
    }
    
    [System.Runtime.InteropServices.GuidAttribute("147553BC-4DC5-3681-A445-D1C4BEA414AD")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdExportOptimizeFor")]
    public enum WdExportOptimizeFor {
        /// <summary>
        /// ExportAsFixedFormat uses print (0) as its default for OptimizeFor.
        /// </summary>
        wdExportOptimizeForPrint = 0,
        wdExportOptimizeForOnScreen = 1,
    }
    
    [System.Runtime.InteropServices.GuidAttribute("20D65698-7CDC-3A68-A83D-D52A76FEA1A4")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdExportRange")]
    public enum WdExportRange {
        wdExportAllDocument = 0,
        wdExportSelection = 1,
        wdExportCurrentPage = 2,
        /// <summary>
        /// Selects a span of pages, and it is the range that gives meaning to the From and To
        /// arguments of ExportAsFixedFormat.
        /// </summary>
        wdExportFromTo = 3,
    }
}
