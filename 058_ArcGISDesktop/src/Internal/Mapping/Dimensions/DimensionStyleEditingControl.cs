/*
 * Hosts a dimension style picker inside a page view model and lets a caller edit one style or
 * several through WPF dependency properties. Setting DimensionStyle or DimensionStyles, or
 * changing IsReadOnly or ShowGallery, calls Init. Init serializes the styles to XML on a
 * QueuedTask, copies this control's display options onto the picker, and then initializes the
 * picker. Committed edits come back through ApplySymbols, which deserializes the XML and writes
 * the style properties while _isSettingSymbolProperty is raised, so the change callbacks skip
 * Init. Notifications from EditedDimensionStyleChangedEvents drive HasPendingEdits, ModifiedStyles
 * and IsValidStyle.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Annotation;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;
using System.Windows.Controls;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Dimensions
{
  public partial class DimensionStyleEditingControl : UserControl, ISymbolApply, IDisposable
  {
    /// <summary>
    /// True only while ApplySymbols writes DimensionStyle or DimensionStyles. The style change
    /// callbacks read it through IsSettingSymbolProperty and return early, so the control's own
    /// write-back does not rebuild the picker from the styles it just produced.
    /// </summary>
    private bool _isSettingSymbolProperty;

    private RelayCommand _backCmd;
    private AnnoPageViewModel _pageVM;
    private DimensionStylePickerViewModel _stylePickerVM;
    public AnnoPageViewModel PageVM => _pageVM;

    public DimensionStyleEditingControl()
    {
      // The command can always execute; BackAsync alone decides what happens to unapplied edits.
      _backCmd = new RelayCommand(() => BackAsync(), () => true);

      // One picker view model is created here and reused by every Init call. Its PageVM is
      // assigned after the page view model exists, because each of the two refers to the other.
      _stylePickerVM = new DimensionStylePickerViewModel(false, null, RendererTarget.Default)
      {
        StyleManagementContext = true,
        BackButtonAutomationTooltip = PopupsDockPaneRes.BackButtonTooltip
      };

      _pageVM = new AnnoPageViewModel(_stylePickerVM);
      _stylePickerVM.PageVM = _pageVM;
      InitializeComponent();

      // From construction onward, OnStylesModified receives every edited-dimension-style
      // notification, including hide and show requests.
      EditedDimensionStyleChangedEvents.Subscribe(OnStylesModified);
    }

    #region IDisposable

    /// <summary>
    /// The preview is disposed only when the current page is the dimension style picker, because
    /// GetContent returns null for any other page.
    /// </summary>
    public void Dispose()
    {
      _backCmd.Disconnect();
      GetContent()?.DisposePreview();
    }

    #endregion

    #region ISymbolApply
    public bool IsSettingSymbolProperty()
    {
      return _isSettingSymbolProperty;
    }
    #endregion

    #region Commands

    public ArcGIS.Desktop.Framework.RelayCommand BackCmd => _backCmd;
    /// <summary>
    /// When the current page is a symbol picker with uncommitted edits, the user is asked whether
    /// to apply them. In test mode no dialog appears and the answer stays Yes, so the edits are
    /// applied. The page is removed whatever the answer, so answering No discards the edits.
    /// </summary>
    public async void BackAsync()
    {
      if (_pageVM.CurrentPage is SymbolPickerViewModel spvm) //Will check and see if there are unapplied symbols
      {
        if (spvm.HasPendingEdits)
        {
          var result = MessageBoxResult.Yes;
          if (!FrameworkApplication.TestMode)
            result = DialogManager.ShowMessageBox(SymbolRes.FormatSymbolUncommitted, SymbolRes.FormatTextSymbol, MessageBoxButton.YesNo, MessageBoxImage.Warning);
          if (result == MessageBoxResult.Yes)
          {
            await spvm.ApplySymbols();
          }
        }
      }
      _pageVM.RemoveCurrentPage();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Null when there is no page view model, or when the current page is a different type, such as
    /// a symbol picker opened on top.
    /// </summary>
    private DimensionStylePickerViewModel GetContent() => _pageVM?.CurrentPage as DimensionStylePickerViewModel;

    /// <summary>
    /// Keeps the HasPendingEdits value from the last HideChanges so that ShowChanges can restore
    /// it.
    /// </summary>
    private bool _SavedPendingEdits;

    /// <summary>
    /// HideChanges and ShowChanges are handled at once, without the dispatcher. Example: with
    /// pending edits true, HideChanges saves true and clears the flag; ShowChanges then sets it
    /// back to true. A ShowChanges with no earlier HideChanges restores the field's default, false.
    /// </summary>
    private void OnStylesModified(EditedDimensionStyleChangedEventArgs args)
    {
      if (args.Type == EditedDimensionStyleChangedEventArgs.ChangeType.HideChanges)
      {
        _SavedPendingEdits = HasPendingEdits;
        HasPendingEdits = false;
        return;
      }
      if (args.Type == EditedDimensionStyleChangedEventArgs.ChangeType.ShowChanges)
      {
        HasPendingEdits = _SavedPendingEdits;
        return;
      }


      //This ensures that events are not being raised on the wrong thread
      Application.Current.Dispatcher.Invoke(() =>
      {
        // Only senders that are dimension style pickers change state. CommitSymbol marks pending
        // edits and replaces ModifiedStyles when styles were sent; any other change type clears
        // pending edits. In both cases IsValidStyle follows the picker's warning flag.
        if (args.Sender is DimensionStylePickerViewModel spvm)
        {
          if (args.Type == EditedDimensionStyleChangedEventArgs.ChangeType.CommitSymbol)
          {
            // Update ModifiedStyles
            if (args.Styles != null)
              ModifiedStyles = args.Styles;

            //Enable Apply button
            HasPendingEdits = true;
          }
          else
          {
            HasPendingEdits = false;
          }
          IsValidStyle = !spvm.ShowWarningMessage;
        }
      });
    }



    public CIMDimensionStyle DimensionStyle
    {
      get { return GetValue(DimensionStyleProperty) as CIMDimensionStyle; }
      set { SetValue(DimensionStyleProperty, value); }
    }

    public static readonly DependencyProperty DimensionStyleProperty =
        DependencyProperty.Register("DimensionStyle", typeof(CIMDimensionStyle),
        typeof(DimensionStyleEditingControl), new PropertyMetadata(null, StyleChangedCallback));
    /// <summary>
    /// The single style is wrapped in a one-item list so Init handles it like the multi-style case.
    /// Init is skipped when the new value is null or not a CIMDimensionStyle, or when ApplySymbols
    /// made the change.
    /// </summary>
    private static void StyleChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var control = sender as DimensionStyleEditingControl;
      List<CIMDimensionStyle> styles = new List<CIMDimensionStyle> { e.NewValue as CIMDimensionStyle };
      if (control == null || e.NewValue is not CIMDimensionStyle || control.IsSettingSymbolProperty())
        return;

      Init(control, styles);
    }

    public List<CIMDimensionStyle> DimensionStyles
    {
      get { return GetValue(DimensionStylesProperty) as List<CIMDimensionStyle>; }
      set { SetValue(DimensionStylesProperty, value); }
    }

    public static readonly DependencyProperty DimensionStylesProperty =
        DependencyProperty.Register("DimensionStyles", typeof(List<CIMDimensionStyle>),
        typeof(DimensionStyleEditingControl), new PropertyMetadata(null, StylesChangedCallback));
    /// <summary>
    /// A null list is ignored. An empty list still reaches Init, which then passes an empty XML
    /// list to the picker.
    /// </summary>
    private static void StylesChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var control = sender as DimensionStyleEditingControl;
      if (control != null && !control.IsSettingSymbolProperty())
      {
        var styles = e.NewValue as IEnumerable<CIMDimensionStyle>;
        if (styles != null)
          Init(control, styles);
      }
    }

    /// <summary>
    /// Written only from CommitSymbol notifications. It has no change callback, so setting it never
    /// reinitializes the picker.
    /// </summary>
    public List<CIMDimensionStyle> ModifiedStyles
    {
      get { return GetValue(ModifiedStylesProperty) as List<CIMDimensionStyle>; }
      set { SetValue(ModifiedStylesProperty, value); }
    }
    public static readonly DependencyProperty ModifiedStylesProperty =
        DependencyProperty.Register("ModifiedStyles", typeof(List<CIMDimensionStyle>),
        typeof(DimensionStyleEditingControl), new PropertyMetadata(null, null));


    public bool HasPendingEdits
    {
      get { return (bool)GetValue(HasPendingEditsProperty); }
      set { SetValue(HasPendingEditsProperty, value); }
    }
    // Using a DependencyProperty as the backing store for HasPendingEdits.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty HasPendingEditsProperty =
        DependencyProperty.Register("HasPendingEdits", typeof(bool), typeof(DimensionStyleEditingControl), new PropertyMetadata(false));



    public bool IsValidStyle
    {
      get { return (bool)GetValue(IsValidStyleProperty); }
      set { SetValue(IsValidStyleProperty, value); }
    }
    // Using a DependencyProperty as the backing store for IsValidStyle.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty IsValidStyleProperty =
        DependencyProperty.Register("IsValidStyle", typeof(bool), typeof(DimensionStyleEditingControl), new PropertyMetadata(true));

    public bool StyleManagementContext
    {
      get { return (bool)GetValue(StyleManagementContextProperty); }
      set { SetValue(StyleManagementContextProperty, value); }
    }
    // Using a DependencyProperty as the backing store for StyleManagementContext.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty StyleManagementContextProperty =
        DependencyProperty.Register("StyleManagementContext", typeof(bool),
        typeof(DimensionStyleEditingControl), new PropertyMetadata(false));

    public bool IsReadOnly
    {
      get { return (bool)GetValue(IsReadOnlyProperty); }
      set { SetValue(IsReadOnlyProperty, value); }
    }

    public static readonly DependencyProperty IsReadOnlyProperty =
        DependencyProperty.Register("IsReadOnly", typeof(bool),
        typeof(DimensionStyleEditingControl), new PropertyMetadata(false, IsReadOnlyChanged));

    /// <summary>
    /// Read-only mode is applied by rebuilding the picker from DimensionStyles. A control fed only
    /// through DimensionStyle has a null DimensionStyles, so it is not rebuilt here.
    /// </summary>
    public static void IsReadOnlyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      if (depObj is not DimensionStyleEditingControl control || control.DimensionStyles == null)
        return;

      Init(control, control.DimensionStyles);
    }

    public bool ShowGallery
    {
      get { return (bool)GetValue(ShowGalleryProperty); }
      set { SetValue(ShowGalleryProperty, value); }
    }

    public static readonly DependencyProperty ShowGalleryProperty =
        DependencyProperty.Register("ShowGallery", typeof(bool), typeof(DimensionStyleEditingControl), new PropertyMetadata(false, ShowGalleryChanged));

    /// <summary>
    /// Like IsReadOnlyChanged, this rebuilds the picker only when DimensionStyles is set, because
    /// the gallery flag is copied onto the picker only inside Init.
    /// </summary>
    public static void ShowGalleryChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      if (depObj is not DimensionStyleEditingControl control || control.DimensionStyles == null)
        return;

      Init(control, control.DimensionStyles);
    }

    public bool ShowRealWorldSymbolSizesCheckBox
    {
      get { return (bool)GetValue(ShowRealWorldSymbolSizesCheckBoxProperty); }
      set { SetValue(ShowRealWorldSymbolSizesCheckBoxProperty, value); }
    }
    public static readonly DependencyProperty ShowRealWorldSymbolSizesCheckBoxProperty =
      DependencyProperty.Register("ShowRealWorldSymbolSizesCheckBox",
        typeof(bool), typeof(DimensionStyleEditingControl), new PropertyMetadata(true));

    public bool ShowScaleSizingCheckBox
    {
      get { return (bool)GetValue(ShowScaleSizingCheckBoxProperty); }
      set { SetValue(ShowScaleSizingCheckBoxProperty, value); }
    }
    public static readonly DependencyProperty ShowScaleSizingCheckBoxProperty =
      DependencyProperty.Register("ShowScaleSizingCheckBox",
        typeof(bool), typeof(DimensionStyleEditingControl), new PropertyMetadata(true));

    public bool IsLabelingContext
    {
      get { return (bool)GetValue(IsLabelingContextProperty); }
      set { SetValue(IsLabelingContextProperty, value); }
    }
    public static readonly DependencyProperty IsLabelingContextProperty =
      DependencyProperty.Register("IsLabelingContext",
        typeof(bool), typeof(DimensionStyleEditingControl), new PropertyMetadata(false, OnIsLabelingViewPropertyChanged));

    /// <summary>
    /// The new value goes straight to the current picker page without calling Init. If another page
    /// is current, the picker receives the value at the next Init.
    /// </summary>
    private static void OnIsLabelingViewPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var control = sender as DimensionStyleEditingControl;
      var content = control?.GetContent();
      if (content != null)
        content.IsLabelingContext = (bool)e.NewValue;
    }

    public bool EnableForceUnload
    {
      get { return (bool)GetValue(EnableForceUnloadProperty); }
      set { SetValue(EnableForceUnloadProperty, value); }
    }
    public static readonly DependencyProperty EnableForceUnloadProperty =
      DependencyProperty.Register("EnableForceUnload", typeof(bool),
        typeof(DimensionStyleEditingControl), new PropertyMetadata(false));
    #endregion
    #region Privates

    /// <summary>
    /// The viewing mode falls back to Map when there is no active viewer pane or its active view is
    /// not a map view. Every display option is copied onto the picker before InitAsync runs, so
    /// initialization sees the current settings. InitializeAsync follows InitAsync, and only after
    /// both finish is IsValidStyle read from the picker's warning flag.
    /// </summary>
    private static async void Init(DimensionStyleEditingControl control, IEnumerable<CIMDimensionStyle> styles)
    {
      //The Activepane might be nullable (it is in pro2.9)
      View activeView = null;
      if (FrameworkApplication.Panes.ActivePane is ViewerPaneViewModel)
        activeView = (FrameworkApplication.Panes.ActivePane as ViewerPaneViewModel).GetActiveView() as View;
      MapViewingMode mapViewingMode = (activeView as MapViewInternal)?.MapViewingMode ?? MapViewingMode.Map;
      var xmlStyles = new List<string>();
      // The styles enumerable is walked on the QueuedTask, so the XML list keeps the input order
      // that InitAsync receives.
      await QueuedTask.Run(() =>
      {
        foreach (var style in styles)
        {
          xmlStyles.Add(XmlUtil.SerializeCartoXObject(style));
        }
      });

      var stylePickerVM = control._stylePickerVM;

      stylePickerVM.SymbolPreview.EnableForceUnload = control.EnableForceUnload;
      stylePickerVM.SetReadOnly(control.IsReadOnly);
      stylePickerVM.ShowRealWorldSymbolSizesCheckBox = control.ShowRealWorldSymbolSizesCheckBox;
      stylePickerVM.ShowScaleSizingCheckBox = control.ShowScaleSizingCheckBox;
      stylePickerVM.ShowGallery = control.ShowGallery;
      stylePickerVM.IsLabelingContext = control.IsLabelingContext;

      await stylePickerVM.InitAsync(control, mapViewingMode, xmlStyles);
      await stylePickerVM.InitializeAsync();
      control.IsValidStyle = !stylePickerVM.ShowWarningMessage;
    }

    /// <summary>
    /// When DimensionStyles is null, only the first XML string is used, and it becomes
    /// DimensionStyle; stylesXml must then hold at least one entry. For example, three strings with
    /// DimensionStyles null yield one style, built from the first string. Otherwise every string is
    /// deserialized in order into a new list.
    /// </summary>
    public async Task ApplySymbols(List<string> stylesXml)
    {
      _isSettingSymbolProperty = true;
      if (DimensionStyles == null)
      {
        DimensionStyle = await QueuedTask.Run(() => XmlUtil.DeserializeXML<CIMDimensionStyle>(stylesXml[0], false));
      }
      else
      {
        var styles = new List<CIMDimensionStyle>();
        await QueuedTask.Run(() =>
        {
          foreach (var styleXML in stylesXml)
          {
            styles.Add(XmlUtil.DeserializeXML<CIMDimensionStyle>(styleXML, false));
          }
        });
        // Assigning a new list instance is registered as a property change. StylesChangedCallback
        // then sees the raised flag and skips Init.
        DimensionStyles = styles;
      }
      _isSettingSymbolProperty = false;
    }

    #endregion
  }

  /// <summary>
  /// Chooses a template by the picker's gallery flag: PickerTemplate when ShowGallery is true,
  /// EditorTemplate when it is false. It returns null for any item that is not a
  /// StyleItemPickerViewModelBase.
  /// </summary>
  internal class DimensionStyleEditingTemplateSelector : DataTemplateSelector
  {
    public DataTemplate PickerTemplate { get; set; }
    public DataTemplate EditorTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var styleItemPickerViewModelBase = item as ArcGIS.Desktop.Internal.Mapping.Symbology.StyleItemPickerViewModelBase;
      if (styleItemPickerViewModelBase != null)
      {
        if (!styleItemPickerViewModelBase.ShowGallery)
        {
          return EditorTemplate;
        }
        else
        {
          return PickerTemplate;
        }
      }
      else
      {
        return null;
      }
    }
  }
}
