/*
 * Declares the interface for updating dimension styles, either later or right away with a given
 * list. The caller is passed along with the styles as a ViewModelBase. No implementation or call
 * order appears here.
 */
using System.Collections.Generic;
using System.Timers;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Views.Symbology.SymbolEditor;
using ArcGIS.Desktop.Internal.Mapping.Views.Symbology.SymbolSelector;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System.Windows.Controls;
using System.Windows.Interop;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Location=ArcGIS.Desktop.Internal.Mapping.Symbology.Location;


namespace ArcGIS.Desktop.Internal.Mapping.Dimensions
{
	public interface IDimStyleUpdate
	{
		/// <summary>
		/// Takes no arguments, so the styles to apply are not passed in here.
		/// </summary>
		void DelayUpdateStyles();
		/// <summary>
		/// Receives the full list of CIMDimensionStyle objects along with the calling view model.
		/// </summary>
		void UpdateStyles(List<CIMDimensionStyle> styles, ViewModelBase caller);
	}
}
