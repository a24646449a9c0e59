/*
 * Presents a network dataset's travel modes as an editable list, held in a lock-guarded observable
 * collection and shown through a default collection view sorted by Name. InitializeSubPage wraps
 * each schema travel mode in a view model, keeps the one whose name passes
 * TravelModeViewModel.IsCustomName aside as the template for new modes, and then moves the view to
 * the default mode. Collection changes hook or unhook each item's PropertyChanged and report adds
 * and removes to the parent page. Item property changes pass renames and attribute activation to
 * the parent page and mark it modified. The constructor must run before InitializeSubPage, and
 * UninitializeSubPage detaches what those two attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  // hasa TravelModeViewModel
  internal sealed class
    TravelAttributesTravelModesSubPage : TravelAttributesSubPageOfItemCollectionBase<TravelModeViewModel>
  {
    #region private fields

    /// <summary>
    /// Guards _travelModes and is also registered with WPF through EnableCollectionSynchronization,
    /// so bindings reading the collection take this same lock.
    /// </summary>
    private readonly object _travelModesLock;
    private ObservableCollection<TravelModeViewModel> _travelModes;
    /// <summary>
    /// Starts false, so the first RefreshCanUseHierarchy only changes anything when the schema
    /// reports the Hierarchy flag.
    /// </summary>
    private bool _canUseHierarchy;

    /// <summary>
    /// Both commands are null until InitializeSubPage creates them and again after
    /// UninitializeSubPage, so the ICommand properties below can return null.
    /// </summary>
    private RelayCommand _toggleTMRestrictionCommand;
    private RelayCommand _toggleTMOverrideParametersShowRowDetailsCommand;

    #endregion private fields

    #region constructors

    /// <summary>
    /// Sets up only the empty collection, its view and handlers; no travel modes are loaded until
    /// InitializeSubPage runs.
    /// </summary>
    public TravelAttributesTravelModesSubPage(TravelAttributesPropertyPage parentPage)
      : base(
        TravelAttributeItemType.TravelMode,
        parentPage,
        TravelAttributesPropertyPageViewRes.TravelModesSubPageHeaderWithAccessKey)
    {
      TemplateDefaultItem = null;
      _travelModesLock = new object();
      _travelModes = new ObservableCollection<TravelModeViewModel>();
      BindingOperations.EnableCollectionSynchronization(_travelModes, _travelModesLock);
      // Subscribed before any item is added, so every item added later gets its PropertyChanged
      // hooked by TravelModes_CollectionChanged.
      TravelModes.CollectionChanged += TravelModes_CollectionChanged;

      // In TestMode ItemsView is never assigned, which is why later members guard it with ?. or
      // skip work under TestMode.
      if (!FrameworkApplication.TestMode)
      {
        ItemsView = CollectionViewSource.GetDefaultView(_travelModes);
        ItemsView.CurrentChanged += TravelModes_ItemsView_CurrentChanged;

        InitializeItemsViewSortDescriptions();
      }

      NavigateItemRefresh();
    }

    #endregion constructors

    #region ParentPage implementation

    /// <summary>
    /// Both flags need schema support for editing travel modes and a template item, and
    /// CanEditItems also needs a cost attribute. For example, with edit support and a template but
    /// no cost attributes, the collection can change while the items stay read-only.
    /// </summary>
    internal override void ResetSubPageSchemaEditStatus()
    {
      CanChangeItemsCollection = (NetworkDatasetSchemaProps?.CanSupportEditTravelModes ?? false) &&
                                 HasTemplateDefaultItem;
      CanEditItems = CanChangeItemsCollection && HasAnyCostAttributes;

      UpdateStatus();
    }

    internal override void InitializeSubPage()
    {
      base.InitializeSubPage();
      CanEditItems = false;
      CanChangeItemsCollection = false;
      // A null view, as in TestMode, counts as empty; the loading loop below sets the flag to true
      // once it adds an item.
      HasAnyItems = !(ItemsView?.IsEmpty ?? true);

      // Can execute only while CanEditItems is true; the tracking options let the binding re-query
      // that as properties change.
      _toggleTMRestrictionCommand = new RelayCommand(
                                      p =>
                                      {
                                        ToggleTMRestrictionCommandImpl(p);
                                        return;
                                      },
                                      () =>
                                      {
                                        return
                                          CanEditItems;
                                      },
                                      autoNotifyCanExecuteTracking: true,
                                      useBindingPropertyChangedTracking: true);

      // Always executable; the implementation itself returns early until the parent page is
      // initialized.
      _toggleTMOverrideParametersShowRowDetailsCommand = new RelayCommand(
        p =>
        {
          ToggleTMOverrideParametersShowRowDetailsCommandImpl(p);
          return;
        },
        () =>
        {
          return true;
        },
        autoNotifyCanExecuteTracking: true,
        useBindingPropertyChangedTracking: true);

      // Runs before the loading loop, so on a first initialization the collection is still empty
      // and only CanUseHierarchy itself can change here.
      RefreshCanUseHierarchy();

      // load
      var nameOfDefaultTM = NetworkDatasetSchemaProps?.NameOfDefaultTravelMode;
      // A null schema gives an empty array, leaving the list empty and TemplateDefaultItem null.
      var travelModes = NetworkDatasetSchemaProps?.TravelModeModels ?? Array.Empty<ArcGIS.Core.CIM.NetworkTravelMode>();
      TravelModeViewModel tmTemplateDefaultItem = null;
      TravelModeViewModel tmDefaultItem = null;
      foreach (var tm in travelModes)
      {
        // A failure on one travel mode is logged and skipped so the remaining modes still load.
        try
        {
          var tmvm = new TravelModeViewModel(
            tm,
            NetworkDatasetSchemaProps?.NetworkAttributeModels,
            nameOfDefaultTM);
          // If more than one mode passes IsCustomName, the last one seen becomes the template and
          // the earlier ones are dropped.
          if (TravelModeViewModel.IsCustomName(tmvm.Name))
          {
            // hold off adding here, it's a template item with special behavior
            tmTemplateDefaultItem = tmvm;
            continue;
          }

          lock (_travelModesLock)
          {
            // This add raises TravelModes_CollectionChanged, which hooks the item's
            // PropertyChanged; the parent page is told about the add only if it already reports
            // IsInitialized.
            _travelModes.Add(tmvm);
            HasAnyItems = true;

            // If several loaded modes report IsDefault, the last one is the one navigated to.
            if (tmvm.IsDefault)
            {
              tmDefaultItem = tmvm;
            }
          }
        }
        catch (Exception e)
        {
          ExceptionLogger.Log(e);
        }
      }

      // add the template default item last
      TemplateDefaultItem = tmTemplateDefaultItem;

      // Must follow the template assignment, because the edit flags and messages depend on
      // HasTemplateDefaultItem.
      ResetSubPageSchemaEditStatus();
      // With no default mode found, the argument is null and navigation falls back to the first
      // item in the sorted view.
      NavigateInitialize(tmDefaultItem);
    }

    internal override void UninitializeSubPage()
    {
      // Outside TestMode this also undoes the view subscription and disconnects both commands; in
      // TestMode only the collection handler is removed.
      TravelModes.CollectionChanged -= TravelModes_CollectionChanged;
      // this does break the unit test, so skip calls that break
      if (!FrameworkApplication.TestMode)
      {
        ItemsView.CurrentChanged -= TravelModes_ItemsView_CurrentChanged;

        if (_toggleTMRestrictionCommand != null)
        {
          _toggleTMRestrictionCommand.Disconnect();
          _toggleTMRestrictionCommand = null;
        }

        if (_toggleTMOverrideParametersShowRowDetailsCommand != null)
        {
          _toggleTMOverrideParametersShowRowDetailsCommand.Disconnect();
          _toggleTMOverrideParametersShowRowDetailsCommand = null;
        }
      }
    }

    #endregion ParentPage implementation

    #region public properties

    public override bool SupportsDefaultItem => true;

    /// <summary>
    /// Set only by InitializeSubPage; null when the schema had no custom-named mode, which disables
    /// adding and editing.
    /// </summary>
    public TravelModeViewModel TemplateDefaultItem
    {
      get; private set;
    }

    public bool
      HasTemplateDefaultItem // can make this default-able if one can use it to generate a new TM to add to the collection
    {
      get => TemplateDefaultItem != null;
    }

    // eg do Cost and other excludable usage type Attributes exist, or just means of Restriction Attributes
    public bool HasAnyCostAttributes
    {
      // Reads NetworkDatasetSchemaProps and its attribute list without null checks, so both must
      // be set before this is read.
      get => NetworkDatasetSchemaProps.NetworkAttributeModels.Any(na =>
        na.UsageType == esriNetworkAttributeUsageType.esriNAUTCost);
    }

    public bool HasAnyRestrictionAttributes
    {
      get => NetworkDatasetSchemaProps.NetworkAttributeModels.Any(na =>
        na.UsageType == esriNetworkAttributeUsageType.esriNAUTRestriction);
    }

    /// <summary>
    /// The lock covers only reading or replacing the reference; callers that enumerate the returned
    /// collection do so outside the lock.
    /// </summary>
    public ObservableCollection<TravelModeViewModel> TravelModes
    {
      get
      {
        lock (_travelModesLock)
        {
          return _travelModes;
        }
      }
      set
      {
        lock (_travelModesLock)
        {
          SetProperty(ref _travelModes, value, nameof(TravelModes));
        }
      }
    }

    /// <summary>
    /// Copies the list under the lock and appends the template last, returning a new list that
    /// callers can enumerate without holding the lock.
    /// </summary>
    internal IEnumerable<TravelModeViewModel> QueryUpdateTravelModesInternal
    {
      get
      {
        var collection = new List<TravelModeViewModel>();

        lock (_travelModesLock)
        {
          foreach (var tm in _travelModes)
          {
            collection.Add(tm);
          }
        }

        if (TemplateDefaultItem != null)
        {
          collection.Add(TemplateDefaultItem);
        }

        return collection;
      }
    }

    /// <summary>
    /// Only listed modes are included, so the template's name is not among the names a duplicate is
    /// checked against.
    /// </summary>
    internal IEnumerable<string> ExistingTravelModeNames
    {
      get
      {
        string[] existingUserTravelModeNames;
        lock (_travelModesLock)
        {
          existingUserTravelModeNames = _travelModes.Select(tm => tm.Name).ToArray();
        }

        return existingUserTravelModeNames;
      }
    }

    public bool CanUseHierarchy
    {
      // Changed only through RefreshCanUseHierarchy.
      get => _canUseHierarchy;
      private set => SetProperty(ref _canUseHierarchy, value, nameof(CanUseHierarchy));
    }

    public ICommand ToggleTMRestrictionCommand
    {
      get { return _toggleTMRestrictionCommand; }
    }

    public ICommand ToggleTMOverrideParametersShowRowDetailsCommand
    {
      get { return _toggleTMOverrideParametersShowRowDetailsCommand; }
    }

    #endregion public properties

    #region base class

    /// <summary>
    /// The view shows only TravelModeViewModel items.
    /// </summary>
    internal override bool Item_Filter(object item) => item is TravelModeViewModel;

    #endregion base class

    #region private helpers

    /// <summary>
    /// When the parent page is initialized, the items in the view are counted and the net
    /// add/remove is added to that count, treating the view as not yet showing this change. For
    /// example, 1 counted and 1 removed gives a net of -1 and a new count of 0, so HasAnyItems
    /// becomes false.
    /// </summary>
    private void TravelModes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs)
    {
      try
      {
        var isInitialized = ParentPage?.IsInitialized ?? false;
        var currentCount = 0;
        var addedRemovedNetCount = 0;
        if (isInitialized && ItemsView != null)
        {
          foreach (var item in ItemsView)
          {
            currentCount++;
          }
        }

        // Handlers are hooked and unhooked whether or not the page is initialized, so modes loaded
        // during InitializeSubPage still propagate their property changes.
        if (eargs.NewItems != null)
        {
          foreach (TravelModeViewModel added in eargs.NewItems)
          {
            added.PropertyChanged += TravelMode_PropertyChanged;

            if (isInitialized)
            {
              addedRemovedNetCount++;
              ParentPage?.AddedTravelMode(added);
            }
          }
        }

        if (eargs.OldItems != null)
        {
          foreach (TravelModeViewModel removed in eargs.OldItems)
          {
            removed.PropertyChanged -= TravelMode_PropertyChanged;

            if (isInitialized)
            {
              addedRemovedNetCount--;
              ParentPage?.RemovedTravelMode(removed);
            }
          }
        }

        // A reset carries no item lists and a replace nets to zero, so in both cases HasAnyItems
        // is left as it was.
        if (isInitialized &&
            addedRemovedNetCount != 0)
        {
          var newCount = currentCount + addedRemovedNetCount;
          HasAnyItems = newCount > 0;
        }
      }
      catch (Exception ex)
      {
        ExceptionLogger.Log(ex);
      }
    }

    private void TravelModes_ItemsView_CurrentChanged(object sender, EventArgs eargs)
    {
      NavigateItemRefresh();
    }

    private void TravelMode_PropertyChanged(object sender, PropertyChangedEventArgs eargs)
    {
      try
      {
        // A sender that is not a travel mode, or null event args, returns before SetModified; any
        // other property name, recognized or not, marks the page modified.
        if (!(sender is TravelModeViewModel vm))
        {
          return;
        }

        if (eargs == null)
        {
          return;
        }

        switch (eargs.PropertyName)
        {
          case "Name":
            // The old name is read from the model before it is overwritten so the parent can map
            // old to new; renaming A to B calls the propagation with A and B, then sets the model
            // name to B.
            var networkTravelMode = vm.ModelTravelMode;
            ParentPage.PropagateTravelModeNameChangeToAttributes(
              networkTravelMode.Name,
              vm.Name);
            networkTravelMode.Name = vm.Name;

            break;

          case "TravelModeAttributes":
            // Only nested changes from an attribute view model's IsActive are passed on; other
            // nested changes just mark the page modified.
            if (eargs is NestedPropertyChangedEventArgs npcea2)
            {
              if (npcea2.InnerSource is TravelModeNetworkAttributeViewModel tmavm)
              {
                switch (npcea2.InnerPropertyName)
                {
                  case "IsActive":
                    ParentPage.PropagateTravelModeActiveAttributeSetChangeToAttribute(
                      vm,
                      tmavm.Name,
                      tmavm.IsActive);

                    break;
                }
              }
            }

            break;
        }

        ParentPage?.SetModified(TravelAttributeItemType.TravelMode);
      }
      catch (Exception ex)
      {
        ExceptionLogger.Log(ex);
      }
    }

    /// <summary>
    /// Recomputes the same flags as ResetSubPageSchemaEditStatus plus the delete flag, then picks
    /// at most one message: the schema privilege message when there is no template, else a
    /// no-cost-attributes warning, else a no-travel-modes warning. When editable, a missing list
    /// gives a warning and missing restriction attributes give information. Otherwise the message
    /// from base.UpdateStatus stays.
    /// </summary>
    internal override void UpdateStatus()
    {
      base.UpdateStatus();

      var canEditSchema = (NetworkDatasetSchemaProps?.CanSupportEditTravelModes ?? false) &&
                          HasTemplateDefaultItem;
      CanEditItems = canEditSchema && HasAnyCostAttributes;
      CanChangeItemsCollection = canEditSchema;
      // An item with dependencies cannot be deleted even when the schema allows editing.
      CanDeleteCurrentItem = canEditSchema && !CurrentItemHasDependencies;
      if (!CanEditItems)
      {
        if (!HasTemplateDefaultItem)
        {
          MessageType = MessageType.None;
          MessageLabel =
            NetworkDatasetSchemaProps.QueryPrivilegeStatusEnumFlagMessage(
              NetworkPrivilegeStatusEnumFlag.UnknownSchema);
        }
        else if (!HasAnyCostAttributes && MessageType > MessageType.Warning)
        {
          // Replaces the message only when the current MessageType orders above Warning, so a
          // message already at Warning or below is kept.
          MessageType = MessageType.Warning;
          MessageLabel = TravelAttributesPropertyPageViewRes
                         .NetworkDatasetWarning_NoCostAttributes_ButRequiredForTravelModes;
        }
        else if (!HasAnyItems)
        {
          MessageType = MessageType.Warning;
          MessageLabel = TravelAttributesPropertyPageViewRes
                         .NetworkDatasetWarning_NoTravelModes;
        }
      }
      else if (!HasAnyItems)
      {
        MessageType = MessageType.Warning;
        // The add-new hint is shown only when the collection can change.
        MessageLabel = CanChangeItemsCollection
                         ? TravelAttributesPropertyPageViewRes
                           .NetworkDatasetWarning_NoTravelModes_WithAddNewInstructions
                         : TravelAttributesPropertyPageViewRes
                           .NetworkDatasetWarning_NoTravelModes;
      }
      else if (!HasAnyRestrictionAttributes)
      {
        // inform user that travel modes don't apply well
        MessageType = MessageType.Information;
        MessageLabel =
          TravelAttributesPropertyPageViewRes
            .NetworkDatasetInformation_NoRestrictionAttributes_ThusNoAbilityToUseTravelModeRestrictions;
      }

      // Whatever label is left decides visibility, including one set by the base class.
      ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
    }

    /// <summary>
    /// Errors while moving the view are swallowed so a navigation failure does not stop
    /// initialization.
    /// </summary>
    private void NavigateInitialize(TravelModeViewModel navigateItem = null)
    {
      try
      {
        if (!FrameworkApplication.TestMode)
        {
          if (navigateItem == null)
          {
            ItemsView?.MoveCurrentToFirst();
          }
          else
          {
            CollectionViewUtility.SafeMoveCurrentTo(ItemsView, navigateItem, useDelayedReentrantMoveStrategy: false);
          }

          NavigateItemRefresh();
        }
      }
      catch
      {
      }
    }

    internal void NavigateTo(TravelModeViewModel navigateItem)
    {
      try
      {
        if (!FrameworkApplication.TestMode)
        {
          // Unlike NavigateInitialize, this requests the delayed reentrant move strategy; the
          // current item is refreshed either way.
          CollectionViewUtility.SafeMoveCurrentTo(ItemsView, navigateItem, useDelayedReentrantMoveStrategy: true);

          // refresh pane messages and such
          NavigateItemRefresh();
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Always returns true; tmvms is an array copy, but the copy is taken after the TravelModes
    /// getter has released the lock.
    /// </summary>
    public bool QueryTravelModesProps(
      out TravelModeViewModel templateDefaultItem,
      out IEnumerable<TravelModeViewModel> tmvms,
      out string tmDefaultName)
    {
      templateDefaultItem = TemplateDefaultItem;
      tmvms = TravelModes.ToArray();
      tmDefaultName = GetDefaultTravelModeName();
      return true;
    }

    /// <summary>
    /// Returns the first default in collection order, not view sort order, and an empty string when
    /// no mode is default.
    /// </summary>
    internal string GetDefaultTravelModeName()
    {
      var nextDefaultUserTMName = string.Empty;

      lock (_travelModesLock)
      {
        foreach (var tmDefault in _travelModes)
        {
          if (tmDefault.IsDefault)
          {
            nextDefaultUserTMName = tmDefault.Name;
            break;
          }
        }
      }

      return nextDefaultUserTMName;
    }

    /// <summary>
    /// With no current item this does nothing.
    /// </summary>
    public override void SetCurrentItemAsDefault()
    {
      var tmNextDefault = ItemsView?.CurrentItem as TravelModeViewModel;
      SetAsDefault(tmNextDefault);
    }

    /// <summary>
    /// Clears IsDefault on every other mode and sets it on the given one. If the given mode is not
    /// in the list, all defaults are cleared and none is set. The lock is reentrant, so calls from
    /// Duplicate and Delete while already holding it do not deadlock.
    /// </summary>
    public void SetAsDefault(TravelModeViewModel tmNextDefault)
    {
      if (tmNextDefault is null)
      {
        return;
      }

      lock (_travelModesLock)
      {
        foreach (var tm in _travelModes)
        {
          if (tm != null)
          {
            if (tm == tmNextDefault)
            {
              tm.IsDefault = true;
            }
            else if (tm.IsDefault)
            {
              tm.IsDefault = false;
            }
          }
        }
      }
    }

    /// <summary>
    /// With no default mode the current item is left unchanged.
    /// </summary>
    public override void MoveCurrentItemToDefault()
    {
      var tmDefault = TravelModes.FirstOrDefault(tm => tm.IsDefault);
      if (tmDefault != null)
      {
        CollectionViewUtility.SafeMoveCurrentTo(ItemsView, tmDefault, useDelayedReentrantMoveStrategy: false);
      }
    }

    /// <summary>
    /// With a null template Duplicate returns null, so the current item returned is whatever was
    /// current before; in TestMode the view is not moved either.
    /// </summary>
    public override ViewModelBase CreateNewItem()
    {
      // note: create as duplicate of built-in default template item
      DuplicateInternal(TemplateDefaultItem);
      return ItemsView?.CurrentItem as ViewModelBase;
    }

    public override void CreateNewAsCurrentItem()
    {
      DuplicateInternal(TemplateDefaultItem);
    }

    #endregion private helpers

    #region public list management

    public override bool CanDuplicateCurrentItem
    {
      get =>
        !FrameworkApplication.TestMode &&
        CanChangeItemsCollection &&
        HasCurrentItem;
    }

    public override void DuplicateCurrentItem()
    {
      if (!CanDuplicateCurrentItem)
      {
        return;
      }

      // Falls back to the template when the current item is not a travel mode.
      var tmSource = ItemsView?.CurrentItem as TravelModeViewModel ?? TemplateDefaultItem;
      DuplicateInternal(tmSource);
    }

    /// <summary>
    /// Copies the source, gives it a name unique among the listed modes and appends it. When it is
    /// the first listed mode, it also becomes the default.
    /// </summary>
    public TravelModeViewModel Duplicate(TravelModeViewModel tmSource)
    {
      if (tmSource is null)
      {
        return null;
      }

      var tmDuplicate = new TravelModeViewModel(tmSource);

      // choose new unique name, could easily be the same as tmSource.Name
      var uniquifier = new TravelModeNameUniquifier();
      var nameOfSource = tmSource.Name;
      var nameOfDuplicate = uniquifier.GenerateUniqueName(nameOfSource, ExistingTravelModeNames);

      // The model name is set by hand because the item is not yet in the collection, so
      // TravelMode_PropertyChanged is not hooked and would not copy this rename to the model.
      tmDuplicate.Name = nameOfDuplicate;
      tmDuplicate.ModelTravelMode.Name = nameOfDuplicate;

      lock (_travelModesLock)
      {
        // The name reads inverted: this is true when the list already had items before the add,
        // and only when it was empty does the new item become default.
        var firstTravelMode = _travelModes.Any();
        _travelModes.Add(tmDuplicate);
        if (!firstTravelMode)
        {
          SetAsDefault(tmDuplicate);
        }

        ParentPage?.SetModified(TravelAttributeItemType.TravelMode);
      }

      return tmDuplicate;
    }

    public override void DeleteCurrentItem()
    {
      if (!CanDeleteCurrentItem)
      {
        return;
      }

      // Ends any name edit before the current item goes away.
      IsEditingItemName = false;

      // figure out what we're deleting relative in list
      var tmDelete = ItemsView?.CurrentItem as TravelModeViewModel;

      Delete(tmDelete);
      NavigateItemRefresh();
    }

    public void Delete(TravelModeViewModel tmDelete)
    {
      if (tmDelete is null)
      {
        return;
      }

      lock (_travelModesLock)
      {
        // IsDefault is read before removal; the new default is then whatever the view reports as
        // current after the remove, and if nothing is current no mode stays default.
        var isDefault = tmDelete.IsDefault;
        _travelModes.Remove(tmDelete);

        if (isDefault)
        {
          SetCurrentItemAsDefault();
        }
      }

      ParentPage?.SetModified(TravelAttributeItemType.TravelMode);
    }

    public override void RenameCurrentItem()
    {
      if (!CanRenameCurrentItem)
      {
        return;
      }

      // Only starts name editing; the actual rename arrives later through the Name property change
      // handler.
      IsEditingItemName = true;
    }

    #endregion public list management

    #region CIM transfer

    /// <summary>
    /// When hierarchy becomes available, each mode's UseHierarchy is restored from its hint. When
    /// it becomes unavailable, the value is saved into the hint and cleared. For example, a mode
    /// using hierarchy keeps hint true while hierarchy is off and gets UseHierarchy true back when
    /// it returns.
    /// </summary>
    internal void RefreshCanUseHierarchy()
    {
      var auxUsageTypeFlags = NetworkDatasetSchemaProps?.AuxiliaryUsageTypesFlag ?? AuxiliaryUsageTypesFlag.None;
      var canUseHierarchy = auxUsageTypeFlags.HasFlag(AuxiliaryUsageTypesFlag.Hierarchy);

      if (CanUseHierarchy == canUseHierarchy)
      {
        // no change
        return;
      }

      CanUseHierarchy = canUseHierarchy;

      // make it happen the first time
      if (CanUseHierarchy)
      {
        foreach (var tmvm in TravelModes.ToArray())
        {
          tmvm.UseHierarchy = tmvm.UseHierarchyHint;
        }
      }
      else
      {
        foreach (var tmvm in TravelModes.ToArray())
        {
          tmvm.UseHierarchyHint = tmvm.UseHierarchy;
          tmvm.UseHierarchy = false;
        }
      }
    }

    /// <summary>
    /// Sorts the view by Name ascending with no grouping; in TestMode or without a view nothing is
    /// set.
    /// </summary>
    internal void InitializeItemsViewSortDescriptions()
    {
      if (FrameworkApplication.TestMode)
      {
        return;
      }

      if (ItemsView is null)
      {
        return;
      }

      string[] sortPropertyNames = ["Name"];
      ItemsViewShapingUtility.InitializeSortGroupDescriptions(
        ItemsView,
        sortPropertyNames,
        null,
        sortAscending: true);
    }

    #endregion CIM transfer

    /// <summary>
    /// Outside TestMode the new item becomes current and name editing starts at once.
    /// </summary>
    private void DuplicateInternal(TravelModeViewModel tmSource)
    {
      var tm = Duplicate(tmSource);
      if (tm is null)
      {
        return;
      }

      if (!FrameworkApplication.TestMode)
      {
        CollectionViewUtility.SafeMoveCurrentTo(ItemsView, tm, useDelayedReentrantMoveStrategy: false);
        IsEditingItemName = true;
      }
    }

    /// <summary>
    /// p is the attribute view model whose toggle was used. The exclusive behavior turns it on and
    /// the other attributes off. The apply-to-all behavior copies its current IsActive to the
    /// others. Any other behavior changes nothing more, and the spreading applies only to
    /// restriction attributes.
    /// </summary>
    private void ToggleTMRestrictionCommandImpl(object p)
    {
      if (!CanEditItems ||
          !(ParentPage?.IsInitialized ?? false))
      {
        return;
      }

      var tmItem = ItemsView?.CurrentItem as TravelModeViewModel;
      if (tmItem is null)
      {
        return;
      }

      var tmAttributeVM = p as TravelModeNetworkAttributeViewModel;
      if (tmAttributeVM is null)
      {
        return;
      }

      bool? nextUniformToggleStatusOfOthers = null;

      // for if active change otherwise there'd be no association change for low level grouping, multiple makes no sense for intended cost attribute UI
      // groupToggleBehaviorType could be configured for user prefs, eg 
      // 1) multiple toggle, 2) exclusive toggle
      var groupToggleBehaviorType = ToggleUtility.QueryGroupToggleBehaviorType();

      // exclusive setting behavior update is done here to allow model-based subscription to transfer to it's own vm, and in turn to the toggle behavior model
      // handle exclusive grouping
      if (groupToggleBehaviorType == GroupToggleBehaviorType.SetActiveOnAndSetAllOthersOff)
      {
        tmAttributeVM.IsActive = true; // active handler will do the work to toggle-off others
        nextUniformToggleStatusOfOthers = false;
      }
      else if (groupToggleBehaviorType == GroupToggleBehaviorType.ToggleActiveAndApplyToAllOthers)
      {
        nextUniformToggleStatusOfOthers = tmAttributeVM.IsActive;
      }

      if (!nextUniformToggleStatusOfOthers.HasValue)
      {
        // no further behavior configured
        return;
      }

      //  currently BoolRestr but could extend to others eventually
      var usageTypeFilter = tmAttributeVM.UsageType;
      if (usageTypeFilter != esriNetworkAttributeUsageType.esriNAUTRestriction)
      {
        // no further behavior configured
        return;
      }

      // Skips the clicked attribute and those already holding the target value, and takes an array
      // snapshot first because each IsActive assignment can raise propagation events; a null
      // attribute list gives no iterations.
      foreach (var tmattribute in tmItem.TravelModeAttributes?
                 .Where(tma => tma.UsageType == usageTypeFilter &&
                               tma != tmAttributeVM &&
                               !(tma.IsActive == nextUniformToggleStatusOfOthers.Value)).ToArray() ??
               Array.Empty<TravelModeNetworkAttributeViewModel>())
      {
        tmattribute.IsActive = nextUniformToggleStatusOfOthers.Value;
      }
    }

    /// <summary>
    /// Same flow as the restriction toggle, but for showing override-parameter details. It needs no
    /// CanEditItems, and it spreads to every attribute of the clicked one's usage type, not only
    /// restrictions.
    /// </summary>
    private void ToggleTMOverrideParametersShowRowDetailsCommandImpl(object p)
    {
      if (!(ParentPage?.IsInitialized ?? false))
      {
        return;
      }

      var tmItem = ItemsView?.CurrentItem as TravelModeViewModel;
      if (tmItem is null)
      {
        return;
      }

      var tmAttributeVM = p as TravelModeNetworkAttributeViewModel;
      if (tmAttributeVM is null)
      {
        return;
      }

      bool? nextUniformToggleStatusOfOthers = null;

      // for if active change otherwise there'd be no association change for low level grouping, multiple makes no sense for intended cost attribute UI
      // groupToggleBehaviorType could be configured for user prefs, eg 
      // 1) multiple toggle, 2) exclusive toggle
      var groupToggleBehaviorType = ToggleUtility.QueryGroupToggleBehaviorType();

      // exclusive setting behavior update is done here to allow model-based subscription to transfer to it's own vm, and in turn to the toggle behavior model
      // handle exclusive grouping
      if (groupToggleBehaviorType == GroupToggleBehaviorType.SetActiveOnAndSetAllOthersOff)
      {
        tmAttributeVM.IsShowDetailsOfOverrideParameters =
          true; // active handler will do the work to toggle-off others
        nextUniformToggleStatusOfOthers = false;
      }
      else if (groupToggleBehaviorType == GroupToggleBehaviorType.ToggleActiveAndApplyToAllOthers)
      {
        nextUniformToggleStatusOfOthers = tmAttributeVM.IsShowDetailsOfOverrideParameters;
      }

      if (!nextUniformToggleStatusOfOthers.HasValue)
      {
        // no further behavior configured
        return;
      }

      var usageTypeFilter = tmAttributeVM.UsageType;

      // For example, with apply-to-all and the clicked attribute showing details, every other
      // attribute of the same usage type that is hidden is set to show.
      foreach (var tmattribute in tmItem.TravelModeAttributes?
                 .Where(tma => tma.UsageType == usageTypeFilter &&
                               tma != tmAttributeVM &&
                               !(tma.IsShowDetailsOfOverrideParameters == nextUniformToggleStatusOfOthers.Value)).ToArray() ??
               Array.Empty<TravelModeNetworkAttributeViewModel>())
      {
        tmattribute.IsShowDetailsOfOverrideParameters = nextUniformToggleStatusOfOthers.Value;
      }
    }
  }
}
