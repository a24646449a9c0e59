/*
 * Uninitializing stops listening for settings changes, then destroys the browsable property info
 * for seven import inputs: image collection, control points, solution points and table, DSM,
 * fiducial points and templates, before base teardown; activation only defers to the base.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal partial class OrthoWksImportDataViewModel : OrthoWksProviderBase
	{
		/// <summary>
		/// Because the handler is removed first, OnSettingsChanged is not called for any settings
		/// change raised during the teardown below.
		/// </summary>
		public override Task UninitializeAsync()
		{
			((INotifyPropertyChanged)Settings).PropertyChanged
				-= OnSettingsChanged;

			DestroyBrowsablePropertyInfo(Settings.ImageCollectionPropInfo);

			DestroyBrowsablePropertyInfo(Settings.ControlPointsPropInfo);
			DestroyBrowsablePropertyInfo(Settings.SolutionPointsPropInfo);

			DestroyBrowsablePropertyInfo(Settings.SolutionTablePropInfo);
			DestroyBrowsablePropertyInfo(Settings.SolutionDSMPropInfo);

			DestroyBrowsablePropertyInfo(Settings.FiducialPointsPropInfo);
			DestroyBrowsablePropertyInfo(Settings.FiducialTemplatesPropInfo);

			// The base teardown runs last, and its task is returned unchanged to the caller.
			return base.UninitializeAsync();
		}


		public override void Activate()
		{
			base.Activate();
		}
	}
}
