using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	public class ImportParameters
	{
		/// <summary>
		/// Constructs an ImportParameters object using default values.
		/// </summary>
		public ImportParameters()
		{
			// Defaults bring layouts and maps along and open a pane afterwards; imported items
			// stay permanent unless a caller sets makeItemsTransient.
			importLayoutMaps = true;
			openPaneAfterImport = true;
			makeItemsTransient = false;
		}

		/// <summary>
		/// The default parameters (layouts and maps imported, a pane opened, items permanent, no
		/// progress dialog).
		/// </summary>
		public static ImportParameters Default() => new ImportParameters();

		/// <summary>
		/// Import layouts and map into the project.
		/// </summary>
		public bool importLayoutMaps;


		/// <summary>
		/// Open the pane after the import completes.
		/// </summary>
		public bool openPaneAfterImport;

		/// <summary>
		/// Make imported items transient.
		/// </summary>
		public bool makeItemsTransient;

		/// <summary>
		/// Show a progress dialog while the items are added.
		/// </summary>
		public bool displayProgressDialog;
	}
}
