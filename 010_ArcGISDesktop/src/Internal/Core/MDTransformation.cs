/*
 * A small value type that bundles an import/export option with an import style sheet path and an
 * export style sheet path.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	public struct MDTransformation
	{
		public ArcGIS.Desktop.Core.MDImportExportOption ImportExportOption;
		public string ImportStyleSheetPath;
		public string ExportStyleSheetPath;
		/// <summary>
		/// If callers omit either path, it becomes an empty string rather than null.
		/// </summary>
		public MDTransformation(ArcGIS.Desktop.Core.MDImportExportOption opt, string importStyle = "", string exportStyle = "")
		{
			this.ImportExportOption = opt;
			this.ImportStyleSheetPath = importStyle;
			this.ExportStyleSheetPath = exportStyle;
		}
	}

}
