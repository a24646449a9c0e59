/*
 * Backs the wizard page footer by showing or hiding the Length, Route Log and Feature Count
 * sections to match the wizard's selected data product type, opening a preview window and
 * launching help topics. Assigning WizardData pushes the three Hide flags through their setters,
 * and once WizardData is assigned their getters read WizardData.DataProductType directly. The
 * preview command shares its window through WizardData.PreviewWindow, so a window already stored
 * there is shown again rather than a second one opened, and closing it clears both references.
 * Each help command opens a topic id chosen at construction from the editing documentation
 * preference.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal class TemplateWizardPageFooterVM : ViewModelBase
  {
    private TemplatesWizardData _wizardData;

    /// <summary>
    /// The preview command can always execute; all window handling is in OnPreviewPressed.
    /// </summary>
    internal TemplateWizardPageFooterVM()
    {
      _onPreviewPressedCmd = new RelayCommand(() => OnPreviewPressed(), () => true);
    }

    /// <summary>
    /// Applied to the preview window on every press, so whoever sets these before invoking the
    /// command decides where the window appears, even when it is reused.
    /// </summary>
    public double PreviewWindowLeft { get; set; }

    public double PreviewWindowTop { get; set; }

    /// <summary>
    /// The setter reads value.DataProductType, so it expects a non-null wizard data object; the
    /// Hide flags are set through their setters so bound views get change notification.
    /// </summary>
    internal TemplatesWizardData WizardData
    {
      get
      {
        return _wizardData;
      }
      set
      {
        this._wizardData = value;

        HideLength = value.DataProductType != DataTemplateViewRes.Length;
        HideRouteLog = value.DataProductType != DataTemplateViewRes.RouteLog;
        HideFeatureCount = value.DataProductType != DataTemplateViewRes.FeatureCount;
      }
    }

    private readonly RelayCommand _onPreviewPressedCmd;

    public ICommand OnPreviewPressedCmd
    {
      get
      {
        return _onPreviewPressedCmd;
      }
    }

    /// <summary>
    /// The preview window this footer is tracking; null before the first press and again after the
    /// window closes.
    /// </summary>
    private TemplatePreview _window;

    /// <summary>
    /// Looks first for a window already stored in WizardData and creates one only when none exists,
    /// so pressing again brings back the same window instead of opening another.
    /// </summary>
    private void OnPreviewPressed()
    {
      if (_window == null)
      {
        _window = WizardData.PreviewWindow;
        // Subscribing here lets this footer drop its reference when a window it did not create is
        // closed.
        if (_window != null)
          _window.Closed += _window_Closed;
      }
      if (_window == null)
      {
        _window = new TemplatePreview
        {
          ShowInTaskbar = false,
          WindowStartupLocation = System.Windows.WindowStartupLocation.Manual,
          Title = DataTemplateViewRes.LRSDataTemplate,
          Owner = System.Windows.Application.Current.MainWindow,
          Width = 500,
          Height = 400
        };
        // The handler is attached when this footer creates the window or first reuses one from
        // WizardData, so this footer's reference is cleared when the window closes.
        _window.Closed += _window_Closed;
        // Storing the window lets other holders of the same WizardData reuse it, and handing
        // WizardData to its view model lets the preview read the current template settings.
        WizardData.PreviewWindow = _window;
        ((_window.DataContext) as TemplatePreviewVM).TemplateWizardData = WizardData;
      }
      // Position is reapplied on every press, which also moves an already open window back to the
      // stored coordinates.
      _window.Left = PreviewWindowLeft;
      _window.Top = PreviewWindowTop;
      _window.Show();
      _window.Focus();
    }

    /// <summary>
    /// Clears the shared reference in WizardData as well as this footer's, and unsubscribes before
    /// dropping the field so the closed window keeps no handler pointing at this footer.
    /// </summary>
    private void _window_Closed(object sender, System.EventArgs e)
    {
      WizardData.PreviewWindow = null;
      _window.Closed -= _window_Closed;
      _window = null;
    }

    /// <summary>
    /// One of two fixed help topic ids is picked once, when the footer is built, from the
    /// documentation preference mode; a later change of that preference only takes effect if the
    /// property is set.
    /// </summary>
    private string _lengthHelpContextId = (new ArcGIS.Desktop.LocationReferencing.Models.EditingSettings().DocumentationPreferenceMode == DocumentationPreferenceModeEnum.APR) ? "120004971" : "120004972";

    public string LengthHelpContextId
    {
      get { return _lengthHelpContextId; }
      set { SetProperty(ref _lengthHelpContextId, value, () => LengthHelpContextId); }
    }

    public ICommand OnLengthHelpClick
    {
      get
      {
        // A new command is built on every read of the property; it reads the field when it runs,
        // so it uses whatever id was last assigned.
        return new RelayCommand(() =>
        {
          // An empty id or "0" means no topic, and the command then does nothing.
          if (!(string.IsNullOrEmpty(_lengthHelpContextId) || _lengthHelpContextId == "0"))
            FrameworkApplication.ShowHelpTopic(_lengthHelpContextId);
        }, true);
      }
    }

    /// <summary>
    /// Same two-way choice as the length id, for the route log help topic.
    /// </summary>
    private string _routeLogHelpContextId = (new ArcGIS.Desktop.LocationReferencing.Models.EditingSettings().DocumentationPreferenceMode == DocumentationPreferenceModeEnum.APR) ? "120005059" : "120005062";

    public string RouteLogHelpContextId
    {
      get { return _routeLogHelpContextId; }
      set { SetProperty(ref _routeLogHelpContextId, value, () => RouteLogHelpContextId); }
    }

    public ICommand OnRouteLogHelpClick
    {
      get
      {
        return new RelayCommand(() =>
        {
          if (!(string.IsNullOrEmpty(_routeLogHelpContextId) || _routeLogHelpContextId == "0"))
            FrameworkApplication.ShowHelpTopic(_routeLogHelpContextId);
        }, true);
      }
    }

    /// <summary>
    /// Same two-way choice as the length id, for the feature count help topic.
    /// </summary>
    private string _featureCountHelpContextId = (new ArcGIS.Desktop.LocationReferencing.Models.EditingSettings().DocumentationPreferenceMode == DocumentationPreferenceModeEnum.APR) ? "120005072" : "120005073";

    public string FeatureCountHelpContextId
    {
      get { return _featureCountHelpContextId; }
      set { SetProperty(ref _featureCountHelpContextId, value, () => FeatureCountHelpContextId); }
    }

    public ICommand OnFeatureCountHelpClick
    {
      get
      {
        return new RelayCommand(() =>
        {
          if (!(string.IsNullOrEmpty(_featureCountHelpContextId) || _featureCountHelpContextId == "0"))
            FrameworkApplication.ShowHelpTopic(_featureCountHelpContextId);
        }, true);
      }
    }

    /// <summary>
    /// Recomputes the three Hide flags when DataProductType changes, with the same comparisons as
    /// the WizardData setter; other property names are ignored.
    /// </summary>
    private void WizardDataPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => WizardData.DataProductType))
      {
        HideLength = WizardData.DataProductType != DataTemplateViewRes.Length;
        HideRouteLog = WizardData.DataProductType != DataTemplateViewRes.RouteLog;
        HideFeatureCount = WizardData.DataProductType != DataTemplateViewRes.FeatureCount;
      }
    }

    private bool _hideLength;

    /// <summary>
    /// While WizardData is assigned the getter derives the value from DataProductType and ignores
    /// the stored field, which answers only while WizardData is null. Example: with DataProductType
    /// equal to the Length resource string, HideLength is false and HideRouteLog and
    /// HideFeatureCount are true.
    /// </summary>
    public bool HideLength
    {
      get
      {
        if (WizardData != null)
        {
          return WizardData.DataProductType != DataTemplateViewRes.Length;
        }
        else
        {
          return _hideLength;
        }
      }

      set
      {
        SetProperty(ref _hideLength, value, () => HideLength);
      }
    }

    /// <summary>
    /// Route log and feature count start hidden and length visible, matching the default Length
    /// product type before any wizard data is assigned.
    /// </summary>
    private bool _hideRouteLog = true;

    public bool HideRouteLog
    {
      get
      {
        if (WizardData != null)
        {
          return WizardData.DataProductType != DataTemplateViewRes.RouteLog;
        }
        else
        {
          return _hideRouteLog;
        }
      }

      set
      {
        SetProperty(ref _hideRouteLog, value, () => HideRouteLog);
      }
    }

    private bool _hideFeatureCount = true;

    public bool HideFeatureCount
    {
      get
      {
        if (WizardData != null)
        {
          return WizardData.DataProductType != DataTemplateViewRes.FeatureCount;
        }
        else
        {
          return _hideFeatureCount;
        }
      }

      set
      {
        SetProperty(ref _hideFeatureCount, value, () => HideFeatureCount);
      }
    }
  }
}
