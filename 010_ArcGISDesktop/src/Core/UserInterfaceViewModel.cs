/*
 * Backs a settings page for user-interface options: display scale, sticky context menus, tab
 * behaviour, menu shortcuts, undo/redo filter persistence, notification effects, announcements,
 * and how secondary panes open. Most simple options read their current platform value lazily on
 * first get, cache it in a nullable field, and set a matching changed flag when the user edits it.
 * The secondary-pane options are loaded in InitializeAsync from SecondaryPaneHelper into plain
 * boolean fields, then edited through setters that also toggle an enabled flag for the
 * stack-additional option. CommitAsync writes back only the options whose changed flags are set,
 * but it rewrites every pane's dock behaviour whenever anything on the page is modified.
 */
using System;
using System.Globalization;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Every setter that reports a real change raises IsModified, which is the single gate
	/// CommitAsync checks before any value is written back.
	/// </summary>
	internal class UserInterfaceViewModel : Page
	{
		/// <summary>
		/// Holds the scale written to settings on commit; it is seeded from the current setting and
		/// then follows SelectedScale.
		/// </summary>
		private double _scaleFactor;
		private double _selectedScale;
		/// <summary>
		/// Raised only by the SelectedScale setter, so the scale is written back only after the
		/// user picks a different entry.
		/// </summary>
		private bool _scaleChanged;
		private System.Collections.Generic.List<double> _scales = new System.Collections.Generic.List<double>();

		#region Secondary Panes

		//Table View Pane
		private const string _tablePaneId = "esri_editing_tablePane";
		/// <summary>
		/// Dock, stack and float act as one three-way choice per pane group; the setters never
		/// clear the other two, so commit and load resolve the choice by checking them in a fixed
		/// order.
		/// </summary>
		private bool _dockTableViews;
		private bool _stackTableViews;
		private bool _floatTableViews;
		/// <summary>
		/// Starts true so a fresh page has stacking of additional panes on; InitializeAsync
		/// overwrites it from the stored setting when one exists.
		/// </summary>
		private bool _stackAdditionalTableViews = true;

		//Chart Pane
		private const string _chartPaneId = "esri_charts_chartsPane";
		private bool _dockCharts;
		private bool _stackCharts;
		private bool _floatCharts;
		private bool _stackAdditionalCharts = true;

		//FMV Panes
		private const string _klvPaneId = "esri_motionimagery_klvPlayerPane";
		/// <summary>
		/// The video and KLV panes share one set of FMV fields, so both panes always receive the
		/// same dock behaviour on commit.
		/// </summary>
		private const string _videoPaneId = "esri_motionimagery_videoPlayerPane";
		private bool _dockFMVViews;
		private bool _stackFMVViews;
		private bool _floatFMVViews;
		private bool _stackAdditionalFMVViews = true;

		//Model builder Pane
		private const string _modelBuilderPaneId = "esri_geoprocessing_modelBuilderPane";
		private bool _dockModelBuilder;
		private bool _stackModelBuilder;
		private bool _floatModelBuilder;
		private bool _stackAdditionalModelBuilder = true;

		//Notebook Pane
		private const string _notebookPaneId = "esri_geoprocessing_proNotebookPane";
		private bool _dockNotebook;
		private bool _stackNotebook;
		private bool _floatNotebook;
		private bool _stackAdditionalNotebook = true;

		#endregion

		#region Constructor
		public UserInterfaceViewModel()
		{
			// Reads the scale currently in effect rather than any pending value, so the list
			// selection starts on what the user sees now.
			ScaleFactor = FrameworkApplication.RegSettings.CurrentScaleFactor;
			// A scale change recorded in the registry settings shows the restart notice from the
			// moment the page opens, not only after a pick made here.
			if (FrameworkApplication.RegSettings.HasScaleChanged)
				ShowRestartText = true;

			// Sixteen options from 0.5 to 2.0 in steps of 0.1; the DisplayText of each renders as
			// a whole percentage, for example 0.5 as 50 %.
			Scales = new System.Collections.Generic.List<ScaleOption>
			{
				new ScaleOption{Value = 0.5},
				new ScaleOption{Value = 0.6},
				new ScaleOption{Value = 0.7},
				new ScaleOption{Value = 0.8},
				new ScaleOption{Value = 0.9},
				new ScaleOption{Value = 1.0},
				new ScaleOption{Value = 1.1},
				new ScaleOption{Value = 1.2},
				new ScaleOption{Value = 1.3},
				new ScaleOption{Value = 1.4},
				new ScaleOption{Value = 1.5},
				new ScaleOption{Value = 1.6},
				new ScaleOption{Value = 1.7},
				new ScaleOption{Value = 1.8},
				new ScaleOption{Value = 1.9},
				new ScaleOption{Value = 2.0}
			};

			// Assigned to the field rather than through SelectedScale so that opening the page
			// does not mark it modified or show the restart notice.
			_selectedScale = ScaleFactor;
		}
		#endregion

		#region Properties

		#region UI Scale

		public System.Collections.Generic.List<ScaleOption> Scales { get; set; }

		public double SelectedScale
		{
			get
			{
				return _selectedScale;
			}
			set
			{
				// Side effects run only when SetProperty reports a change. For example, picking
				// 1.2 while at 1.0 sets the changed flag and copies 1.2 into ScaleFactor, which
				// commit then writes.
				if (SetProperty(ref _selectedScale, value, () => SelectedScale))
				{
					IsModified = true;
					_scaleChanged = true;
					ShowRestartText = true;
					// ShowRestartText is an auto-property that raises no notification itself, so
					// the binding is told explicitly.
					NotifyPropertyChanged(() => ShowRestartText);
					ScaleFactor = _selectedScale;
				}
			}
		}

		public double ScaleFactor
		{
			get
			{
				return _scaleFactor;
			}
			set
			{
				_scaleFactor = value;
			}
		}

		/// <summary>
		/// Set by the constructor or the scale setter; nothing on this page resets it to false.
		/// </summary>
		public bool ShowRestartText
		{
			get;
			set;
		}
		#endregion


		#region Sticky Menus 
		private bool? _enableStickyMenus = null;
		private bool _stickyChanged;

		/// <summary>
		/// The current state is fetched from the context menu helper on first read only; later
		/// reads return the cached or user-edited value.
		/// </summary>
		public bool StickyMenus
		{
			get
			{
				if (_enableStickyMenus == null)
					_enableStickyMenus = FrameworkApplication.ProCurrent.ContextMenuHelper.AreStickyContextMenusEnabled();
				return _enableStickyMenus.Value;
			}
			set
			{
				// The changed flag is raised only after a value is stored, so the nullable field
				// holds a value when commit reads it.
				if (SetProperty(ref _enableStickyMenus, value, () => StickyMenus))
				{
					IsModified = true;
					_stickyChanged = true;
				}
			}
		}

		/// <summary>
		/// True only when the admin setting exists and reports a lock; a missing setting is treated
		/// as unlocked.
		/// </summary>
		public bool StickyMenusHasAdminLock
		{
			get
			{
				var adminSetting = ApplicationSettings.ShiftContextMenus;
				if (adminSetting?.IsLocked == true)
					return true;
				return false;
			}
		}
		#endregion

		#region TabKeptActive

		private bool? _keepTabActive = null;
		private bool _keepTabActiveChanged;

		/// <summary>
		/// The active-tab state comes from the current window's tab manager and is cached after the
		/// first read, like the other lazily loaded options.
		/// </summary>
		public bool TabKeptActive
		{
			get
			{
				if (_keepTabActive == null)
					_keepTabActive = FrameworkWindow.Current.TabManager.TabKeptActive;
				return _keepTabActive.Value;
			}
			set
			{
				if (SetProperty(ref _keepTabActive, value, () => TabKeptActive))
				{
					IsModified = true;
					_keepTabActiveChanged = true;
				}
			}
		}

		#endregion

		#region ShowShortcutsOnMenus
		private bool? _showMenuShortcuts = null;
		private bool _menuShortcutsChanged;
		/// <summary>
		/// Notified from the shortcuts setter because this auto-property raises no change events of
		/// its own.
		/// </summary>
		public bool ShowRestartMenuText
		{
			get;
			set;
		}
		/// <summary>
		/// Unlike the scale, this restart notice starts hidden and appears only after the user
		/// toggles the option on this page.
		/// </summary>
		public bool ShowShortcutsOnMenus
		{
			get
			{
				if (_showMenuShortcuts == null)
					_showMenuShortcuts = FrameworkApplication.AreMenuShortcutsEnabled;
				return (bool)_showMenuShortcuts;
			}
			set
			{
				if (SetProperty(ref _showMenuShortcuts, value, () => ShowShortcutsOnMenus))
				{
					IsModified = true;
					_menuShortcutsChanged = true;
					ShowRestartMenuText = true;
					NotifyPropertyChanged(() => ShowRestartMenuText);
				}
			}
		}
		#endregion

		#region PersistUndoRedoFilter
		private bool? _persistUndoRedoFilter = null;
		private bool _persistUndoRedoFilterChanged;
		/// <summary>
		/// Cached from the application-wide setting on first read, and written back in commit only
		/// if edited.
		/// </summary>
		public bool PersistUndoRedoFilter
		{
			get
			{
				if (_persistUndoRedoFilter == null)
					_persistUndoRedoFilter = FrameworkApplication.PersistUndoRedoFilter;
				return (bool)_persistUndoRedoFilter;
			}
			set
			{
				if (SetProperty(ref _persistUndoRedoFilter, value, () => PersistUndoRedoFilter))
				{
					IsModified = true;
					_persistUndoRedoFilterChanged = true;
				}
			}
		}

		#endregion

		#region Notifications / Flash Effect

		private bool? _useFlashEffect = null;
		private bool _useFlashEffectChanged;

		/// <summary>
		/// Stored inverted relative to the platform flag: UI true means flash on, so the getter
		/// negates DisableFlashEffect and commit negates it back.
		/// </summary>
		public bool UseFlashEffect
		{
			get
			{
				if (_useFlashEffect == null)
					_useFlashEffect = !FrameworkApplication.DisableFlashEffect;
				return (bool)_useFlashEffect;
			}
			set
			{
				if (SetProperty(ref _useFlashEffect, value, () => UseFlashEffect))
				{
					IsModified = true;
					_useFlashEffectChanged = true;
				}
			}
		}

		#endregion

		#region Notifications / Playsound

		private bool? _notificationsPlaySound = null;
		private bool _notificationsPlaySoundChanged;

		/// <summary>
		/// Lazy cache of the platform sound setting; edits set IsModified and the matching changed
		/// flag used by commit.
		/// </summary>
		public bool NotificationPlaySound
		{
			get
			{
				if (_notificationsPlaySound == null)
					_notificationsPlaySound = FrameworkApplication.NotificationPlaySound;
				return (bool)_notificationsPlaySound;
			}
			set
			{
				if (SetProperty(ref _notificationsPlaySound, value, () => NotificationPlaySound))
				{
					IsModified = true;
					_notificationsPlaySoundChanged = true;
				}
			}
		}

		#endregion

		#region Announcements Startup / Toasts
		private bool? _announcementsCheckStartup = null;
		private bool _announcementsCheckStartupChanged;

		private bool? _announcementsShowToasts = null;
		private bool _announcementsShowToastsChanged;

		/// <summary>
		/// The toast options depend on this value, so a change re-notifies
		/// IsAnnouncementToastEnabled and AnnouncementsShowToasts so their bindings query again.
		/// </summary>
		public bool AnnouncementsCheckOnStartup
		{
			get
			{
				if (_announcementsCheckStartup == null)
					_announcementsCheckStartup = FrameworkApplication.ApplicationProperties.IsAnnoucementsEnabled;
				return (bool)_announcementsCheckStartup;
			}
			set
			{
				if (SetProperty(ref _announcementsCheckStartup, value, () => AnnouncementsCheckOnStartup))
				{
					IsModified = true;
					_announcementsCheckStartupChanged = true;
					NotifyPropertyChanged(() => IsAnnouncementToastEnabled);
					NotifyPropertyChanged(() => AnnouncementsShowToasts);
				}
			}
		}

		public bool AnnouncementsShowToasts
		{
			get
			{
				// With startup checks off this reports false without reading or changing the
				// cached toast value, so the user's toast choice comes back when startup checks
				// are turned on again.
				if (!AnnouncementsCheckOnStartup)
					return false;
				if (_announcementsShowToasts == null)
					_announcementsShowToasts = FrameworkApplication.ApplicationProperties.IsAnnoucementToastsEnabled;
				return (bool)_announcementsShowToasts;
			}
			set
			{
				if (SetProperty(ref _announcementsShowToasts, value, () => AnnouncementsShowToasts))
				{
					IsModified = true;
					_announcementsShowToastsChanged = true;
				}
			}
		}

		/// <summary>
		/// Read straight from application properties on every get; it is never cached or written by
		/// this page.
		/// </summary>
		public bool AnnouncementsHasAdminLock
		{
			get
			{
				return FrameworkApplication.ApplicationProperties.IsAnnouncementsLocked;
			}
		}
		#endregion

		#region Announcements / Toasts
		/// <summary>
		/// Example: startup checks on and toasts not admin-locked gives true; turning startup
		/// checks off gives false whatever the lock says.
		/// </summary>
		public bool IsAnnouncementToastEnabled
		{
			get
			{
				if (!AnnouncementsCheckOnStartup)
					return false;
				return !AnnouncementsHasAdminLockToast;
			}
		}

		public bool AnnouncementsHasAdminLockToast
		{
			get
			{
				return FrameworkApplication.ApplicationProperties.IsAnnouncementToastsLocked;
			}
		}
		#endregion

		#region  Table Views

		public bool DockTableViews
		{
			get
			{
				return _dockTableViews;
			}
			set
			{
				if (SetProperty(ref _dockTableViews, value, () => DockTableViews))
				{
					IsModified = true;

					//Disable the additional option if there will be only one group
					if (_dockTableViews)
						StackAdditionalTablesOptionEnabled = false;
				}
			}
		}

		public bool StackTableViews
		{
			get
			{
				return _stackTableViews;
			}
			set
			{
				if (SetProperty(ref _stackTableViews, value, () => StackTableViews))
				{
					IsModified = true;

					//Disable the additional option if there will be only one group
					if (_stackTableViews)
						StackAdditionalTablesOptionEnabled = false;
				}
			}
		}

		public bool FloatTableViews
		{
			get
			{
				return _floatTableViews;
			}
			set
			{
				if (SetProperty(ref _floatTableViews, value, () => FloatTableViews))
				{
					IsModified = true;

					//If these tables are floating, we need an option to stack them
					//or put them in separate groups
					if (_floatTableViews)
						StackAdditionalTablesOptionEnabled = true;
				}
			}
		}

		public bool StackAdditionalTableViews
		{
			get
			{
				return _stackAdditionalTableViews;
			}
			set
			{
				if (SetProperty(ref _stackAdditionalTableViews, value, () => StackAdditionalTableViews))
					IsModified = true;
			}
		}

		/// <summary>
		/// Not persisted; InitializeAsync derives it from the loaded dock behaviour and the dock,
		/// stack and float setters adjust it.
		/// </summary>
		private bool _stackAdditionalTablesOptionEnabled = false;
		public bool StackAdditionalTablesOptionEnabled
		{
			get
			{
				return _stackAdditionalTablesOptionEnabled;
			}
			set
			{
				if (SetProperty(ref _stackAdditionalTablesOptionEnabled, value, () => StackAdditionalTablesOptionEnabled))
					IsModified = true;
			}
		}

		#endregion

		#region Charts

		public bool DockCharts
		{
			get
			{
				return _dockCharts;
			}
			set
			{
				if (SetProperty(ref _dockCharts, value, () => DockCharts))
				{
					IsModified = true;

					//Disable the additional option if there will be only one group
					if (_dockCharts)
						StackAdditionalChartsOptionEnabled = false;
				}
			}
		}

		public bool StackCharts
		{
			get
			{
				return _stackCharts;
			}
			set
			{
				if (SetProperty(ref _stackCharts, value, () => StackCharts))
				{
					IsModified = true;

					//Disable the additional option if there will be only one group
					if (_stackCharts)
						StackAdditionalChartsOptionEnabled = false;
				}
			}
		}

		public bool FloatCharts
		{
			get
			{
				return _floatCharts;
			}
			set
			{
				if (SetProperty(ref _floatCharts, value, () => FloatCharts))
				{
					IsModified = true;

					//If these charts are floating, we need an option to stack them
					//or put them in separate groups
					if (_floatCharts)
						StackAdditionalChartsOptionEnabled = true;
				}
			}
		}

		public bool StackAdditionalCharts
		{
			get
			{
				return _stackAdditionalCharts;
			}
			set
			{
				if (SetProperty(ref _stackAdditionalCharts, value, () => StackAdditionalCharts))
					IsModified = true;
			}
		}

		private bool _stackAdditionalChartsOptionEnabled = false;
		public bool StackAdditionalChartsOptionEnabled
		{
			get
			{
				return _stackAdditionalChartsOptionEnabled;
			}
			set
			{
				if (SetProperty(ref _stackAdditionalChartsOptionEnabled, value, () => StackAdditionalChartsOptionEnabled))
					IsModified = true;
			}
		}

		#endregion

		#region FMV Secondary Panes
		public bool DockFMVViews
		{
			get
			{
				return _dockFMVViews;
			}
			set
			{
				if (SetProperty(ref _dockFMVViews, value, () => DockFMVViews))
				{
					IsModified = true;

					//Disable the additional option if there will be only one group
					if (_dockFMVViews)
						StackAdditionalFMVOptionEnabled = false;
				}
			}
		}

		public bool StackFMVViews
		{
			get
			{
				return _stackFMVViews;
			}
			set
			{
				if (SetProperty(ref _stackFMVViews, value, () => StackFMVViews))
				{
					IsModified = true;

					//Disable the additional option if there will be only one group
					if (_stackFMVViews)
						StackAdditionalFMVOptionEnabled = false;
				}
			}
		}

		public bool FloatFMVViews
		{
			get
			{
				return _floatFMVViews;
			}
			set
			{
				if (SetProperty(ref _floatFMVViews, value, () => FloatFMVViews))
				{
					IsModified = true;

					//If these FMVS are floating, we need an option to stack them
					//or put them in separate groups
					if (_floatFMVViews)
						StackAdditionalFMVOptionEnabled = true;
				}
			}
		}

		public bool StackAdditionalFMVViews
		{
			get
			{
				return _stackAdditionalFMVViews;
			}
			set
			{
				if (SetProperty(ref _stackAdditionalFMVViews, value, () => StackAdditionalFMVViews))
					IsModified = true;
			}
		}

		private bool _stackAdditionalFMVOptionEnabled = false;
		public bool StackAdditionalFMVOptionEnabled
		{
			get
			{
				return _stackAdditionalFMVOptionEnabled;
			}
			set
			{
				if (SetProperty(ref _stackAdditionalFMVOptionEnabled, value, () => StackAdditionalFMVOptionEnabled))
					IsModified = true;
			}
		}
		#endregion

		#region  ModelBuilder

		public bool DockModelBuilder
		{
			get
			{
				return _dockModelBuilder;
			}
			set
			{
				if (SetProperty(ref _dockModelBuilder, value, () => DockModelBuilder))
				{
					IsModified = true;

					//Disable the additional option if there will be only one group
					if (_dockModelBuilder)
						StackAdditionalModelBuilderOptionEnabled = false;
				}
			}
		}

		public bool StackModelBuilder
		{
			get
			{
				return _stackModelBuilder;
			}
			set
			{
				if (SetProperty(ref _stackModelBuilder, value, () => StackModelBuilder))
				{
					IsModified = true;

					//Disable the additional option if there will be only one group
					if (_stackModelBuilder)
						StackAdditionalModelBuilderOptionEnabled = false;
				}
			}
		}

		public bool FloatModelBuilder
		{
			get
			{
				return _floatModelBuilder;
			}
			set
			{
				if (SetProperty(ref _floatModelBuilder, value, () => FloatModelBuilder))
				{
					IsModified = true;

					//If these tables are floating, we need an option to stack them
					//or put them in separate groups
					if (_floatModelBuilder)
						StackAdditionalModelBuilderOptionEnabled = true;
				}
			}
		}

		public bool StackAdditionalModelBuilder
		{
			get
			{
				return _stackAdditionalModelBuilder;
			}
			set
			{
				if (SetProperty(ref _stackAdditionalModelBuilder, value, () => StackAdditionalModelBuilder))
					IsModified = true;
			}
		}

		private bool _stackAdditionalModelBuilderOptionEnabled = false;
		public bool StackAdditionalModelBuilderOptionEnabled
		{
			get
			{
				return _stackAdditionalModelBuilderOptionEnabled;
			}
			set
			{
				if (SetProperty(ref _stackAdditionalModelBuilderOptionEnabled, value, () => StackAdditionalModelBuilderOptionEnabled))
					IsModified = true;
			}
		}

		#endregion

		#region Notebook secondary panes

		public bool DockNotebook
		{
			get
			{
				return _dockNotebook;
			}
			set
			{
				if (SetProperty(ref _dockNotebook, value, () => DockNotebook))
				{
					IsModified = true;

					//Disable the additional option if there will be only one group
					if (_dockNotebook)
						StackAdditionalNotebookOptionEnabled = false;
				}
			}
		}

		public bool StackNotebook
		{
			get
			{
				return _stackNotebook;
			}
			set
			{
				if (SetProperty(ref _stackNotebook, value, () => StackNotebook))
				{
					IsModified = true;

					//Disable the additional option if there will be only one group
					if (_stackNotebook)
						StackAdditionalNotebookOptionEnabled = false;
				}
			}
		}

		public bool FloatNotebook
		{
			get
			{
				return _floatNotebook;
			}
			set
			{
				if (SetProperty(ref _floatNotebook, value, () => FloatNotebook))
				{
					IsModified = true;

					//If these tables are floating, we need an option to stack them
					//or put them in separate groups
					if (_floatNotebook)
						StackAdditionalNotebookOptionEnabled = true;
				}
			}
		}

		public bool StackAdditionalNotebook
		{
			get
			{
				return _stackAdditionalNotebook;
			}
			set
			{
				if (SetProperty(ref _stackAdditionalNotebook, value, () => StackAdditionalNotebook))
					IsModified = true;
			}
		}

		private bool _stackAdditionalNotebookOptionEnabled = false;
		public bool StackAdditionalNotebookOptionEnabled
		{
			get
			{
				return _stackAdditionalNotebookOptionEnabled;
			}
			set
			{
				if (SetProperty(ref _stackAdditionalNotebookOptionEnabled, value, () => StackAdditionalNotebookOptionEnabled))
					IsModified = true;
			}
		}

		#endregion

		#endregion

		#region Internal ScaleOption class

		/// <summary>
		/// Pairs a numeric scale with culture-aware text for the scale list.
		/// </summary>
		internal class ScaleOption
		{
			public double Value { get; set; }
			/// <summary>
			/// Format P0 multiplies by 100 and drops decimals, so 1.1 shows as 110 % or 110%
			/// depending on the current culture.
			/// </summary>
			public string DisplayText => string.Format(CultureInfo.CurrentCulture, "{0:P0}", Value);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// An unmodified page returns a completed task without touching any setting.
		/// </summary>
		protected internal override System.Threading.Tasks.Task CommitAsync()
		{
			if (IsModified)
				return CommitAsyncInternal();
			else
				return System.Threading.Tasks.Task.CompletedTask;
		}

		/// <summary>
		/// Runs synchronously and returns a completed task; each simple option is written only if
		/// its changed flag is set, so options the user left alone are not rewritten.
		/// </summary>
		protected internal System.Threading.Tasks.Task CommitAsyncInternal()
		{
			//Saving Sticky Menus
			if (_stickyChanged)
				FrameworkApplication.RegSettings.WriteStickyMenus(_enableStickyMenus.Value);

			//Keeping the Tab Active
			if (_keepTabActiveChanged)
				FrameworkWindow.Current.TabManager.TabKeptActive = _keepTabActive.Value;

			//Saving the selected UI scale
			if (_scaleChanged)
				FrameworkApplication.RegSettings.WriteScaleFactor(_scaleFactor);

			//Set menus to show their shortcuts or not
			if (_menuShortcutsChanged)
				FrameworkApplication.AreMenuShortcutsEnabled = _showMenuShortcuts.Value;

			//Set Undo/Redo to persist the redo filter or not
			if (_persistUndoRedoFilterChanged)
				FrameworkApplication.PersistUndoRedoFilter = _persistUndoRedoFilter.Value;

			// Disabling the Flash Effect
			if (_useFlashEffectChanged)
				FrameworkApplication.DisableFlashEffect = !_useFlashEffect.Value;

			// Enabling Sound
			if (_notificationsPlaySoundChanged)
				FrameworkApplication.NotificationPlaySound = _notificationsPlaySound.Value;

			//Startup announcements
			if (_announcementsCheckStartupChanged)
				FrameworkApplication.ApplicationProperties.IsAnnoucementsEnabled = _announcementsCheckStartup.Value;

			// The stored toast value is written even when startup checks are off, although the
			// getter reported false in that state.
			if (_announcementsShowToastsChanged)
				FrameworkApplication.ApplicationProperties.IsAnnoucementToastsEnabled = _announcementsShowToasts.Value;

			//Table views
			if (_stackTableViews)
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_tablePaneId,
					SecondaryPaneDockBehavior.StackTabGroup,
					_stackAdditionalTableViews);
			else if (_floatTableViews)
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_tablePaneId,
					SecondaryPaneDockBehavior.SeparateWindow,
					_stackAdditionalTableViews);
			else //Docked
			{
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_tablePaneId,
					SecondaryPaneDockBehavior.Default,
					_stackAdditionalTableViews);
			}

			//Charts
			if (_stackCharts)
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_chartPaneId,
					SecondaryPaneDockBehavior.StackTabGroup,
					_stackAdditionalTableViews);
			else if (_floatCharts)
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_chartPaneId,
					SecondaryPaneDockBehavior.SeparateWindow,
					_stackAdditionalCharts);
			else //Docked
			{
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_chartPaneId,
					SecondaryPaneDockBehavior.Default,
					_stackAdditionalTableViews);
			}

			//FMVS
			if (_stackFMVViews)
			{
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_klvPaneId,
					SecondaryPaneDockBehavior.StackTabGroup,
					_stackAdditionalTableViews);
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_videoPaneId,
					SecondaryPaneDockBehavior.StackTabGroup,
					_stackAdditionalTableViews);
			}
			else if (_floatFMVViews)
			{
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_klvPaneId,
					SecondaryPaneDockBehavior.SeparateWindow,
					_stackAdditionalFMVViews);
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_videoPaneId,
					SecondaryPaneDockBehavior.SeparateWindow,
					_stackAdditionalFMVViews);
			}
			else //Docked
			{
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_klvPaneId,
					SecondaryPaneDockBehavior.Default,
					_stackAdditionalTableViews);
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_videoPaneId,
					SecondaryPaneDockBehavior.Default,
					_stackAdditionalTableViews);
			}

			//Model builder
			if (_dockModelBuilder)
			{
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_modelBuilderPaneId,
					SecondaryPaneDockBehavior.Default,
					_stackAdditionalTableViews);
			}
			else if (_floatModelBuilder)
			{
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_modelBuilderPaneId,
					SecondaryPaneDockBehavior.SeparateWindow,
					_stackAdditionalModelBuilder);
			}
			else //Stacked
			{
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_modelBuilderPaneId,
					SecondaryPaneDockBehavior.StackTabGroup,
					_stackAdditionalTableViews);
			}

			//Notebook
			if (_dockNotebook)
			{
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_notebookPaneId,
					SecondaryPaneDockBehavior.Default,
					_stackAdditionalTableViews);
			}
			else if (_floatNotebook)
			{
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_notebookPaneId,
					SecondaryPaneDockBehavior.SeparateWindow,
					_stackAdditionalNotebook);
			}
			else //Stacked
			{
				SecondaryPaneHelper.SetSecondaryPaneDockBehavior(_notebookPaneId,
					SecondaryPaneDockBehavior.StackTabGroup,
					_stackAdditionalTableViews);
			}
			return System.Threading.Tasks.Task.CompletedTask;
		}

		/// <summary>
		/// Loads each pane group's stored behaviour as a tuple, where Item1 is the dock behaviour
		/// and Item2 is the stack-additional flag. It assigns backing fields directly so loading
		/// neither marks the page modified nor triggers the setters' option rules.
		/// </summary>
		protected internal override async System.Threading.Tasks.Task InitializeAsync()
		{
			await base.InitializeAsync();

			//Table views
			var tableSetting = SecondaryPaneHelper.GetSecondaryPaneDockBehavior(_tablePaneId);
			// No stored setting means the pane defaults to docked with stack-additional on and its
			// option disabled.
			if (tableSetting == null)//Default setting
			{
				_dockTableViews = true;
				_stackAdditionalTableViews = true;
				_stackAdditionalTablesOptionEnabled = false;
			}
			else
			{
				switch (tableSetting.Item1)
				{
					case SecondaryPaneDockBehavior.StackTabGroup:
						_stackTableViews = true;
						_stackAdditionalTablesOptionEnabled = false;
						break;
					case SecondaryPaneDockBehavior.SeparateWindow:
						_floatTableViews = true;
						_stackAdditionalTablesOptionEnabled = true;
						break;
					// Any behaviour other than stack or separate window, including Default, loads
					// as docked.
					default:
						_dockTableViews = true;
						_stackAdditionalTablesOptionEnabled = false;
						break;
				}

				// Item2 is applied whatever the behaviour, even when the option checkbox starts
				// disabled.
				_stackAdditionalTableViews = tableSetting.Item2;
			}

			//Charts
			var chartSetting = SecondaryPaneHelper.GetSecondaryPaneDockBehavior(_chartPaneId);
			if (chartSetting == null)//Default setting
			{
				_dockCharts = true;
				_stackAdditionalCharts = true;
				_stackAdditionalChartsOptionEnabled = false;
			}
			else
			{
				switch (chartSetting.Item1)
				{
					case SecondaryPaneDockBehavior.StackTabGroup:
						_stackCharts = true;
						_stackAdditionalChartsOptionEnabled = false;
						break;
					case SecondaryPaneDockBehavior.SeparateWindow:
						_floatCharts = true;
						_stackAdditionalChartsOptionEnabled = true;
						break;
					default:
						_dockCharts = true;
						_stackAdditionalChartsOptionEnabled = false;
						break;
				}

				_stackAdditionalCharts = chartSetting.Item2;
			}

			//FMVs
			var videoSetting = SecondaryPaneHelper.GetSecondaryPaneDockBehavior(_videoPaneId);
			// The video pane's setting is preferred; the KLV pane is consulted only when the video
			// pane has none.
			if (videoSetting != null)
			{
				switch (videoSetting.Item1)
				{
					case SecondaryPaneDockBehavior.StackTabGroup:
						_stackFMVViews = true;
						_stackAdditionalFMVOptionEnabled = false;
						break;
					case SecondaryPaneDockBehavior.SeparateWindow:
						_floatFMVViews = true;
						_stackAdditionalFMVOptionEnabled = true;
						break;
					default:
						_dockFMVViews = true;
						_stackAdditionalFMVOptionEnabled = false;
						break;
				}
				_stackAdditionalFMVViews = videoSetting.Item2;
			}
			else
			{
				var klvSetting = SecondaryPaneHelper.GetSecondaryPaneDockBehavior(_klvPaneId);
				if (klvSetting != null)
				{
					switch (klvSetting.Item1)
					{
						case SecondaryPaneDockBehavior.StackTabGroup:
							_stackFMVViews = true;
							_stackAdditionalFMVOptionEnabled = false;
							break;
						case SecondaryPaneDockBehavior.SeparateWindow:
							_floatFMVViews = true;
							_stackAdditionalFMVOptionEnabled = true;
							break;
						default:
							_dockFMVViews = true;
							_stackAdditionalFMVOptionEnabled = false;
							break;
					}
					_stackAdditionalFMVViews = klvSetting.Item2;
				}
				else//No setting or procduct has not been installed
				{
					// With neither FMV setting stored, the pair loads as docked with
					// stack-additional on.
					_dockFMVViews = true;
					_stackAdditionalFMVViews = true;
					_stackAdditionalFMVOptionEnabled = false;
				}
			}

			//ModelBuilder
			var mbSetting = SecondaryPaneHelper.GetSecondaryPaneDockBehavior(_modelBuilderPaneId);
			// ModelBuilder defaults to stacked, unlike tables and charts, and its switch maps only
			// Default to docked, so any other unmatched behaviour loads as stacked.
			if (mbSetting == null)//Default is to stack it so the ribbon banner doesn't change
			{
				_stackModelBuilder = true;
				_stackAdditionalModelBuilder = true;
				_stackAdditionalModelBuilderOptionEnabled = false;
			}
			else
			{
				switch (mbSetting.Item1)
				{
					// Default is matched explicitly here because the fallback branch for this pane
					// means stacked, not docked.
					case SecondaryPaneDockBehavior.Default:
						_dockModelBuilder = true;
						_stackAdditionalModelBuilderOptionEnabled = false;
						break;
					case SecondaryPaneDockBehavior.SeparateWindow:
						_floatModelBuilder = true;
						_stackAdditionalModelBuilderOptionEnabled = true;
						break;
					default:
						_stackModelBuilder = true;
						_stackAdditionalModelBuilderOptionEnabled = false;
						break;
				}

				_stackAdditionalModelBuilder = mbSetting.Item2;
			}

			//Notebook
			var notebookSetting = SecondaryPaneHelper.GetSecondaryPaneDockBehavior(_notebookPaneId);
			// Notebook mirrors ModelBuilder: stacked when nothing is stored, docked only for an
			// explicit Default behaviour.
			if (notebookSetting == null)//Default is to stack it so the ribbon banner doesn't change
			{
				_stackNotebook = true;
				_stackAdditionalNotebook = true;
				_stackAdditionalNotebookOptionEnabled = false;
			}
			else
			{
				switch (notebookSetting.Item1)
				{
					case SecondaryPaneDockBehavior.Default:
						_dockNotebook = true;
						_stackAdditionalNotebookOptionEnabled = false;
						break;
					case SecondaryPaneDockBehavior.SeparateWindow:
						_floatNotebook = true;
						_stackAdditionalNotebookOptionEnabled = true;
						break;
					default:
						_stackNotebook = true;
						_stackAdditionalNotebookOptionEnabled = false;
						break;
				}

				_stackAdditionalNotebook = notebookSetting.Item2;
			}
		}

		/// <summary>
		/// Only defers to the base page; no state held here is released.
		/// </summary>
		protected internal override void Uninitialize()
		{
			base.Uninitialize();
		}

		#endregion Overrides

		#region Resources

		private RelayCommand _helpCmd;

		public System.Windows.Input.ICommand HelpCmd
		{
			get
			{
				// The command is created on first access and reused afterwards, and it opens the
				// help topic with the given identifier.
				return _helpCmd ??= new RelayCommand(() =>
				{
					FrameworkApplication.ShowHelpTopic("120001769");
				}, false);
			}
		}
		#endregion
	}
}
