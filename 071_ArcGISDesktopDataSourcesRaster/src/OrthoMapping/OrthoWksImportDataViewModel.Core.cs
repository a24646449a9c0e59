using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	/// <summary>
	/// The import data page: one browsable row for each piece of prepared data (the image collection,
	/// control and solution points, solution table and DSM, fiducial points and templates). A row's
	/// path goes into the page's Settings under the wizard data's member name, and from there into
	/// the wizard data.
	/// </summary>
	internal partial class OrthoWksImportDataViewModel
	{
		public dynamic Settings { get; private set; }

		public OrthoWksImportDataViewModel(IWizard host)
			: base(host, nameof(OrthoWksImportDataViewModel), OrthoMappingResources.WorkspaceImportDataPageTitle)
		{
			var settings = new ObservableNativePSWrapper();
			dynamic s = settings;
			s.ImageCollectionPropInfo = CreatePropInfo(settings, "PreparedImageCollection", "esri_browseDialogFilters_geodatabaseItems_mosaicDataset");
			s.ControlPointsPropInfo = CreatePropInfo(settings, "PreparedControlPoints", "esri_browseDialogFilters_featureClasses_point");
			s.SolutionPointsPropInfo = CreatePropInfo(settings, "PreparedSolutionPoints", "esri_browseDialogFilters_featureClasses_point");
			s.SolutionTablePropInfo = CreatePropInfo(settings, "PreparedSolutionTable", "esri_browseDialogFilters_tables_all");
			s.SolutionDSMPropInfo = CreatePropInfo(settings, "PreparedSolutionDSM", "esri_browseDialogFilters_rasters");
			s.FiducialPointsPropInfo = CreatePropInfo(settings, "PreparedFiducialPoints", "esri_browseDialogFilters_tables_all");
			s.FiducialTemplatesPropInfo = CreatePropInfo(settings, "PreparedFiducialTemplates", "esri_browseDialogFilters_tables_all");
			Settings = settings;
		}

		public override Task InitializeAsync()
		{
			((INotifyPropertyChanged)Settings).PropertyChanged += OnSettingsChanged;
			return base.InitializeAsync();
		}

		/// <summary>
		/// The page applies only when the workspace is made from prepared data; the help topic as on
		/// the other workspace pages.
		/// </summary>
		public override void OnWizardDataChanged()
		{
			Applies = OWCWizardData.ImportAndUsePreparedData;
			HelpContextID = OWCWizardData.WorkspaceType == esriImageMappingWksType.Reality ? "120004087" : "120001198";
		}

		/// <summary>Hands a row's path on to the wizard data; the page is valid once it has an image collection.</summary>
		private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
		{
			IOrthoWorkspaceWizardData data = OWCWizardData;
			string path = ((ObservableNativePSWrapper)Settings)[e.PropertyName] as string;
			if (data != null)
			{
				switch (e.PropertyName)
				{
					case "PreparedImageCollection": data.PreparedImageCollection = path; break;
					case "PreparedControlPoints": data.PreparedControlPoints = path; break;
					case "PreparedSolutionPoints": data.PreparedSolutionPoints = path; break;
					case "PreparedSolutionTable": data.PreparedSolutionTable = path; break;
					case "PreparedSolutionDSM": data.PreparedSolutionDSM = path; break;
					case "PreparedFiducialPoints": data.PreparedFiducialPoints = path; break;
					case "PreparedFiducialTemplates": data.PreparedFiducialTemplates = path; break;
					default: return;
				}
			}
			IsValid = !string.IsNullOrEmpty(((ObservableNativePSWrapper)Settings)["PreparedImageCollection"] as string);
			IsDirty = true;
		}

		private static void DestroyBrowsablePropertyInfo(dynamic propInfo) => OrthoUtils.DestroyBrowsablePropertyInfo(propInfo);

		/// <summary>A row whose browse button opens the browse dialog with the filter and takes the chosen item's path.</summary>
		private static dynamic CreatePropInfo(ObservableNativePSWrapper settings, string name, string filter)
		{
			dynamic propInfo = null;
			var browse = new CommandInfo(new RelayCommand(() =>
			{
				string path = RFxEditorUtils.ShowContentBrowser(filter, RasterResources.Browse, false)?.FirstOrDefault()?.Path;
				if (!string.IsNullOrEmpty(path))
					propInfo.PropertyValue = path;
			}, true), RasterResources.Browse, RasterResources.Browse,
				System.Windows.Application.Current.Resources["FolderOpenState16"] as System.Windows.Media.ImageSource, "_browse" + name, "");
			propInfo = OrthoUtils.CreateBrowsablePropertyInfo(string.Empty, browse, "_" + name, true, "", settings, name);
			return propInfo;
		}
	}
}
