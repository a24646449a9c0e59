using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Styles
{
	internal class CatalogStyleManager
	{
		private static CatalogStylePlugInBase _activeStylePlugIn;
		/// <summary>
		/// True only while a style plug-in is active as resolved by ActiveStylePlugIn.
		/// </summary>
		internal static bool IsStyle => ActiveStylePlugIn != null;

		internal static CatalogStylePlugInBase ActiveStylePlugIn
		{
			get
			{
        // during test mode _activeStylePlugIn gets assigned to the style being tested
        // that way ActiveCatalogStylePlugIn and StyleHelpers don't have to be rewritten
        // to deal with a null ActivePane
        if (FrameworkApplication.TestMode)
						return _activeStylePlugIn;  // needed for automated testing

					// Outside test mode the setter's value is ignored and the style comes from the
					// active catalog pane, or null if that pane is not one.
					return (FrameworkApplication.Panes.ActivePane as IInternalCatalogPane)?.ActiveCatalogStylePlugIn as CatalogStylePlugInBase;
			}
			set
			{
				_activeStylePlugIn = value;
			}
		}

	}
}
