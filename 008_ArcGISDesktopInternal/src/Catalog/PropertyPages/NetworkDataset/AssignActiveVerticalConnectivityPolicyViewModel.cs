/*
 * Drives a dialog where the user picks the active vertical connectivity policy for a network
 * dataset and sees which edge sources stay active under it. Initialize records the original
 * policy, builds one item per policy value, wraps the non-null candidate sources in a sorted and
 * grouped view, and subscribes to each source's PropertyChanged. Uninitialize detaches those
 * handlers and drops the view. Choosing a policy resets each source's IsActiveEdit and recomputes
 * status, as does an IsActiveEdit change on an edge source. ShowDefaultDialog runs the whole cycle
 * and reverts the sources when the choice is not accepted.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	#region Public Enums and Structs Section

	/// <summary>
	/// View model bound to the dialog; status and validity come from UpdateStatus, and the
	/// informational text comes from UpdateInfoStatus.
	/// </summary>
	public sealed class AssignActiveVerticalConnectivityPolicyViewModel : ViewModelBase
	{
		#region Private Fields

		/// <summary>
		/// Stays null until OnOk or OnCancel sets it; ShowDefaultDialog treats only true as
		/// acceptance.
		/// </summary>
		private bool? _dialogResult = null;

		private bool _isInitialized = false;
		private bool _isValid = false;

		private string _statusMessageLabel = String.Empty;
		private bool _showStatusMessageLabel = false;
		private MessageType _statusMessageType = MessageType.None;

		private string _infoMessageLabel = String.Empty;
		private bool _showInfoMessageLabel = false;

		/// <summary>
		/// Wherever it is read, a null selection is treated as VerticalConnectivityPolicy.None.
		/// </summary>
		private VerticalConnectivityPolicyItemViewModel _activeVerticalConnectivityPolicyItem = null;

		/// <summary>
		/// True only when the chosen policy is ZCoordinates and the original policy was not;
		/// UpdateInfoStatus sets it.
		/// </summary>
		private bool _supportsAnyIsActiveStatusEdit = false;

		/// <summary>
		/// Both flags are derived by UpdateStatus from edge-type sources only.
		/// </summary>
		private bool _hasAnyActiveEdgeSources = false;
		private bool _hasAnyCandidateEdgeSources = false;

		#endregion

		#region Constructors

		public AssignActiveVerticalConnectivityPolicyViewModel() : base()
		{
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Finalization is suppressed in the constructor; the owner detaches the per-source handlers by calling Uninitialize.
		/// </summary>
		~AssignActiveVerticalConnectivityPolicyViewModel()
		{
			Uninitialize();
		}

		#endregion

		#region Private and Internal Members

		/// <summary>
		/// Policy passed to Initialize; UpdateInfoStatus compares each new selection against it.
		/// </summary>
		private VerticalConnectivityPolicy OriginalVerticalConnectivityPolicyEnumValue
		{ get; set; }

		/// <summary>
		/// Set only by Initialize outside test mode; while it is null, UpdateStatus never demands a
		/// vertical coordinate system.
		/// </summary>
		private bool? HasVerticalCoordinateSystem
		{ get; set; }

		/** Initialization */

		public void Initialize(VerticalConnectivityPolicy activeVerticalConnectivityPolicyEnumValue,
			IEnumerable<NetworkSourceViewModel> candidateNetworkSources,
			SpatialReference sr)
		{
			// Clearing the flag first stops the ActiveVerticalConnectivityPolicyItem setter below
			// from resetting sources and calling UpdateStatus before the views and handlers exist.
			IsInitialized = false;

			if (!FrameworkApplication.TestMode)
			{
				// A null sequence becomes an empty array, and null entries are dropped before
				// anything is bound.
				NetworkSourceViewModel[] nsvmArray = candidateNetworkSources?.Where(s => s != null).ToArray() ?? Array.Empty<NetworkSourceViewModel>();
				foreach (NetworkSourceViewModel nsvm in nsvmArray)
				{
					nsvm.ResetIsActiveEdit(activeVerticalConnectivityPolicyEnumValue);
				}

				// Must be set before ActiveVerticalConnectivityPolicyItem, because that setter
				// calls UpdateInfoStatus, which reads the original value.
				OriginalVerticalConnectivityPolicyEnumValue = activeVerticalConnectivityPolicyEnumValue;
				// One selectable item per enum member, in declaration order, so FirstOrDefault
				// below finds a match for any defined value.
				VerticalConnectivityPolicyItemArray = Enum.GetValues<VerticalConnectivityPolicy>().Select(
					(enumValue) => { return new VerticalConnectivityPolicyItemViewModel(enumValue); }).ToArray();
				ActiveVerticalConnectivityPolicyItem = VerticalConnectivityPolicyItemArray.FirstOrDefault(
					(item) => { return item.EnumValue == activeVerticalConnectivityPolicyEnumValue; });
				VerticalConnectivityPolicyItemsView = new CollectionViewSource() { Source = VerticalConnectivityPolicyItemArray }.View;
				HasVerticalCoordinateSystem = GeoDatasetSchemaPropsBase.QueryHasVerticalCoordinateSystem(sr);

				SourceItemsView = new CollectionViewSource() { Source = nsvmArray }.View;
				// Sorting and grouping follow the property name lists that NetworkSourceViewModel
				// publishes.
				InitializeSourceItemsViewSortGroupDescriptions();
			}

			// Sources are read back through the view, so the handlers below attach only to sources
			// the view holds.
			IEnumerable<NetworkSourceViewModel> sourceItemsEnumerable = this.SourceItems;
			if (sourceItemsEnumerable != null)
			{
				foreach (NetworkSourceViewModel source in sourceItemsEnumerable)
				{
					// Lets an edit to an edge source's IsActiveEdit re-run UpdateStatus while the
					// dialog is open.
					source.PropertyChanged += NetworkSource_IsActiveEdit_PropertyChanged;
				}
			}

			// Status is computed here because the selection setter above skipped it while
			// IsInitialized was false.
			UpdateStatus();
			// Resets the result so that a value from an earlier run cannot be read as this run's
			// answer.
			this.DialogResult = default(bool?);
			IsInitialized = true;
		}

		/// <summary>
		/// Reverses Initialize. Handlers are removed before the view is dropped, because afterwards
		/// the sources can no longer be reached through SourceItems.
		/// </summary>
		public void Uninitialize()
		{
			IsInitialized = false;

			IEnumerable<NetworkSourceViewModel> sourceItemsEnumerable = this.SourceItems;
			if (sourceItemsEnumerable != null)
			{
				foreach (NetworkSourceViewModel source in sourceItemsEnumerable)
				{
					source.PropertyChanged -= NetworkSource_IsActiveEdit_PropertyChanged;
				}
			}

			SourceItemsView = null;
			UpdateStatus();
			this.DialogResult = default(bool?);
		}

		#endregion

		#region Public Properties

		/// <summary> isInitialized </summary>
		public bool IsInitialized
		{
			get { return _isInitialized; }
			set { SetProperty(ref _isInitialized, value, () => IsInitialized); }
		}

		/// <summary> isValid </summary>
		public bool IsValid
		{
			get { return _isValid; }
			set { SetProperty(ref _isValid, value, () => IsValid); }
		}

		public string StatusMessageLabel
		{
			get { return _statusMessageLabel; }
			set { SetProperty(ref _statusMessageLabel, value, () => StatusMessageLabel); }
		}
		public bool ShowStatusMessageLabel
		{
			get { return _showStatusMessageLabel; }
			set { SetProperty(ref _showStatusMessageLabel, value, () => ShowStatusMessageLabel); }
		}
		public MessageType StatusMessageType
		{
			get { return _statusMessageType; }
			set { SetProperty(ref _statusMessageType, value, () => StatusMessageType); }
		}

		public string InfoMessageLabel
		{
			get { return _infoMessageLabel; }
			set { SetProperty(ref _infoMessageLabel, value, () => InfoMessageLabel); }
		}
		public bool ShowInfoMessageLabel
		{
			get { return _showInfoMessageLabel; }
			set { SetProperty(ref _showInfoMessageLabel, value, () => ShowInfoMessageLabel); }
		}

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		public VerticalConnectivityPolicyItemViewModel ActiveVerticalConnectivityPolicyItem
		{
			get { return _activeVerticalConnectivityPolicyItem; }
			set
			{
				// Runs on every assignment, before the field is stored and even when the value is
				// unchanged, so the info message always matches the incoming selection.
				UpdateInfoStatus(value?.EnumValue ?? VerticalConnectivityPolicy.None);
				if (SetProperty(ref _activeVerticalConnectivityPolicyItem, value, () => ActiveVerticalConnectivityPolicyItem))
				{
					// A change made during Initialize skips the reset; Initialize has already
					// aligned the sources and calls UpdateStatus itself.
					if (IsInitialized)
					{
						if (this.SourceItems != null)
						{
							foreach (NetworkSourceViewModel source in this.SourceItems)
							{
								// A null selection resets the sources as if for
								// VerticalConnectivityPolicy.None.
								source.ResetIsActiveEdit(value?.EnumValue ?? VerticalConnectivityPolicy.None);
							}
						}
						UpdateStatus();
					}
				}
			}
		}
		public bool SupportsAnyIsActiveStatusEdit
		{
			get { return _supportsAnyIsActiveStatusEdit; }
			set { SetProperty(ref _supportsAnyIsActiveStatusEdit, value, () => SupportsAnyIsActiveStatusEdit); }
		}

		public ICollectionView VerticalConnectivityPolicyItemsView
		{ get; set; }

		public VerticalConnectivityPolicyItemViewModel[] VerticalConnectivityPolicyItemArray
		{ get; set; }

		public ICollectionView SourceItemsView
		{ get; set; }

		/// <summary>
		/// Sources are taken from the view rather than from a stored list, so Uninitialize setting
		/// SourceItemsView to null also cuts off this sequence.
		/// </summary>
		public IEnumerable<NetworkSourceViewModel> SourceItems
		{ get { return EnumerableUtility.ConvertAll<NetworkSourceViewModel>(this.SourceItemsView); } }

		public bool HasAnyActiveEdgeSources
		{
			get { return _hasAnyActiveEdgeSources; }
			set { SetProperty(ref _hasAnyActiveEdgeSources, value, () => HasAnyActiveEdgeSources); }
		}
		public bool HasAnyCandidateEdgeSources
		{
			get { return _hasAnyCandidateEdgeSources; }
			set { SetProperty(ref _hasAnyCandidateEdgeSources, value, () => HasAnyCandidateEdgeSources); }
		}

		#endregion

		#region Commands and Events

		/// <summary>
		/// Ignores senders that are not NetworkSourceViewModel instances, senders without a model,
		/// and null event args.
		/// </summary>
		private void NetworkSource_IsActiveEdit_PropertyChanged(object sender, PropertyChangedEventArgs eargs)
		{
			NetworkSourceViewModel nsvmSender = sender as NetworkSourceViewModel;
			if (nsvmSender == null) { return; }

			if (nsvmSender.NetworkSourceModel == null) { return; }

			if (eargs == null) { return; }
			string propertyName = eargs.PropertyName;

			switch (propertyName)
			{
				case "IsActiveEdit":
					// Only edge sources can change the status, because UpdateStatus counts only
					// edges when deciding whether any source is active.
					if (nsvmSender.NetworkElementType == esriNetworkElementType.esriNETEdge)
					{
						UpdateStatus();
					}
					break;
				default:
					break;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns (accepted, chosen policy). Accepted is true only when OK was pressed and the
		/// policy differs from the incoming one. For example, if the incoming policy is
		/// ZCoordinates and the user picks ZCoordinates and presses OK, the result is (false,
		/// ZCoordinates) and the sources are reset. The chosen policy is returned even when
		/// accepted is false.
		/// </summary>
		internal static (bool, VerticalConnectivityPolicy) ShowDefaultDialog(VerticalConnectivityPolicy verticalConnectivityPolicyEnumValue,
			IEnumerable<NetworkSourceViewModel> candidateNetworkSources, SpatialReference sr)
		{
			candidateNetworkSources ??= Array.Empty<NetworkSourceViewModel>();

			AssignActiveVerticalConnectivityPolicyViewModel avcpViewModel = new AssignActiveVerticalConnectivityPolicyViewModel();
			avcpViewModel.Initialize(verticalConnectivityPolicyEnumValue, candidateNetworkSources, sr);
			// The selection and DialogResult are read once ShowDialog returns.
			DialogManager.ShowDialog(avcpViewModel, null, null);

			VerticalConnectivityPolicy chosenActiveVerticalConnectivityPolicy =
				avcpViewModel.ActiveVerticalConnectivityPolicyItem?.EnumValue ?? VerticalConnectivityPolicy.None;

			bool chosenOK = ((avcpViewModel.DialogResult == true) && (chosenActiveVerticalConnectivityPolicy != verticalConnectivityPolicyEnumValue));

			// Detaching first keeps the reset loop below from triggering UpdateStatus through the
			// handlers.
			avcpViewModel.Uninitialize();

			if (!chosenOK)
			{
				// Returns each candidate's edit state to the incoming policy, so a cancelled or
				// unchanged choice leaves no pending active-state edits.
				foreach (NetworkSourceViewModel source in candidateNetworkSources)
				{
					source.ResetIsActiveEdit(verticalConnectivityPolicyEnumValue);
				}
			}

			return (chosenOK, chosenActiveVerticalConnectivityPolicy);
		}

		/// <summary>
		/// OnCancel and OnOk only record the result and return a completed task.
		/// </summary>
		public Task OnCancel()
		{
			this.DialogResult = false;
			return Task.FromResult(0);
		}

		public Task OnOk()
		{
			this.DialogResult = true;
			return Task.FromResult(0);
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Does nothing in test mode, where Initialize builds no view.
		/// </summary>
		internal void InitializeSourceItemsViewSortGroupDescriptions()
		{
			if (FrameworkApplication.TestMode) { return; }

			string[] sortPropertyNames = NetworkSourceViewModel.OrderedSortPropertyNames;
			string[] groupPropertyNames = NetworkSourceViewModel.OrderedGroupPropertyNames;
			ItemsViewShapingUtility.InitializeSortGroupDescriptions(
				this.SourceItemsView, sortPropertyNames, groupPropertyNames, false);
		}

		/// <summary>
		/// Recomputes the edge-source flags, the status message, its severity and IsValid. Example:
		/// with ZCoordinates chosen and HasVerticalCoordinateSystem false, needsVCS is true, the Z
		/// error is shown and IsValid is false. With no active edge source but some edge source
		/// that supports editing, the "no active edge sources" error is shown. If every edge
		/// condition passes, an active source that cannot be edited and whose IsActiveEdit is false
		/// is named in a warning, and IsValid stays true.
		/// </summary>
		private void UpdateStatus()
		{
			NetworkSourceViewModel[] sourceViewModelArray =
				this.SourceItems?.Where((s) => { return s.NetworkElementType == esriNetworkElementType.esriNETEdge; }).ToArray() ?? Array.Empty<NetworkSourceViewModel>();

			this.HasAnyActiveEdgeSources =
				sourceViewModelArray.Any((s) => { return s.IsActiveEdit; });
			// A source that is already active counts as a candidate, so this flag is never false
			// while HasAnyActiveEdgeSources is true.
			this.HasAnyCandidateEdgeSources =
				(this.HasAnyActiveEdgeSources) || sourceViewModelArray.Any((s) => { return s.ItemSupportsActiveEdit; });

			bool needsVCS = false;
			// A vertical coordinate system is required only when its presence is known and the
			// policy is ZCoordinates.
			if (this.HasVerticalCoordinateSystem.HasValue && ((this.ActiveVerticalConnectivityPolicyItem?.EnumValue ?? VerticalConnectivityPolicy.None) == VerticalConnectivityPolicy.ZCoordinates))
			{
				needsVCS = !this.HasVerticalCoordinateSystem.Value;
			}

			// Any reason in requiresActive is an error that makes the dialog invalid.
			bool requiresActive = needsVCS || !this.HasAnyActiveEdgeSources;

			string[] unassignedNetworkSourceArray = Array.Empty<string>();
			bool unassignedSourcesAffect = false;
			if (!requiresActive)
			{
				// Collects names of sources of any element type that are active now but would
				// become inactive and cannot be edited back.
				unassignedNetworkSourceArray = this.SourceItems.Where(
					(s) => { return !s.ItemSupportsActiveEdit && (s.IsActive != s.IsActiveEdit) && s.IsActive; }).Select(
						(s) => { return s.NetworkSourceName; }).ToArray();
				unassignedSourcesAffect = unassignedNetworkSourceArray.Length != 0;
			}

			string statusMessageLabel = String.Empty;
			if (requiresActive)
			{
				if (needsVCS)
				{
					statusMessageLabel = SourceSettingsPropertyPageViewRes.NetworkDatasetError_VerticalConnectivityPolicyUseZsButTargetFDSHasNoneVCS;
				}
				else if (!this.HasAnyCandidateEdgeSources)
				{
					statusMessageLabel = SourceSettingsPropertyPageViewRes.NetworkDatasetError_VerticalConnectivityPolicyNoCandidateActiveEdgeSources;
				}
				else if (!this.HasAnyActiveEdgeSources)
				{
					statusMessageLabel = SourceSettingsPropertyPageViewRes.NetworkDatasetError_NoActiveEdgeSources;
				}
			}
			else if (unassignedSourcesAffect)
			{
				if (unassignedNetworkSourceArray.Length != 0)
				{
					// Names are joined with the default list delimiter into the single argument of
					// the warning format.
					string sourceNamesString = String.Join(StringUtility.DefaultListDelimiter(true, true), unassignedNetworkSourceArray);
					statusMessageLabel = String.Format(SourceSettingsPropertyPageViewRes.NetworkDatasetWarning_VerticalConnectivityPolicyAutoRemovedSourcesFormat1Arg, sourceNamesString);
				}
			}

			// A message is shown only when it is non-blank. Its severity is Error when
			// requiresActive is true and Warning otherwise.
			if ((requiresActive || unassignedSourcesAffect) && !String.IsNullOrWhiteSpace(statusMessageLabel))
			{
				this.ShowStatusMessageLabel = true;
				this.StatusMessageLabel = statusMessageLabel;
				this.StatusMessageType = requiresActive ? MessageType.Error : MessageType.Warning;
			}
			else
			{
				this.ShowStatusMessageLabel = false;
				this.StatusMessageLabel = String.Empty;
				this.StatusMessageType = MessageType.None;
			}

			this.IsValid = !requiresActive;
		}

		/// <summary>
		/// Example: if the original policy is None and the new policy is ZCoordinates,
		/// SupportsAnyIsActiveStatusEdit becomes true and the "can edit" text is used. If both are
		/// ZCoordinates, it is false and the "cannot edit" text is used. The info label is shown in
		/// either case.
		/// </summary>
		private void UpdateInfoStatus(VerticalConnectivityPolicy enumValue)
		{
			this.SupportsAnyIsActiveStatusEdit =
				(enumValue == VerticalConnectivityPolicy.ZCoordinates) && (this.OriginalVerticalConnectivityPolicyEnumValue != VerticalConnectivityPolicy.ZCoordinates);

			this.InfoMessageLabel = this.SupportsAnyIsActiveStatusEdit ?
				SourceSettingsPropertyPageViewRes.NetworkDatasetInformation_VerticalConnectivityPolicyCanEditYesActiveSources :
				SourceSettingsPropertyPageViewRes.NetworkDatasetInformation_VerticalConnectivityPolicyCanEditNoActiveSources;

			this.ShowInfoMessageLabel = true;
		}

		#endregion
	}

	#endregion
}
