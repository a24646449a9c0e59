/*
 * Shows portal project save conflicts so the user can resolve them, and turns the choices into a
 * JSON action report. The main view model wraps each payload entry whose item is non-null in a row
 * view model. It lets the user set one row or all rows to pull, push or ignore, and keeps the pull
 * and push counts and titles up to date. On accept it serializes the directions of the conflicting
 * rows into an indented report. When UI is shown, a dispatcher timer asks the user to continue
 * after each interval, and declining ends the dialog with a false result. An items control with
 * custom automation peers and an immutable usage item with a resource-looked-up image complete the
 * file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Framework.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ArcGIS.Desktop.Core
{
	internal class PortalProjectConflictResolutionDlgViewModel : ViewModelBase
	{
		/// <summary>
		/// Stays null until accept sets it true or a declined continuation prompt sets it false.
		/// </summary>
		private bool? _dialogResult;
		/// <summary>
		/// Written directly by Timer_Tick when the user declines to continue, and read through
		/// WasAutoCanceled.
		/// </summary>
		private bool _autoCanceled;
		private ObservableCollection<PortalProjectConflictItemViewModel> _conflictItems = new ObservableCollection<PortalProjectConflictItemViewModel>();
		/// <summary>
		/// Copied at the start of each GetOutgoingJson call, so its entries come before the
		/// conflict rows in every report.
		/// </summary>
		private List<SaveAction> _nonConflictSaveActions = new List<SaveAction>();

		private RelayCommand _acceptCommand;

		private string _revisedActionReport;

		/// <summary>
		/// This flag and the next are read once in the constructor; when the detail display flag is
		/// set, rows can send a diagnostic save action in place of their direction.
		/// </summary>
		private bool _portalProjectConflictDetailDisplay;
		private bool _portalProjectConflictKeepLocalChanges;
		private string _changesToPullTitle;
		private string _changesToPushTitle;
		private int _changesToPullCount;
		private int _changesToPushCount;
		private bool _showDebugConflictJsonButton;

		private RelayCommand _showDebugConflictJsonCommand;
		private string _incomingActionReportJson;
		private RelayCommand _setAllToPullCommand;
		private RelayCommand _setAllToPushCommand;
		private RelayCommand _setAllToIgnoreCommand;
		/// <summary>
		/// These back the "All" radio buttons; set-all commands force one of them true, and
		/// UpdateAllSelectedProperties recomputes them from the rows.
		/// </summary>
		private bool _allSelectedPull;
		private bool _allSelectedPush;
		private bool _allSelectedIgnore;

		// These are the menu items that show up on the
		// side of the dialog
		private readonly List<PanelHeader> _primaryMenuList = new List<PanelHeader>();
		/// <summary>
		/// Exists only when the constructor ran with showUI true; it is created stopped.
		/// </summary>
		private System.Windows.Threading.DispatcherTimer _timer;

		/// <summary>
		/// Builds the commands, reads the feature flags, adds the Conflicts and Details menu
		/// headers, wraps the payload items and computes the titles before any timer is set up.
		/// </summary>
		public PortalProjectConflictResolutionDlgViewModel(PortalProjectConflictUIPayload conflictUIPayload, bool showUI = true)
		{
			_acceptCommand = new RelayCommand(() => AcceptCommandExecute(), () => AcceptCommandCanExecute(), true, false);
			_setAllToPullCommand = new RelayCommand(() => SetAllToPullCommandExecute(), () => SetAllToPullCommandCanExecute(), true, true);
			_setAllToPushCommand = new RelayCommand(() => SetAllToPushCommandExecute(), () => SetAllToPushCommandCanExecute(), true, true);
			_setAllToIgnoreCommand = new RelayCommand(() => SetAllToIgnoreCommandExecute(), () => SetAllToIgnoreCommandCanExecute(), true, true);

			PortalProjectConflictDetailDisplay = Util.EnablePortalProjectConflictDetailDisplay();
			PortalProjectConflictKeepLocalChanges = Util.EnablePortalProjectConflictKeepLocalChanges();
			NotifyPropertyChanged(nameof(PortalProjectConflictDetailDisplay));

			this.PrimaryMenuList.Add(new PanelHeader() { Text = Internal.Core.Properties.Resources.PortalProjectConflictResolutionDlg_ConflictsTabHeader, ID = "Conflicts" });
			this.PrimaryMenuList.Add(new PanelHeader() { Text = Internal.Core.Properties.Resources.PortalProjectConflictResolutionDlg_DetailsTabHeader, ID = "Details" });

			_showDebugConflictJsonCommand = new RelayCommand(() => ShowDebugConflictJsonCommandExecute(), () => ShowDebugConflictJsonCommandCanExecute(), true, true);


			// The untouched incoming JSON is kept for IncomingActionReportJson.
			_incomingActionReportJson = conflictUIPayload.originalJson;
			// An exception while wrapping items is swallowed: rows added before the failure stay,
			// later ones are dropped, and the titles are still computed.
			try
			{
				foreach (ConflictItem item in conflictUIPayload.items)
				{
					// Entries with no item get no row, so they never reach the counts or the
					// outgoing report.
					if (item.item == null)
						continue;

					var vm = new PortalProjectConflictItemViewModel(item);
					_conflictItems.Add(vm);
				}
			}
			catch (Exception ex)
			{
				string _ = ex.Message;
			}
			UpdateDetailsTitles();

			if (showUI)
			{
				TimeSpan duration;
				try
				{
					// The setting is clamped to at least 10 seconds, so 3 becomes 10 while 120
					// stays 120; if reading it throws, 300 seconds is used.
					int timerDuration = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.PortalProjectConflictsDialogOpenTimerDuration;
					if (timerDuration < 10)
						timerDuration = 10;
					duration = TimeSpan.FromSeconds(timerDuration);
				}
				catch
				{
					//default it to 5 minutes
					duration = TimeSpan.FromSeconds(300);
				}
				// The timer is not started here; StartContinuationTimer starts it.
				_timer = new System.Windows.Threading.DispatcherTimer();
				_timer.Tick += Timer_Tick;
				_timer.Interval = duration;
			}
			
		}
		public bool? DialogResult
		{
			get => _dialogResult;
			set => SetProperty(ref _dialogResult, value, () => DialogResult);
		}

		public bool WasAutoCanceled
		{
			get => _autoCanceled;
			set => SetProperty(ref _autoCanceled, value, () => WasAutoCanceled);
		}

		public ObservableCollection<PortalProjectConflictItemViewModel> ConflictItems
		{
			get => _conflictItems;
			set => SetProperty(ref _conflictItems, value, () => ConflictItems);
		}

		public RelayCommand AcceptCommand => _acceptCommand;

		public RelayCommand SetAllToPullCommand => _setAllToPullCommand;

		public RelayCommand SetAllToPushCommand => _setAllToPushCommand;

		public RelayCommand SetAllToIgnoreCommand => _setAllToIgnoreCommand;

		public string RevisedActionReport
		{
			get => _revisedActionReport;
			set => SetProperty(ref _revisedActionReport, value, () => RevisedActionReport);

		}

		/// <summary>
		/// Counts every row, including rows whose HasConflict is false.
		/// </summary>
		public bool HasConflicts => ConflictItems.Count > 0;

		public bool PortalProjectConflictDetailDisplay
		{
			get => _portalProjectConflictDetailDisplay;
			private set => SetProperty(ref _portalProjectConflictDetailDisplay, value, () => PortalProjectConflictDetailDisplay);
		}

		public bool PortalProjectConflictKeepLocalChanges
		{
			get => _portalProjectConflictKeepLocalChanges;
			private set => SetProperty(ref _portalProjectConflictKeepLocalChanges, value, () => PortalProjectConflictKeepLocalChanges);
		}

		public bool AllSelectedPush
		{
			get => _allSelectedPush;
			set => SetProperty(ref _allSelectedPush, value, () => AllSelectedPush);
		}

		public bool AllSelectedPull
		{
			get => _allSelectedPull;
			set => SetProperty(ref _allSelectedPull, value, () => AllSelectedPull);
		}

		public bool AllSelectedIgnore
		{
			get => _allSelectedIgnore;
			set => SetProperty(ref _allSelectedIgnore, value, () => AllSelectedIgnore);
		}

		/// <summary>
		/// Determines if action has been cancelled due to expired user action period.
		/// </summary>
		public bool SaveCancelledDueToTimerExpiration { get; set; }

		/// <summary>
		/// Menu items on the left side of the panel
		/// </summary>
		public List<PanelHeader> PrimaryMenuList => _primaryMenuList;

		public string ChangesToPullTitle
		{
			get => _changesToPullTitle;
			set => SetProperty(ref _changesToPullTitle, value, () => ChangesToPullTitle);
		}

		public string ChangesToPushTitle
		{
			get => _changesToPushTitle;
			set => SetProperty(ref _changesToPushTitle, value, () => ChangesToPushTitle);
		}

		public int ChangesToPullCount
		{
			get => _changesToPullCount;
			set => SetProperty(ref _changesToPullCount, value, () => ChangesToPullCount);
		}

		public int ChangesToPushCount
		{
			get => _changesToPushCount;
			set => SetProperty(ref _changesToPushCount, value, () => ChangesToPushCount);
		}

		/// <summary>
		/// Re-read from Util on every get, not cached.
		/// </summary>
		public bool ShowDebugConflictJsonButton => Util.EnableDebugConflictJson();

		public RelayCommand ShowDebugConflictJsonCommand
		{
			get => _showDebugConflictJsonCommand;
			set => SetProperty(ref _showDebugConflictJsonCommand, value, () => ShowDebugConflictJsonCommand);
		}

		public string IncomingActionReportJson => _incomingActionReportJson;
		/// <summary>
		/// Rebuilt from the current rows on every get, so it always reflects the latest selections.
		/// </summary>
		public string OutgoingActionReportJson => GetOutgoingJson();

		/// <summary>
		/// Sets at most one flag true, and only when every row, conflicting or not, shares that
		/// direction: rows Pull, Pull, Push leave all three false, and an empty list does too.
		/// </summary>
		internal void UpdateAllSelectedProperties()
		{
			//update the All radio buttons based on current item selections
			if (ConflictItems == null || ConflictItems.Count == 0)
			{
				AllSelectedIgnore = false;
				AllSelectedPull = false;
				AllSelectedPush = false;
				return;
			}

			bool allSame = ConflictItems.All(ci => ci.ConflictResolutionDirection == ConflictResolutionDirection.Pull);
			if (allSame)
			{
				AllSelectedPull = true;
				AllSelectedPush = false;
				AllSelectedIgnore = false;
				return;
			}


			allSame = ConflictItems.All(ci => ci.ConflictResolutionDirection == ConflictResolutionDirection.Push);
			if (allSame)
			{
				AllSelectedPull = false;
				AllSelectedPush = true;
				AllSelectedIgnore = false;
				return;
			}


			allSame = ConflictItems.All(ci => ci.ConflictResolutionDirection == ConflictResolutionDirection.Ignore);
			if (allSame)
			{
				AllSelectedPull = false;
				AllSelectedPush = false;
				AllSelectedIgnore = true;
				return;
			}

			AllSelectedPull = false;
			AllSelectedPush = false;
			AllSelectedIgnore = false;
		}


		/// <summary>
		/// Call this to update titles - usually do this after someone changes the radio button
		/// on a row.
		/// </summary>
		public void UpdateDetailsTitles()
		{
			//count the changes
			this.ChangesToPullCount = ConflictItems.Where(ci =>
				((ci.ConflictResolutionDirection == ConflictResolutionDirection.Pull && ci.ConflictItem.OriginalSaveAction != EsriProProjectSaveAction.esriProProjectSaveAction_Undefined) //they specifically selected Pull on a different direction change
				|| (ci.ConflictResolutionDirection == ConflictResolutionDirection.Pull && ci.HasConflict)) // a conflict resolved as Pull
				|| ci.HasPullsNoConflict //or it is designated as a pull
				).Count();
			// A row counts as a pull if it is set to Pull and has a defined original save action
			// or a conflict, or if HasPullsNoConflict is set. A row that meets several clauses
			// counts once. For example, a Pull conflict row plus a non-conflict pull row gives 2,
			// which is formatted into the resource title as text.
			this.ChangesToPullTitle = string.Format(Internal.Core.Properties.Resources.PortalProjectConflictResolutionDlg_PullChangesTitle,
				this.ChangesToPullCount.ToString());

			//count the changes
			this.ChangesToPushCount = ConflictItems.Where(ci =>
				((ci.ConflictResolutionDirection == ConflictResolutionDirection.Push && ci.ConflictItem.OriginalSaveAction != EsriProProjectSaveAction.esriProProjectSaveAction_Undefined) //they specifically selected Push on a different direction change
				|| (ci.ConflictResolutionDirection == ConflictResolutionDirection.Push && ci.HasConflict)) // a conflict resolved as Push
				|| ci.HasPushesNoConflict //or it is designated as a push
				).Count();
			// Mirrors the pull count with Push and HasPushesNoConflict; a row set to Ignore adds
			// to neither count unless one of the no-conflict flags holds.
			this.ChangesToPushTitle = string.Format(Internal.Core.Properties.Resources.PortalProjectConflictResolutionDlg_PushChangesTitle,
				this.ChangesToPushCount.ToString());
		}


		/// <summary>
		/// Start the dialog continuation timer
		/// </summary>
		public void StartContinuationTimer()
		{
			//start the timer once we become visible
			if (!_timer.IsEnabled)
			{
				// Requires construction with showUI true, since only then does _timer exist; while
				// it is running, a repeated call does nothing.
				_timer.Start();
			}
		}

		/// <summary>
		/// Stop the dialog continuation timer
		/// </summary>
		public void StopContinuationTimer()
		{
			if (_timer.IsEnabled)
			{
				// Same precondition as StartContinuationTimer; a stopped timer is left alone.
				_timer.Stop();
			}
		}

		
		private bool AcceptCommandCanExecute()
		{
			return true;
		}

		/// <summary>
		/// The report is stored before DialogResult is set, so it is already filled in when the
		/// DialogResult change is raised.
		/// </summary>
		internal void AcceptCommandExecute()
		{
			RevisedActionReport = GetOutgoingJson();

			DialogResult = true;
		}

		/// <summary>
		/// Only rows with HasConflict add an entry, carrying path, direction string, item type
		/// string, item ID and type ID. The result is serialized as an indented object whose
		/// conflicts list holds those entries after the copied non-conflict actions.
		/// </summary>
		private string GetOutgoingJson()
		{
			// Building a new list each call leaves _nonConflictSaveActions unchanged, so repeated
			// calls do not accumulate entries.
			List<SaveAction> outgoingSaveActions =
				new List<SaveAction>(_nonConflictSaveActions);

			foreach (PortalProjectConflictItemViewModel ci in ConflictItems)
			
			{
				if (ci.HasConflict)
				{
					string resolutionDirection = null;

					// Each of the five known directions maps to a "ConflictResolutionDirection::"
					// string; any other value leaves resolutionDirection null in the output.
					switch (ci.ConflictResolutionDirection)
					{
						case ConflictResolutionDirection.Conflict:
							resolutionDirection = "ConflictResolutionDirection::Conflict";
							break;
						case ConflictResolutionDirection.Pull:
							resolutionDirection = "ConflictResolutionDirection::Pull";
							break;
						case ConflictResolutionDirection.Push:
							resolutionDirection = "ConflictResolutionDirection::Push";
							break;
						case ConflictResolutionDirection.Undefined:
							resolutionDirection = "ConflictResolutionDirection::Undefined";
							break;
						case ConflictResolutionDirection.Ignore:
							resolutionDirection = "ConflictResolutionDirection::Ignore";
							break;
					}

					// With detail display on and the row opting into its diagnostic value, the
					// direction string is replaced by the ConflictUtils text of the chosen
					// diagnostic save action.
					if (PortalProjectConflictDetailDisplay && ci.UseDiagnosticConflictResolutionValue)
					{
						resolutionDirection = ConflictUtils.SelectedSaveActionToString(ci.SelectedDiagnosticSaveActionCategory);
					}

					string resolutionItemType = ConflictUtils.ConflictResolutionItemTypeToString(ci.ConflictResolutionItemType);

					outgoingSaveActions.Add(new SaveAction()
					{
						cimPath = ci.Path,
						conflictResolutionDirection = resolutionDirection,
						conflictResolutionItemType = resolutionItemType
						, itemID = ci.ProjectItemID
						, itemTypeID = ci.ItemTypeID
					});
				}
			}

			ActionReport outgoingActionReport = new ActionReport() { conflicts = outgoingSaveActions };
			return JsonConvert.SerializeObject(outgoingActionReport, Newtonsoft.Json.Formatting.Indented);
		}

		private bool SetAllToPullCommandCanExecute()
		{
			return true;
		}


		internal void SetAllToPullCommandExecute()
		{
			foreach (PortalProjectConflictItemViewModel ci in ConflictItems)
				{
					// Only conflicting rows set to Push or Ignore are changed. Rows set to
					// another direction keep their value, yet AllSelectedPull is still set to true
					// below.
					if (ci.HasConflict && (ci.ConflictResolutionDirection == ConflictResolutionDirection.Push || ci.ConflictResolutionDirection == ConflictResolutionDirection.Ignore))
					{
						ci.ConflictResolutionDirection = ConflictResolutionDirection.Pull;
					// Called only for rows whose direction actually changed.
					ci.SetDetailTabValues();
					}
				}

				// The flags are forced here instead of being recomputed by
				// UpdateAllSelectedProperties, so they can read Pull even when some rows hold
				// another direction.
				AllSelectedPull = true;
				AllSelectedPush = false;
			AllSelectedIgnore = false;

			// Changed directions alter the pull and push counts, so the titles are rebuilt last.
			this.UpdateDetailsTitles();
		}

		private bool SetAllToPushCommandCanExecute()
		{
			return true;
		}


		internal void SetAllToPushCommandExecute()
		{
			foreach (PortalProjectConflictItemViewModel ci in ConflictItems)
				{
					// Same as the pull case: only conflicting rows set to Pull or Ignore move to Push.
					if (ci.HasConflict && (ci.ConflictResolutionDirection == ConflictResolutionDirection.Pull || ci.ConflictResolutionDirection == ConflictResolutionDirection.Ignore))
					{
						// SetDetailTabValues runs only for the rows moved to Push.
						ci.ConflictResolutionDirection = ConflictResolutionDirection.Push;
					ci.SetDetailTabValues();
					}
				}

				AllSelectedPull = false;
				AllSelectedPush = true;
			AllSelectedIgnore = false;

			this.UpdateDetailsTitles();
		}

		private bool SetAllToIgnoreCommandCanExecute()
		{
			return true;
		}


		/// <summary>
		/// Unlike pull and push, every conflicting row is set to Ignore whatever its current
		/// direction.
		/// </summary>
		private void SetAllToIgnoreCommandExecute()
		{
			foreach (PortalProjectConflictItemViewModel ci in ConflictItems)
			{
				if (ci.HasConflict)
				{
					ci.ConflictResolutionDirection = ConflictResolutionDirection.Ignore;
				ci.SetDetailTabValues();
				}
			}

			AllSelectedPull = false;
			AllSelectedPush = false;
			AllSelectedIgnore = true;

			this.UpdateDetailsTitles();
		}

		/// <summary>
		/// Runs on the dispatcher when the interval elapses and asks the user whether to keep the
		/// dialog open.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			// Stopping first keeps further ticks from firing while the modal prompt is open.
			if (_timer.IsEnabled)
			{
				_timer.Stop();
			}


			var vm = new ConflictsContinueViewModel();

			// Blocks until the prompt closes, with this view model as its owner.
			Internal.Framework.DialogManager.ShowDialog(vm, this);

			// Only an explicit true restarts the timer for a full new interval; false or a null
			// result (prompt closed without a choice) ends the dialog.
			if (vm.DialogResult != null && vm.DialogResult == true)
			{
				_timer.Start();
			}
			else
			{
				// The backing field is set directly, then DialogResult false ends the conflict
				// dialog.
				_autoCanceled = true;
				DialogResult = false;
			}
		}

		private bool ShowDebugConflictJsonCommandCanExecute()
		{
			return true;
		}


		/// <summary>
		/// Opens the debug view modally with this view model as its DataContext.
		/// </summary>
		private void ShowDebugConflictJsonCommandExecute()
		{
			DebugConflictJsonView dlg = new DebugConflictJsonView();

			dlg.DataContext = this;
			dlg.ShowDialog();
		}


	}

	#region ItemsControl

	/// <summary>
	/// Supplies its own automation peers so UI automation sees the control as a List and each row
	/// as a DataItem, with fixed class names.
	/// </summary>
	internal class PortalProjectConflictItemsControl : System.Windows.Controls.ItemsControl
	{
		#region AutomationPeer

		sealed class PortalProjectConflictItemsControlAutomationPeer : System.Windows.Automation.Peers.ItemsControlAutomationPeer
		{
			public PortalProjectConflictItemsControlAutomationPeer(System.Windows.Controls.ItemsControl owner) :
				base(owner)
			{ }

			/// <summary>
			/// Each item gets a peer owned by this list peer.
			/// </summary>
			protected override System.Windows.Automation.Peers.ItemAutomationPeer CreateItemAutomationPeer(object item)
			{
				return new PortalProjectConflictItemAutomationPeer(item, this);
			}

			protected override string GetClassNameCore()
			{
				return "PortalProjectConflictItemsControl";
			}

			protected override System.Windows.Automation.Peers.AutomationControlType GetAutomationControlTypeCore()
			{
				return System.Windows.Automation.Peers.AutomationControlType.List;
			}
		}

		sealed class PortalProjectConflictItemAutomationPeer : System.Windows.Automation.Peers.ItemAutomationPeer
		{
			public PortalProjectConflictItemAutomationPeer(object item, System.Windows.Automation.Peers.ItemsControlAutomationPeer itemsControlAutomationPeer) :
				base(item, itemsControlAutomationPeer)
			{ }

			protected override string GetClassNameCore()
			{
				return "PortalProjectConflictItemViewModel";
			}

			protected override System.Windows.Automation.Peers.AutomationControlType GetAutomationControlTypeCore()
			{
				return System.Windows.Automation.Peers.AutomationControlType.DataItem;
			}
		}

		#endregion

		protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
		{
			return new PortalProjectConflictItemsControlAutomationPeer(this);
		}
	}
	#endregion

	#region Portal Project Usage items
	/// <summary>
	/// Holds a usage option with its title, subtitle and image; all values are fixed at
	/// construction.
	/// </summary>
	internal class PortalProjectUsageItem
	{
		private PortalProjectUsageEnum _usage;
		private string _title;
		private string _subTitle;
		private System.Windows.Media.ImageSource _imageSource;

		public PortalProjectUsageItem(PortalProjectUsageEnum usage, string title, string subTitle, string imageSourceString)
		{ 
			_usage = usage;
			_title = title;
			_subTitle = subTitle;
			// The image is looked up by key in the application resources; a missing key or a
			// non-image resource leaves ImageSource null through the as cast.
			_imageSource = System.Windows.Application.Current.Resources[imageSourceString] as System.Windows.Media.ImageSource;
		}

		public PortalProjectUsageEnum Usage
		{ 
			get => _usage;
		}
		public string Title
		{
			get => _title;
		}
		public string SubTitle
		{
			get => _subTitle;
		}
		public System.Windows.Media.ImageSource ImageSource
		{
			get => _imageSource;
		}
	}
	#endregion
}
