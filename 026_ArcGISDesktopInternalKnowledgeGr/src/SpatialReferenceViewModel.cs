/*
 * Drives a wizard page that chooses a horizontal and a vertical coordinate system, starting from
 * WGS84. OnInitialize seeds the four selection values and builds picker properties, and the
 * CoordinateSystemPickerProps setter stores them in the wizard data model and subscribes to their
 * changes. Picker changes come back through CoordinateSystemPickerProps_PropertyChanged into the
 * selection properties, and any change sets IsModified, which nothing here resets.
 */
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class SpatialReferenceViewModel : CreateWizardPageViewModelBase
	{
		private int _selectedFactoryCode;

		private string _selectedWkt;

		private int _selectedVcsFactoryCode;

		private string _selectedVcsWkt;

		public SpatialReference DefaultSpatialReference => SpatialReferences.WGS84;

		public bool IsModified { get; private set; }

		public int SelectedFactoryCode
		{
			get => _selectedFactoryCode;
			set
			{
				if (SetProperty(ref _selectedFactoryCode, value, "SelectedFactoryCode"))
				{
					IsModified = true;
				}
			}
		}

		public string SelectedWkt
		{
			get => _selectedWkt;
			set
			{
				if (SetProperty(ref _selectedWkt, value, "SelectedWkt"))
				{
					IsModified = true;
				}
			}
		}

		public int SelectedVcsFactoryCode
		{
			get => _selectedVcsFactoryCode;
			set
			{
				if (SetProperty(ref _selectedVcsFactoryCode, value, "SelectedVcsFactoryCode"))
				{
					IsModified = true;
				}
			}
		}

		public string SelectedVcsWkt
		{
			get => _selectedVcsWkt;
			set
			{
				if (SetProperty(ref _selectedVcsWkt, value, "SelectedVcsWkt"))
				{
					IsModified = true;
				}
			}
		}

		public SpatialReferenceViewModel()
		{
			// The page counts as valid from the start, before any selection is made.
			IsValid = true;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			base.Tooltip = Resources.SpatialRefPageWizard_ToolTip;
			SelectedFactoryCode = DefaultSpatialReference.Wkid;
			// WKT is kept only when the WKID is zero or less; for example, WGS84 has WKID 4326, so
			// SelectedWkt becomes empty.
			SelectedWkt = ((SelectedFactoryCode > 0) ? string.Empty : DefaultSpatialReference.Wkt);
			SelectedVcsFactoryCode = DefaultSpatialReference.VcsWkid;
			SelectedVcsWkt = ((SelectedVcsFactoryCode > 0) ? string.Empty : DefaultSpatialReference.VcsWkt);
			CoordinateSystemPickerProperties pickerProps = new CoordinateSystemPickerProperties
			{
				ShowVcs = true, 
				MapViewingMode = MapViewingMode.Map, 
				IsVcsEnabled = true
			};
			pickerProps.SetSpatialReference(DefaultSpatialReference);
			CoordinateSystemPickerProps = pickerProps;
			CoordinateSystemPickerProps.IsDockPaneLayout = true;
		}

		public CoordinateSystemPickerProperties CoordinateSystemPickerProps
		{
			get
			{
				// The value lives in WizardDataModel, not in a field of this view model.
				return WizardDataModel.CoordinateSystemProperties;
			}
			set
			{
				// The handler is detached from the current instance first, so a replaced picker no
				// longer pushes changes here.
				if (CoordinateSystemPickerProps != null)
				{
					CoordinateSystemPickerProps.PropertyChanged -= CoordinateSystemPickerProps_PropertyChanged;
				}
				// Notification and resubscription happen only when SetCoordinateSystemPickerProps
				// reports a change and the stored value is not null.
				if (WizardDataModel.SetCoordinateSystemPickerProps(value) && CoordinateSystemPickerProps != null)
				{
					NotifyPropertyChanged("CoordinateSystemPickerProps");
					CoordinateSystemPickerProps.PropertyChanged += CoordinateSystemPickerProps_PropertyChanged;
				}
			}
		}

		private void CoordinateSystemPickerProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Events from other sender types, or with no property name, are ignored.
			if (!(sender is CoordinateSystemPickerProperties csArgs) || string.IsNullOrEmpty(e?.PropertyName))
			{
				return;
			}
			if (e.PropertyName == "SelectedFactoryCode")
			{
				// The paired WKT is written to the field directly so that only the code raises a
				// notification; the other three branches follow the same pattern for their own
				// pair.
				_selectedWkt = csArgs.SelectedWkt;
				SelectedFactoryCode = csArgs.SelectedFactoryCode;
				// This is set explicitly because SetProperty leaves IsModified alone when the code
				// did not change.
				IsModified = true;
			}
			else if (e.PropertyName == "SelectedWkt")
			{
				_selectedFactoryCode = csArgs.SelectedFactoryCode;
				SelectedWkt = csArgs.SelectedWkt;
				IsModified = true;
			}
			else if (e.PropertyName == "SelectedVcsFactoryCode")
			{
				_selectedVcsWkt = csArgs.SelectedVcsWkt;
				SelectedVcsFactoryCode = csArgs.SelectedVcsFactoryCode;
				IsModified = true;
			}
			else if (e.PropertyName == "SelectedVcsWkt")
			{
				_selectedVcsFactoryCode = csArgs.SelectedVcsFactoryCode;
				SelectedVcsWkt = csArgs.SelectedVcsWkt;
				IsModified = true;
			}
		}
	}
}
