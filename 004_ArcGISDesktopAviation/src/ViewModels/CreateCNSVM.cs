/*
 * Drives the panel that collects the inputs for creating a CNS surface: a method (omni- or
 * unidirectional), a specification and a classification. Each choice fills the next list from
 * CNSSurfaceConstants and copies the measurements looked up for that classification into the
 * shared CreateCNSModel. The location and coordinate-system flags each re-run UpdateWarning, which
 * picks a single message by a fixed priority. The control fills its lists on the first open, and
 * from then on it listens to its own PropertyChanged so that switching method resets the
 * specification.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ServiceContracts;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
	internal class CreateCNSVM : EmbeddableControl
	{
		private esriCNSMethod _option;
		private CreateCNSModel _createCNSModel;
		private string _specification;
		private string _omniclassification;
		private string _uniclassification;

		/// <summary>
		/// Integer view of OptionEnum, cast both ways; setting it goes through OptionEnum so the
		/// same notifications and resets run.
		/// </summary>
		public int Option
		{
			get
			{
				return (int)_option;
			}
			set
			{
				this.OptionEnum = (esriCNSMethod)value;
			}
		}
		public bool IsOmniDirectional => _option == esriCNSMethod.OmniDirectional;
		public bool IsUniDirectional => _option == esriCNSMethod.UniDirectional;
		public esriCNSMethod OptionEnum
		{
			get
			{
				return this._option;
			}
			set
			{
				// Follow-up work runs only when SetProperty reports a change. Raising
				// IsOmniDirectional synchronously triggers CreateCNSVM_PropertyChanged, which
				// resets the specification for the new method before UpdateWarning re-picks the
				// message.
				if (base.SetProperty<esriCNSMethod>(ref this._option, value, () => this.OptionEnum))
				{
					base.NotifyPropertyChanged("IsOmniDirectional");
					base.NotifyPropertyChanged("IsUniDirectional");
					UpdateWarning();
				}
			}
		}
		public CreateCNSModel CreateCNSModel => _createCNSModel;
		public ObservableCollection<string> listCNSSpecifications { get; set; }
		public string SelectedSpecification
		{
			get { return _specification; }
			// Unlike the SetProperty-based setters, this one reloads the classifications and
			// notifies on every assignment, even when the same specification is chosen again.
			set
			{
				this._specification = value;
				OnSelectedSpecification();
				base.NotifyPropertyChanged("SelectedSpecification");
			}
		}
		public ObservableCollection<string> listCNSClassification { get; set; }
		public string SelectedOmniClassification
		{
			get { return _omniclassification; }
			set
			{
				this._omniclassification = value;
				this.OnSelectedOmniClassification();
				base.NotifyPropertyChanged("SelectedOmniClassification");
			}
		}
		public ObservableCollection<string> listCNSUniClassification { get; set; }
		public string SelectedUniClassification
		{
			get { return _uniclassification; }
			set
			{
				this._uniclassification = value;
				this.OnSelectedUniClassification();
				base.NotifyPropertyChanged("SelectedUniClassification");
			}
		}
		/// <summary>
		/// The empty location and the true warning flag agree at start-up, so a unidirectional
		/// surface asks for a facility location until one is given.
		/// </summary>
		private string facilityLocation = "";
		private bool showFacilityLocationWarning = true;
		private bool showThresholdLocationWarning = true;

		private string thresholdLocation = "";
		public string FacilityLocation
		{
			get
			{
				return this.facilityLocation;
			}
			set
			{
				// The warning flag follows emptiness, so a null or "" location shows the warning.
				// UpdateWarning runs only when the flag actually flips, through the
				// ShowFacilityLocationWarning setter.
				if (base.SetProperty<string>(ref this.facilityLocation, value, () => this.FacilityLocation))
				{
					ShowFacilityLocationWarning = string.IsNullOrEmpty(facilityLocation);
				}
			}
		}

		public bool ShowFacilityLocationWarning
		{
			get
			{
				return this.showFacilityLocationWarning;
			}
			set
			{
				if (base.SetProperty<bool>(ref this.showFacilityLocationWarning, value, () => this.ShowFacilityLocationWarning))
				{
					UpdateWarning();
				}
			}
		}

		public bool ShowThresholdLocationWarning
		{
			get
			{
				return this.showThresholdLocationWarning;
			}
			set
			{
				if (base.SetProperty<bool>(ref this.showThresholdLocationWarning, value, () => this.ShowThresholdLocationWarning))
				{
					UpdateWarning();
				}
			}
		}
		public string ThresholdLocation
		{
			get
			{
				return this.thresholdLocation;
			}
			set
			{
				if (base.SetProperty<string>(ref this.thresholdLocation, value, () => this.ThresholdLocation))
				{
					ShowThresholdLocationWarning = string.IsNullOrEmpty(thresholdLocation);
				}
			}
		}

		private bool showDifferentCoordinateSystem = false;

		public bool ShowDifferentCoordinateSystem
		{
			get
			{
				return this.showDifferentCoordinateSystem;
			}
			set
			{
				if (base.SetProperty<bool>(ref this.showDifferentCoordinateSystem, value, () => this.ShowDifferentCoordinateSystem))
				{
					this.UpdateWarning();
				}
			}
		}

		private bool showMapFrameNotPCS = false;
		public bool ShowMapFrameNotPCS
		{
			get
			{
				return this.showMapFrameNotPCS;
			}
			set
			{
				if (base.SetProperty<bool>(ref this.showMapFrameNotPCS, value, () => this.ShowMapFrameNotPCS))
				{
					this.UpdateWarning();
				}
			}
		}

		private bool showLayerNotPCS = false;
		public bool ShowLayerNotPCS
		{
			get
			{
				return this.showLayerNotPCS;
			}
			set
			{
				if (base.SetProperty<bool>(ref this.showLayerNotPCS, value, () => this.ShowLayerNotPCS))
				{
					this.UpdateWarning();
				}
			}
		}
		
		private bool showMissingVCS = false;
		public bool ShowMissingVCS
		{
			get
			{
				return this.showMissingVCS;
			}
			set
			{
				if (base.SetProperty<bool>(ref this.showMissingVCS, value, () => this.ShowMissingVCS))
				{
					this.UpdateWarning();
				}
			}
		}
		private bool _hasWarning = false;

		public bool HasWarning
		{
			get { return _hasWarning; }
			set { SetProperty<bool>(ref _hasWarning, value, () => this.HasWarning); }
		}

		private bool _hasCompleted = false;

		public bool HasCompleted
		{
			get { return _hasCompleted; }
			set { SetProperty<bool>(ref _hasCompleted, value, () => this.HasCompleted); }
		}

		private bool _hasFailed = false;

		public bool HasFailed
		{
			get { return _hasFailed; }
			set { SetProperty<bool>(ref _hasFailed, value, () => this.HasFailed); }
		}

		private string _createCNSErrorMessage = string.Empty;

		public string CreateCNSErrorMessage
		{
			get { return _createCNSErrorMessage; }
			set { SetProperty<string>(ref _createCNSErrorMessage, value, () => this.CreateCNSErrorMessage); }
		}

		private MessageType _errorMessageType = MessageType.Warning;

		public MessageType ErrorMessageType
		{
			get { return _errorMessageType; }
			set { SetProperty<MessageType>(ref _errorMessageType, value, () => this.ErrorMessageType); }
		}
		/// <summary>
		/// The three lists stay null here; OpenAsync creates them through InitializeAsync.
		/// </summary>
		public CreateCNSVM(XElement options, bool canChangeOptions)
			: base(options, canChangeOptions)
		{
			_createCNSModel = new CreateCNSModel();
		}

		public override Task CloseAsync()
		{
			return base.CloseAsync();
		}

		public override async Task OpenAsync()
		{
			await base.OpenAsync();

			// This runs once: later opens find the specification list filled and only re-raise the
			// list notifications so bindings refresh.
			if (listCNSSpecifications == null || listCNSSpecifications.Count == 0)
			{
				await this.InitializeAsync();
			}

			base.NotifyPropertyChanged("listCNSClassification");
			base.NotifyPropertyChanged("listCNSSpecifications");
			base.NotifyPropertyChanged("listCNSUniClassification");
		}

		/// <summary>
		/// Subscribes to this object's own PropertyChanged, then fills the specification and
		/// unidirectional lists. The classification list is left empty because assigning the first
		/// specification fills it through OnSelectedSpecification.
		/// CNSSurfaceConstants.listCNSSpecification must be non-empty, or the indexing throws.
		/// </summary>
		public async Task InitializeAsync()
		{
			this.PropertyChanged += CreateCNSVM_PropertyChanged;

			listCNSSpecifications = new ObservableCollection<string>();
			listCNSClassification = new ObservableCollection<string>();
			listCNSUniClassification = new ObservableCollection<string>();

			CNSSurfaceConstants.listCNSSpecification.ForEach(p => { this.listCNSSpecifications.Add(p); });
			CNSSurfaceConstants.listDirectionalClassification.ForEach(p => { this.listCNSUniClassification.Add(p); });

			this.SelectedSpecification = listCNSSpecifications[0];

			base.NotifyPropertyChanged("listCNSClassification");
			base.NotifyPropertyChanged("listCNSSpecifications");
			base.NotifyPropertyChanged("listCNSUniClassification");
		}

		/// <summary>
		/// Reacts only to a method switch. Omnidirectional goes back to the first specification,
		/// and any other method is forced to CNS_NAVIGATIONAL. The lists must exist first, which
		/// holds only once InitializeAsync has run.
		/// </summary>
		private void CreateCNSVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsOmniDirectional")
			{
				if (listCNSSpecifications != null && listCNSSpecifications.Count > 0)
				{
					this.SelectedSpecification = IsOmniDirectional ? listCNSSpecifications[0] : CNSSurfaceConstants.CNS_NAVIGATIONAL;
				}
			}
		}
		#region User Input and Warning Indicators

		/// <summary>
		/// The first matching branch wins, so at most one message is shown. Coordinate-system
		/// problems come first as errors. Omnidirectional then clears the warning, because
		/// locations are not checked for it. Missing facility and threshold locations follow as
		/// warnings. For example, with both showLayerNotPCS and showMissingVCS set, only the layer
		/// message appears. Clearing HasWarning leaves CreateCNSErrorMessage and ErrorMessageType
		/// at their previous values.
		/// </summary>
		private void UpdateWarning()
		{
			if (showDifferentCoordinateSystem)
			{
				this.HasWarning = true;
				this.CreateCNSErrorMessage = CNSResources.Error_DifferenceCoordinateSystem;
				this.ErrorMessageType = MessageType.Error;
			}
			else if (ShowMapFrameNotPCS)
			{
				this.HasWarning = true;
				this.CreateCNSErrorMessage = CNSResources.Error_MapFrameCoordinateSystemNotPCS;
				this.ErrorMessageType = MessageType.Error;
			}
			else if (showLayerNotPCS)
			{
				this.HasWarning = true;
				this.CreateCNSErrorMessage = CNSResources.Error_LayerCoordinateSystemNotPCS;
				this.ErrorMessageType = MessageType.Error;
			}
			else if (showMissingVCS)
			{
				this.HasWarning = true;
				this.CreateCNSErrorMessage = CNSResources.Error_MissingVCS;
				this.ErrorMessageType = MessageType.Error;
			}
			else if (IsOmniDirectional)
			{
				this.HasWarning = false;
			}
			else if (showFacilityLocationWarning)
			{
				this.HasWarning = true;
				this.CreateCNSErrorMessage = CNSResources.Message_SelectFacilityLocation;
				this.ErrorMessageType = MessageType.Warning;
			}
			else if (showThresholdLocationWarning)
			{
				this.HasWarning = true;
				this.CreateCNSErrorMessage = CNSResources.Message_SelectThresholdLocation;
				this.ErrorMessageType = MessageType.Warning;
			}
			else
			{
				this.HasWarning = false;
			}
		}
		#endregion

		private void OnSelectedSpecification()
		{
			try
			{
				// A null or empty specification returns before the list is cleared, so the
				// previous classifications stay.
				if (this._specification == null || _specification == "")
					return;
				listCNSClassification.Clear();

				CNSInfo CNSConstantInfo = new CNSInfo();

				CNSConstantInfo.Specification = _specification;
				// In the omnidirectional case the classifications come from the dictionary entry
				// for this specification, and the first is selected, which loads its measurements.
				// If no entry exists, First throws, and the catch leaves the list empty.
				if (IsOmniDirectional)
				{
					foreach (string item in CNSSurfaceConstants.dictCNSClassification.Where(p => p.Key == _specification).First().Value)
					{
						listCNSClassification.Add(item);
					}

					SelectedOmniClassification = listCNSClassification[0];
				}
				else
				{
					// The unidirectional list is the same directional set for every specification.
					// Only SelectedUniClassification is set here, so the omnidirectional selection
					// keeps its old value.
					CNSSurfaceConstants.listDirectionalClassification.ForEach(p => { listCNSClassification.Add(p); });
					SelectedUniClassification = listCNSClassification[0];
				}
			}
			catch (Exception ex)
			{
			}
		}
		private void OnSelectedOmniClassification()
		{
			try
			{
				if (_specification == null || _specification == "")
					return;

				if (_omniclassification != null && _omniclassification != "")
				{
					List<double> measurementList = new List<double>();
					// The measurement list for the classification is found by key; a
					// classification with no entry throws, and the model keeps its prior values.
					CNSSurfaceConstants.dictCNSMeasurement
						.Where(p => p.Key == _omniclassification).First().Value
						.ForEach(o => { measurementList.Add(o); });

					// The model is written only for classifications in the omnidirectional list.
					// Entries 0 to 4 map in order to first cylinder radius, cone angle, cone
					// radius, second cylinder radius and second cylinder height, so a list with
					// fewer than five values stops part-way inside the catch.
					if (CNSSurfaceConstants.listOmniClassification.Contains(_omniclassification))
					{
						_createCNSModel.Specification = _specification;
						_createCNSModel.Classification = _omniclassification;

						_createCNSModel.FirstCylinderRadius = measurementList[0];
						_createCNSModel.ConeAngle = measurementList[1];
						_createCNSModel.ConeRadius = measurementList[2];
						_createCNSModel.SecondCylinderRadius = measurementList[3];
						_createCNSModel.SecondCylinderHeight = measurementList[4];
					}
				}
			}
			catch (Exception ex)
			{
			}
		}
		private void OnSelectedUniClassification()
		{
			try
			{
				// Unlike the omnidirectional handler, this one does not require a specification,
				// so the model can receive a null Specification.
				if (_uniclassification != null && _uniclassification != "")
				{
					List<double> measurementList = new List<double>();
					CNSSurfaceConstants.dictCNSMeasurement
						.Where(p => p.Key == _uniclassification).First().Value
						.ForEach(o => { measurementList.Add(o); });

					if (CNSSurfaceConstants.listDirectionalClassification.Contains(_uniclassification))
					{
						_createCNSModel.Specification = _specification;
						_createCNSModel.Classification = _uniclassification;

						// Index 0 is skipped. Entries 1 to 8 map in order to A, b, h, R, D, H, L
						// and Phi. For example, the value at index 5 becomes DValue, so the
						// measurement list needs at least nine entries.
						_createCNSModel.AValue = measurementList[1];
						_createCNSModel.bValue = measurementList[2];
						_createCNSModel.hDirectionalValue = measurementList[3];
						_createCNSModel.RValue = measurementList[4];
						_createCNSModel.DValue = measurementList[5];
						_createCNSModel.HDirectionalValue = measurementList[6];
						_createCNSModel.LValue = measurementList[7];
						_createCNSModel.PhiValue = measurementList[8];
					}
				}
			}
			catch (Exception ex)
			{
			}
		}
	}
}
