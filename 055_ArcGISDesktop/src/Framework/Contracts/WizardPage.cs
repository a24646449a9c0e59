using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// A page of a wizard: it holds the wizard's shared data, tells whether its input is valid (the
  /// wizard moves on only from a valid page), and is initialized the first time it becomes current.
  /// </summary>
  public abstract class WizardPage : PropertyChangedBase
  {
    private bool _isValid = true;
    private bool _isCurrentPage;
    private string _caption = string.Empty;
    private string _description = string.Empty;
    private object _data;

    /// <summary>The page's id in the configuration.</summary>
    public string ID { get; internal set; }

    /// <summary>The data the pages of the wizard share (pages take it up when it changes).</summary>
    public object Data
    {
      get => _data;
      set => SetProperty(ref _data, value);
    }

    public virtual bool IsValid
    {
      get => _isValid;
      set => SetProperty(ref _isValid, value);
    }

    /// <summary>True while the page is the wizard's current page.</summary>
    public bool IsCurrentPage
    {
      get => _isCurrentPage;
      internal set => SetProperty(ref _isCurrentPage, value);
    }

    public string Caption
    {
      get => _caption;
      set => SetProperty(ref _caption, value);
    }

    public string Description
    {
      get => _description;
      set => SetProperty(ref _description, value);
    }

    private string _tooltip;
    private string _invalidTooltip;

    /// <summary>The page's tooltip; while the page is not valid, its InvalidTooltip when it has one.</summary>
    public string Tooltip
    {
      get => !IsValid && !string.IsNullOrEmpty(_invalidTooltip) ? _invalidTooltip : _tooltip;
      set => SetProperty(ref _tooltip, value);
    }

    /// <summary>What the tooltip says while the page is not valid.</summary>
    public string InvalidTooltip
    {
      get => _invalidTooltip;
      set => SetProperty(ref _invalidTooltip, value);
    }

    private bool _isVisible = true;

    /// <summary>False hides the page: the wizard's navigation passes over it.</summary>
    public bool IsVisible
    {
      get => _isVisible;
      set => SetProperty(ref _isVisible, value);
    }

    /// <summary>Makes the first visible page whose input is not valid the wizard's current page.</summary>
    protected void SetFirstInvalidPageAsCurrent()
    {
      WizardPage page = Wizard?.Pages.FirstOrDefault(p => p.IsVisible && !p.IsValid);
      if (page != null)
        Wizard.CurrentPage = page;
    }

    /// <summary>Sets the background the wizard's view shows.</summary>
    protected void SetWizardViewBackground(Brush background)
    {
      if (Wizard != null)
        Wizard.Background = background;
    }

    /// <summary>Shows or hides the wizard's navigation buttons (Back, Next, Finish, Cancel).</summary>
    protected void SetNavigationButtonsPanelVisibility(bool visible)
    {
      if (Wizard != null)
        Wizard.IsNavigationButtonsPanelVisible = visible;
    }

    /// <summary>Moves the wizard on to the next page, as its Next button does.</summary>
    protected void ExecuteNextCommand() => Wizard?.MoveNextCommand.Execute(null);

    /// <summary>Closes the wizard without finishing, as its Cancel button does.</summary>
    protected void ExecuteCancelCommand() => Wizard?.CancelCommand.Execute(null);

    /// <summary>Shows or hides the border around the current page.</summary>
    protected void SetCurrentPageBorderVisibility(bool visible)
    {
      if (Wizard != null)
        Wizard.IsCurrentPageBorderVisible = visible;
    }

    /// <summary>True once the page has been initialized.</summary>
    public bool IsInitialized { get; private set; }

    /// <summary>The help topic of the page (a topic ID or an address); empty when it has none.</summary>
    protected virtual string HelpContextId => string.Empty;

    /// <summary>The control that gets the focus when the page is shown; null for none.</summary>
    protected virtual FrameworkElement FirstFocusControl => null;

    /// <summary>Called the first time the page becomes current.</summary>
    protected virtual void OnInitialize() { }

    /// <summary>Called when the wizard closes.</summary>
    protected virtual void Dispose() { }

    internal void Initialize()
    {
      if (IsInitialized)
        return;
      IsInitialized = true;
      OnInitialize();
    }

    internal void Close() => Dispose();

    internal string HelpTopic => HelpContextId;

    /// <summary>The wizard the page belongs to.</summary>
    internal WizardViewModel Wizard { get; set; }

    /// <summary>The pages of the page's wizard, in order.</summary>
    protected IReadOnlyList<WizardPage> GetWizardPages() => (IReadOnlyList<WizardPage>)Wizard?.Pages ?? new WizardPage[0];

    /// <summary>The id of the page that the wizard moves on to from this page: by default the next visible page's.</summary>
    protected virtual string GetNextPageID() => Wizard?.NextVisiblePage(this)?.ID;

    internal string NextPageID => GetNextPageID();

    /// <summary>Called on every page once all the wizard's pages have been initialized.</summary>
    public virtual void OnAllPagesInitialized() { }

    /// <summary>Called on every page when the user finishes the wizard; false keeps the wizard open.</summary>
    public virtual Task<bool> OnFinish() => Task.FromResult(true);
  }

  /// <summary>
  /// A wizard: its pages in order and the current one. It moves to the next page only from a valid
  /// page; the current page is initialized when it is first shown; once all are, every page hears it.
  /// Finish asks every page, then completes with success; Cancel completes without. Completing closes
  /// the wizard, which disposes the pages.
  /// </summary>
  public class WizardViewModel : PropertyChangedBase
  {
    private WizardPage _currentPage;
    private bool _allPagesInitialized;
    private readonly Dictionary<WizardPage, object> _views = new Dictionary<WizardPage, object>();

    public WizardViewModel(IEnumerable<WizardPage> pages, object data = null)
    {
      var list = pages.ToList();
      foreach (WizardPage page in list)
      {
        page.Wizard = this;
        if (data != null)
          page.Data = data;
      }
      Pages = new ReadOnlyCollection<WizardPage>(list);
      MoveNextCommand = new RelayCommand(() => MoveBy(1), () => CanMoveNext);
      MovePreviousCommand = new RelayCommand(() => MoveBy(-1), () => CanMovePrevious);
      FinishCommand = new RelayCommand(async () => await FinishAsync(), () => CanFinish);
      MoveToCommand = new RelayCommand(page => CurrentPage = (WizardPage)page, page => CanMoveTo(page as WizardPage));
      CancelCommand = new RelayCommand(() => Complete(false), () => true);
      CurrentPage = list.FirstOrDefault();
    }

    public ReadOnlyCollection<WizardPage> Pages { get; }

    private Brush _background;
    private bool _isNavigationButtonsPanelVisible = true;
    private bool _isCurrentPageBorderVisible = true;

    /// <summary>The background of the wizard's view; null keeps the host's.</summary>
    public Brush Background
    {
      get => _background;
      set => SetProperty(ref _background, value);
    }

    public bool IsNavigationButtonsPanelVisible
    {
      get => _isNavigationButtonsPanelVisible;
      set => SetProperty(ref _isNavigationButtonsPanelVisible, value);
    }

    public bool IsCurrentPageBorderVisible
    {
      get => _isCurrentPageBorderVisible;
      set => SetProperty(ref _isCurrentPageBorderVisible, value);
    }

    public WizardPage CurrentPage
    {
      get => _currentPage;
      set
      {
        if (value != null && !Pages.Contains(value))
          throw new ArgumentException("The page is not a page of this wizard.", nameof(value));
        if (_currentPage != null)
          _currentPage.IsCurrentPage = false;
        _currentPage = value;
        if (value != null)
        {
          value.Initialize();
          value.IsCurrentPage = true;
          if (!_allPagesInitialized && Pages.All(p => p.IsInitialized))
          {
            _allPagesInitialized = true;
            foreach (WizardPage page in Pages)
              page.OnAllPagesInitialized();
          }
        }
        NotifyPropertyChanged(nameof(CurrentPage));
        NotifyPropertyChanged(nameof(CurrentView));
        NotifyPropertyChanged(nameof(CanMoveNext));
        NotifyPropertyChanged(nameof(CanMovePrevious));
        NotifyPropertyChanged(nameof(IsLastPage));
      }
    }

    public bool CanMoveNext => _currentPage != null && _currentPage.IsValid && Step(1) != null;

    public bool CanMovePrevious => _currentPage != null && Step(-1) != null;

    public bool IsLastPage => _currentPage != null && Step(1) == null;

    // The next (1) or previous (-1) visible page from the current one; null when there is none.
    private WizardPage Step(int step)
    {
      for (int i = Pages.IndexOf(_currentPage) + step; i >= 0 && i < Pages.Count; i += step)
        if (Pages[i].IsVisible)
          return Pages[i];
      return null;
    }

    /// <summary>True when every page is valid (the wizard can finish).</summary>
    public bool CanFinish => Pages.All(p => p.IsValid);

    public ICommand MoveNextCommand { get; }

    public ICommand MovePreviousCommand { get; }

    /// <summary>Goes to the page (the parameter): an earlier page, or a later one when every page before it is valid.</summary>
    public ICommand MoveToCommand { get; }

    public ICommand FinishCommand { get; }

    public ICommand CancelCommand { get; }

    /// <summary>The wizard was finished (true) or cancelled (false).</summary>
    public event Action<bool> Completed;

    /// <summary>What shows the current page: its view, or the page itself when it has none.</summary>
    public object CurrentView => _currentPage != null && _views.TryGetValue(_currentPage, out object view) ? view : _currentPage;

    internal void SetView(WizardPage page, object view) => _views[page] = view;

    /// <summary>Finishes when every page is valid and agrees (OnFinish); false leaves the wizard open.</summary>
    public async Task<bool> FinishAsync()
    {
      if (!CanFinish)
        return false;
      foreach (WizardPage page in Pages)
        if (!await page.OnFinish())
          return false;
      Complete(true);
      return true;
    }

    private void Complete(bool success)
    {
      Completed?.Invoke(success);
      Close();
    }

    private bool CanMoveTo(WizardPage page)
    {
      int index = page == null ? -1 : Pages.IndexOf(page);
      return index >= 0 && page != _currentPage && Pages.Take(index).All(p => p.IsValid);
    }

    private void MoveBy(int step)
    {
      if (step > 0 && CanMoveNext)
      {
        // The page that the current page names as its next, else the next visible one.
        string nextPageID = _currentPage.NextPageID;
        CurrentPage = Pages.FirstOrDefault(p => p.ID != null && p.ID == nextPageID) ?? Step(step);
      }
      else if (step < 0 && CanMovePrevious)
        CurrentPage = Step(step);
    }

    internal WizardPage NextVisiblePage(WizardPage page)
    {
      for (int i = Pages.IndexOf(page) + 1; i > 0 && i < Pages.Count; i++)
        if (Pages[i].IsVisible)
          return Pages[i];
      return null;
    }

    /// <summary>Closes the wizard: every page is disposed.</summary>
    public void Close()
    {
      foreach (WizardPage page in Pages)
        page.Close();
    }
  }
}
