/*
 * Runs a multi-page wizard: an ordered page collection comes from CreatePages, and the host's
 * active provider serves as the current page. InitializeAsync creates the navigation commands,
 * builds the pages, activates the first one and subscribes to wizard data changes;
 * UninitializeAsync undoes each of these steps. The previous, next and jump commands find the
 * nearest page whose Applies is true, let the current page veto the move, run an overridable hook,
 * and then go through SetActivePageAsync. Each real change of ActivePage raises change
 * notifications for all navigation state.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
  /// <summary>
  /// Provides an abstract base class for the implementation of wizards.
  /// </summary>
  internal abstract class WizardBase : ContentsProviderHostBase, IWizard
  {
    #region Private Variables

    /// <summary>
    /// Takes the target page as its command parameter; created in InitializeAsync and cleared in
    /// UninitializeAsync.
    /// </summary>
    private RelayCommand _jumpToPageCommand;

    #endregion

    #region Life Cycle

    protected WizardBase()
      : base()
    {
    }

    public override async Task InitializeAsync(IRealHost host)
    {
      try
      {
        await base.InitializeAsync(host);

        // The ?? keeps any command that already exists, so a repeated InitializeAsync reuses it;
        // UninitializeAsync nulls the commands so the next initialization builds fresh ones.
        MovePreviousCommand = MovePreviousCommand ?? 
          new RasterFunctionEditor.CommandInfo(new RelayCommand(() => OnMoveToPreviousPageAsync(), 
          () => CanMoveToPreviousPage), "< " + RasterResources.WizardPreviousButtonCaption);
        MoveNextCommand = MoveNextCommand ?? 
          new RasterFunctionEditor.CommandInfo(new RelayCommand(() => OnMoveToNextPageAsync(), 
          () => CanMoveToNextPage), RasterResources.WizardNextButtonCaption +" >");
        FinishCommand = FinishCommand ?? new RasterFunctionEditor.CommandInfo(new RelayCommand(
          () => OnWizardFinishAsync(), () => CanWizardFinish), RasterResources.WizardFinishButtonCaption);
        CloseCommand = CloseCommand ?? new RasterFunctionEditor.CommandInfo(new RelayCommand(
          () => OnWizardCancelAsync(), () => true), RasterResources.Cancel);
        _jumpToPageCommand = _jumpToPageCommand ?? new RelayCommand(
          OnJumpToPage, CanJumpToPage);

        // Pages are built after the commands exist; an empty collection gives a null first page,
        // which SetActivePageAsync ignores.
        Pages = CreatePages();
        if (Pages != null)
          await SetActivePageAsync(Pages.FirstOrDefault());

        ActiveProviderIsSubProvider = false;

        // Paired with the unsubscribe in UninitializeAsync, so data changes reach the pages only
        // while the wizard is initialized.
        if (WizardData is INotifyPropertyChanged)
          (WizardData as INotifyPropertyChanged).PropertyChanged += OnWizardDataChanged;
      }
      catch (Exception ex)
      {
        // Exceptions are only traced and not rethrown, so the awaiting caller sees normal
        // completion.
        Trace.WriteLine("**********Begin: WizardBase.InitializeAsync()***********");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("**********End: WizardBase.InitializeAsync()***********");
      }
    }

    public override async Task UninitializeAsync()
    {
      try
      {
        await base.UninitializeAsync();

        if (WizardData is INotifyPropertyChanged)
          (WizardData as INotifyPropertyChanged).PropertyChanged -= OnWizardDataChanged;

        if (MovePreviousCommand != null)
          MovePreviousCommand.DisconnectCommand();
        MovePreviousCommand = null;
        if (MoveNextCommand != null)
          MoveNextCommand.DisconnectCommand();
        MoveNextCommand = null;
        if (FinishCommand != null)
          FinishCommand.DisconnectCommand();
        FinishCommand = null;
        if (CloseCommand != null)
          CloseCommand.DisconnectCommand();
        CloseCommand = null;
        if (_jumpToPageCommand != null)
          RasterFunctionEditor.RFxEditorUtils.ClearRelayCommand(ref _jumpToPageCommand);

        if (Pages != null)
        {
          // A current page is deactivated before it is uninitialized; the collection is dropped
          // only after every page has been handled.
          foreach (var page in Pages)
          {
            if (page != null)
            {
              if (page.IsCurrent)
                page.Deactivate();
              if (page.IsInitialized)
                await page.UninitializeAsync();
            }
          }
          Pages = null;
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("**********Begin: WizardBase.UninitializeAsync()***********");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("**********End: WizardBase.UninitializeAsync()***********");
      }
    }

    #endregion

    #region Private Properties
    /// <summary>
    /// Gets the unique identity of the configuration page, which is also the default page of this wizard.
    /// </summary>
    /// <remarks>
    /// This property is only applicable to the default page of this wizard, but not any other page.
    /// </remarks>
    public string ConfigPageUID { get; protected set; } = string.Empty;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the wizard data for this wizard.
    /// </summary>
    public IWizardData WizardData { get; protected set; } = default(IWizardData);

    /// <summary>
    /// Gets the pages for this wizard.
    /// </summary>
    public ReadOnlyObservableCollection<IWizardPage> Pages
    {
      get { return _pages; }
      private set
      { SetProperty(ref _pages, value, () => Pages); }
    }
    private ReadOnlyObservableCollection<IWizardPage> _pages;

    /// <summary>
    /// Gets or sets the active page.
    /// </summary>
    public virtual IWizardPage ActivePage
    {
      // Reads the host's active provider, so any provider that is not a wizard page reads as null.
      get { return ActiveProvider as IWizardPage; }
      protected set
      {
        var page = ActivePage;

        // Setting the page that is already active returns early, with no Deactivate, Activate or
        // notifications.
        if (EqualityComparer<object>.Default.Equals(page, value))
          return;

        // The old page is deactivated, the new one activated, then the provider is switched and
        // bindings are refreshed.
        if (page != null)
          page.Deactivate();
        if (value != null)
          value.Activate();

        ActiveProvider = value;
        NotifyToInvalidate();
      }
    }

    /// <summary>
    /// Gets the index of active page.
    /// </summary>
    public int ActivePageIndex
    {
      get
      {
        if (ActivePage == null)
          return -1;

        return Pages.IndexOf(ActivePage);
      }
    }

    /// <summary>
    /// Gets the command for jumping to a specific page.
    /// </summary>
    public ICommand JumpToPageCommand
    {
      get { return _jumpToPageCommand; }
    }

    /// <summary>
    /// Gets the command info for moving to the previous page.
    /// </summary>
    public RasterFunctionEditor.CommandInfo MovePreviousCommand { get; private set; }

    /// <summary>
    /// Gets the command info for moving to the next page.
    /// </summary>
    public RasterFunctionEditor.CommandInfo MoveNextCommand { get; private set; }

    /// <summary>
    /// Gets the command info for finish and close the wizard.
    /// </summary>
    public RasterFunctionEditor.CommandInfo FinishCommand { get; private set; }

    /// <summary>
    /// Gets the command info for cancel and close the wizard.
    /// </summary>
    public RasterFunctionEditor.CommandInfo CloseCommand { get; private set; }

    /// <summary>
    /// Gets a value indicating that the active page is the first page.
    /// </summary>
    public bool IsOnFirstPage
    {
      get { return ActivePageIndex == 0; }
    }

    /// <summary>
    /// Gets a value indicating that the active page is the last applicable page.
    /// </summary>
    public bool IsOnLastPage
    {
      get
      {
        // With pages A and B that apply and C that does not, and B active (index 1), Skip(2)
        // leaves only C; nothing applies, so the result is true. A null Pages also yields true.
        if (Pages != null && ActivePageIndex < Pages.Count - 1)
        {
          if (Pages.Skip(ActivePageIndex + 1).Any(page => page.Applies))
            return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the wizard has been encapsulated into a wizard dialog.
    /// </summary>
    public bool IsWizardDialog { get; protected set; } = false;

    #endregion

    #region Public Methods

    public bool IsConfigPage(IWizardPage page)
    {
      // A null page gives a null UID, which matches only when ConfigPageUID is also null.
      return (string.Compare(page?.UID, ConfigPageUID) == 0);
    }

    #endregion

    #region Protected Methods

    protected abstract IWizardPage CreatePage(string id);

    protected abstract ReadOnlyObservableCollection<IWizardPage> CreatePages();

    protected abstract Task OnWizardFinishAsync();

    protected virtual Task OnWizardCancelAsync()
    {
      return Task.CompletedTask;
    }

    protected virtual bool CanWizardFinish
    {
      // Finishing needs both the last applicable page and a valid active page; with no active page
      // this is false.
      get { return IsOnLastPage && (ActivePage?.IsValid ?? false); }
    }

    protected virtual void OnWizardDataChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the active page and those after it are told about the change; earlier pages are left
      // as they are.
      for (int index = ActivePageIndex, count = Pages.Count; index < count; index++)
        Pages[index].OnWizardDataChanged();

      NotifyToInvalidate();
    }

    protected override IContentsProvider CreateProvider(string id)
    {
      return CreatePage(id);
    }

    /// <summary>
    /// Passes the host's provider initialization hook through as a page; the default override
    /// returns false.
    /// </summary>
    protected override bool OnBeforeProviderInitialize(IContentsProvider provider)
    {
      return OnBeforePageInitialize(provider as IWizardPage);
    }

    #endregion

    #region Protected Methods

    protected IWizardPage TryFindPage(string pageId, bool activate = false)
    {
      // SingleOrDefault returns null when no page matches and throws when two pages share the UID.
      var pages = from i in Pages where i.UID == pageId select i;

      var page = pages.SingleOrDefault();
      // Activating here calls Activate on the page only; ActivePage and the notifications are not
      // changed.
      if (activate && page != null)
        page.Activate();

      return page;
    }

    protected async Task<IWizardPage> CreatePageAsync(string pageId, bool setup = false)
    {
      // Yields null when the created provider is not a wizard page.
      return (await CreateProviderAsync(pageId, null, setup)) as IWizardPage;
    }

    protected virtual bool OnBeforePageInitialize(IWizardPage page)
    {
      return false;
    }

    /// <summary>
    /// The three navigation hooks run only when the target page is already initialized, just before
    /// it becomes active.
    /// </summary>
    protected virtual Task OnBeforeMovingToPreviousPageAsync(
      IWizardPage current, IWizardPage previous)
    {
      return Task.FromResult(0);
    }

    protected virtual Task OnBeforeMovingToNextPageAsync(
      IWizardPage current, IWizardPage next)
    {
      return Task.FromResult(0);
    }

    protected virtual Task OnBeforeJumpingToAnotherPageAsync(
      IWizardPage current, IWizardPage other)
    {
      return Task.FromResult(0);
    }

    #endregion

    #region Event Handlers

    protected override void OnOutputTypeChanged(object sender, PropertyChangedEventArgs e)
    {
      // The sender is read dynamically, so it must expose SelectedLayerType.Value; a tiled layer
      // choice also counts as remote processing.
      dynamic outputType = sender;
      if (outputType != null && e.PropertyName == "SelectedLayerType")
      {
        OutputAsTiledImageryLayer = outputType.SelectedLayerType.Value == c_WebTiledImageLayer;
        IsRemoteProcessingMode = outputType.SelectedLayerType.Value == c_WebImageLayer ||
          OutputAsTiledImageryLayer;

        // As with data changes, only pages from the active one onward are updated.
        for (int index = ActivePageIndex, count = Pages.Count; index < count; index++)
          Pages[index].OnOutputTypeChanged(IsRemoteProcessingMode);
      }
    }
    #endregion

    #region Private Methods

    private bool CanMoveToPreviousPage
    {
      // Checks position only; GetApplicablePage then skips back over pages that do not apply.
      get { return ActivePageIndex > 0; }
    }

    private async Task OnMoveToPreviousPageAsync()
    {
      if (!CanMoveToPreviousPage)
        return;

      var page = GetApplicablePage(ActivePageIndex, next: false);

      if (ActivePage != null && page != null)
      {
        // The current page can cancel the move by returning false; when ActivePage is null the
        // page is still set without these checks.
        if (!await ActivePage.OnBeforeWizardMovingToPreviousPageAsync())
          return;
        if (page.IsInitialized)
          await OnBeforeMovingToPreviousPageAsync(ActivePage, page);
      }

      await SetActivePageAsync(page);
    }

    private bool CanMoveToNextPage
    {
      // Moving forward needs a valid current page and at least one later page that applies.
      get { return ActivePage != null && ActivePage.IsValid && !IsOnLastPage; }
    }

    private async Task OnMoveToNextPageAsync()
    {
      if (!CanMoveToNextPage)
        return;

      var page = GetApplicablePage(ActivePageIndex, true);

      if (ActivePage != null && page != null)
      {
        if (!await ActivePage.OnBeforeWizardMovingToNextPageAsync())
          return;
        if (page.IsInitialized)
          await OnBeforeMovingToNextPageAsync(ActivePage, page);
      }

      await SetActivePageAsync(page);
    }

    private bool CanJumpToPage(object o)
    {
      // Jumping is blocked while the host is busy or the active page's geoprocessing tool is still
      // running.
      if (IsBusy || (ActivePage?.GPToolsHandler?.IsRunning ?? false))
        return false;

      var page = o as IWizardPage;
      if (page == null || !page.Applies)
        return false;

      int index = Pages.IndexOf(page);
      if (index < 0)
        return false;

      // The first page is always reachable. Otherwise the nearest applicable page before the
      // target must be valid: jumping to index 3 when index 2 does not apply checks index 1.
      if (index == 0)
        return true;

      page = GetApplicablePage(index, next: false);
      return page.IsValid;
    }

    /// <summary>
    /// The method is async void because it runs as the command's execute delegate, so the command
    /// does not await it.
    /// </summary>
    private async void OnJumpToPage(object o)
    {
      if (!CanJumpToPage(o))
        return;

      var page = o as IWizardPage;
      if (ActivePage != null && page != null)
      {
        // A veto from the current page blocks only forward jumps; backward jumps go ahead anyway.
        if (!await ActivePage.OnBeforeWizardJumpingToAnotherPageAsync())
        {
          if (Pages.IndexOf(page) > Pages.IndexOf(ActivePage))
            return;
        }
        if (page.IsInitialized)
          await OnBeforeJumpingToAnotherPageAsync(ActivePage, page);
      }

      await SetActivePageAsync(page);
    }

    private async Task SetActivePageAsync(IWizardPage page)
    {
      // Pages that are null or not in the collection are ignored.
      if (page == null || Pages.IndexOf(page) < 0)
        return;

      // The new page is set up, prepared and has its output options applied before ActivePage
      // changes, so the old page is deactivated only after the new one is ready.
      await SetupAsync(page);
      await page.OnBeforeActivateAsync();
      await ToggleOutputTypeVisibilityAsync(page);
      ActivePage = page;
    }

    private IWizardPage GetApplicablePage(int index, bool next)
    {
      // The method steps one page in the given direction and recurses until a page applies. For
      // example, with index 1, next true, and page 2 not applying, it returns page 3.
      if (index < 0 || index > Pages.Count - 1)
        return null;

      int little = next ? 1 : -1;

      var page = Pages[index + little];
      if (!page.Applies)
        return GetApplicablePage(index + little, next);

      return page;
    }

    private Task ToggleOutputTypeVisibilityAsync(IWizardPage page)
    {
      // Output-type options are hidden first and shown again only on the configuration page. The
      // update is not awaited, so this method finishes before the options are refreshed.
      ShowOutputTypeOptions = false;
      if (IsConfigPage(page))
      {
        bool applicable = false;
        foreach (var p in Pages)
          applicable |= (p.Applies && p.SupportsRemoteProcessing);

        if (applicable)
          Util.NonAwaitCall(OnUpdateRAOutputOptionsAsync);
      }
      return Task.CompletedTask;
    }

    private void NotifyToInvalidate()
    {
      // These strings must match the property names exactly, or bound buttons and indicators will
      // not refresh after a page change.
      NotifyPropertyChanged("ActivePage");
      NotifyPropertyChanged("ActivePageIndex");
      NotifyPropertyChanged("IsOnFirstPage");
      NotifyPropertyChanged("IsOnLastPage");
      NotifyPropertyChanged("MovePreviousCommand");
      NotifyPropertyChanged("MoveNextCommand");
      NotifyPropertyChanged("FinishCommand");
      NotifyPropertyChanged("CloseCommand");
    }

    #endregion
  }
}
