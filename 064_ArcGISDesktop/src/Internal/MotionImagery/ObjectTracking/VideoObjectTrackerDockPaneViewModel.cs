/*
 * Binds a dock pane to the object tracker of the active video player so the user can list, add,
 * move, remove and reacquire tracked targets and edit tracking settings. SetVideoObjectTracker is
 * the single switch point: it detaches from the old tracker's events, loads the new tracker's
 * activation state, model and targets, and only then subscribes, so later tracker events keep the
 * target list current. The target list is an ObservableCollection shared with WPF through
 * collection synchronization on _viewLock, and every rebuild of it takes that lock. Settings are
 * edited on _selectedModel, a copy of one entry in the shared tracking model list; they are
 * written back and serialized only on apply, and cancel re-copies the stored entry. Model packages
 * (.dlpk) are unzipped into the model folder, after an optional portal download, and registered in
 * the shared model lists that the pane's list views wrap.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using ArcGIS.Desktop.MotionImagery;
using ArcGIS.Desktop.MotionImagery.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking
{
    /// <summary>
    /// Implements IDisposable so the dispose path can detach tracker and player events and turn off
    /// collection synchronization for the target list.
    /// </summary>
    internal class VideoObjectTrackerDockPaneViewModel : DockPane, IDisposable
    {
        /// <summary>
        /// Tracker currently bound to the pane; null while the pane is hidden or no video player is
        /// active. Replace it only through SetVideoObjectTracker so its events are moved with it.
        /// </summary>
        private VideoObjectTracker _tracker = null;
        /// <summary>
        /// Set by any settings setter that changes _selectedModel; enables Apply and Cancel.
        /// OnSelectedModelChanged and InvokeApplySettingUpdate clear it.
        /// </summary>
        private bool _settingDirty = false;
        /// <summary>
        /// Bound tab selection; IsTrackingActivated sets it to 1 while tracking is active and to 0
        /// otherwise.
        /// </summary>
        private int _tabIndex = 0;
        private bool _isTrackingActivated = false;
        private bool _disposed = false;
        /// <summary>
        /// Lock shared with WPF through EnableCollectionSynchronization; ObjectTrackerTargetUpdated
        /// holds it while it edits _targetCollection, and Dispose holds it while it turns
        /// synchronization off.
        /// </summary>
        private readonly object _viewLock = new object();
        /// <summary>
        /// One row per tracker object, matched to the tracker's list by ID; only
        /// ObjectTrackerTargetUpdated adds, updates or removes rows.
        /// </summary>
        private readonly ObservableCollection<VideoObjectTrackerTarget> _targetCollection = new ObservableCollection<VideoObjectTrackerTarget>();
        /// <summary>
        /// Starts as an empty ArrayList so every command's CanExecute sees a count of 0 before the
        /// first selection. InvokeSelectionChanged then replaces it with the grid's live
        /// SelectedItems.
        /// </summary>
        public IList SelectedItemsList { get; set; } = new ArrayList();

        public VideoObjectTrackerDockPaneViewModel()
        {
            // Move needs exactly one selected row, and IsSelectedTrackerActive must be true; with
            // a single row, that means the row is not Removed.
            MoveCmd = new RelayCommand(() => InvokeMoveTarget(), () =>
            {
                return SelectedItemsList.Count == 1 && IsSelectedTrackerActive;
            }, true);

            // Adding is allowed only when a tracker is bound and reports user mode.
            AddCmd = new RelayCommand(() => InvokeAddTarget(), () =>
            {
                if (_tracker == null || !_tracker.IsUserMode)
                    return false;
                return true;
            }, true);

            // Remove needs at least one selected row that is not Removed. Delete, below, only
            // needs a selection, so rows that are already Removed can still be deleted.
            RemoveCmd = new RelayCommand(() => InvokeRemoveTarget(), () =>
            {
                return SelectedItemsList.Count > 0 && IsSelectedTrackerActive;
            }, true);

            DeleteCmd = new RelayCommand(() => InvokeDeleteTarget(), () =>
            {
                return SelectedItemsList.Count > 0;
            }, true);

            // Reacquire is the opposite of Move: exactly one selected row, and that row is in the
            // Removed status.
            ReacquireCmd = new RelayCommand(() => InvokeReacquireTarget(), () =>
            {
                return SelectedItemsList.Count == 1 && !IsSelectedTrackerActive;
            }, true);

            // The command parameter is cast to SelectionChangedEventArgs so the handler can reach
            // the DataGrid that raised the event.
            SelectionChangedCmd = new RelayCommand((e) =>
            {
                InvokeSelectionChanged(e as SelectionChangedEventArgs);
            }, () => { return true; }, true);

            AddModelFromPathCmd = new RelayCommand(() =>
            {
                InvokeAddModelFromPath();
            }, () => { return true; }, true);

            // Apply and Cancel are enabled only while unapplied edits exist.
            ApplySettingUpdateCmd = new RelayCommand(() =>
            {
                InvokeApplySettingUpdate();
            }, () => { return _settingDirty; }, true);

            CancelSettingUpdateCmd = new RelayCommand(() =>
            {
                InvokeCancelSettingUpdate();
            }, () => { return _settingDirty; }, true);

            AutoDetectorPathBrowseCmd = new RelayCommand(() =>
            {
                InvokeBrowseAutoDetectorPath();
            }, () => { return true; }, true);

            // The views wrap the shared static lists, so models added through
            // VideoObjectTrackerModel appear once a view is refreshed.
            AutoDetectorModelList = new ListCollectionView(VideoObjectTrackerModel.DLAutoDetectorModelList);
            ModelList = new ListCollectionView(VideoObjectTrackerModel.DLTrackingModelList);

            #region Tracking Model
            // Preselects the first tracking model by writing the fields directly rather than the
            // SelectedModelIndex setter. No tracker is bound yet, so nothing is pushed to a
            // tracker and no notifications are raised.
            if (VideoObjectTrackerModel.DLTrackingModelList.Count > 0)
            {
                _selectedModelIndex = 0;
                _selectedModel.Copy(VideoObjectTrackerModel.DLTrackingModelList[0]);
            }
            #endregion

            // Bindings read targets through this view source. Synchronization lets the collection
            // change off the UI thread, provided the writer holds _viewLock.
            TargetCollectionViewSource = new CollectionViewSource() { Source = _targetCollection };
            BindingOperations.EnableCollectionSynchronization(_targetCollection, _viewLock);

            // Lets the pane follow the user between players. Dispose and the finalizer
            // unsubscribe.
            ActivePlayerChangedEvent.Subscribe(OnActiveVideoPaneChanged);
        }

        /// <summary>
        /// After the base initialization, the pane hides itself when the license validation call
        /// returns true.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            if (await MotionImageryModule.ValidateLicenseAsync())
                this.Hide();
        }

        /// <summary>
        /// Looks up the pane by its registered ID and activates it; does nothing if the pane is not
        /// found.
        /// </summary>
        internal static void Show()
        {
            DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_motionimagery_VideoObjectTrackerDockPane");
            pane?.Activate();
        }
        /// <summary>
        /// Becoming visible binds the active player's tracker when that player is a
        /// VideoPlayerInternal. Hiding binds null, which detaches tracker events and clears the
        /// target list.
        /// </summary>
        protected override void OnShow(bool isVisible)
        {
            if (MotionImageryModule.ValidateLicense())
                this.Hide();

            SetVideoObjectTracker(isVisible ?
                (MotionImageryModule.ActivePlayerInternal as VideoPlayerInternal)?.VideoObjectTracker : null);
        }
        /// <summary>
        /// Finalizer path: stops following player changes and detaches from the current tracker's
        /// events.
        /// </summary>
        ~VideoObjectTrackerDockPaneViewModel()
        {
            ActivePlayerChangedEvent.Unsubscribe(OnActiveVideoPaneChanged);
            this.Disconnect();
        }
        /// <summary>
        /// Order matters: detach from the old tracker, assign and read the new one, rebuild
        /// targets, then attach. Attaching last keeps the rebuild below from also firing this
        /// pane's handlers.
        /// </summary>
        private void SetVideoObjectTracker(VideoObjectTracker tracker)
        {
            #region Clear previous data.
            Disconnect();
            #endregion

            #region Reset values.
            // The assignment happens inside the condition. A null tracker only resets the
            // activation flag, so the selected model and the unapplied settings stay as they were.
            if ((_tracker = tracker) != null)
            {
                IsTrackingActivated = _tracker.IsActive;
                if (_tracker.Model != null)
                {

                    // Matches the tracker's model to the shared list by Name. For example, a
                    // tracker model named like the third list entry gives index 2; no match, or no
                    // model, falls back to index 0 when the list is not empty. The
                    // SelectedModelIndex setter then calls UpdateModel on the tracker and reloads
                    // the edit copy.
                    int idx = VideoObjectTrackerModel.DLTrackingModelList.FindIndex(m => m.Name == _tracker.Model.Name);
                    if (idx >= 0)
                        SelectedModelIndex = idx;
                    else
                    {
                        if (VideoObjectTrackerModel.DLTrackingModelList.Count > 0)
                            SelectedModelIndex = 0;
                    }
                }
                else
                {
                    if (VideoObjectTrackerModel.DLTrackingModelList.Count > 0)
                        SelectedModelIndex = 0;
                }
            }
            else
            {
                IsTrackingActivated = false;
            }
            // Rebuilds the rows from the new tracker's targets. A null tracker fails the sender
            // type test and clears the list, and a null target list also clears it.
            ObjectTrackerTargetUpdated(_tracker, _tracker?.TrackerTargets);
            #endregion

            //Connect after resetting data to avoid double triggering callbacks.
            Connect();
            // Raised by hand because IsTrackingAvailable is computed from _tracker and has no
            // setter.
            NotifyPropertyChanged(() => IsTrackingAvailable);
        }
        public bool IsTrackingAvailable
        {
            get
            {
                return _tracker != null;
            }
        }
        public CollectionViewSource TargetCollectionViewSource { get; private set; }

        /// <summary>
        /// True when any selected row is not Removed. It is recomputed on each selection change and
        /// after each target update, and the Move, Remove and Reacquire predicates read it.
        /// </summary>
        private bool IsSelectedTrackerActive { get; set; } = false;

        /// <summary>
        /// Must be paired with Disconnect before _tracker changes; otherwise the earlier tracker
        /// keeps calling these handlers and overwrites the rows.
        /// </summary>
        private void Connect()
        {
            if (_tracker != null)
            {
                _tracker.TrackerListUpdated += ObjectTrackerTargetUpdated;
                _tracker.TrackerActivationChanged += OnTrackerActivationChanged;
            }
        }
        private void Disconnect()
        {
            if (_tracker != null)
            {
                _tracker.TrackerListUpdated -= ObjectTrackerTargetUpdated;
                _tracker.TrackerActivationChanged -= OnTrackerActivationChanged;
            }
        }
        public int TabIndex
        {
            get
            {
                return _tabIndex;
            }
            set
            {
                SetProperty(ref _tabIndex, value, () => TabIndex);
            }
        }

        #region  Auto Track Model
        public ListCollectionView AutoDetectorModelList { get; private set; }

        private int _autoDetectorModelIndex = -1;
        /// <summary>
        /// The setter also writes AutoDetectorName from the detector list, or an empty name for -1.
        /// Because that name setter marks settings dirty, picking a different detector enables
        /// Apply.
        /// </summary>
        public int AutoDetectorModelIndex
        {
            get
            {
                return _autoDetectorModelIndex;
            }
            set
            {
                SetProperty(ref _autoDetectorModelIndex, value, () => AutoDetectorModelIndex);
                AutoDetectorName = _autoDetectorModelIndex >= 0 ?
                        VideoObjectTrackerModel.DLAutoDetectorModelList[_autoDetectorModelIndex] : "";
            }
        }
        #endregion

        #region Model List
        public ListCollectionView ModelList { get; private set; }

        private VideoObjectTrackerModel _selectedModel = new VideoObjectTrackerModel();
        private int _selectedModelIndex = -1;
        /// <summary>
        /// The setter stores the index, pushes the chosen list entry to the bound tracker, and
        /// re-copies the entry into _selectedModel, which drops any unapplied edits.
        /// </summary>
        public int SelectedModelIndex
        {
            get
            {
                return _selectedModelIndex;
            }
            set
            {
                SetProperty(ref _selectedModelIndex, value, () => SelectedModelIndex);
                if (_tracker != null)
                    _tracker.UpdateModel(VideoObjectTrackerModel.DLTrackingModelList[_selectedModelIndex]);

                OnSelectedModelChanged();
            }
        }
        #endregion

        #region Track Settings

        /// <summary>
        /// Each settings property below follows one pattern: compare with the edit copy, write it,
        /// mark settings dirty, notify. Nothing reaches the shared list or disk until Apply.
        /// </summary>
        public bool DetectTrackFailureSelected
        {
            get
            {
                return _selectedModel.DetectTrackFailureEnable;
            }
            set
            {
                if (value != _selectedModel.DetectTrackFailureEnable)
                {
                    _selectedModel.DetectTrackFailureEnable = value;
                    _settingDirty = true;
                    NotifyPropertyChanged(() => DetectTrackFailureSelected);
                }
            }
        }

        public int TrackFailureInterval
        {
            get
            {
                return _selectedModel.DetectTrackFailureInterval;
            }
            set
            {
                if (value != _selectedModel.DetectTrackFailureInterval)
                {
                    _selectedModel.DetectTrackFailureInterval = value;
                    _settingDirty = true;
                    NotifyPropertyChanged(() => TrackFailureInterval);
                }
            }
        }

        public bool RecoverTrackFailureSelected
        {
            get
            {
                return _selectedModel.RecoverTrackEnable;
            }
            set
            {
                if (value != _selectedModel.RecoverTrackEnable)
                {
                    _selectedModel.RecoverTrackEnable = value;
                    _settingDirty = true;
                    NotifyPropertyChanged(() => RecoverTrackFailureSelected);
                }
            }
        }

        /// <summary>
        /// Clamped to 0..1, so 1.5 is stored as 1. The notification makes the bound control re-read
        /// the clamped value.
        /// </summary>
        public float TrackConfidenceLevel
        {
            get
            {
                return _selectedModel.RecoverTrackConfidenceLevel;
            }
            set
            {
                if (value != _selectedModel.RecoverTrackConfidenceLevel)
                {
                    _selectedModel.RecoverTrackConfidenceLevel = (float)Math.Clamp(value, 0f, 1f);
                    _settingDirty = true;
                    NotifyPropertyChanged(() => TrackConfidenceLevel);
                }
            }
        }

        /// <summary>
        /// Clamped to 0..1 in the same way, so -0.2 is stored as 0.
        /// </summary>
        public float TrackIOULevel
        {
            get
            {
                return _selectedModel.RecoverTrackIOULevel;
            }
            set
            {
                if (value != _selectedModel.RecoverTrackIOULevel)
                {
                    _selectedModel.RecoverTrackIOULevel = (float)Math.Clamp(value, 0f, 1f);
                    _settingDirty = true;
                    NotifyPropertyChanged(() => TrackIOULevel);
                }
            }
        }
        public int MaxSearchInterval
        {
            get
            {
                return _selectedModel.MaxSearchInterval;
            }
            set
            {
                if (value != _selectedModel.MaxSearchInterval)
                {
                    _selectedModel.MaxSearchInterval = value;
                    _settingDirty = true;
                    NotifyPropertyChanged(() => MaxSearchInterval);
                }
            }
        }
        public int StatusQueueSize
        {
            get
            {
                return _selectedModel.StatusQueueSize;
            }
            set
            {
                if (value != _selectedModel.StatusQueueSize)
                {
                    _selectedModel.StatusQueueSize = value;
                    _settingDirty = true;
                    NotifyPropertyChanged(() => StatusQueueSize);
                }
            }
        }
        public int MinimumObjectSize
        {
            get
            {
                return _selectedModel.MinObjectSize;
            }
            set
            {
                if (value != _selectedModel.MinObjectSize)
                {
                    _selectedModel.MinObjectSize = value;
                    _settingDirty = true;
                    NotifyPropertyChanged(() => MinimumObjectSize);
                }
            }
        }

        public bool AutoDetectorSelected
        {
            get
            {
                return _selectedModel.AutoDetectorEnable;
            }
            set
            {
                if (value != _selectedModel.AutoDetectorEnable)
                {
                    _selectedModel.AutoDetectorEnable = value;
                    _settingDirty = true;
                    NotifyPropertyChanged(() => AutoDetectorSelected);
                }
            }
        }

        /// <summary>
        /// Usually written through the AutoDetectorModelIndex setter. OnSelectedModelChanged raises
        /// the change notification for this property along with the other settings.
        /// </summary>
        public string AutoDetectorName
        {
            get
            {
                return _selectedModel.AutoDetectorName;
            }
            set
            {
                if (value != _selectedModel.AutoDetectorName)
                {
                    _selectedModel.AutoDetectorName = value;
                    _settingDirty = true;
                }
            }
        }

        public int AutoDetectInterval
        {
            get
            {
                return _selectedModel.AutoDetectInterval;
            }
            set
            {
                if (value != _selectedModel.AutoDetectInterval)
                {
                    _selectedModel.AutoDetectInterval = value;
                    _settingDirty = true;
                    NotifyPropertyChanged(() => AutoDetectInterval);
                }
            }
        }
        /// <summary>
        /// Minimum confidence for the auto detector, clamped to 0..1 like the other thresholds.
        /// </summary>
        public float AutoDetectMinConfidence
        {
            get
            {
                return _selectedModel.AutoDetectMinConfidence;
            }
            set
            {
                if (value != _selectedModel.AutoDetectMinConfidence)
                {
                    _selectedModel.AutoDetectMinConfidence = (float)Math.Clamp(value, 0f, 1f);
                    _settingDirty = true;
                    NotifyPropertyChanged(() => AutoDetectMinConfidence);
                }
            }
        }
        #endregion

        /// <summary>
        /// Activation also switches the visible tab: active shows tab 1, inactive shows tab 0.
        /// </summary>
        public bool IsTrackingActivated
        {
            get { return _isTrackingActivated; }
            set
            {
                SetProperty(ref _isTrackingActivated, value, () => IsTrackingActivated);
                TabIndex = _isTrackingActivated ? 1 : 0;
            }
        }

        #region Model Setting:

        /// <summary>
        /// Reloads the edit copy from the selected list entry and re-raises every settings
        /// property, so the form shows the stored values.
        /// </summary>
        private void OnSelectedModelChanged()
        {
            _selectedModel.Copy(VideoObjectTrackerModel.DLTrackingModelList[_selectedModelIndex]);

            // If the copied detector name is not in the detector list, FindIndex returns -1 and
            // the setter writes an empty name into the copy.
            AutoDetectorModelIndex = VideoObjectTrackerModel.DLAutoDetectorModelList.FindIndex(m => m == _selectedModel.AutoDetectorName);

            // Must come after the detector index assignment, because that assignment can set the
            // dirty flag through AutoDetectorName.
            _settingDirty = false;

            NotifyPropertyChanged(() => TrackIOULevel);
            NotifyPropertyChanged(() => TrackConfidenceLevel);
            NotifyPropertyChanged(() => DetectTrackFailureSelected);
            NotifyPropertyChanged(() => TrackFailureInterval);
            NotifyPropertyChanged(() => RecoverTrackFailureSelected);
            NotifyPropertyChanged(() => MinimumObjectSize);
            NotifyPropertyChanged(() => AutoDetectorSelected);
            NotifyPropertyChanged(() => AutoDetectorName);
            NotifyPropertyChanged(() => AutoDetectMinConfidence);
            NotifyPropertyChanged(() => AutoDetectInterval);
            NotifyPropertyChanged(() => MaxSearchInterval);
            NotifyPropertyChanged(() => StatusQueueSize);
        }
        public RelayCommand ApplySettingUpdateCmd { get; private set; }

        /// <summary>
        /// Copies the edit buffer into the stored list entry and serializes that entry. The copy is
        /// skipped when no model is selected, but the dirty flag is still cleared.
        /// </summary>
        internal void InvokeApplySettingUpdate()
        {
            //Update current model with clone.
            if (_selectedModelIndex >= 0)
            {
                VideoObjectTrackerModel.DLTrackingModelList[_selectedModelIndex].Copy(_selectedModel);
                VideoObjectTrackerModel.DLTrackingModelList[_selectedModelIndex].Serialize();
            }
            _settingDirty = false;
        }

        public RelayCommand CancelSettingUpdateCmd { get; private set; }

        /// <summary>
        /// Cancel re-copies the stored entry, which discards the edits and clears the dirty flag.
        /// </summary>
        internal void InvokeCancelSettingUpdate()
        {
            OnSelectedModelChanged();
        }

        public RelayCommand AutoDetectorPathBrowseCmd { get; private set; }

        /// <summary>
        /// Lets the user pick one .dlpk file, unzips it into the model folder, writes a marker file
        /// into the unzipped folder, registers that folder as an auto detector and selects it.
        /// </summary>
        internal void InvokeBrowseAutoDetectorPath()
        {
            BrowseProjectFilter browseFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
            browseFilter.BrowsingFilesMode = true;
            browseFilter.Name = "*.dlpk";
            browseFilter.FileExtension = "*.dlpk";
            browseFilter.BrowsingFilesMode = true;
            // The dialog accepts a path only if it ends in .dlpk and the file exists.
            Func<string, bool> outputFileExists = (string filepath) =>
            {
                return filepath.EndsWith(".dlpk") && File.Exists(filepath);
            };

            BrowseEnvironment args = new BrowseEnvironment(browseFilter)
            {
                Title = VideoObjectTrackingRes.AddAutoDetectorPath ?? "",
                InitialLocation = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                IsMultipleSelect = false,
                OverwritePrompt = false,
                IsSaveMode = false,
                ActionButtonAltText = VideoObjectTrackingRes.Add ?? "",
                OutputFileExists = outputFileExists,
            };

            bool? ret = BrowseDialog.ShowDialog(args);

            if (ret.Value)
            {
                Item item = args.SelectedItems.FirstOrDefault();
                if (item != null && !item.IsInvalid)
                {
                    // ExpandDLPK returns an empty string on any failure, or when the user declines
                    // to overwrite an existing folder, so nothing is registered.
                    string pkFolder = ExpandDLPK(item.Path);
                    if (pkFolder != null && !string.IsNullOrEmpty(pkFolder))
                    {
                        // The created marker file stays open for the whole block, which includes
                        // registering the detector.
                        using (File.Create(pkFolder + Path.DirectorySeparatorChar + "motion_imagery_autodetecor.dat"))
                        {
                            int newIndex = -1;
                            // Refresh is deferred while the shared list changes. The explicit
                            // Refresh runs only when registration returns a valid index.
                            using (AutoDetectorModelList.DeferRefresh())
                            {
                                newIndex = VideoObjectTrackerModel.AddAutoDetectionModel(pkFolder);
                            }
                            if (newIndex >= 0)
                            {
                                AutoDetectorModelList.Refresh();
                                // Selecting the new detector changes AutoDetectorName in the edit
                                // copy, so the change is stored only after Apply.
                                AutoDetectorModelIndex = newIndex;
                            }
                            else
                            {
                                DialogManager.ShowMessageBox("",
                                    VideoObjectTrackingRes.LoadModelFailTile,
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }

                    }
                }
            }
        }
        public RelayCommand AddModelFromPathCmd { get; private set; }
        /// <summary>
        /// Shows the add-model dialog; only a true DialogResult passes the chosen name, path and
        /// optional portal item on to AddDLPK.
        /// </summary>
        internal void InvokeAddModelFromPath()
        {
            var sharedVM = new AddDLMFromPathViewModel();
            DialogManager.ShowDialog(sharedVM);
            if (sharedVM.DialogResult == true)
            {
                var modelName = sharedVM.ModelName;
                var modelPath = sharedVM.ModelPath;
                AddDLPK(sharedVM.ModelName, sharedVM.ModelPath, sharedVM.PortalItem);
            }
        }
        #endregion

        public RelayCommand SelectionChangedCmd { get; private set; }

        /// <summary>
        /// Takes the DataGrid from the event source and keeps a reference to its live
        /// SelectedItems, then recomputes IsSelectedTrackerActive for the command predicates.
        /// </summary>
        internal void InvokeSelectionChanged(SelectionChangedEventArgs e)
        {
            var dataGrid = e.Source as DataGrid;
            if (dataGrid != null)
            {
                this.SelectedItemsList = dataGrid.SelectedItems;
                UpdateSelectedTrackerActiveState();
            }
        }

        public RelayCommand DeleteCmd { get; private set; }

        /// <summary>
        /// Runs on QueuedTask, collects the IDs of all selected target rows, skips any other item
        /// type, and passes them to DeleteTarget in one call.
        /// </summary>
        internal Task InvokeDeleteTarget()
        {
            return QueuedTask.Run(() =>
            {
                var idList = SelectedItemsList.GetEnumerator();
                var removeQueue = new List<int>();
                while (idList.MoveNext())
                {
                    if (idList.Current is VideoObjectTrackerTarget t)
                        removeQueue.Add(t.ID);
                }
                _tracker.DeleteTarget(removeQueue);
            });
        }

        public RelayCommand RemoveCmd { get; private set; }

        /// <summary>
        /// Same collection of selected IDs as Delete, passed to the tracker's RemoveTarget instead.
        /// </summary>
        internal Task InvokeRemoveTarget()
        {
            return QueuedTask.Run(() =>
            {
                var idList = SelectedItemsList.GetEnumerator();
                var removeQueue = new List<int>();
                while (idList.MoveNext())
                {
                    if (idList.Current is VideoObjectTrackerTarget t)
                        removeQueue.Add(t.ID);
                }
                _tracker.RemoveTarget(removeQueue);
            });
        }

        public RelayCommand AddCmd { get; private set; }

        /// <summary>
        /// Only activates the tracker's Add tool on QueuedTask; the target itself is created
        /// through that tool.
        /// </summary>
        internal Task InvokeAddTarget()
        {
            return QueuedTask.Run(() =>
            {
                _tracker.ActivateTool(VideoObjectTrackerToolType.Add);
            });
        }

        public RelayCommand MoveCmd { get; private set; }

        /// <summary>
        /// Moves only the first selected row; the CanExecute predicate already limits the selection
        /// to one.
        /// </summary>
        internal Task InvokeMoveTarget()
        {
            return QueuedTask.Run(() =>
            {
                var idList = SelectedItemsList.GetEnumerator();
                if (idList.MoveNext())
                {
                    if (idList.Current is VideoObjectTrackerTarget t)
                        _tracker.MoveTarget(t.ID);
                }
            });
        }

        public RelayCommand ReacquireCmd { get; private set; }

        /// <summary>
        /// Reacquires the first selected row by passing its ID to AddTarget.
        /// </summary>
        internal Task InvokeReacquireTarget()
        {
            return QueuedTask.Run(() =>
            {
                var idList = SelectedItemsList.GetEnumerator();
                if (idList.MoveNext())
                {
                    if (idList.Current is VideoObjectTrackerTarget t)
                        _tracker.AddTarget(t.ID);
                }
            });
        }

        /// <summary>
        /// Stops at the first selected row whose status is not Removed. For example, a selection of
        /// [Removed, any other status] gives true, and [Removed, Removed] gives false.
        /// </summary>
        private void UpdateSelectedTrackerActiveState()
        {
            IsSelectedTrackerActive = false;
            var idList = SelectedItemsList.GetEnumerator();
            while (idList.MoveNext())
            {
                if (idList.Current is VideoObjectTrackerTarget t)
                {
                    if (t.Status != VideoObjectTrackerStatus.Removed)
                    {
                        IsSelectedTrackerActive = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure DLPKFolder exists, rejects paths not ending in .dlpk, and unzips into
        /// DLPKFolder\modelName. The model name defaults to the file name without extension, so
        /// C:\x\cars.dlpk unzips to DLPKFolder\cars. Every failure returns an empty string rather
        /// than throwing.
        /// </summary>
        public string ExpandDLPK(string filePath, string modelName = null)
        {
            var dlpkFolder = VideoObjectTrackerModel.DLPKFolder;

            if (!Directory.Exists(dlpkFolder))
            {
                try
                {
                    Directory.CreateDirectory(dlpkFolder);
                }
                catch (Exception)
                {
                    return "";
                }
            }

            // EndsWith here is case-sensitive, so a file ending in .DLPK returns an empty string.
            if (!filePath.EndsWith(".dlpk"))
                return "";

            if (string.IsNullOrEmpty(modelName))
                modelName = Path.GetFileNameWithoutExtension(filePath);

            string unzipFolder = Path.Combine(dlpkFolder, modelName);

            // An existing folder with the same name is deleted recursively only after the user
            // answers Yes; No returns an empty string.
            if (Directory.Exists(unzipFolder))
            {
                if (DialogManager.ShowMessageBox(VideoObjectTrackingRes.OverwriteExistingModelMsg,
                                             VideoObjectTrackingRes.OverwriteExistingModelTitle,
                                             MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    try
                    {
                        Directory.Delete(unzipFolder, true);
                    }
                    catch (Exception)
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }

            try
            {
                // With no service, nothing is unzipped, and the existence check below decides the
                // result.
                IMotionImageryService service = MotionImageryModule.MotionImageryService;
                if (service != null)
                {
                    service.Unzip(filePath, unzipFolder);
                }
            }
            catch (Exception)
            {
                return "";
            }

            // Success is judged only by whether the target folder exists after unzipping.
            return Directory.Exists(unzipFolder) ? unzipFolder : "";

        }

        /// <summary>
        /// Downloads the portal item into the data subfolder of modelPath as
        /// "&lt;portalItem&gt;.dlpk", with a progress display. Returns the file path, or throws
        /// DlpkException when the path is blank or the file is missing.
        /// </summary>
        public async Task<string> DownloadDLPK(string modelPath, string portalItem)
        {
            using (var progSource = new ProgressorSource(VideoObjectTrackingRes.Downloading, false))
            {
                modelPath = Path.Combine(modelPath, "data");
                var itemFilePath = await SymbolUtil.DownloadGenericPortalItem(
                    modelPath, $"{portalItem}.dlpk", portalItem, progSource.Progressor);

                if (string.IsNullOrWhiteSpace(itemFilePath) || !File.Exists(itemFilePath))
                {
                    throw new DlpkException(VideoObjectTrackingRes.DownloadModelFail);
                }
                return itemFilePath;
            }
        }

        /// <summary>
        /// async void, so callers cannot await it. When a portal item is given, the package is
        /// downloaded first and modelPath is replaced by the downloaded file. The package is then
        /// unzipped under modelName and registered. DlpkException from any step becomes an error
        /// message box; other exception types are not caught here.
        /// </summary>
        public async void AddDLPK(string modelName, string modelPath, string portalItem)
        {
            try
            {
                if (!string.IsNullOrEmpty(portalItem))
                    modelPath = await DownloadDLPK(modelPath, portalItem);

                var folder = ExpandDLPK(modelPath, modelName);
                if (folder != null && !string.IsNullOrEmpty(folder))
                {
                    AddDeepLearningModel(modelName, folder);
                }
                else
                {
                    throw new DlpkException(VideoObjectTrackingRes.LoadModelFail);
                }

            }
            catch (DlpkException ex)
            {
                DialogManager.ShowMessageBox(ex.Message,
                                            VideoObjectTrackingRes.LoadModelFailTile,
                                            MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Registers the unzipped folder as a tracking model with refresh deferred. On success it
        /// refreshes and selects the model, which also pushes it to the bound tracker. On failure
        /// it throws DlpkException, which AddDLPK reports.
        /// </summary>
        internal void AddDeepLearningModel(string modelName, string modelFolder)
        {
            int newIndex = -1;
            using (ModelList.DeferRefresh())
            {
                newIndex = VideoObjectTrackerModel.AddTrackingModel(modelFolder, modelName);
            }
            if (newIndex >= 0)
            {
                ModelList.Refresh();
                SelectedModelIndex = newIndex;
            }
            else
            {
                throw new DlpkException(VideoObjectTrackingRes.InvalidModelMessage);
            }
        }

        /// <summary>
        /// Updates the activation flag and tab. On deactivation it passes null targets, which
        /// clears every row.
        /// </summary>
        private void OnTrackerActivationChanged(object sender, bool activated)
        {
            if (sender is VideoObjectTracker)
            {
                IsTrackingActivated = activated;
                if (!IsTrackingActivated)
                    ObjectTrackerTargetUpdated(_tracker, null);
            }
        }

        /// <summary>
        /// Mirrors the tracker's object list into _targetCollection under _viewLock in three
        /// passes: drop rows whose ID is gone, update rows whose ID matches, add rows for new IDs.
        /// For example, rows {1,2} and targets {2,3 Ready,4} leave rows {2,4}. A null list, or a
        /// sender that is not a tracker, clears every row.
        /// </summary>
        private void ObjectTrackerTargetUpdated(object sender, List<TrackerObject> targets)
        {
            lock (_viewLock)
            {
            if (sender is VideoObjectTracker objTracker)
            {
                if (targets != null)
                {
                    #region Removed Item
                    var targetIter1 = _targetCollection.GetEnumerator();
                    var removeTargets = new List<VideoObjectTrackerTarget>();
                    while (targetIter1.MoveNext())
                    {
                        // Rows to drop are collected first and removed afterwards, because
                        // removing during enumeration would invalidate the enumerator.
                        if (targets.Exists((TrackerObject t) => { return t.Uid == targetIter1.Current.ID; }) == false)
                            removeTargets.Add(targetIter1.Current);
                    }
                    foreach (var t in removeTargets)
                        _targetCollection.Remove(t);
                    #endregion
                }
                else
                {
                    _targetCollection.Clear();
                    // A cleared list needs no add or update pass, so the method ends here.
                    return;
                }

                #region Added Item

                var viewIdQueue = targets.GetEnumerator();
                while (viewIdQueue.MoveNext())
                {
                    bool found = false;
                    for (int i = 0; i < _targetCollection.Count; i++)
                    {
                        if (_targetCollection[i].ID == viewIdQueue.Current.Uid)
                        {
                            _targetCollection[i].ID = viewIdQueue.Current.Uid;
                            _targetCollection[i].ConfidenceLevel = viewIdQueue.Current.ConfidenceLevel;
                            _targetCollection[i].Status = (VideoObjectTrackerStatus)viewIdQueue.Current.State;
                            _targetCollection[i].Source = objTracker.MediaSource;
                            found = true;
                            break;
                        }
                    }
                    // A new object in the Ready status gets no row yet. Once a row exists it
                    // follows every later status, including Ready.
                    if (!found && viewIdQueue.Current.State != (int)VideoObjectTrackerStatus.Ready)
                    {
                        _targetCollection.Add(new VideoObjectTrackerTarget()
                        {
                            ID = viewIdQueue.Current.Uid,
                            ConfidenceLevel = viewIdQueue.Current.ConfidenceLevel,
                            Status = (VideoObjectTrackerStatus)viewIdQueue.Current.State,
                            Source = objTracker.MediaSource
                        });
                    }
                }
                #endregion

                // Statuses may have changed, so the selection's active state and the enabled
                // commands are recomputed.
                UpdateSelectedTrackerActiveState();
            }
            else
            {
                _targetCollection.Clear();
            }
            }
        }
        /// <summary>
        /// An incoming VideoPlayer binds its tracker. If the incoming player is not a VideoPlayer
        /// and there is no outgoing player, the tracker is unbound. Otherwise the current binding
        /// is kept.
        /// </summary>
        private void OnActiveVideoPaneChanged(ActivePlayerChangedEventArgs e)
        {
            if (e.IncomingPlayer is VideoPlayer proPlayer)
                SetVideoObjectTracker(proPlayer.VideoPlayerInternal.VideoObjectTracker);
            else if (e.OutgoingPlayer == null)
                SetVideoObjectTracker(null);
        }
        /// <summary>
        /// Disposes managed state and suppresses the finalizer, whose unsubscribe work the dispose
        /// path already does.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once; later calls return early. It disconnects three of the commands, unbinds the
        /// tracker (which detaches its events and clears the rows), turns off synchronization under
        /// the lock so it cannot interleave with an update, and stops following player changes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                ReacquireCmd.Disconnect();
                RemoveCmd.Disconnect();
                DeleteCmd.Disconnect();
                if (_tracker != null)
                    SetVideoObjectTracker(null);

                lock (_viewLock)
                {
                    BindingOperations.DisableCollectionSynchronization(_targetCollection);
                }
                ActivePlayerChangedEvent.Unsubscribe(OnActiveVideoPaneChanged);
            }

            _disposed = true;
        }

        /// <summary>
        /// Carries a user-facing message; AddDLPK catches it and shows the message in an error box.
        /// </summary>
        public class DlpkException : Exception
        {
            public DlpkException(string msg) : base(msg)
            {
            }
        }

    }
}
