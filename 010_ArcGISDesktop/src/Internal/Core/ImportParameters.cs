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
			// stay permanent unless a caller sets MakeItemsTransient.
			ImportLayoutMaps = true;
			OpenPaneAfterImport = true;
			MakeItemsTransient = false;
		}

		/// <summary>
		/// Import layouts and map into the project.
		/// </summary>
		public bool ImportLayoutMaps;


		/// <summary>
		/// Open the pane after the import completes.
		/// </summary>
		public bool OpenPaneAfterImport;

		/// <summary>
		/// Make imported items transient.
		/// </summary>
		public bool MakeItemsTransient;
	}
}
