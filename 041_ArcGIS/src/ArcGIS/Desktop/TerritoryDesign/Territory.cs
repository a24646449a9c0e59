/*
 * Represents one territory in the modify-territories list: its name, keys, lock states and
 * validation flags, plus the commands for renaming it inline. A Territory built from
 * TerritoryProperties turns the comma-separated ValidationErrors string into one boolean flag per
 * violation in ParseViolations, then rolls those flags up into HasOtherIssues and HasIssues. Edit
 * mode changes only through _setEditMode, which saves the name on entry and reports the outcome to
 * the owning ModifyTerritoriesViewModel on exit. Constraint visibility, symbols and command
 * availability are all read through that view model.
 */
using System;
using ArcGIS.Desktop.Framework;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ArcGIS.Desktop.TerritoryDesign.ViewModels;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Linq;
using seldaRex;

namespace ArcGIS.Desktop.TerritoryDesign
{
    internal partial class Territory : PropertyChangedBase
    {
        #region Private/Public Fields 

        /// <summary>
        /// Increased only by the constructor that takes TerritoryProperties; the constructor that
        /// takes only the view model leaves it unchanged. Because it is static, the count is shared
        /// across all view models.
        /// </summary>
        public static int intID = 0; // contains the amount of instance of Class Territory

        private string _name;
        /// <summary>
        /// -1 means there is no primary object ID. LegendImage asks for symbols only when this
        /// value is zero or greater.
        /// </summary>
        public int PrimaryOID { get; set; } = -1;
        private bool _isLocked;
        private bool _isCenterLocked;
        private bool _isInEditMode;
        private bool _hasSelection;
        private bool _isSelected;
        public bool IsParent;
        public bool IsFiltered { get; set; } = true;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds a bare territory tied only to its view model: intID is not increased, no
        /// violations are parsed, and PrimaryOID stays -1.
        /// </summary>
        public Territory(ModifyTerritoriesViewModel vm)
        {
            ViewModel = vm;
        }

        public Territory(ModifyTerritoriesViewModel vm, TerritoryProperties territoryProperties)
        {
            intID++;
            ViewModel = vm;
            Name = territoryProperties.Name;
            ID = territoryProperties.ID;
            ParentID = territoryProperties.ParentID;
            PrimaryOID = territoryProperties.PrimaryOID;
            // isBaseLevel is the negation of HighLevel. Outside the high level, every violation
            // flag therefore ends up false and IsValidated ends up true.
            ParseViolations(territoryProperties, !vm.HighLevel);
            // TerritoryLockedStates is a bit mask, and each lock is tested against its own bit, so
            // a territory can be both locked and center-locked.
            IsLocked = (territoryProperties.TerritoryLockedStates &
                           (int)ETDTerritoryLocks.esriTDTL_Locked) != 0;
            IsCenterLocked = (territoryProperties.TerritoryLockedStates &
                              (int)ETDTerritoryLocks.esriTDTL_CenterLocked) != 0;
            HasSelection = false;
        }

        #endregion

        #region Interface
        /// <summary>
        /// A ref to the owner view model
        /// </summary>
        public ModifyTerritoriesViewModel ViewModel { get; set; }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // ShowDefaultNameText depends on _name, so it is announced again only when the
                // name actually changed.
                if (SetProperty(ref _name, value)) 
                    NotifyPropertyChanged("ShowDefaultNameText");
            }
        }

        /// <summary>
        /// True only while editing a territory that has no ID yet and whose name is null or empty.
        /// </summary>
        public bool ShowDefaultNameText => string.IsNullOrEmpty(_name) && _isInEditMode && ID == null;

        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            set
            {
                SetProperty(ref _isLocked, value);
            }
        }

        public bool IsCenterLocked
        {
            get { return _isCenterLocked; }
            set { SetProperty(ref  _isCenterLocked, value); }
        }

        /// <summary>
        /// primary key value
        /// </summary>
        public Object ID { get; set; }

        /// <summary>
        ///  foreign key value
        /// </summary>
        public Object ParentID { get; set; }

        /// <summary>
        /// Reference to the parent territory
        /// </summary>
        public Territory Parent { get; set; }

        /// <summary>
        /// Each constraint flag is true only at the high level and only when the view model has
        /// that constraint. The formatted text is passed through whatever the level.
        /// </summary>
        public bool HasMaxRadiusConstraint => ViewModel.HighLevel && ViewModel.HasMaxRadiusConstraint;
        public string FormattedMaxRadiusConstraint => ViewModel.FormattedMaxRadiusConstraint;

        public bool HasBufferDistConstraint => ViewModel.HighLevel && ViewModel.HasBufferDistConstraint;
        public string FormattedBufferDistConstraint => ViewModel.FormattedBufferDistConstraint;

        public bool HasCentersMinDistConstraint => ViewModel.HighLevel && ViewModel.HasCentersMinDistConstraint;
        public string FormattedCentersMinDistConstraint => ViewModel.FormattedCentersMinDistConstraint;

        public bool HasCompactnessConstraint => ViewModel.HighLevel && ViewModel.HasCompactnessConstraint;
        public string FormattedCompactnessConstraint => ViewModel.FormattedCompactnessConstraint;

        public bool HasConstraints => HasCompactnessConstraint || HasCentersMinDistConstraint || 
                                      HasBufferDistConstraint || HasMaxRadiusConstraint;

        public bool IsMinVarLimitViolated { get; private set; }
        public bool IsMaxVarLimitViolated { get; private set; }
        public bool IsMaxRadiusViolated { get; private set; }
        public bool IsBufferDistanceViolated { get; private set; }
        public bool IsCentersMinDistanceViolated { get; private set; }
        public bool IsNotCompact { get; private set; }
        public bool IsNotContiguous { get; private set; }
        public bool HasHoles { get; private set; }
        public bool IsNotBalanced { get; private set; }
        public bool IsEmpty { get; private set; }
        public bool HasInvalidCenter { get; private set; }
        public bool HasDuplicatedName { get; private set; }
        public bool HasIssues { get; private set; }
        public bool HasOtherIssues { get; private set; }
        public bool IsValidated { get; private set; }
        
        /// <summary>
        /// propName must name a public property of this class; otherwise GetProperty returns null
        /// and the GetValue call throws. The flag becomes true only when not at base level, the
        /// list is not empty, and one entry equals violation ignoring case. Entries are matched
        /// whole, so " Holes" with a leading space does not match "Holes". A change notification is
        /// raised only when the stored value differs.
        /// </summary>
        private void ParseViolation(List<string> violations, string violation, bool isBaseLevel, string propName)
        {
            var assignableProperty = GetType().GetProperty(propName);
            var propertyValue = assignableProperty.GetValue(this);
            bool newValue = !isBaseLevel && violations?.Count > 0 &&
                            violations.FindIndex(v => v.Equals(violation, StringComparison.OrdinalIgnoreCase)) >= 0;
            if (!Equals(propertyValue, newValue))
            {
                assignableProperty.SetValue(this, newValue);
                NotifyPropertyChanged(propName);
            }
        }

        public void ParseViolations(TerritoryProperties tp, bool isBaseLevel)
        {
            // split ValidationErrors into a list of each validation error
            List<string> validationErrors = null;
            if (!string.IsNullOrEmpty(tp.ValidationErrors))
            {
                // Split keeps empty entries, so "MinLimit,,Holes" gives three items, and only the
                // exact names checked below have any effect. Example: "MinLimit,Holes" sets
                // IsMinVarLimitViolated and HasHoles and clears every other flag.
                validationErrors = tp.ValidationErrors.Split(',').ToList();
            }

            ParseViolation(validationErrors, "MinLimit", isBaseLevel, "IsMinVarLimitViolated");
            ParseViolation(validationErrors, "MaxLimit", isBaseLevel, "IsMaxVarLimitViolated");
            ParseViolation(validationErrors, "MaxRadius", isBaseLevel, "IsMaxRadiusViolated");
            ParseViolation(validationErrors, "BufferDistance", isBaseLevel, "IsBufferDistanceViolated");
            ParseViolation(validationErrors, "CentersMinDistance", isBaseLevel, "IsCentersMinDistanceViolated");
            ParseViolation(validationErrors, "Compactness", isBaseLevel, "IsNotCompact");
            ParseViolation(validationErrors, "Contiguous", isBaseLevel, "IsNotContiguous");
            ParseViolation(validationErrors, "Holes", isBaseLevel, "HasHoles");
            ParseViolation(validationErrors, "Balance", isBaseLevel, "IsNotBalanced");
            ParseViolation(validationErrors, "Empty", isBaseLevel, "IsEmpty");
            ParseViolation(validationErrors, "Center", isBaseLevel, "HasInvalidCenter");
            ParseViolation(validationErrors, "Name", isBaseLevel, "HasDuplicatedName");

            // HasOtherIssues covers every parsed flag except MaxRadius, BufferDistance and
            // CentersMinDistance. It must be computed before HasIssues, which reads it.
            bool parsedHasOtherIssue = IsMinVarLimitViolated || IsMaxVarLimitViolated || IsNotCompact ||
                                       IsNotContiguous || HasHoles || IsNotBalanced || IsEmpty ||
                                       HasInvalidCenter || HasDuplicatedName;
            if (parsedHasOtherIssue != HasOtherIssues)
            {
                HasOtherIssues = parsedHasOtherIssue;
                NotifyPropertyChanged("HasOtherIssues");
            }

            // HasIssues adds the three distance constraints back in, so it is true whenever any
            // parsed flag is true.
            bool parsedHasIssues = HasOtherIssues || IsMaxRadiusViolated || IsBufferDistanceViolated || IsCentersMinDistanceViolated;
            if (parsedHasIssues != HasIssues)
            {
                HasIssues = parsedHasIssues;
                NotifyPropertyChanged("HasIssues");
            }

            // A non-null ValidationErrors counts as validated even when it is empty. An empty
            // string leaves every flag false but IsValidated true, while null at the high level
            // leaves IsValidated false.
            bool parsedIsValidated = tp.ValidationErrors != null || isBaseLevel;
            if(parsedIsValidated != IsValidated)
            {
                IsValidated = parsedIsValidated;
                NotifyPropertyChanged("IsValidated");
            }
        }

        private void _setEditMode(bool value, bool canceled)
        {
            // SetProperty returns true only on a real change, so assigning the same value again
            // never calls OnFinishEditTerritoryName a second time for one edit session.
            if (SetProperty(ref _isInEditMode, value, "IsInEditMode"))
            {
                NotifyPropertyChanged("ShowDefaultNameText");
                NotifyPropertyChanged("OperationsAllowed");
                if (_isInEditMode)
                {
                    // Saved copy of the name. CancelEdit uses it to restore the name, and the exit
                    // branch uses it to tell whether the name changed.
                    _originalName = _name;
                }
                else
                {
                    // Reports the name from before editing, whether Name now differs from it, and
                    // whether the exit came from CancelEdit.
                    ViewModel.OnFinishEditTerritoryName(this, _originalName, Name != _originalName, canceled);
                }
            }
        }

        /// <summary>
        /// Notification for this is raised when edit mode or selection changes, although the value
        /// itself reads only ID and the view model's create-new state.
        /// </summary>
        public bool OperationsAllowed => ID != null && !ViewModel.IsInCreateNewTerritoryProcess;

        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set { _setEditMode(value, false); }
        }

        public bool HasSelection
        {
            get
            {
                return _hasSelection;
            }
            set
            {
                SetProperty(ref _hasSelection, value);
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (SetProperty(ref _isSelected, value))
                {
                    NotifyPropertyChanged("OperationsAllowed");
                    if (!value)
                    {
                        // Deselecting ends editing as a normal finish, not a cancel, so a changed
                        // name is reported as a rename.
                        IsInEditMode = false;
                    }
                }
            }
        }

        private ImageSource _legendImage;

        public ImageSource LegendImage
        {
            get
            {
                // Asks for symbols on the first read. The value returned is whatever is stored at
                // that moment, so it can still be null right after the request.
                if (_legendImage == null && PrimaryOID >= 0)
                {
                    ViewModel.OnSymbolsRequest(this);
                }
                return _legendImage;
            }
            set
            {
                // The incoming image goes through Util.GetConcurrentReadOnlyImage before it is
                // compared and stored.
                if (SetProperty(ref _legendImage, Util.GetConcurrentReadOnlyImage(value)))
                    NotifyPropertyChanged("LegendImage");
            }
        }
        
        public string TipText => Name;

        private RelayCommand _cancelEdit;

        public RelayCommand CancelEdit => _cancelEdit ?? (_cancelEdit = new RelayCommand(() =>
                                              {
                                                  if (_isInEditMode)
                                                  {
                                                      // Restoring the name first makes Name equal
                                                      // _originalName when _setEditMode reports, so a
                                                      // cancel is never reported as a change.
                                                      Name = _originalName;
                                                      _setEditMode(false, true);
                                                  }
                                              }, () => _isInEditMode));

        public bool IgnoreFocusLost { get; set; }

        private RelayCommand _focusLost;

        /// <summary>
        /// Ends editing as a commit when focus leaves, unless IgnoreFocusLost is set. The
        /// CanExecute predicate repeats the same test.
        /// </summary>
        public RelayCommand FocusLost => _focusLost ?? (_focusLost = new RelayCommand(param =>
                                                {
                                                    if (_isInEditMode && !IgnoreFocusLost)
                                                    {
                                                        _setEditMode(false, false);
                                                    }
                                                }, () => _isInEditMode && !IgnoreFocusLost));

        private RelayCommand _startEdit;

        /// <summary>
        /// Entering edit mode requires the territory to be selected, not already editing, and the
        /// view model to have no pending project edits.
        /// </summary>
        public RelayCommand StartEdit => _startEdit ?? (_startEdit = new RelayCommand(() =>
                                             {
                                                 _setEditMode(true, false);
                                             }, () => !_isInEditMode && _isSelected && !ViewModel.HasProjectEdits));

        private RelayCommand _finishEdit;

        /// <summary>
        /// Commits the edit, and does nothing when not in edit mode.
        /// </summary>
        public RelayCommand FinishEdit => _finishEdit ?? (_finishEdit = new RelayCommand(() =>
                                              {
                                                  if (_isInEditMode)
                                                  {
                                                      _setEditMode(false, false);
                                                  }
                                              }, () => _isInEditMode));

        private string _originalName;

        #endregion

    }
}
