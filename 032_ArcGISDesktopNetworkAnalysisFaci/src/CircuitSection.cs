using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	/// <summary>
	/// One section of a circuit, defined either by a trace between a start and a stop location or
	/// by a chosen subcircuit. IsUsingTrace decides which set of properties applies.
	/// </summary>
	internal class CircuitSection : PropertyChangedBase
	{
		#region Fields

		private string _selectedCircuitSectionType;
		private bool _isUsingTrace;
		private CircuitTraceStatus _sectionTraceStatus;
		private string _header1;
		private string _header2;
		private ServiceContracts.TracingMapFeature _startLocation;
		private ServiceContracts.TracingMapFeature _stopLocation;
		private bool _inferConnectivity;
		private KeyValuePair<string, ObservableCollection<SubcircuitNameIDPair>> _selectedCircuitKeyValuePair;
		private ObservableCollection<SubcircuitNameIDPair> _subcircuits;
		private SubcircuitNameIDPair _selectedSubcircuit;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Each attribute is cloned, so editing this section's attributes never changes the
		/// caller's list. A null list leaves UserAttributes empty.
		/// </summary>
		internal CircuitSection(int sectionID, List<CircuitAttribute> sectionAttributes)
		{
			GlobalID = string.Empty;
			Name = $"{GenericRes.Section} {sectionID}";
			SectionID = sectionID;

			// New sections start in trace mode with no trace run.
			_isUsingTrace = true;
			_sectionTraceStatus = CircuitTraceStatus.NotTraced;
			_header1 = string.Empty;
			_header2 = string.Empty;

			AcceptedValues = new ObservableCollection<AcceptedValue>();
			_selectedCircuitSectionType = GenericRes.Physical;
			_startLocation = new ServiceContracts.TracingMapFeature();
			_stopLocation = new ServiceContracts.TracingMapFeature();
			_inferConnectivity = false;
			InferredStartLocations = new List<CircuitLocationFeature>();
			InferredStopLocations = new List<CircuitLocationFeature>();
			HasInvalidInferredStartLocation = false;
			HasInvalidInferredStopLocation = false;

			// This goes through the Subcircuits setter, which also resets SelectedSubcircuit. The
			// field is then set again below.
			Subcircuits = new ObservableCollection<SubcircuitNameIDPair>();
			CircuitToSubcircuitsDictionary = new ObservableDictionary<string, ObservableCollection<SubcircuitNameIDPair>>();
			// An empty pair rather than null, so CanTrace, CanAccept and the preview can read
			// SelectedSubcircuit.Name directly.
			_selectedSubcircuit = new SubcircuitNameIDPair(String.Empty, String.Empty);
			UserAttributes = new ObservableCollection<CircuitAttribute>();
			if (sectionAttributes != null)
			{
				foreach (CircuitAttribute sectionAttribute in sectionAttributes)
				{
					UserAttributes.Add(sectionAttribute.Clone());
				}
			}
		}

		#endregion Constructors

		#region Properties

		#region Shared properties

		/// <summary>
		/// The GlobalID of the Tree Root feature when using trace. Or the Settings Feature for the Subcircuit that is being selected.
		/// System Users can modify the subcircuit via the Subcircuit name.
		/// </summary>
		internal string GlobalID { get; set; }

		/// <summary>
		/// The display name of the Circuit Section, "Section XX".
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// The index of the Circuit Section
		/// </summary>
		public int SectionID { get; }

		/// <summary>
		/// Both physical and Logical Sections use Trace Results
		/// </summary>
		public string SelectedCircuitSectionType
		{
			get => _selectedCircuitSectionType;
			set
			{
				// A different section type makes the earlier trace and its inferred locations
				// stale, so both are reset.
				if (SetProperty(ref _selectedCircuitSectionType, value, () => SelectedCircuitSectionType))
				{
					SectionTraceStatus = CircuitTraceStatus.NotTraced; // Re-run Trace with new CircuitSectionType
					InferredStartLocations.Clear();
					InferredStopLocations.Clear();
				}
			}
		}

		/// <summary>
		/// Will only be applicable when user uses properties as Section Parameters
		/// </summary>
		public CircuitTraceStatus SectionTraceStatus
		{
			get => _sectionTraceStatus;
			set
			{
				// CanAccept reads SectionTraceStatus and has no setter of its own, so the binding
				// is refreshed here.
				if (SetProperty(ref _sectionTraceStatus, value, () => SectionTraceStatus))
					NotifyPropertyChanged(() => CanAccept);
			}
		}

		/// <summary>
		/// Whether the Circuit Section is defined via Subcircuit or Trace
		/// </summary>
		public bool IsUsingTrace
		{
			get { return _isUsingTrace; }
			set
			{
				if (SetProperty(ref _isUsingTrace, value, () => IsUsingTrace))
					NotifyPropertyChanged(() => CanAccept);
			}
		}

		internal bool CanTrace   // Determines Trace button state
		{
			get
			{
				switch (SectionTraceStatus)
				{
					// Tracing is only offered before a trace or after a failed one. Trace mode
					// needs both locations to have a non-empty globalID; subcircuit mode needs a
					// subcircuit name.
					case CircuitTraceStatus.NotTraced or CircuitTraceStatus.FailedTrace:
						return IsUsingTrace ? (StartLocation.globalID != Guid.Empty && StopLocation.globalID != Guid.Empty) : !String.IsNullOrEmpty(SelectedSubcircuit.Name);
					default:
						return false;
				}
			}
		}

		internal bool CanAccept    // Determines Accept button state
		{
			get
			{
				// In subcircuit mode the trace status is ignored, and a selected name is enough to
				// accept.
				return IsUsingTrace ? SectionTraceStatus == CircuitTraceStatus.SuccessfulTrace : !String.IsNullOrEmpty(SelectedSubcircuit.Name);
			}
		}

		/// <summary>
		/// Header1 of Accepted Values. If using trace, this refers to Location Details, else refers to Circuit Name
		/// </summary>
		public string Header1
		{
			get => _header1;
			set => SetProperty(ref _header1, value, () => Header1);
		}

		/// <summary>
		/// Header2 of Accepted Values. If using trace, this refers to Type, else refers to Subcircuit Name
		/// </summary>
		public string Header2
		{
			get => _header2;
			set => SetProperty(ref _header2, value, () => Header2);
		}

		/// <summary>
		/// Helper property for AcceptedValuesControl's DataGrid to show previews of Circuit Sections
		/// </summary>
		public ObservableCollection<AcceptedValue> AcceptedValues { get; }

		#endregion Shared properties

		#region Trace properties

		public ServiceContracts.TracingMapFeature StartLocation
		{
			get => _startLocation;
			set => SetProperty(ref _startLocation, value, () => StartLocation);
		}

		public ServiceContracts.TracingMapFeature StopLocation
		{
			get => _stopLocation;
			set => SetProperty(ref _stopLocation, value, () => StopLocation);
		}

		public bool InferConnectivity
		{
			get => _inferConnectivity;
			set => SetProperty(ref _inferConnectivity, value, () => InferConnectivity);
		}

		internal List<CircuitLocationFeature> InferredStartLocations { get; }

		internal List<CircuitLocationFeature> InferredStopLocations { get; }

		/// <summary>
		/// Used to set a red outline in the AcceptedValuesControl - indicates that an inferred start location is invalid
		/// </summary>
		internal bool HasInvalidInferredStartLocation { get; set; }

		/// <summary>
		/// Used to set a red outline in the AcceptedValuesControl - indicates that an inferred stop location is invalid
		/// </summary>
		internal bool HasInvalidInferredStopLocation { get; set; }

		#endregion Trace properties

		#region Subcircuit properties

		public ObservableCollection<SubcircuitNameIDPair> Subcircuits
		{
			get => _subcircuits;
			// A new list always selects its first entry, or an empty pair when the list is null or
			// empty. So SelectedSubcircuit never becomes null here.
			set { if (SetProperty(ref _subcircuits, value, () => Subcircuits)) SelectedSubcircuit = value?.Count > 0 ? value[0] : new SubcircuitNameIDPair(string.Empty, string.Empty); }
		}

		public SubcircuitNameIDPair SelectedSubcircuit
		{
			get => _selectedSubcircuit;
			set
			{
				// Choosing another subcircuit invalidates any earlier trace result.
				if (SetProperty(ref _selectedSubcircuit, value, () => SelectedSubcircuit))
				{
					SectionTraceStatus = CircuitTraceStatus.NotTraced;
					NotifyPropertyChanged(() => CanAccept);
				}
			}
		}

		/// <summary>
		/// Helper Property for Circuits Combobox. Holds the Selected Key-Value Pair ( CircuitName-As-Key, List-of-Subcircuit-GUIDs-As-Value )
		/// </summary>
		public KeyValuePair<string, ObservableCollection<SubcircuitNameIDPair>> SelectedCircuitKeyValuePair
		{
			get => _selectedCircuitKeyValuePair;
			set
			{
				if (SetProperty(ref _selectedCircuitKeyValuePair, value, () => SelectedCircuitKeyValuePair))
				{
					// An empty key clears the subcircuit list. A key missing from the dictionary
					// leaves the current list as it is.
					if (String.IsNullOrEmpty(value.Key))
					{
						Subcircuits = new ObservableCollection<SubcircuitNameIDPair>();
					}
					else if (CircuitToSubcircuitsDictionary.TryGetValue(value.Key, out ObservableCollection<SubcircuitNameIDPair> subcircuits))
					{
						Subcircuits = subcircuits;
					}
				}
			}
		}

		/// <summary>
		/// Helper Property for Circuits Combobox. Stores all available Key-Value Pairs ( CircuitName-As-Key, List-of-Subcircuit-GUIDs-As-Value )
		/// </summary>
		public ObservableDictionary<string, ObservableCollection<SubcircuitNameIDPair>> CircuitToSubcircuitsDictionary { get; set; }

		#endregion Subcircuit properties

		#region User properties

		/// <summary>
		/// The User Attributes of this particular Circuit Section if selected via trace
		/// </summary>
		public ObservableCollection<CircuitAttribute> UserAttributes { get; }

		#endregion User properties

		#endregion Properties

		#region Internal Methods

		/// <summary>
		/// Populates a Dictionary of CircuitName-SubcircuitNames, and sets the Selected ComboBoxItem (which in turn refreshes the SubcircuitComboBoxItemsSource)
		/// </summary>
		/// <param name="circuitToSubcircuitsDict"></param>
		internal void UpdateCircuitsAndSubcircuitsLists(Dictionary<string, List<SubcircuitNameIDPair>> circuitToSubcircuitsDict)
		{
			// Rebuilds the circuit-to-subcircuit lookup and selects the first circuit in
			// enumeration order. An empty input selects an empty key, which empties Subcircuits.
			// The argument must not be null.
			CircuitToSubcircuitsDictionary.Clear();

			if (circuitToSubcircuitsDict.Count > 0)
			{
				foreach (KeyValuePair<string, List<SubcircuitNameIDPair>> kvp in circuitToSubcircuitsDict)
				{
					CircuitToSubcircuitsDictionary.Add(kvp.Key, new ObservableCollection<SubcircuitNameIDPair>(kvp.Value));
				}
				SelectedCircuitKeyValuePair = CircuitToSubcircuitsDictionary.ElementAt(0);
			}
			else
			{
				SelectedCircuitKeyValuePair = new KeyValuePair<string, ObservableCollection<SubcircuitNameIDPair>> (String.Empty, new ObservableCollection<SubcircuitNameIDPair>());
			}
			// Clear and Add act on the same instance and raise no change for this property, so it
			// is announced explicitly.
			NotifyPropertyChanged(() => CircuitToSubcircuitsDictionary);
		}

		/// <summary>
		/// When a Circuit Section is updated/created via this Dialog, helps update the Preview
		/// </summary>
		internal void UpdateAcceptedValues()
		{
			// Trace mode gives zero to two rows, one for each location with both a globalID and a
			// display name. Subcircuit mode always gives exactly one row, even when its names are
			// empty.
			AcceptedValues.Clear();

			if (IsUsingTrace)
			{
				Header1 = GenericRes.LocationDetails;
				Header2 = GenericRes.Type;

				if (StartLocation.globalID != Guid.Empty && !String.IsNullOrEmpty(StartLocation.displayName))
					AcceptedValues.Add(new AcceptedValue(SelectedCircuitSectionType, StartLocation.displayName, GenericRes.StartLocation, HasInvalidInferredStartLocation));
				if (StopLocation.globalID != Guid.Empty && !String.IsNullOrEmpty(StopLocation.displayName))
					AcceptedValues.Add(new AcceptedValue(SelectedCircuitSectionType, StopLocation.displayName, GenericRes.StopLocation, HasInvalidInferredStopLocation));
			}
			else
			{
				Header1 = GenericRes.CircuitName;
				Header2 = GenericRes.SubcircuitName;
				AcceptedValues.Add(new AcceptedValue(SelectedCircuitSectionType, SelectedCircuitKeyValuePair.Key, SelectedSubcircuit.Name));
			}
		}

		/// <summary>
		/// Use a Deep Copy when changes are only to be stored temporarily (e.g. CircuitDialog modification)
		/// </summary>
		/// <returns></returns>
		internal CircuitSection Clone()
		{
			// The setters below change SectionTraceStatus and clear the inferred locations, so
			// their order decides the clone's final state: SectionTraceStatus is set after them.
			// The inferred locations and the invalid flags are not carried over. Subcircuits is
			// the same collection instance as the original's.
			CircuitSection clone = new(SectionID, new List<CircuitAttribute>(UserAttributes))
			{
				GlobalID = GlobalID,
				SelectedCircuitSectionType = SelectedCircuitSectionType,
				InferConnectivity = InferConnectivity,
				IsUsingTrace = IsUsingTrace,
				StartLocation = StartLocation,
				StopLocation = StopLocation,
				CircuitToSubcircuitsDictionary = new ObservableDictionary<string, ObservableCollection<SubcircuitNameIDPair>>(CircuitToSubcircuitsDictionary),
				SelectedCircuitKeyValuePair = SelectedCircuitKeyValuePair,
				Subcircuits = Subcircuits,
				SelectedSubcircuit = SelectedSubcircuit,
				SectionTraceStatus = SectionTraceStatus,
				Header1 = Header1,
				Header2 = Header2,
			};

			// The rows are the same AcceptedValue instances, so changing one row's properties
			// affects both sections.
			foreach (AcceptedValue v in AcceptedValues)
			{
				clone.AcceptedValues.Add(v);
			}

			return clone;
		}

		#endregion Internal Methods

		#region Nested Classes

		/// <summary>
		/// One preview row. Value1 and Value2 are read under Header1 and Header2 of the owning
		/// section.
		/// </summary>
		public class AcceptedValue
		{
			/// <summary>
			/// Used for subcircuit rows, which are never marked invalid.
			/// </summary>
			public AcceptedValue(string circuitSectionType, string value1, string value2) : this(circuitSectionType, value1, value2, false) { }

			public AcceptedValue(string circuitSectionType, string value1, string value2, bool hasInvalidStartStopLocation)
			{
				CircuitSectionType = circuitSectionType;
				Value1 = value1;
				Value2 = value2;
				HasInvalidStartStopLocation = hasInvalidStartStopLocation;
			}

			public string CircuitSectionType { get; set; }
			public string Value1 { get; set; }
			public string Value2 { get; set; }

			public bool HasInvalidStartStopLocation { get; set; }
		}

		#endregion Nested Classes
	}
}
