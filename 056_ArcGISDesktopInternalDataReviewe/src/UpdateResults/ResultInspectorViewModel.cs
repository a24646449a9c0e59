/*
 * Backs a panel that edits the lifecycle status, correction notes and verification notes of one or
 * more selected reviewer results. Apply picks one numeric lifecycle status. It tries the sampling
 * rules first and otherwise uses the selected status text and the current status. It then writes
 * status, phase, notes, user name and timestamps into each item's PagedItem fields. Afterwards it
 * stores a snapshot of the four editable values, which IsDirty compares against and Cancel copies
 * back. Every other property change re-raises IsDirty, and SubPanelIndex decides which of three
 * sub-panels is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using LocalResources = ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using System.Globalization;
using ArcGIS.Desktop.Internal.DataReviewer.Properties;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
	internal class ResultInspectorViewModel : ViewModelBase
	{
		#region Private Variables

		private RelayCommand _applyCmd;
		private RelayCommand _cancelCmd;
		private bool _lifeCycleStatusChanged;
		private bool _hasSelectedItem;
		private bool _displayNoResultMessage;
		private bool _isEnabled;
		private bool _autoApply;
		private Visibility _applyCancelVisible;
		private int _subPanelIndex;
		private ObservableCollection<string> _updateStatusValues;
		private string _correctionNotes;
		private string _verificationNotes;
		private string _currentStatus;
		/// <summary>
		/// Starts as an empty string rather than null, so a binding reads a string before anything
		/// is assigned.
		/// </summary>
		private string _disabledTextMessage = "";
		private CorrectionStatusProperties _originalCorrectionStatusProperties;
		private CorrectionStatusProperties _newCorrectionStatusProperties;
		/// <summary>
		/// Apply and both status lookups cast every item to ReviewerResultViewModel, and an item of
		/// another type ends in the error shown by Apply's catch; the sampling check looks only at
		/// the first item.
		/// </summary>
		private List<TreeViewItemViewModel> _resultsToUpdate;
		private bool _IsCorrected = true;
		private string _updateStatusLabel = LocalResources.DataReviewerRes.SelectCorrectionStatus;
		/// <summary>
		/// Starts at the SelectStatus placeholder, which IsDirty treats as no choice made yet.
		/// </summary>
		private string _selectedCorrectionStatus = LocalResources.UpdateResultsRes.SelectStatus;
		private bool _isCorrectionNotesExpanded;
		private bool _isVerificationNotesExpanded;
		private bool _isCorrectionNotesEnabled;
		private bool _isVerificationNotesEnabled;
		private string _screenTipVerificationNotes;
		private string _screenTipCorrectionNotes;
		private bool _correctionStatusIsVisible = true;
		#endregion Private Variables

		#region constructor
		/// <summary>
		/// Starts enabled, with Apply and Cancel visible and nothing selected, and listens to its
		/// own PropertyChanged so IsDirty is re-raised after each other property change.
		/// </summary>
		public ResultInspectorViewModel()
		{
			_isEnabled = true;
			_autoApply = false;
			_applyCancelVisible = Visibility.Visible;
			_hasSelectedItem = false;

			_applyCmd = new RelayCommand(() => Apply(), true);
			_cancelCmd = new RelayCommand(() => Cancel(), true);

			this.PropertyChanged += ResultInspectorViewModel_PropertyChanged;
		}

		#endregion constructor

		#region overrides

		public ICommand ApplyCmd { get { return _applyCmd; } }

		/// <summary>
		/// Decides one status for the whole selection, adjusts it per item for mixed selections and
		/// auto apply, writes the fields, then saves the snapshot used by IsDirty and Cancel.
		/// </summary>
		public void Apply()
		{
			try
			{
				LifeCycleStatusChanged = false;
				//determine status (in case of multiple selected items focus on first)
				List<TreeViewItemViewModel> resultsToUpdate = this.ResultsToUpdate;
				int iStatus = -1;
				// A result of -1 means the first item is not a sampling result or no sampling rule
				// matched, so the feature-metadata rules decide instead.
				int iSamplingResultsStatus = GetStatusForSamplingResults();
				if (iSamplingResultsStatus == -1)
				{
					iStatus = GetStatusForFeatureMetadataResults();
				}
				else
				{
					iStatus = iSamplingResultsStatus;
				}
				// The local-time text and the UTC value are taken once, so every item updated in
				// this call gets the same timestamps.
				string correctionDate = System.DateTime.Now.ToString("dddd, MMMM d, yyyy h:mm:ss tt", CultureInfo.CurrentCulture);
				//utc time corresponding to the entered date above
				DateTime dateTime = DateTime.Now.ToUniversalTime();

				foreach (TreeViewItemViewModel item in resultsToUpdate)
				{
					// When no rule matched, iStatus stays -1 and none of the status, phase or note
					// branches below run for any item, yet the snapshot at the end is still saved.
					if (iStatus != -1)
					{
						// Example: in a mixed selection the user picks the LCS_Code_4 text, the
						// lookup returns 4, and an item whose stored status is 3 gets 9 while an
						// item stored at 2 gets 4.
						if (CurrentStatus == LocalResources.DataReviewerRes.DifferentValues)//mixed status situation where item has different status than the item being updated
						{
							if (iStatus == 4 || iStatus == 9)
							{
								// iStatus is declared outside the loop, so a value chosen here for
								// one item carries on to the next item unless that item's stored
								// status is 2 or 3.
								int currentStatus = (int)((ReviewerResultViewModel)item).PagedItem["LIFECYCLESTATUS"];
								if (currentStatus == 2)
								{
									iStatus = 4;
								}
								else if (currentStatus == 3)
								{
									iStatus = 9;
								}
							}
						}
						// With correction notes enabled and the saved auto-apply setting on, the
						// correction codes 2 and 3 are moved straight to 4 and 9, which then take
						// the verification branch below.
						if (this.IsCorrectionNotesEnabled == true && AutoApplyVerification == true) // force feature metadata results to verified state if auto apply setting is on
						{
							if (iStatus == 2)
							{
								iStatus = 4;
							}
							else if (iStatus == 3)
							{
								iStatus = 9;
							}
						}
						((ReviewerResultViewModel)item).PagedItem["LIFECYCLESTATUS"] = iStatus;
						// The status is stored before its phase is worked out. If GetResultPhase
						// throws for a value it does not list, this item keeps the new status
						// without a phase, earlier items stay updated, and the catch shows the
						// error.
						ServiceContracts.reviewerResultPhase resultPhase = ServiceContracts.reviewerResultPhase.reviewerRPUnknown;
						ServiceContracts.reviewerLifeCycleStatus eStatusOfItem = (ServiceContracts.reviewerLifeCycleStatus)iStatus;
						resultPhase = GetResultPhase(eStatusOfItem);
						((ReviewerResultViewModel)item).PagedItem["LIFECYCLEPHASE"] = (int)resultPhase;

					}
					if (iStatus == 2 || iStatus == 3)//correction status
					{
						// DifferentValues in the notes box stands for notes that differ across the
						// selection, so each item keeps its own note unless one was typed;
						// technician and dates are written either way.
						if (this.CorrectionNotes != LocalResources.DataReviewerRes.DifferentValues)
						{
							((ReviewerResultViewModel)item).PagedItem["CORRECTIONSTATUS"] = CorrectionNotes;
						}
						((ReviewerResultViewModel)item).PagedItem["CORRECTIONTECHNICIAN"] = Environment.UserName;
						((ReviewerResultViewModel)item).PagedItem["CORRECTIONDATE"] = correctionDate;
						((ReviewerResultViewModel)item).PagedItem["CORRECTIONDATEUTC"] = dateTime;
					}
					else if (iStatus == 4 ||
						iStatus == 9 ||
						iStatus == 6 ||
						iStatus == 11 ||
						iStatus == 12)
					{
						// Under auto apply the correction fields are filled too, because such
						// results skip the separate correction step.
						if (this.IsCorrectionNotesEnabled == true && AutoApplyVerification == true)
						{
							if (this.CorrectionNotes != LocalResources.DataReviewerRes.DifferentValues)
							{
								((ReviewerResultViewModel)item).PagedItem["CORRECTIONSTATUS"] = CorrectionNotes;
								// Setting the property raises PropertyChanged, and it makes the
								// check below write the correction text as the verification note
								// as well.
								this.VerificationNotes = this.CorrectionNotes; // change verification text to same as correction
							}
							((ReviewerResultViewModel)item).PagedItem["CORRECTIONTECHNICIAN"] = Environment.UserName;
							((ReviewerResultViewModel)item).PagedItem["CORRECTIONDATE"] = correctionDate;
							((ReviewerResultViewModel)item).PagedItem["CORRECTIONDATEUTC"] = dateTime;
						}
						if (this.VerificationNotes != LocalResources.DataReviewerRes.DifferentValues)
						{
							((ReviewerResultViewModel)item).PagedItem["VERIFICATIONSTATUS"] = VerificationNotes;
						}
						((ReviewerResultViewModel)item).PagedItem["VERIFICATIONTECHNICIAN"] = Environment.UserName;
						((ReviewerResultViewModel)item).PagedItem["VERIFICATIONDATE"] = correctionDate;
						((ReviewerResultViewModel)item).PagedItem["VERIFICATIONDATEUTC"] = dateTime;
					}
				}

				//save original values
				CorrectionStatusProperties newProperties = new CorrectionStatusProperties(SelectedCorrectionStatus, CorrectionNotes,
					CurrentStatus, VerificationNotes);
				// Saving the values just written makes IsDirty compare against them and gives
				// Cancel the values to restore.
				OriginalCorrectionStatusProperties = newProperties;
			}
			catch (Exception ex)
			{
				ErrorHandlingUtilities.ShowError(LocalResources.DataReviewerRes.UnableToApplyChanges, MessageType.OK, ex);
			}
			finally
			{
				// Going from false to true at the end marks each Apply as finished for listeners,
				// including one that ended in an error.
				LifeCycleStatusChanged = true;
			}
		}

		/// <summary>
		/// Returns 12 or 11 for the first item when its reviewer code is one of 750 to 753, or -1
		/// otherwise. An empty list yields code 0 from FirstOrDefault and so -1.
		/// </summary>
		private int GetStatusForSamplingResults()
		{
			//determine if the first item is a sampling result (not an exhaustive result)
			int reviewerCode = this.ResultsToUpdate.Select(item => ((ReviewerResultViewModel)item).PagedItem.GetValue<int>("REVIEWERCODE")).FirstOrDefault();
			if (reviewerCode == 750 || reviewerCode == 751 ||
				reviewerCode == 752 || reviewerCode == 753)
			{
				int lifeCycleStatus = this.ResultsToUpdate.Select(item => ((ReviewerResultViewModel)item).PagedItem.GetValue<int>("LIFECYCLESTATUS")).FirstOrDefault();
				// Example: a first item with code 751 and status 4 or 11 gets 12, and one with
				// status 1 or 12 gets 11, whatever status text is selected.
				if (lifeCycleStatus == 4 || lifeCycleStatus == 11)
				{
					return 12;
				}
				else if (lifeCycleStatus == 1 || lifeCycleStatus == 12)
				{
					return 11;
				}
				else if (lifeCycleStatus == 0 || lifeCycleStatus == 10)
				{
					// Only statuses 0 and 10 use the selected text; any other text falls through
					// to -1.
					if (this.SelectedCorrectionStatus.ToString() == LocalResources.UpdateResultsRes.SamplingPassedState)
					{
						return 11;
					}
					else if (this.SelectedCorrectionStatus.ToString() == LocalResources.UpdateResultsRes.SamplingFailedState)
					{
						return 12;
					}
				}
			}
			return -1;
		}
		/// <summary>
		/// Maps the selected status text, and for the review codes also the current status text, to
		/// a numeric status, or -1 when nothing matches.
		/// </summary>
		private int GetStatusForFeatureMetadataResults()
		{
			int selectedLCStatus = -1;
			if (this.SelectedCorrectionStatus.ToString() == LocalResources.DataReviewerRes.CorrectionStatusResolved)
			{
				selectedLCStatus = 2;
			}
			else if (this.SelectedCorrectionStatus.ToString() == LocalResources.DataReviewerRes.CorrectionStatusMarkException)
			{
				selectedLCStatus = 3;
			}
			else
			{

				// DifferentValues passes each of the first three checks. A mixed selection that
				// chooses the LCS_Code_4 text therefore returns 4 here and never 9, and Apply
				// later sets 4 or 9 per item.
				if (this.CurrentStatus == LocalResources.DataReviewerRes.LCS_Code_2_Resolved || this.CurrentStatus == LocalResources.DataReviewerRes.DifferentValues)
				{
					//Resolved
					if (this.SelectedCorrectionStatus.ToString() == LocalResources.DataReviewerRes.LCS_Code_4_Resolved_Acceptable)
					{
						//Resolved - Acceptable
						selectedLCStatus = 4;
						return selectedLCStatus;
					}
				}
				if (this.CurrentStatus == LocalResources.DataReviewerRes.LCS_Code_3_Unresolved || this.CurrentStatus == LocalResources.DataReviewerRes.DifferentValues)
				{
					//Unresolved
					if (this.SelectedCorrectionStatus.ToString() == LocalResources.DataReviewerRes.LCS_Code_4_Resolved_Acceptable)
					{
						selectedLCStatus = 9;
						return selectedLCStatus;
					}
				}
				if (this.CurrentStatus == LocalResources.DataReviewerRes.LCS_Code_2_Resolved || this.CurrentStatus == LocalResources.DataReviewerRes.LCS_Code_3_Unresolved || this.CurrentStatus == LocalResources.DataReviewerRes.DifferentValues)
				{
					if (this.SelectedCorrectionStatus.ToString() == LocalResources.DataReviewerRes.LCS_Code_6_Resolved_Unacceptable)
					{
						selectedLCStatus = 6;
						return selectedLCStatus;
					}
				}
				// Example: current status LCS_Code_9 with the LCS_Code_6 text selected gives 6;
				// this check does not return at once, but nothing after it changes the value.
				if (this.CurrentStatus == LocalResources.DataReviewerRes.LCS_Code_4_Resolved_Acceptable || this.CurrentStatus == LocalResources.DataReviewerRes.LCS_Code_9_Resolved_Exception)
				{
					if (this.SelectedCorrectionStatus.ToString() == LocalResources.DataReviewerRes.LCS_Code_6_Resolved_Unacceptable)
					{
						selectedLCStatus = 6;
					}
				}
			}
			return selectedLCStatus;
		}
		/// <summary>
		/// Groups lifecycle statuses into review, correction or verification phases; Apply stores
		/// the phase next to the status.
		/// </summary>
		private ServiceContracts.reviewerResultPhase GetResultPhase(ServiceContracts.reviewerLifeCycleStatus eStatusOfItem)
		{
			ServiceContracts.reviewerResultPhase resultPhase = ServiceContracts.reviewerResultPhase.reviewerRPUnknown;
			switch (eStatusOfItem)
			{
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSUnknown:
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSReviewed:
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSResolvedUnacceptable:
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSUnresolvedUnacceptable:
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSNew:
					resultPhase = ServiceContracts.reviewerResultPhase.reviewerRPReview;
					break;
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSResolved:
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSMarkAsException:
					resultPhase = ServiceContracts.reviewerResultPhase.reviewerRPCorrection;
					break;
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSResolvedAcceptable:
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSUnresolvedException:
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSUnresolvedAcceptable:
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSResolvedException:
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSPass:
				case ServiceContracts.reviewerLifeCycleStatus.reviewerLCSFail:
					resultPhase = ServiceContracts.reviewerResultPhase.reviewerRPVerification;
					break;
				default:
					// Unlisted values, including -1 cast to the enum, end here; within Apply this
					// lands in its catch block.
					throw new Exception("Invalid Lifecycle status value. Cannot update Lifecycle phase.");
			}
			return resultPhase;
		}

		public ICommand CancelCmd { get { return _cancelCmd; } }

		/// <summary>
		/// Restores the four editable values from the snapshot saved by Apply or assigned by a
		/// caller. Each setter raises PropertyChanged and so re-raises IsDirty.
		/// </summary>
		public void Cancel()
		{
			//reset old values
			SelectedCorrectionStatus = OriginalCorrectionStatusProperties.CorrectionStatus;
			CorrectionNotes = OriginalCorrectionStatusProperties.CorrectionNotes;
			CurrentStatus = OriginalCorrectionStatusProperties.CurrentStatus;
			VerificationNotes = OriginalCorrectionStatusProperties.VerificationNotes;
		}

		public bool LifeCycleStatusChanged
		{
			get { return _lifeCycleStatusChanged; }
			set
			{
				SetProperty(ref _lifeCycleStatusChanged, value, () => LifeCycleStatusChanged);
			}
		}

		/// <summary>
		/// Skips IsDirty itself, so its own notification does not set off another one.
		/// </summary>
		private void ResultInspectorViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "IsDirty")
				NotifyPropertyChanged(() => IsDirty);
		}

		public bool HasSelectedItem
		{
			get { return _hasSelectedItem; }
			set { SetProperty(ref _hasSelectedItem, value, () => HasSelectedItem); }
		}

		public bool DisplayNoResultMessage
		{
			get { return _displayNoResultMessage; }
			set { SetProperty(ref _displayNoResultMessage, value, () => DisplayNoResultMessage); }
		}

		public string DisabledTextMessage
		{
			get { return _disabledTextMessage; }
			set
			{
				SetProperty(ref _disabledTextMessage, value, () => DisabledTextMessage);
			}
		}
		/// <summary>
		/// False with no selection or with the placeholder status. Otherwise it is false only when
		/// the newly built value compares equal with == to the saved snapshot.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				if (HasSelectedItem == false)
					return false;

				//don't mark isdirty if nothing has been selected yet (initial selection is to first item) 
				if (this.SelectedCorrectionStatus == null || this.SelectedCorrectionStatus == LocalResources.UpdateResultsRes.SelectStatus)
				{
					// Replacing null with the placeholder raises a change and so re-raises
					// IsDirty; on that next read the placeholder check returns false without
					// setting anything.
					if (this.SelectedCorrectionStatus == null)
						this.SelectedCorrectionStatus = LocalResources.UpdateResultsRes.SelectStatus;

					return false;
				}

				CorrectionStatusProperties newProperties = new CorrectionStatusProperties(SelectedCorrectionStatus, CorrectionNotes,
					CurrentStatus, VerificationNotes);
                if (newProperties == OriginalCorrectionStatusProperties)
                    return false;

                return true;
			}
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
		}

		/// <summary>
		/// Stores the visibility first and notifies for ApplyCancelVisible explicitly, because that
		/// property has no setter of its own to raise the change.
		/// </summary>
		public bool AutoApply
		{
			get { return _autoApply; }
			set
			{

				if (value == true)
				{
					_applyCancelVisible = Visibility.Collapsed;
				}
				else
				{
					_applyCancelVisible = Visibility.Visible;
				}
				SetProperty(ref _autoApply, value, () => AutoApply);
				NotifyPropertyChanged(() => ApplyCancelVisible);
			}
		}

		public Visibility ApplyCancelVisible
		{
			get { return _applyCancelVisible; }
		}

		public int SubPanelIndex
		{
			get { return _subPanelIndex; }
			set
			{
				// The sub-panels are re-raised only when SetProperty reports that the index
				// changed.
				if (SetProperty(ref _subPanelIndex, value, () => SubPanelIndex))
				{
					ShowPanel(SubPanelIndex);
				}

			}
		}

		/// <summary>
		/// Only raises the three Show properties, whose getters read _subPanelIndex.
		/// </summary>
		internal void ShowPanel(int index)
		{
			NotifyPropertyChanged(() => ShowCorrectionStatus);
			NotifyPropertyChanged(() => ShowVerificationStatus);
			NotifyPropertyChanged(() => ShowDetails);
		}

		/// <summary>
		/// Indexes 0, 1 and 2 show correction, verification and details, and any other index shows
		/// none.
		/// </summary>
		public bool ShowCorrectionStatus
		{
			get { return _subPanelIndex == 0; }
		}

		public bool ShowVerificationStatus
		{
			get { return _subPanelIndex == 1; }
		}

		public bool ShowDetails
		{
			get { return _subPanelIndex == 2; }
		}

		public bool IsCorrected
		{
			get { return _IsCorrected; }
			set { SetProperty(ref _IsCorrected, value, () => IsCorrected); }
		}
		public ObservableCollection<string> UpdateStatusValues
		{
			get { return _updateStatusValues; }
			set
			{
				SetProperty(ref _updateStatusValues, value, () => UpdateStatusValues);
			}
		}

		public string UpdateStatusLabel
		{
			get { return _updateStatusLabel; }
			set
			{
				SetProperty(ref _updateStatusLabel, value, () => UpdateStatusLabel);
			}
		}

		public string SelectedCorrectionStatus
		{
			get { return _selectedCorrectionStatus; }
			set
			{
				SetProperty(ref _selectedCorrectionStatus, value, () => SelectedCorrectionStatus);
			}
		}
		public string CorrectionNotes
		{
			get { return _correctionNotes; }
			set
			{
				SetProperty(ref _correctionNotes, value, () => CorrectionNotes);
			}
		}
		public string VerificationNotes
		{
			get { return _verificationNotes; }
			set
			{
				SetProperty(ref _verificationNotes, value, () => VerificationNotes);
			}
		}

		public string CurrentStatus
		{
			get { return _currentStatus; }
			set
			{
				SetProperty(ref _currentStatus, value, () => CurrentStatus);
			}
		}

		public string SessionUserName { get; set; }

		public CorrectionStatusProperties OriginalCorrectionStatusProperties
		{
			get
			{
				return _originalCorrectionStatusProperties;
			}
			set
			{
				SetProperty(ref _originalCorrectionStatusProperties, value, () => OriginalCorrectionStatusProperties);
			}
		}

		public CorrectionStatusProperties NewCorrectionStatusProperties
		{
			get
			{
				return _newCorrectionStatusProperties;
			}
			set
			{
				SetProperty(ref _newCorrectionStatusProperties, value, () => NewCorrectionStatusProperties);
			}
		}

		public List<TreeViewItemViewModel> ResultsToUpdate
		{
			get
			{
				return _resultsToUpdate;
			}
			set
			{
				SetProperty(ref _resultsToUpdate, value, () => ResultsToUpdate);
			}
		}

		public bool CorrectionStatusIsVisible
		{
			get { return _correctionStatusIsVisible; }
			set
			{
				SetProperty(ref _correctionStatusIsVisible, value, () => CorrectionStatusIsVisible);
			}
		}

		//collapsed expander details

		public bool IsCorrectionNotesExpanded
		{
			get { return _isCorrectionNotesExpanded; }
			set { SetProperty(ref _isCorrectionNotesExpanded, value, () => IsCorrectionNotesExpanded); }
		}
		public bool IsVerificationNotesExpanded
		{
			get { return _isVerificationNotesExpanded; }
			set { SetProperty(ref _isVerificationNotesExpanded, value, () => IsVerificationNotesExpanded); }
		}
		public bool IsCorrectionNotesEnabled
		{
			get { return _isCorrectionNotesEnabled; }
			set { SetProperty(ref _isCorrectionNotesEnabled, value, () => IsCorrectionNotesEnabled); }
		}
		public bool IsVerificationNotesEnabled
		{
			get { return _isVerificationNotesEnabled; }
			set { SetProperty(ref _isVerificationNotesEnabled, value, () => IsVerificationNotesEnabled); }
		}
		public string ScreenTipVerificationNotes
		{
			get { return _screenTipVerificationNotes; }
			set
			{
				SetProperty(ref _screenTipVerificationNotes, value, () => ScreenTipVerificationNotes);
			}
		}
		public string ScreenTipCorrectionNotes
		{
			get { return _screenTipCorrectionNotes; }
			set
			{
				SetProperty(ref _screenTipCorrectionNotes, value, () => ScreenTipCorrectionNotes);
			}
		}
		/// <summary>
		/// Reads from and writes to application settings rather than a field, saving on each set so
		/// the choice outlasts this view model and applies to every instance.
		/// </summary>
		public bool AutoApplyVerification
		{
			get { return Properties.Settings.Default.AutoApply; }
			set
			{
				Properties.Settings.Default.AutoApply = value;
				Properties.Settings.Default.Save();
			}
		}

		#endregion overrides
	}
}
