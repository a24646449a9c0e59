/*
 * Acts as the framework module for indoor category editing: it builds the indoors model and layer
 * cache, links to the indoors service, tracks licensing, and opens or hides the category and
 * launch action dock panes. Initialize registers the module with the service, starts a one-shot
 * 250 ms timer that later loads the layer cache, and subscribes five editing events whose handlers
 * pass the arguments on to EditActions. The IIndoorsSync callbacks turn the service's string ids
 * into Guids and publish matching framework events. Portal and sign-on changes re-run the licence
 * check, then either subscribe the editing events or hide the panes and unsubscribe. Uninitialize
 * disposes what Initialize created and queues the editing unsubscription.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors.PopulateFloorAwareProperties;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGIS.Desktop.Internal.Core.Events;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Indoors
{
  /// <summary>
  /// Static members reach the live instance through This, so callers use IndoorsModule.Indoors and
  /// IndoorsModule.LayersCache without holding a module reference; IIndoorsSync lets the service
  /// call back into the module.
  /// </summary>
  public sealed class IndoorsModule : Module, IIndoorsSync
  {
    /// <summary>
    /// Framework id that This passes to FindModule; it must match the module id the framework
    /// registers, or This returns null.
    /// </summary>
    private const string IndoorsModuleId = "esri_indoors_module";
    internal const string LaunchActionEnabled = "esri_indoors_enableLaunchActionState";

    #region Fields

    /// <summary>
    /// The model, the service link, the category manager and the layer cache are created in
    /// Initialize and set back to null in Uninitialize after being disposed or released.
    /// </summary>
    private IndoorsModel _indoors;
    private IIndoorsService _service;
    private CategoryManager _categoryMgr;
    private IndoorsLayerCache _layersCache;
    /// <summary>
    /// One token per editing event subscription. A null token means that event is not subscribed,
    /// which is what lets SubscribeToEditingEvents be called again without subscribing twice.
    /// </summary>
    private SubscriptionToken _rowEventSubscriptionToken;
    private SubscriptionToken _editEventStartedSubscriptionToken;
    private SubscriptionToken _editEventCompleteSubstriptionToken;
    private SubscriptionToken _splitEventSubscriptionToken;
    private SubscriptionToken _preSplitEventSubscriptionToken;
    /// <summary>
    /// Cache behind This. It stays null until a FindModule lookup succeeds, so each access retries
    /// the lookup until one does.
    /// </summary>
    private static IndoorsModule _thisModule = null;
    /// <summary>
    /// One-shot timer: its Tick handler stops it before loading the layer cache, so the load runs
    /// once, 250 ms after Initialize.
    /// </summary>
    private System.Windows.Threading.DispatcherTimer _loadLayersCacheTimer;


    #endregion

    #region Constructors

    /// <summary>
    /// The constructor only logs; all setup waits for Initialize.
    /// </summary>
    public IndoorsModule()
    {
      Logger.Info("Creating Indoors module");
    }

    /// <summary>
    /// Looks the module up by IndoorsModuleId on first use and keeps the result. A failed cast or
    /// lookup gives null, and Indoors and LayersCache would then throw a NullReferenceException.
    /// </summary>
    private static IndoorsModule This
    {
      get
      {
        if (_thisModule == null)
          _thisModule = FrameworkApplication.FindModule(IndoorsModuleId) as IndoorsModule;
        return _thisModule;
      }
    }
    #endregion

    #region Overrides

    /// <summary>
    /// Called by Framework when Indoors is initializing
    /// </summary>
    /// <returns></returns>
    protected override bool Initialize()
    {
      Logger.Info("Initializing Indoors module");

      // The base initialization runs first; if it fails, nothing below is created and the module
      // reports failure.
      if (!base.Initialize())
        return false;

      // load indoors model
      _indoors = new IndoorsModel();

      // find Indoors service
      _service = ServiceManager.Find<IIndoorsService>();

      // subscribe to service events
      if (_service != null)
      {
        // The callbacks are registered only if the service also implements
        // IDesktopServiceRegisterSync. The object registered is the one This returns, which is
        // what the service's IIndoorsSync notifications will reach.
        IDesktopServiceRegisterSync serviceRegister = _service as IDesktopServiceRegisterSync;
        if (serviceRegister != null)
          serviceRegister.Advise(This);
      }

      // Kept in a field so Uninitialize can dispose it.
      _categoryMgr = CategoryManager.GetCategoryManager();

      // check licensing infomation
      IsLicensedAsync(true).ConfigureAwait(false);
      // The licence check above is started but not awaited, so IsLicensed can still be null when
      // Initialize returns and until the check completes.
      ActivePortalChangeEvent.Subscribe(OnActivePortalChanged);
      PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChanged);

      // The cache is created now but filled later by the timer tick, so Initialize can return
      // without waiting for the layers to load.
      _layersCache = new IndoorsLayerCache();
      this._loadLayersCacheTimer = new DispatcherTimer()
      {
        Interval = new TimeSpan(0, 0, 0, 0, 250)
      };
      this._loadLayersCacheTimer.Tick += this._loadLayersCacheTimer_Tick;
      this._loadLayersCacheTimer.Start();
      // Editing events are subscribed whatever the licence result; the portal handlers later drop
      // or restore them when the licence state is known.
      SubscribeToEditingEvents();

      return true;
    }
        
    /// <summary>
    /// Returns null after Uninitialize, because Uninitialize clears the field.
    /// </summary>
    internal static IndoorsModel Indoors
    {
      get
      {
        return This._indoors;
      }
    }

    /// <summary>
    /// Returns the cache even before the timer tick has loaded it, and null after Uninitialize.
    /// </summary>
    internal static IndoorsLayerCache LayersCache
    {
      get
      {
        return This._layersCache;
      }
    }

    /// <summary>
    /// The five editing handlers below only forward their arguments to the matching EditActions
    /// method, so edit behaviour lives there and not in the module.
    /// </summary>
    private void OnEditStarted(EditStartedEventArgs args)
    {
      EditActions.EditStartedEventAction(args);
    }

    private void OnEditCompleted(EditCompletingEventArgs args)
    {
      EditActions.EditCompleteEventAction(args);
    }

    private void OnRowChanged(RowChangedEventArgs args)
    {
      EditActions.RowChangeEventAction(args);
    }

    private void OnSplit(SplitEventArgs args)
    {
      EditActions.SplitEventAction(args);
    }

    private void OnPreSplit(PreSplitEventArgs args)
    {
      EditActions.PreSplitEventAction(args);
    }
    /// <summary>
    /// Called by Framework when Indoors is uninitializing
    /// </summary>
    protected override void Uninitialize()
    {
      Logger.Info("Uninitializing Indoors module");

      // always call the base method
      base.Uninitialize();

      // unsubscribe from active portal changed events
      ActivePortalChangeEvent.Unsubscribe(OnActivePortalChanged);
      PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChanged);

      // Each resource is disposed and its field cleared, so the static accessors return null
      // afterward instead of a disposed object.
      if (_layersCache != null)
      {
        _layersCache.Dispose();
        _layersCache = null;
      }

      if (_categoryMgr != null)
      {
        _categoryMgr.Dispose();
        _categoryMgr = null;
      }

      // unsubscribe from service events
      if (_service != null)
      {
        // Unadvise is called only when the same IDesktopServiceRegisterSync cast used in
        // Initialize succeeds, which mirrors the registration.
        IDesktopServiceRegisterSync serviceRegister = _service as IDesktopServiceRegisterSync;
        if (serviceRegister != null)
          serviceRegister.Unadvise();
        _service = null;
      }

      // dispose of indoors
      if (_indoors != null)
      {
        _indoors.Dispose();
        _indoors = null;
      }
      // The unsubscription is queued on a QueuedTask and not awaited, so it can still be pending
      // when Uninitialize returns.
      UnsubscribeFromEditingEvents();
    }

    #endregion

    /// <summary>
    /// Null means no licence check has finished yet; it is set by IsLicensedAsync and by both
    /// portal handlers.
    /// </summary>
    internal static bool? IsLicensed { get; private set; }

    /// <summary>
    /// Called from Initialize and from both portal handlers. The null-token check on each event
    /// makes repeated calls add no duplicate subscriptions.
    /// </summary>
    void SubscribeToEditingEvents()
    {
      if (_editEventStartedSubscriptionToken == null)
        _editEventStartedSubscriptionToken = EditStartedEvent.Subscribe(OnEditStarted);

      if (_rowEventSubscriptionToken == null)
        _rowEventSubscriptionToken = RowEvent.Subscribe(OnRowChanged, true);

      if (_splitEventSubscriptionToken == null)
        _splitEventSubscriptionToken = SplitEvent.Subscribe(OnSplit);

      if (_preSplitEventSubscriptionToken == null)
        _preSplitEventSubscriptionToken = PreSplitEvent.Subscribe(OnPreSplit);

      if (_editEventCompleteSubstriptionToken == null)
        _editEventCompleteSubstriptionToken = EditCompletingEvent.Subscribe(OnEditCompleted);
    }

    /// <summary>
    /// Runs on a QueuedTask and returns at once without waiting. Each token is set to null even if
    /// Unsubscribe throws, so a later SubscribeToEditingEvents call subscribes again instead of
    /// skipping a dead token.
    /// </summary>
    internal void UnsubscribeFromEditingEvents()
    {
      QueuedTask.Run(() =>
      {
        if (_rowEventSubscriptionToken != null)
        {
          try
          {
            RowEvent.Unsubscribe(_rowEventSubscriptionToken);
          }
          catch (Exception) { }   // ignore error.. Sometimes event is already unsubscribed
          _rowEventSubscriptionToken = null;
        }
        if (_editEventStartedSubscriptionToken != null)
        {
          try
          {
            EditStartedEvent.Unsubscribe(_editEventStartedSubscriptionToken);
          }
          catch (Exception) { }   // ignore error.. Sometimes event is already unsubscribed
          _editEventStartedSubscriptionToken = null;
        }

        if (_splitEventSubscriptionToken != null)
        {
          try
          {
            SplitEvent.Unsubscribe(_splitEventSubscriptionToken);
          }
          catch (Exception) { }   // ignore error.. Sometimes event is already unsubscribed
          _splitEventSubscriptionToken = null;
        }
        if (_preSplitEventSubscriptionToken != null)
        {
          try
          {
            PreSplitEvent.Unsubscribe(_preSplitEventSubscriptionToken);
          }
          catch (Exception) { }   // ignore error.. Sometimes event is already unsubscribed
          _preSplitEventSubscriptionToken = null;
        }
        if (_editEventCompleteSubstriptionToken != null)
        {
          try
          {
            EditCompletingEvent.Unsubscribe(_editEventCompleteSubstriptionToken);
          }
          catch (Exception) { }   // ignore error.. Sometimes event is already unsubscribed
          _editEventCompleteSubstriptionToken = null;
        }
      });
    }

    /// <summary>
    /// Stores the result in the static IsLicensed before returning it, so a caller that does not
    /// await (as Initialize does not) still leaves the value behind for later readers.
    /// </summary>
    internal static async Task<bool> IsLicensedAsync(bool bPortalStateChanged)
    {
      IsLicensed = await ServiceMethods.IsLicensed(bPortalStateChanged);
      return IsLicensed.Value;
    }

    #region Commands

    internal enum ConfigureCategoryType
    {
      Explore,
      Categories,
      Layers
    }

    /// <summary>
    /// Shared across the module and starts on Categories; the shown code never changes it.
    /// </summary>
    internal static ConfigureCategoryType currentConfigureCategory = ConfigureCategoryType.Categories;
    internal static Task OnClick()
    {
      return null;
    }

    #endregion

    #region Category Wizard
    /// <summary>
    /// Is the create category wizard launchable
    /// </summary>
    internal bool CanLaunchCreateCategoryWizard
    {
      // Always reports the wizard as launchable; no licence or project state is checked.
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Does nothing if the pane id resolves to no CreateCategoryDockPaneViewModel. Initialize runs
    /// before Activate so the pane already holds the suggested group, empty by default, when it
    /// shows.
    /// </summary>
    internal static void ShowCreateCategoryWizard(string suggestedGroup = "")
    {
      CreateCategoryDockPaneViewModel pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_createCategoryDockPane") as CreateCategoryDockPaneViewModel;
      if (pane == null)
        return;
      pane.Initialize(suggestedGroup);
      pane.Activate();
    }
    #endregion

    #region Configure Category
    /// <summary>
    /// The view model is passed by ref, so the pane can replace the caller's reference as well as
    /// read it; if the pane is missing, the reference is left unchanged.
    /// </summary>
    internal static void ShowEditCategoryIconsView(ref EditCategoryIconsViewModel editIconsViewModel)
    {
      ConfigureCategoryDockPaneViewModel pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_configureCategoryDockPane") as ConfigureCategoryDockPaneViewModel;
      if (pane == null)
        return;
      pane.ShowEditCategoryIcons(ref editIconsViewModel);
    }

    /// <summary>
    /// Same pattern as ShowEditCategoryIconsView: look up the configure pane, return quietly if it
    /// is missing, else hand the view model by ref to the matching Show method.
    /// </summary>
    internal static void ShowEditCategoryExpressionView(ref EditCategoryExpressionViewModel editExpressionViewModel)
    {
      ConfigureCategoryDockPaneViewModel pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_configureCategoryDockPane") as ConfigureCategoryDockPaneViewModel;
      if (pane == null)
        return;
      pane.ShowEditCategoryExpression(ref editExpressionViewModel);
    }

    internal static void ShowEditCategoryFieldMappingsView(ref EditCategoryFieldMappingsViewModel editFieldMappingsViewModel)
    {
      ConfigureCategoryDockPaneViewModel pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_configureCategoryDockPane") as ConfigureCategoryDockPaneViewModel;
      if (pane == null)
        return;
      pane.ShowEditCategoryFieldMappings(ref editFieldMappingsViewModel);
    }

    internal static void ShowEditCategorySearchFieldsView(ref EditCategorySearchFieldsViewModel editSearchFieldsViewModel)
    {
      ConfigureCategoryDockPaneViewModel pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_configureCategoryDockPane") as ConfigureCategoryDockPaneViewModel;
      if (pane == null)
        return;
      pane.ShowEditCategorySearchFields(ref editSearchFieldsViewModel);
    }

    internal static void ShowEditCategorySuggestionTemplateView(ref EditCategorySuggestionTemplateViewModel editSuggestionTemplateViewModel)
    {
      ConfigureCategoryDockPaneViewModel pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_configureCategoryDockPane") as ConfigureCategoryDockPaneViewModel;
      if (pane == null)
        return;
      pane.ShowEditCategorySuggestionTemplate(ref editSuggestionTemplateViewModel);
    }

    /// <summary>
    /// Initialize before Activate, as in the create wizard, so the pane is reset before it becomes
    /// visible.
    /// </summary>
    internal static void ShowConfigureCategory()
    {
      ConfigureCategoryDockPaneViewModel pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_configureCategoryDockPane") as ConfigureCategoryDockPaneViewModel;
      if (pane == null)
        return;
      pane.Initialize();
      pane.Activate();
    }
    #endregion

    #region Default Category Wizard
    /// <summary>
    /// Unlike the other panes here, it passes true to Activate. The layer URI, empty by default,
    /// goes to Initialize first.
    /// </summary>
    internal static void ShowDefaultCategoryWizard(string layerURI = "")
    {
      DefaultCategoryDockPaneViewModel pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_defaultCategoryDockPane") as DefaultCategoryDockPaneViewModel;
      if (pane == null)
        return;
      pane.Initialize(layerURI);
      pane.Activate(true);
    }
    #endregion

    #region App Launch Action 
    /// <summary>
    /// The cast only checks the pane type and calls Initialize; Activate goes through the DockPane
    /// reference, which is the same object.
    /// </summary>
    internal static void ShowAppLaunchActions()
    {
      var pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_LaunchActionDockPane");
      var launchActionPane = pane as LaunchActionDockPaneViewModel;
      if (launchActionPane == null)
        return;
      launchActionPane.Initialize();
      pane.Activate();
    }
    #endregion

    #region Methods
    /// <summary>
    /// Hides the pane only if it is found and visible. FindDockPane is called with its default, so
    /// the lookup goes straight to Find.
    /// </summary>
    public static void HideDockPane(string damlId)
    {
      DockPane pane = FindDockPane(damlId);
      if (pane != null && pane.IsVisible)
        pane.Hide();
    }

    private static DockPane ShowDockPane(string damlId)
    {
      DockPane pane = FindDockPane(damlId);
      if (pane == null)
        return null;

      pane.Activate();

      return pane;
    }

    /// <summary>
    /// With createIfNeeded false, a pane not yet created gives null without calling Find; with the
    /// default true, it always goes to Find.
    /// </summary>
    private static DockPane FindDockPane(string damlId, bool createIfNeeded = true)
    {
      if (!createIfNeeded && !FrameworkApplication.DockPaneManager.IsDockPaneCreated(damlId))
        return null;

      return FrameworkApplication.DockPaneManager.Find(damlId);
    }

    #endregion

    #region FARM SVC 
    /// <summary>
    /// This Method gets called when Indoors service notifies us that a Add Group event has happened
    /// </summary>
    /// <param name="projectId"></param>
    /// <param name="mapPath"></param>
    /// <param name="groupId"></param>
    void IIndoorsSync.NotifyOnAddGroup(int projectId, string mapPath, string groupId)
    {
      // Indoors service is notifying us that a add group event has happened
      //   so resend that event on the UI thread now.
      AddGroupEvent.Publish(
                     new IndoorsGroupEventArgs(
                        projectId,
                        mapPath,
                        Guid.Parse(groupId),
                        true)
                          );
    }

    /// <summary>
    /// Like the add callback, except the published flag is false. Guid.Parse throws on a null or
    /// malformed id, and that exception goes back to the service's call.
    /// </summary>
    void IIndoorsSync.NotifyOnRemoveGroup(int projectId, string mapPath, string groupId)
    {
      // Indoors service is notifying us that a Remove group event has happened
      //   so resend that event on the UI thread now.
      RemoveGroupEvent.Publish(
                     new IndoorsGroupEventArgs(
                        projectId,
                        mapPath,
                        Guid.Parse(groupId),
                        false)
                          );
    }

    /// <summary>
    /// Null or empty groupIds give an empty list, so subscribers still get the event with no ids.
    /// Any malformed id throws before anything is published.
    /// </summary>
    void IIndoorsSync.NotifyOnRemoveGroups(int projectId, string mapPath, string[] groupIds)
    {
      // Indoors service is notifying us that a Remove groups event has happened
      //   so resend that event on the UI thread now.
      //   convert string[] to List<Guid>
      List<Guid> itemIds = new List<Guid>();
      if (groupIds != null && groupIds.Length > 0)
        foreach (string item in groupIds)
          itemIds.Add(Guid.Parse(item));

      RemoveGroupsEvent.Publish(
                      new IndoorsBulkRemoveEventArgs(
                        projectId,
                        mapPath,
                        itemIds)
                          );
    }

    /// <summary>
    /// Only logs; nothing is published for a single-group move.
    /// </summary>
    void IIndoorsSync.NotifyOnMoveGroup(int projectId, string mapPath, string groupId, int currentIndex, int targetIndex)
    {
      Logger.Debug($"IndoorsModule - received NotifyOnMoveGroup(group id='{groupId}')");
    }

    void IIndoorsSync.NotifyOnMoveGroups(int projectId, string mapPath, string[] groupIds)
    {
      // Indoors service is notifying us that a Move Groups event has happened
      //   so resend that event on the UI thread now.
      List<Guid> itemIds = new List<Guid>();
      MoveGroupsEvent.Publish(
                      new IndoorsBulkCategoryChangesEventArgs(
                        projectId,
                        mapPath,
                        itemIds)
                          );
    }

    /// <summary>
    /// Uses the same event args type as add and remove with the flag set to false.
    /// </summary>
    void IIndoorsSync.NotifyOnUpdateGroup(int projectId, string mapPath, string groupId)
    {
      // Indoors service is notifying us that a update group event has happened
      //   so resend that event on the UI thread now.
      UpdateGroupEvent.Publish(
                     new IndoorsGroupEventArgs(
                        projectId,
                        mapPath,
                        Guid.Parse(groupId),
                        false)
                          );
    }

    /// <summary>
    /// The published list holds only groupId, and only when it is not null or empty; otherwise the
    /// event carries an empty list.
    /// </summary>
    void IIndoorsSync.NotifyOnAddDefaultCategories(int projectId, string mapPath, string[] categoryIds, string groupId)
    {
      List<Guid> categories = new List<Guid>();
      if (!String.IsNullOrEmpty(groupId))
        categories.Add(Guid.Parse(groupId));

      AddDefaultCategoriesEvent.Publish(
        new IndoorsBulkCategoryChangesEventArgs(
          projectId,
          mapPath,
          categories)
        );
    }

    /// <summary>
    /// Both ids are parsed before publishing, so an invalid parent group id or category id means no
    /// event is published.
    /// </summary>
    void IIndoorsSync.NotifyOnAddCategory(int projectId, string mapPath, string parentGroupId, string categoryId)
    {
      // Indoors service is notifying us that a Add Category event has happened
      //   so resend that event on the UI thread now.
      AddCategoryEvent.Publish(
                     new IndoorsCategoryEventArgs(
                        projectId,
                        mapPath,
                        Guid.Parse(parentGroupId),
                        Guid.Parse(categoryId))
                          );
    }

    void IIndoorsSync.NotifyOnRemoveCategory(int projectId, string mapPath, string parentGroupId, string categoryId)
    {
      // Indoors service is notifying us that a Remove Category event has happened
      //   so resend that event on the UI thread now.
      RemoveCategoryEvent.Publish(
                     new IndoorsCategoryEventArgs(
                        projectId,
                        mapPath,
                        Guid.Parse(parentGroupId),
                        Guid.Parse(categoryId))
                          );
    }

    /// <summary>
    /// Same conversion as NotifyOnRemoveGroups: null or empty input publishes an empty list, and a
    /// bad id throws before publishing.
    /// </summary>
    void IIndoorsSync.NotifyOnRemoveCategories(int projectId, string mapPath, string[] categoryIds)
    {
      // Indoors service is notifying us that a Remove Categories event has happened
      //   so resend that event on the UI thread now.
      //   convert string[] to List<Guid>
      List<Guid> itemIds = new List<Guid>();
      if (categoryIds != null && categoryIds.Length > 0)
        foreach (string item in categoryIds)
          itemIds.Add(Guid.Parse(item));
      RemoveCategoriesEvent.Publish(
                      new IndoorsBulkRemoveEventArgs(
                        projectId,
                        mapPath,
                        itemIds)
                          );
    }

    /// <summary>
    /// Only logs; single-category moves publish no event.
    /// </summary>
    void IIndoorsSync.NotifyOnMoveCategory(int projectId, string mapPath, string categoryId, string oldGroupId, int oldIndex, string newGroupId, int newIndex)
    {
      Logger.Debug($"IndoorsModule - received NotifyOnMoveCategory(category id='{categoryId}')");
    }

    /// <summary>
    /// The list holds at most one Guid, the target group, and is empty when targetGroupId is null
    /// or empty.
    /// </summary>
    void IIndoorsSync.NotifyOnMoveCategories(int projectId, string mapPath, string[] categoryIds, string targetGroupId)
    {
      // Indoors service is notifying us that a Move Categories event has happened
      //   so resend that event on the UI thread now.
      List<Guid> itemIds = new List<Guid>();
      if (!String.IsNullOrEmpty(targetGroupId))
        itemIds.Add(Guid.Parse(targetGroupId));
      MoveCategoriesEvent.Publish(
                      new IndoorsBulkCategoryChangesEventArgs(
                        projectId,
                        mapPath,
                        itemIds)
                          );
    }

    /// <summary>
    /// Built the same way as NotifyOnMoveCategories, with at most the target group id, but
    /// published on GroupCategoriesEvent.
    /// </summary>
    void IIndoorsSync.NotifyOnGroupCategories(int projectId, string mapPath, string[] categoryIds, string targetGroupId)
    {
      // Indoors service is notifying us that a Group Categories event has happened
      //   so resend that event on the UI thread now.
      List<Guid> itemIds = new List<Guid>();
      if (!String.IsNullOrEmpty(targetGroupId))
        itemIds.Add(Guid.Parse(targetGroupId));
      GroupCategoriesEvent.Publish(
                      new IndoorsBulkCategoryChangesEventArgs(
                        projectId,
                        mapPath,
                        itemIds)
                          );
    }

    void IIndoorsSync.NotifyOnUpdateCategory(int projectId, string mapPath, string parentGroupId, string categoryId)
    {
      // Indoors service is notifying us that a update category event has happened
      //   so resend that event on the UI thread now.
      UpdateCategoryEvent.Publish(
                     new IndoorsCategoryEventArgs(
                        projectId,
                        mapPath,
                        Guid.Parse(parentGroupId),
                        Guid.Parse(categoryId))
                          );
    }

    /// <summary>
    /// The four property callbacks below and NotifyOnUpdateCategoryIcons all publish
    /// UpdateCategoryPropertyEvent. Only the UpdatedProperty value tells them apart, so subscribers
    /// must check it to know what changed.
    /// </summary>
    void IIndoorsSync.NotifyOnUpdateCategoryExpression(int projectId, string mapPath, string categoryId)
    {
      UpdateCategoryPropertyEvent.Publish(
                      new IndoorsUpdateItemEventArgs(
                        projectId,
                        mapPath,
                        Guid.Parse(categoryId),
                        IndoorsUpdateItemEventArgs.UpdatedProperty.Expression)
                          );
    }

    void IIndoorsSync.NotifyOnUpdateCategoryFieldMappings(int projectId, string mapPath, string categoryId)
    {
      UpdateCategoryPropertyEvent.Publish(
                      new IndoorsUpdateItemEventArgs(
                        projectId,
                        mapPath,
                        Guid.Parse(categoryId),
                        IndoorsUpdateItemEventArgs.UpdatedProperty.FieldMappings)
                          );
    }
    void IIndoorsSync.NotifyOnUpdateCategorySearchFields(int projectId, string mapPath, string categoryId)
    {
      UpdateCategoryPropertyEvent.Publish(
                      new IndoorsUpdateItemEventArgs(
                        projectId,
                        mapPath,
                        Guid.Parse(categoryId),
                        IndoorsUpdateItemEventArgs.UpdatedProperty.SearchFields)
                          );
    }

    void IIndoorsSync.NotifyOnUpdateCategorySuggestionTemplate(int projectId, string mapPath, string categoryId)
    {
      UpdateCategoryPropertyEvent.Publish(
                      new IndoorsUpdateItemEventArgs(
                        projectId,
                        mapPath,
                        Guid.Parse(categoryId),
                        IndoorsUpdateItemEventArgs.UpdatedProperty.SuggestionTemplate)
                          );
    }
    /// <summary>
    /// The new name is passed through as given; only itemId is parsed.
    /// </summary>
    void IIndoorsSync.NotifyOnRenameCategory(int projectId, string mapPath, string itemId, string name)
    {
      // Indoors service is notifying us that a Rename Category event has happened
      //   so resend that event on the UI thread now.
      RenameCategoryEvent.Publish(
                     new IndoorsRenameEventArgs(
                        projectId,
                        mapPath,
                        Guid.Parse(itemId),
                        name)
                            );
    }

    /// <summary>
    /// The ids here are groups to expand; null or empty input publishes an empty list.
    /// </summary>
    void IIndoorsSync.NotifyOnBulkChanges(int projectId, string mapPath, string[] expandGroupIds)
    {
      // Indoors service is notifying us that a Bulk Categories event has happened
      //   so resend that event on the UI thread now.
      //   convert string[] to List<Guid>
      List<Guid> itemIds = new List<Guid>();
      if (expandGroupIds != null && expandGroupIds.Length > 0)
        foreach (string item in expandGroupIds)
          itemIds.Add(Guid.Parse(item));
      BulkCategoryChangesEvent.Publish(
                      new IndoorsBulkCategoryChangesEventArgs(
                        projectId,
                        mapPath,
                        itemIds)
                          );
    }

    /// <summary>
    /// The two arrays are converted separately, so either can be null or empty on its own while the
    /// other still fills its list.
    /// </summary>
    void IIndoorsSync.NotifyOnRemoveGroupsAndCategories(int projectId, string mapPath, string[] groupIds, string[] categoryIds)
    {
      // Indoors service is notifying us that a Remove Groups and Categories event has happened
      //   so resend that event on the UI thread now.
      //   convert string[] to List<Guid>
      List<Guid> groupItemIds = new List<Guid>();
      if (groupIds != null && groupIds.Length > 0)
        foreach (string item in groupIds)
          groupItemIds.Add(Guid.Parse(item));
      //   convert string[] to List<Guid>
      List<Guid> categoryItemIds = new List<Guid>();
      if (categoryIds != null && categoryIds.Length > 0)
        foreach (string item in categoryIds)
          categoryItemIds.Add(Guid.Parse(item));

      RemoveGroupsAndCategoriesEvent.Publish(
                      new IndoorsRemoveGroupsAndCategoriesEventArgs(projectId, mapPath, groupItemIds, categoryItemIds)
                          );
    }

    void IIndoorsSync.NotifyOnUpdateCategoryIcons(int projectId, string mapPath, string itemId)
    {
      UpdateCategoryPropertyEvent.Publish(
        new IndoorsUpdateItemEventArgs(
          projectId, mapPath, Guid.Parse(itemId), IndoorsUpdateItemEventArgs.UpdatedProperty.Icons));
    }

    /// <summary>
    /// After publishing, it marks the current project as changed so the repair is treated as an
    /// unsaved change.
    /// </summary>
    void IIndoorsSync.NotifyOnRepairedDisconnectedCategories(int projectId, string mapPath)
    {
      RepairDisconnectedCategoryEvent.Publish(
          new RepairDisconnectedCategoryEventArgs(projectId, mapPath));
      Project.Current.SetDirty(true);
    }

    /// <summary>
    /// Each launch action callback publishes its event with the parsed item id and then marks the
    /// current project as changed.
    /// </summary>
    void IIndoorsSync.NotifyOnAddLaunchActionItem(int projectID, string mapPath, string actionItemId)
    {
      AddAppLaunchActionEvent.Publish(new AppLaunchActionEventArgs(projectID, mapPath, Guid.Parse(actionItemId)));
      Project.Current.SetDirty(true);
    }

    void IIndoorsSync.NotifyOnRemoveLaunchActionItem(int projectID, string mapPath, string actionItemId)
    {
      RemoveAppLaunchActionEvent.Publish(new AppLaunchActionEventArgs(projectID, mapPath, Guid.Parse(actionItemId)));
      Project.Current.SetDirty(true);
    }

    void IIndoorsSync.NotifyOnEditLaunchActionItem(int projectID, string mapPath, string actionItemId)
    {
      EditAppLaunchActionEvent.Publish(new AppLaunchActionEventArgs(projectID, mapPath, Guid.Parse(actionItemId)));
      Project.Current.SetDirty(true);
    }
    #endregion

    #region Licensing
    /// <summary>
    /// On every portal switch, the licence check is re-run with true. An unlicensed result hides
    /// the panes and drops the editing subscriptions; a licensed one restores them, guarded against
    /// duplicates.
    /// </summary>
    private async void OnActivePortalChanged(ActivePortalChangeEventArgs args)
    {
      IsLicensed = await ServiceMethods.IsLicensed(true);
      if (!IsLicensed.Value)
      {
        // CloseIndoorsPanes is async void, so the unsubscription on the next line starts before
        // the panes have finished hiding.
        this.CloseIndoorsPanes();
        this.UnsubscribeFromEditingEvents();
      }
      else
        this.SubscribeToEditingEvents();
    }

    /// <summary>
    /// Ignores sign-on changes for any portal other than the active one, which is read on a
    /// QueuedTask and compared by reference with args.Portal.
    /// </summary>
    private async void OnPortalSignOnChanged(PortalSignOnChangedEventArgs args)
    {
      ArcGIS.Desktop.Core.ArcGISPortal activePortal = null;
      await QueuedTask.Run(() => { activePortal = ArcGIS.Desktop.Core.ArcGISPortalManager.Current.GetActivePortal(); });
      if (activePortal != args.Portal)
        return; // portals don't match..
      IsLicensed = await ServiceMethods.IsLicensed(true);

      // Tear-down needs both signed off and unlicensed. Signed off but licensed goes to the
      // subscribe branch; signed on but unlicensed matches neither branch, so subscriptions and
      // panes stay as they were.
      if (!args.IsSignedOn && (!IsLicensed.Value))
      {
        // Close indoors here
        this.CloseIndoorsPanes();
        this.UnsubscribeFromEditingEvents();
      }
      else if (IsLicensed.Value)
        this.SubscribeToEditingEvents();
    }

    /// <summary>
    /// Looks up the configure category, create category and launch action panes in turn. Each one
    /// found with the expected type is hidden on the UI thread, one after another; missing panes
    /// are skipped.
    /// </summary>
    private async void CloseIndoorsPanes()
    {
      var pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_configureCategoryDockPane");
      ConfigureCategoryDockPaneViewModel configureCategoriesTool = pane as ConfigureCategoryDockPaneViewModel;
      if (configureCategoriesTool != null)
        await MapUtilities.RunOnUIThread(() => { configureCategoriesTool.Hide(); });
      pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_createCategoryDockPane");
      CreateCategoryDockPaneViewModel createCategoryWizard = pane as CreateCategoryDockPaneViewModel;
      if (createCategoryWizard != null)
        await MapUtilities.RunOnUIThread(() => { createCategoryWizard.Hide(); });
      pane = FrameworkApplication.DockPaneManager.Find("esri_indoors_LaunchActionDockPane");
      LaunchActionDockPaneViewModel launchActionPane = pane as LaunchActionDockPaneViewModel;
      if (launchActionPane != null)
        await MapUtilities.RunOnUIThread(() => { launchActionPane.Hide(); });
    }
    #endregion

    /// <summary>
    /// Runs on the dispatcher thread after the 250 ms interval. Stopping the timer first means a
    /// slow cache load is never started a second time by a later tick.
    /// </summary>
    private async void _loadLayersCacheTimer_Tick(object sender, EventArgs e)
    {
      this._loadLayersCacheTimer.Stop();
      await this._layersCache.LoadLayersCache();
    }
  }
}
