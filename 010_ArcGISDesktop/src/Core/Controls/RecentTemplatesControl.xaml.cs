/*
 * Shows pinned and recent templates from a RecentTemplatesListViewModel that the control creates
 * itself, except at design time, when the gallery is hidden and a design border is shown instead.
 * The view model's pinned and recent template paths are copied into read-only dependency
 * properties at construction, and again each time the internal settings object raises
 * SettingsSaving. Selection flows the other way: a change to the view model's SelectedTemplate is
 * mirrored into the control's SelectedTemplate and then raised as SelectedTemplateChanged. The
 * settings subscription is attached on load and detached on unload, and a flag keeps it to one
 * handler at most.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace ArcGIS.Desktop.Core.Controls
{
  /// <summary>
  /// Interaction logic for RecentTemplatesControl.xaml
  /// </summary>
  public partial class RecentTemplatesControl : UserControl
  {
    /// <summary>
    /// Created only outside design mode, by Init, so it stays null in the designer; the Loaded and
    /// settings handlers check for that.
    /// </summary>
    private RecentTemplatesListViewModel _recentTemplatesListVM;
    /// <summary>
    /// True while Default_SettingsSaving is attached to the settings object. It prevents a second
    /// attach and a detach when nothing is attached.
    /// </summary>
    private bool subscribed;

    /// <summary>
    /// Handler for a change of the selected template.
    /// </summary>
    public delegate void SelectedTemplateChangedEventHandler(object sender, SelectedTemplateChangedEventArgs args);
    /// <summary>
    /// Raised when the selected template changes.
    /// </summary>
    public event SelectedTemplateChangedEventHandler SelectedTemplateChanged = delegate { };

    public RecentTemplatesControl()
    {
      InitializeComponent();
      // LayoutRoot binds against the control itself, while recentTemplates gets the view model as
      // its own DataContext below.
      this.LayoutRoot.DataContext = this;
      Unloaded += RecentTemplatesControl_Unloaded;
      Loaded += RecentTemplatesControl_Loaded;
      if (!IsDesignMode)
      {
        DesignTimeBorder.Visibility = System.Windows.Visibility.Collapsed; //Hide the design border.
        // Init already subscribes to settings saving, so the later Loaded call finds subscribed
        // true and does nothing.
        Init();
        recentTemplates.DataContext = _recentTemplatesListVM;
      }
      else
      {
        recentTemplates.Visibility = System.Windows.Visibility.Collapsed; //Hide the recent gallery.
      }

    }

    private void RecentTemplatesControl_Loaded(object sender, RoutedEventArgs e)
    {
      // In design mode there is no view model, so no settings subscription is made.
      if(_recentTemplatesListVM == null)
      {
        return;
      }

      HookIntoSettingsEvents(true);
    }

    private void RecentTemplatesControl_Unloaded(object sender, RoutedEventArgs e)
    {
       // Detaches so the settings object holds no handler for an unloaded control. A later Loaded
       // attaches it again, because the view model still exists.
       HookIntoSettingsEvents(false);
    }

    public bool IsTitleVisible
    {
      get { return (bool)GetValue(IsTitleVisibleProperty); }
      set { SetValue(IsTitleVisibleProperty, value); }
    }

    public static readonly DependencyProperty IsTitleVisibleProperty =
        DependencyProperty.Register("IsTitleVisible", typeof(bool),
        typeof(RecentTemplatesControl), new PropertyMetadata(true, OnIsTitleVisibleChanged));

    /// <summary>
    /// Pushes the new value to the view model only if recentTemplates already has one as its
    /// DataContext. In design mode the change only updates the property.
    /// </summary>
    private static void OnIsTitleVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as RecentTemplatesControl;
      if (control is null)
      {
        return;
      }
      var dataContext = control.recentTemplates.DataContext as RecentTemplatesListViewModel;
      if (dataContext != null)
      {
        dataContext.IsTemplateTitleVisible = control.IsTitleVisible;
      }
    }

    public bool IsBrowseTemplatesVisible
    {
      get { return (bool)GetValue(IsBrowseTemplatesVisibleProperty); }
      set { SetValue(IsBrowseTemplatesVisibleProperty, value); }
    }

    public static readonly DependencyProperty IsBrowseTemplatesVisibleProperty =
    DependencyProperty.Register("IsBrowseTemplatesVisible", typeof(bool),
    typeof(RecentTemplatesControl), new PropertyMetadata(true, OnIsBrowseTemplatesVisibleChanged));

    /// <summary>
    /// Same forwarding as for IsTitleVisible, but for the browse-templates flag.
    /// </summary>
    private static void OnIsBrowseTemplatesVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as RecentTemplatesControl;
      if (control is null)
      {
        return;
      }
      var dataContext = control.recentTemplates.DataContext as RecentTemplatesListViewModel;
      if (dataContext != null)
      {
        dataContext.IsBrowseTemplatesVisible = control.IsBrowseTemplatesVisible;
      }
    }

    /// <summary>
    /// Registered read-only, so outside code can read and bind to it but only the internal setter,
    /// holding the key, can change it.
    /// </summary>
    private static readonly DependencyPropertyKey PinnedTemplatesPropertyKey =
                DependencyProperty.RegisterReadOnly("PinnedTemplates", typeof(IReadOnlyList<string>), typeof(RecentTemplatesControl),
                new FrameworkPropertyMetadata
                {
                  DefaultValue = null,
                  BindsTwoWayByDefault = false
                });
    public static readonly DependencyProperty PinnedTemplatesProperty =
                PinnedTemplatesPropertyKey.DependencyProperty;

    public IReadOnlyList<string> PinnedTemplates
    {
      get { return (IReadOnlyList<string>)GetValue(PinnedTemplatesProperty); }
      // Each assignment stores a newly built list, so bindings see a changed value even when the
      // paths are the same.
      internal set { SetValue(PinnedTemplatesPropertyKey, value); }
    }
    private static readonly DependencyPropertyKey RecentTemplatesPropertyKey =
               DependencyProperty.RegisterReadOnly("RecentTemplates", typeof(IReadOnlyList<string>), typeof(RecentTemplatesControl),
               new FrameworkPropertyMetadata
               {
                 DefaultValue = null,
                 BindsTwoWayByDefault = false
               });
    public static readonly DependencyProperty RecentTemplatesProperty =
                RecentTemplatesPropertyKey.DependencyProperty;
    public IReadOnlyList<string> RecentTemplates
    {
      get { return (IReadOnlyList<string>)GetValue(RecentTemplatesProperty); }
      internal set { SetValue(RecentTemplatesPropertyKey, value); }
    }

    /// <summary>
    /// Defaults to Hidden; ShowVerticalScroll below uses the same default.
    /// </summary>
    public static readonly DependencyProperty ShowHorizontalScrollProperty =
      DependencyProperty.Register("ShowHorizontalScroll", typeof(ScrollBarVisibility),
      typeof(RecentTemplatesControl), new PropertyMetadata(ScrollBarVisibility.Hidden));

    public ScrollBarVisibility ShowHorizontalScroll
    {
      get { return (ScrollBarVisibility)GetValue(ShowHorizontalScrollProperty); }
      set { SetValue(ShowHorizontalScrollProperty, value); }
    }

    public static readonly DependencyProperty ShowVerticalScrollProperty =
    DependencyProperty.Register("ShowVerticalScroll", typeof(ScrollBarVisibility),
    typeof(RecentTemplatesControl), new PropertyMetadata(ScrollBarVisibility.Hidden));

    public ScrollBarVisibility ShowVerticalScroll
    {
      get { return (ScrollBarVisibility)GetValue(ShowVerticalScrollProperty); }
      set { SetValue(ShowVerticalScrollProperty, value); }
    }

    /// <summary>
    /// Starts as an empty string until the view model reports its first selection.
    /// </summary>
    private static readonly DependencyPropertyKey SelectedTemplatePropertyKey =
                DependencyProperty.RegisterReadOnly("SelectedTemplate", typeof(string), typeof(RecentTemplatesControl),
                new FrameworkPropertyMetadata
                {
                  DefaultValue = "",
                  BindsTwoWayByDefault = false
                });
    public static readonly DependencyProperty SelectedTemplateProperty =
                SelectedTemplatePropertyKey.DependencyProperty;

    public string SelectedTemplate
    {
      get { return (string)GetValue(SelectedTemplateProperty); }
      internal set { SetValue(SelectedTemplatePropertyKey, value); }
    }

    private void Init()
    {
      _recentTemplatesListVM = new RecentTemplatesListViewModel();
      _recentTemplatesListVM.IsAutoOpen = false;
      _recentTemplatesListVM.PropertyChanged += _recentTemplatesListVM_PropertyChanged;

      // Projects each template item to its Path and copies the result into a new list. This
      // snapshot does not follow later view model changes until the next SettingsSaving.
      this.PinnedTemplates = _recentTemplatesListVM.PinnedTemplates.Select(p => p.Path).ToList();
      this.RecentTemplates = _recentTemplatesListVM.RecentTemplates.Select(p => p.Path).ToList();
      
      HookIntoSettingsEvents(true);
    }

    /// <summary>
    /// Monitor list view model property change 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _recentTemplatesListVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Every other view model property change is ignored.
      if (e.PropertyName == nameof(RecentTemplatesListViewModel.SelectedTemplate))
      {
        // The property is set before the event is raised, so handlers reading SelectedTemplate see
        // the same value as the event args.
        this.SelectedTemplate = _recentTemplatesListVM.SelectedTemplate;
        SelectedTemplateChanged(this, new SelectedTemplateChangedEventArgs(SelectedTemplate));
      }
    }
    /// <summary>
    /// Idempotent in both directions. For example, hook(true) twice attaches the handler once, and
    /// hook(false) while not subscribed does nothing.
    /// </summary>
    private void HookIntoSettingsEvents(bool hook)
    {
      if (hook && !subscribed)
      {
        Internal.Core.Properties.Settings.Default.SettingsSaving += Default_SettingsSaving;
        subscribed = true;
        return;
      }

      if (!hook && subscribed)
      {
        Internal.Core.Properties.Settings.Default.SettingsSaving -= Default_SettingsSaving;
        subscribed = false;
        return;
      }
    }

    /// <summary>
    /// Refreshes both path snapshots from the view model when settings are saved. The cancel
    /// argument is left untouched.
    /// </summary>
    private void Default_SettingsSaving(object sender, CancelEventArgs e)
    {
      if(_recentTemplatesListVM == null)
      {
        return;
      }
        this.PinnedTemplates = _recentTemplatesListVM.PinnedTemplates.Select(p => p.Path).ToList();
        this.RecentTemplates = _recentTemplatesListVM.RecentTemplates.Select(p => p.Path).ToList();
   
    }

    private bool IsDesignMode
    {
      get
      {
        // True when the control is hosted in a XAML designer. The constructor uses this to choose
        // between the live gallery and the design border.
        return DesignerProperties.GetIsInDesignMode(this);
      }
    }
  }
}
