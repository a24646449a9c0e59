/*
 * Drives the annotation dock pane as a stack of page view models, where the top of the stack is
 * the page on show. Initialize disposes the old pages and makes the feature class view model the
 * sole root page. AddPage pushes deeper pages. The Back command offers to apply pending edits on
 * the top page, then pops it. The save and choose commands act on whatever page is current.
 * Closing the project clears the stack, and hiding the pane queues a save of the feature class
 * properties.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Labeling;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  internal class AnnotationFeatureClassDockPaneViewModel : DockPane
  {
    #region Private Members

    /// <summary>
    /// Cached result of the dock pane lookup in GetInstance.
    /// </summary>
    private static AnnotationFeatureClassDockPaneViewModel _instance = null;

    private RelayCommand _backCmd = null;
    private RelayCommand _savePositionAsCmd = null;
    private RelayCommand _saveSymbolAsCmd = null;
    private RelayCommand _chooseTextSymbolCmd = null;
    private AnnoFeatureClassViewModel _featureClassVM = null;
    /// <summary>
    /// The bottom entry is the view model passed to Initialize; each AddPage pushes on top of it.
    /// </summary>
    private Stack<PropertyChangedBase> _pages = new Stack<PropertyChangedBase>();

    #endregion Private Members

    internal AnnotationFeatureClassDockPaneViewModel()
    {
      // Back can run only while more than one page is stacked, so the root page cannot be left.
      _backCmd = new RelayCommand(() => Back(), () => BackButtonVisible, true, true);

      _savePositionAsCmd = new RelayCommand(() => SavePositionAs(), () => true, true, true);
      _saveSymbolAsCmd = new RelayCommand(() => SaveSymbolAs(), () => true, true, true);

      _chooseTextSymbolCmd = new RelayCommand(() => ChooseTextSymbol(), () => true, true, true);

      // Lets the pane drop its pages when the project closes.
      ProjectClosingEvent.Subscribe((p) => OnProjectClosing(p));
    }

    #region Public Properties

    public static AnnotationFeatureClassDockPaneViewModel GetInstance
    {
      get
      {
        // The lookup repeats on every access while it yields null or another type.
        if (_instance == null)
          _instance = FrameworkApplication.DockPaneManager.Find("esri_mapping_annotationDockPane") as AnnotationFeatureClassDockPaneViewModel;

        return _instance;
      }
    }

    public System.Windows.Input.ICommand BackCmd { get { return _backCmd; } }

    public System.Windows.Input.ICommand SaveSymbolAsCmd { get { return _saveSymbolAsCmd; } }

    public System.Windows.Input.ICommand SavePositionAsCmd { get { return _savePositionAsCmd; } }

    public System.Windows.Input.ICommand ChooseTextSymbolCmd { get { return _chooseTextSymbolCmd; } }

    public bool IsInitialized { get { return _featureClassVM != null; } }

    public PropertyChangedBase CurrentPage
    {
      get
      {
        // The stack is empty before Initialize and after the project closes.
        if (_pages.Count < 1)
          return null;

        return _pages.Peek();
      }
    }

    public bool BackButtonVisible { get { return _pages.Count > 1; } }

    public AnnoFeatureClassViewModel FeatureClassVM
    {
      get { return _featureClassVM; }
      private set
      {
        SetProperty(ref _featureClassVM, value, () => FeatureClassVM);
        // IsInitialized is computed from this field, so it must be raised too.
        NotifyPropertyChanged(() => IsInitialized);
      }
    }

    public AnnotationDockPanePageType PageType
    {
      get
      {
        var page = CurrentPage;

        if (page is AnnoFeatureClassViewModel)
          return AnnotationDockPanePageType.Properties;
        else if (page is SymbolPickerViewModel)
          return AnnotationDockPanePageType.Symbol;
        else if (page is AnnoClassViewModel)
          return AnnotationDockPanePageType.Class;

        // The fallback covers an empty stack and any other page type.
        return AnnotationDockPanePageType.Properties;
      }
    }

    #endregion Public Properties

    #region Public Methods

    public void Initialize(AnnoFeatureClassViewModel vm)
    {
      // Each old page is disposed as it is popped, down to an empty stack.
      while (_pages.Count > 0)
        Dispose(_pages.Pop());

      _pages.Clear();
      _pages.Push(vm);

      FeatureClassVM = vm;
      NotifyPageChange();
    }

    #endregion Public Methods

    #region Private Methods

    internal void AddPage(PropertyChangedBase vm)
    {
      _pages.Push(vm);
      NotifyPageChange();
    }

    internal void RemovePage()
    {
      // With one page, only the root is left and it stays. With two pages, one pop leaves the
      // root, and BackButtonVisible turns false.
      if (_pages.Count < 2)
        return;

      // A page that is not IDisposable is simply dropped.
      var currentPage = _pages.Pop() as IDisposable;
      currentPage?.Dispose();

      NotifyPageChange();
    }

    private void Dispose(PropertyChangedBase vm)
    {
      // SymbolizerViewModelBase pages get the Dispose(false) overload instead of the plain
      // IDisposable path.
      if (vm is SymbolizerViewModelBase)
      {
        (vm as SymbolizerViewModelBase).Dispose(false);
        return;
      }

      var disposable = vm as IDisposable;
      if (disposable != null)
        disposable.Dispose();
    }

    private async Task Back()
    {
      // The command's CanExecute needs more than one page, so the stack is not empty here.
      var page = _pages.Peek();

      // When the back button is pressed, then apply any pending changes.
      if (page is AnnoClassViewModel)
      {
        var classVm = page as AnnoClassViewModel;

        if (classVm.IsModified)
        {
          MessageBoxResult res = MessageBoxResult.Yes;
          // In test mode no dialog is shown and the answer counts as Yes, so edits are applied.
          if (!FrameworkApplication.TestMode)
            res = DialogManager.ShowMessageBox(AnnotationFeatureClassRes.SaveAnnoClassPropertiesMessage, AnnotationFeatureClassRes.SaveAnnoFeaturePropertiesHeader,
                                                MessageBoxButton.YesNo, MessageBoxImage.Warning);

          if (res == MessageBoxResult.Yes)
            await classVm.Apply();
        }
      }

      var symbolPickerViewModel = page as Symbology.SymbolPickerViewModel;
      if (symbolPickerViewModel != null && symbolPickerViewModel.HasPendingEdits)
      {
        MessageBoxResult res = MessageBoxResult.Yes;
        if (!FrameworkApplication.TestMode)
          res = DialogManager.ShowMessageBox(SymbolRes.FormatSymbolUncommitted, AnnotationFeatureClassRes.SaveAnnoFeaturePropertiesHeader,
                                                MessageBoxButton.YesNo, MessageBoxImage.Warning);

        if (res == MessageBoxResult.Yes)
          await symbolPickerViewModel.ApplySymbols();
      }

      // The page is popped only after any awaited apply finishes.
      RemovePage();
    }

    private async Task SaveSymbolAs()
    {
      var page = this.CurrentPage;
      var picker = page as SymbolPickerViewModel;

      // A symbol picker's own save-as command takes priority. Otherwise the page is handled as a
      // label class.
      if (null != picker && picker.SaveAsCmd != null)
      {
        picker.SaveAsCmd.Execute(null);
      }
      else
      {
        var labelClass = page as LabelClassViewModelBase;

        if (labelClass != null)
        {
          // Modified symbols are preferred over the stored ones, and only the first symbol is
          // saved.
          var textsymbols = labelClass.ModifiedTextSymbols ?? labelClass.TextSymbols;
          if (textsymbols == null || textsymbols.Count < 1)
            return;

          try
          {
            var xml = await StyleUtil.SerializeStyleItem(textsymbols[0] as CIMSymbolReference);
            // If serialization yields nothing, no dialog opens.
            if (String.IsNullOrEmpty(xml))
              return;

            var saveSymbol = new Mapping.Symbology.SaveSymbolAs(new StyleItemInternal(StyleItemType.TextSymbol, xml), null);
            saveSymbol.Owner = System.Windows.Application.Current.MainWindow;
            // Modal dialog owned by the main window.
            saveSymbol.ShowDialog();
          }
          catch (Exception ex)
          {
            // Errors are written to the trace output and not rethrown, so the command ends
            // quietly.
            System.Diagnostics.Trace.WriteLine("--- AnnotationFeatureClassDockPane : begin ---");
            System.Diagnostics.Trace.WriteLine(ex);
            System.Diagnostics.Trace.WriteLine("--- AnnotationFeatureClassDockPane : begin ---");
          }
        }
      }
    }

    private Task SavePositionAs()
    {
      var labelClassViewModelBase = CurrentPage as LabelClassViewModelBase;

      if (labelClassViewModelBase != null)
      {
        labelClassViewModelBase.SavePositionAs();
      }

      // Returns a completed task so the command still gets a Task when there is nothing to do.
      return Task.FromResult(0);
    }

    private Task ChooseTextSymbol()
    {
      var labelClassViewModelBase = CurrentPage as LabelClassViewModelBase;

      if (labelClassViewModelBase == null)
      {
        return Task.FromResult(0);
      }

      return labelClassViewModelBase.ChooseTextSymbol();
    }

    /// <summary>
    /// These are all the properties derived from the page stack or the feature class field.
    /// </summary>
    private void NotifyPageChange()
    {
      NotifyPropertyChanged("IsInitialized");
      NotifyPropertyChanged("CurrentPage");
      NotifyPropertyChanged("BackButtonVisible");
      NotifyPropertyChanged("PageType");
    }

    private Task OnProjectClosing(ProjectClosingEventArgs e)
    {
      // The field is set directly, so no FeatureClassVM change is raised. Only the properties
      // listed in NotifyPageChange are notified.
      _featureClassVM = null;
      _pages.Clear();
      NotifyPageChange();

      return Task.FromResult(0);
    }

    protected override void OnShow(bool isVisible)
    {
      //When closing the pane but not the project, then store to properties when closing the pane
      if (!isVisible && FeatureClassVM != null)
      {
        // The save is queued at background priority on the UI dispatcher instead of running inside
        // OnShow.
        Application.Current.Dispatcher.InvokeAsync(() => FeatureClassVM.SaveCurrentProperties(false), System.Windows.Threading.DispatcherPriority.Background);
      }

      base.OnShow(isVisible);
    }

    #endregion Private Methods
  }
}
