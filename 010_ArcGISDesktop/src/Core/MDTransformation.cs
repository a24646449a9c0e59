namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Metadata import/export option together with the style sheets used for the transformation.
    /// </summary>
    public struct MDTransformation
    {
        public MDImportExportOption ImportExportOption;
        public string ImportStyleSheetPath;
        public string ExportStyleSheetPath;

        /// <summary>
        /// Style sheet paths default to empty strings; the default struct leaves them null.
        /// </summary>
        public MDTransformation(MDImportExportOption opt, string importStyle = "", string exportStyle = "")
        {
            ImportExportOption = opt;
            ImportStyleSheetPath = importStyle;
            ExportStyleSheetPath = exportStyle;
        }
    }
}
