/*
 * A WPF user control that lets a picture element take its source from dynamic content: a field, an
 * Arcade expression, or attachments matched by a name filter. That content comes either from a
 * spatial map series index layer or from a report's active section data source. The two-way bound
 * DynamicUrl string is both input and output. Each change to it runs Query, which parses the
 * string with substring searches, rebuilds the field picker and expression view model, and sets
 * the visibility flags. User actions (picking a field, filtering, the expression builder, the
 * report template field dialog) call Apply, which writes BuildDynamicUrl back into DynamicUrl. The
 * _applying flag keeps that write from re-running Query, and _initializing keeps picker changes
 * made during Query from calling Apply.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.Dialogs;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ServiceContracts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
// ReSharper disable InconsistentNaming

namespace ArcGIS.Desktop.Internal.Layouts.Controls
{
  /// <summary>
  /// Interaction logic for DynamicPictureControl.xaml
  /// </summary>
  public partial class DynamicPictureControl : UserControl
  {
    #region Dependency Properties

    /// <summary>
    /// True when a spatial map series is defined or the report check passes; recomputed at the
    /// start of each Query and used as the can-execute condition of ExpressionCmd.
    /// </summary>
    public static readonly DependencyProperty IsDynamicProperty = DependencyProperty.Register(
      nameof(IsDynamic), typeof(bool), typeof(DynamicPictureControl));


    public static readonly DependencyProperty FieldTipProperty = DependencyProperty.Register(
      nameof(FieldTip), typeof(string), typeof(DynamicPictureControl));


    public static readonly DependencyProperty FieldPropertiesProperty = DependencyProperty.Register(
      nameof(FieldProperties), typeof(FieldsPickerProperties), typeof(DynamicPictureControl));


    public static readonly DependencyProperty IsAttachmentSelectedProperty = DependencyProperty.Register(
      nameof(IsAttachmentSelected), typeof(bool), typeof(DynamicPictureControl));


    public static readonly DependencyProperty FilterProperty = DependencyProperty.Register(
      nameof(Filter), typeof(string), typeof(DynamicPictureControl));


    public static readonly DependencyProperty FilterCmdProperty = DependencyProperty.Register(
      nameof(FilterCmd), typeof(RelayCommand), typeof(DynamicPictureControl));

    public static readonly DependencyProperty SearchHistoryProperty = DependencyProperty.Register(
      nameof(SearchHistory), typeof(ObservableCollection<string>), typeof(DynamicPictureControl));


    public static readonly DependencyProperty ExpressionCmdProperty = DependencyProperty.Register(
      nameof(ExpressionCmd), typeof(RelayCommand), typeof(DynamicPictureControl));



    public static readonly DependencyProperty IsReportTemplateProperty =
      DependencyProperty.Register(nameof(IsReportTemplate), typeof(bool), typeof(DynamicPictureControl));
    
    public static readonly DependencyProperty ShowReportTemplateControlsProperty =
      DependencyProperty.Register(nameof(ShowReportTemplateControls), typeof(bool), typeof(DynamicPictureControl));

    /// <summary>
    /// Defaults to an empty string, and its change callback mirrors every new value into
    /// _lastFieldName.
    /// </summary>
    public static readonly DependencyProperty ReportTemplateFieldNameProperty =
      DependencyProperty.Register(nameof(ReportTemplateFieldName), typeof(string), typeof(DynamicPictureControl), new PropertyMetadata(string.Empty, OnReportTemplateFieldNameChanged));
    

    public static readonly DependencyProperty ReportTemplateFieldNameCmdProperty = DependencyProperty.Register("ReportTemplateFieldNameCmd", typeof(RelayCommand), typeof(DynamicPictureControl));




    /// <summary>
    /// Binds two-way by default, and its change callback runs Query on every change. That includes
    /// changes made by Apply, which Query ignores while _applying is set.
    /// </summary>
    public static readonly DependencyProperty DynamicUrlProperty = DependencyProperty.Register(
      nameof(DynamicUrl), typeof(string), typeof(DynamicPictureControl), new FrameworkPropertyMetadata(string.Empty, OnDynamicUrlChanged) { BindsTwoWayByDefault = true });



    #endregion

    #region Private fields

    /// <summary>
    /// Resolved on every access from the active layout view, so it is null whenever no layout view
    /// is active; Query and InitFieldProperties then do nothing.
    /// </summary>
    private IElementContainer Container => LayoutsModule.ActiveLayoutView?.ElementContainer;

    private Report _report;
    private ReportDataSource _reportDataSource;
    /// <summary>
    /// Assigned only by InitExpression when the context is dynamic; while it is null,
    /// ShowExpressionBuilder returns false without opening a dialog.
    /// </summary>
    private BasicExpressionViewModel _expressionVM = null;

    // indicates that Query() is called internally by the SerDe process of Apply()
    private bool _applying = false;

    // whether the initialization of Query() has completed
    private bool _initializing = true;

    /// <summary>
    /// Selection parsed from DynamicUrl by Query: a field name, or the ExpressionOption or
    /// PictureAttachment resource string; empty when nothing was parsed.
    /// </summary>
    private string _initialFieldName = string.Empty;

    /// <summary>
    /// Last real field selection, restored into the picker when the expression builder ends with an
    /// empty expression; Query clears it and the Init methods refill it.
    /// </summary>
    private string _lastFieldName = string.Empty;

    #endregion

    #region Constructor

    public DynamicPictureControl()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// A non-empty DynamicUrl has already run Query through its change callback, so Query runs here
    /// only when the value is still empty. The commands are created only at this point, so they are
    /// null before the control loads.
    /// </summary>
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      // query if mapseries or report activated or inactivated, or if loaded for the first time with a model already populated
      if (string.IsNullOrEmpty(DynamicUrl))   // Query() was not already invoked as a pre-SerDe step of Apply()
      {
        Query();
      }

      // Always executable; the command parameter is taken as the filter text and applied at once.
      FilterCmd = new RelayCommand(text =>
      {
        OnFilter(text);
      }, () =>
      {
        return true;
      });

      // Executable only while IsDynamic is true, so the expression button is disabled when there
      // is neither a map series nor report dynamic content.
      ExpressionCmd = new RelayCommand(() =>
      {
        OnExpression();
      }, () =>
      {
        return IsDynamic;
      }, true, true);

      ReportTemplateFieldNameCmd = new RelayCommand(OnReportTemplateFieldName, true);
    }

    /// <summary>
    /// Each command is disconnected and its property set to null; the null checks make a second
    /// call do nothing.
    /// </summary>
    private void Dispose()
    {
      if (FilterCmd != null)
      {
        FilterCmd.Disconnect();
        FilterCmd = null;
      }

      if (ExpressionCmd != null)
      {
        ExpressionCmd.Disconnect();
        ExpressionCmd = null;
      }

      if (ReportTemplateFieldNameCmd != null)
      {
        ReportTemplateFieldNameCmd.Disconnect();
        ReportTemplateFieldNameCmd = null;
      }
    }

    #endregion

    #region IsDynamic

    /// <summary>
    /// True only for a spatial map series; this decides whether the field picker is built from the
    /// series index layer.
    /// </summary>
    private bool IsMapSeriesDefined => MapSeries.IsDefined(MapSeriesType.SpatialSeries);

    public bool IsDynamic
    {
      get => (bool)GetValue(IsDynamicProperty);
      set => SetCurrentValue(IsDynamicProperty, value);
    }

    #endregion

    #region FieldTip

    public string FieldTip
    {
      get => (string)GetValue(FieldTipProperty);
      set => SetCurrentValue(FieldTipProperty, value);
    }

    #endregion

    #region FieldProperties

    /// <summary>
    /// Reacts only to SelectedFieldName, and ignores it while _initializing so that selections made
    /// by Query never write DynamicUrl back. Choosing the expression option opens the builder and
    /// applies only if the dialog is accepted. Any other choice remembers a non-empty name in
    /// _lastFieldName and applies at once.
    /// </summary>
    private void OnFieldChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(FieldsPickerProperties.SelectedFieldName))
      {
        if (!_initializing)
        {
          // The attachment option is detected by comparing with the localized resource string, not
          // by a separate flag.
          IsAttachmentSelected = FieldProperties.SelectedFieldName == Properties.Resources.PictureAttachment;

          if (FieldProperties.SelectedFieldName == Properties.Resources.ExpressionOption)
          {
            if (ShowExpressionBuilder())
            {
              Apply();
            }
          }
          else
          {
            if (!string.IsNullOrEmpty(FieldProperties.SelectedFieldName))
            {
              _lastFieldName = FieldProperties.SelectedFieldName;
            }

            Apply();
          }
        }
      }
    }

    public FieldsPickerProperties FieldProperties
    {
      get => (FieldsPickerProperties)GetValue(FieldPropertiesProperty);
      set => SetCurrentValue(FieldPropertiesProperty, value);
    }

    #endregion

    #region IsAttachmentSelectedProperty

    public bool IsAttachmentSelected
    {
      get => (bool)GetValue(IsAttachmentSelectedProperty);
      set => SetCurrentValue(IsAttachmentSelectedProperty, value);
    }

    #endregion

    #region Filter

    public string Filter
    {
      get => (string)GetValue(FilterProperty);
      set => SetCurrentValue(FilterProperty, value);
    }

    public RelayCommand FilterCmd
    {
      get => (RelayCommand)GetValue(FilterCmdProperty);
      set => SetCurrentValue(FilterCmdProperty, value);
    }

    public void OnFilter(object text)
    {
      Filter = text as string;
      Apply();
    }

    public ObservableCollection<string> SearchHistory
    {
      get => (ObservableCollection<string>)GetValue(SearchHistoryProperty);
      set => SetCurrentValue(SearchHistoryProperty, value);
    }

    #endregion

    #region Expression

    public RelayCommand ExpressionCmd
    {
      get => (RelayCommand)GetValue(ExpressionCmdProperty);
      set => SetCurrentValue(ExpressionCmdProperty, value);
    }

    /// <summary>
    /// Does nothing when the picker is missing.
    /// </summary>
    private void OnExpression()
    {
      if (FieldProperties == null)
        return;

      // trigger notification when also selecting expression
      FieldProperties.SelectedFieldName = null;
      // The preceding null assignment also passes through OnFieldChanged and calls Apply. With no
      // selection and no report template field, BuildDynamicUrl returns an empty string before the
      // expression option is written.
      FieldProperties.SelectedFieldName = Properties.Resources.ExpressionOption;
    }

    /// <summary>
    /// The expression is saved first so that a cancelled or closed dialog restores it. If the
    /// resulting expression is empty, the picker falls back to _lastFieldName, which raises
    /// OnFieldChanged and applies that field. Returns true only when the dialog result is true.
    /// </summary>
    internal bool ShowExpressionBuilder()
    {
      if (_expressionVM == null)
        return false;

      var previousExpression = _expressionVM.Expression;

      var dlg = new ExpressionBuilderPopupViewModel(_expressionVM);
      DialogManager.ShowDialog(dlg);

      if (!dlg.DialogResult.GetValueOrDefault())
      {
        _expressionVM.Expression = previousExpression;
      }

      if (string.IsNullOrEmpty(_expressionVM.Expression) && FieldProperties != null)
      {
        FieldProperties.SelectedFieldName = _lastFieldName;
      }

      if (!dlg.DialogResult.HasValue)
        return false;

      return dlg.DialogResult.Value;
    }

    #endregion

    #region IsReportTemplate

    /// <summary>
    /// Requires both a report for the layout and the text "&lt;dyn" in DynamicUrl. For example, an
    /// empty DynamicUrl gives false, and a DynamicUrl of "&lt;dyn type=\"report\" ... /&gt;" gives
    /// true.
    /// </summary>
    private bool IsReportDynamicDefined => (_report == null) ? false : DynamicUrl?.Contains("<dyn") == true;

    public bool IsReportTemplate
    {
      get => (bool)GetValue(IsReportTemplateProperty);
      set => SetCurrentValue(IsReportTemplateProperty, value);
    }

    public bool ShowReportTemplateControls
    {
      get => (bool)GetValue(ShowReportTemplateControlsProperty);
      set => SetCurrentValue(ShowReportTemplateControlsProperty, value);
    }

    public string ReportTemplateFieldName
    {
      get => (string)GetValue(ReportTemplateFieldNameProperty);
      set => SetCurrentValue(ReportTemplateFieldNameProperty, value);
    }

    /// <summary>
    /// Keeps _lastFieldName in step with the template field name; Query sets
    /// ReportTemplateFieldName from _lastFieldName at its end, so the two match after each Query.
    /// </summary>
    private static void OnReportTemplateFieldNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is DynamicPictureControl me)
      {
        me._lastFieldName = e.NewValue as string;
      }
    }

    /// <summary>
    /// Opens the template field dialog on the current layout and field, with its Initialize call
    /// passed to Util.NonAwaitCall rather than awaited here. The result is applied only when the
    /// dialog returns true and gives a non-empty name.
    /// </summary>
    internal void OnReportTemplateFieldName()
    {
      var dlg = new ReportTemplateTextDialogViewModel(false, true);
      Util.NonAwaitCall(() => dlg.Initialize(Container as ArcGIS.Desktop.Layouts.Layout, new ReportDynamicText(ReportTextProperties.Value, ReportTemplateFieldName)));
      DialogManager.ShowDialog(dlg);

      if (!dlg.DialogResult.GetValueOrDefault())
        return;

      if (!string.IsNullOrEmpty(dlg.TemplateFieldName))
      {
        ReportTemplateFieldName = dlg.TemplateFieldName;
        Apply();
      }
    }

    public RelayCommand ReportTemplateFieldNameCmd
    {
      get => (RelayCommand)GetValue(ReportTemplateFieldNameCmdProperty);
      set => SetCurrentValue(ReportTemplateFieldNameCmdProperty, value);
    }

    #endregion

    #region DynamicUrl

    // two-way bound ControlModel property; data source of value for init and deserialize
    public string DynamicUrl
    {
      get => (string)GetValue(DynamicUrlProperty);
      set => SetCurrentValue(DynamicUrlProperty, value);
    }

    /// <summary>
    /// Runs Query for every new value, including the value written by Query itself when it fills an
    /// empty DynamicUrl.
    /// </summary>
    private static void OnDynamicUrlChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      if (d is DynamicPictureControl target)
      {
        target.Query(); // serde process updates model property before Apply() is called
      }
    }

    #endregion

    #region Query

    // parse layout or report context and initialize properties, lastly parsing passed value for further updates
    internal async void Query()
    {
      // Query is async void: callers do not wait for it. _initializing stays true until the
      // awaited InitFieldProperties finishes, so picker changes in that window are not applied.
      if (_applying)
        return;

      if (Container == null)
        return;

      // Set before any picker or selection is touched so that OnFieldChanged skips Apply for the
      // rest of the parse.
      _initializing = true;

      // Null for layouts that are not report layouts, which selects the map series path below.
      _report = (Container as ArcGIS.Desktop.Layouts.Layout)?.FindReport();
      // Evaluated against the DynamicUrl value before parsing, so an empty value can make only the
      // map series part true.
      IsDynamic = IsMapSeriesDefined || IsReportDynamicDefined;
      IsAttachmentSelected = false;

      var arcadeExpression = string.Empty;
      Filter = string.Empty;
      _initialFieldName = string.Empty;

      // The checks run in order: arcade, then field=, then filter. For "<dyn field=\"Photo\"/>",
      // the substring starts at field=, the first quote after it starts the name, and the next
      // quote ends it, giving Photo. A report value "<dyn type=\"report\" property=\"P\"
      // field=\"F\"/>" also reaches the field= branch and gives F.
      if (!string.IsNullOrEmpty(DynamicUrl))
      {
        if (DynamicUrl.Contains("arcade"))
        {
          var subString = DynamicUrl.Substring(DynamicUrl.IndexOf("arcade"));
          var start = subString.IndexOf('"');
          if (start != -1)
          {
            ++start;
            var end = subString.IndexOf('"', start);
            if (end != -1)
            {
              _initialFieldName = Properties.Resources.ExpressionOption;
              // For "<dyn arcade=\"$feature.Name\"/>" the text between the quotes after "arcade"
              // is XML-decoded into the expression, and the selection becomes the expression
              // option.
              arcadeExpression = DynamicTextUtil.DecodeXml(subString.Substring(start, end - start));
            }
          }
        }
        else if (DynamicUrl.Contains("field="))
        {
          var subString = DynamicUrl.Substring(DynamicUrl.IndexOf("field="));
          var start = subString.IndexOf('"');
          if (start != -1)
          {
            ++start;
            var end = subString.IndexOf('"', start);
            if (end != -1)
            {
              _initialFieldName = subString.Substring(start, end - start);
            }
          }
        }
        else if (DynamicUrl.Contains("filter"))
        {
          // Unlike the branches above, the search starts from the first quote of the whole string;
          // "<dyn filter=\"img\"/>" yields img.
          var start = DynamicUrl.IndexOf('"');
          if (start != -1)
          {
            ++start;
            var end = DynamicUrl.IndexOf('"', start);
            if (end != -1)
            {
              _initialFieldName = Properties.Resources.PictureAttachment;
              Filter = DynamicUrl.Substring(start, end - start);
              IsAttachmentSelected = true;

              // add to SearchHistory
              if (!string.IsNullOrEmpty(Filter))
              {
                // Moves an existing entry to the front rather than adding a duplicate, and creates
                // the history if it is missing.
                if (SearchHistory?.Contains(Filter) == true)
                  SearchHistory.Remove(Filter);
                else if (SearchHistory == null)
                  SearchHistory = new ObservableCollection<string>();
                SearchHistory.Insert(0, Filter);
              }
            }
          }
        }
      }

      // Cleared so that it reflects only what the Init methods select for the current context.
      _lastFieldName = string.Empty;

      if (_report == null)
      {
        await InitFieldProperties();
      }
      else
      {
        InitReportFieldProperties();
      }

      // InitExpression is not awaited, so on the map series path _expressionVM may be assigned
      // after Query returns. When the context is not dynamic, any earlier _expressionVM is kept.
      InitExpression(arcadeExpression);

      IsReportTemplate = _report != null && _report.IsTemplate;
      // Template controls appear only for a report template whose DynamicUrl already holds report
      // dynamic content.
      ShowReportTemplateControls = IsReportTemplate && IsReportDynamicDefined;
      ReportTemplateFieldName = _lastFieldName;

      // Writing a non-empty value here runs OnDynamicUrlChanged and a nested Query, because
      // _applying is not set. An empty result leaves the value unchanged and raises no callback.
      if (string.IsNullOrEmpty(DynamicUrl))
      {
        DynamicUrl = BuildDynamicUrl;
      }

      _initializing = false;
    }

    /// <summary>
    /// Without a map series, only the unavailable tip is shown and the existing picker's selection
    /// is cleared. Otherwise a new picker is built for the index layer, and its selection is chosen
    /// in this order: the parsed initial name, the old picker's selection when it used the same
    /// layer, then a default picture field found on the layer.
    /// </summary>
    private async Task InitFieldProperties()
    {
      if (Container == null)
        return;

      if (IsMapSeriesDefined == false)
      {
        FieldTip = Properties.Resources.PictureFromDynamicUnavailableTip;

        if (FieldProperties != null)
        {
          FieldProperties.SelectedFieldName = string.Empty;
        }

        return;
      }

      FieldTip = Properties.Resources.PictureFieldTip;

      var oldProps = FieldProperties;
      if (oldProps != null)
      {
        // The handler is detached from the old picker so that it stops calling Apply once it is
        // replaced.
        oldProps.PropertyChanged -= OnFieldChanged;
      }

      var indexLayer = (Container as ArcGIS.Desktop.Layouts.Layout)?.MapSeries is SpatialMapSeries mapSeries ? mapSeries.IndexLayer : null;
      var newProps = new FieldsPickerProperties(indexLayer)
      {
        FieldTypesToDisplay = SpatialMapSeries.ToCIM(SpatialMapSeries.PictureFieldTypes),
        ShowNone = false
      };

      var additionalValues = new List<string>();
      additionalValues.Add(Properties.Resources.ExpressionOption);

      // The attachment option is offered only when the index layer reports attachments.
      if (indexLayer != null && await ((IInternalBasicFeatureLayer)indexLayer).HasAttachmentsAsync())
        additionalValues.Add(Properties.Resources.PictureAttachment);

      newProps.AdditionalValues = additionalValues;

      if (!string.IsNullOrEmpty(_initialFieldName))
      {
        newProps.SelectedFieldName = _initialFieldName;
      }
      else if (oldProps != null && oldProps.LayerOrTable == indexLayer && !string.IsNullOrEmpty(oldProps.SelectedFieldName))
      {
        newProps.SelectedFieldName = oldProps.SelectedFieldName;
      }
      else if (indexLayer != null)
      {
        var fieldDescs = await ((IInternalMapMember)indexLayer).GetFieldDescriptions();
        if (fieldDescs != null)
          newProps.SelectedFieldName = SpatialMapSeries.FindDefaultField(fieldDescs, SpatialMapSeries.PictureFieldTypes, SpatialMapSeries.PictureFieldHints, true);
      }

      if (newProps != null)
        _lastFieldName = newProps.SelectedFieldName;

      // The handler is attached before the new picker is published, and after its initial
      // selection was set, so that selection raises no Apply.
      newProps.PropertyChanged += OnFieldChanged;
      FieldProperties = newProps;
    }

    /// <summary>
    /// The handler is detached from the old picker even when no data source exists; in that case
    /// the old picker stays in place with no handler. A new picker lists report-supported field
    /// types, including hidden fields, plus the expression option. The old selection is kept when
    /// the map member or the data connection matches.
    /// </summary>
    private void InitReportFieldProperties()
    {
      _reportDataSource = _report?.ActiveSectionDataSource;

      var oldProps = FieldProperties;
      if (FieldProperties != null)
      {
        FieldProperties.PropertyChanged -= OnFieldChanged;
      }

      if (_reportDataSource == null)
        return;

      FieldProperties = new FieldsPickerProperties(_reportDataSource?.MapMember, true, false, _reportDataSource?.DataConnection)
      {
        FieldTypesToDisplay = ReportTextProperties.Value.GetSupportedEsriFieldTypes(true, true),
        ShowNone = false,
        ShowHiddenFields = true,
      };

      FieldProperties.AdditionalValues = new List<string>(){Properties.Resources.ExpressionOption};
      FieldProperties.PropertyChanged += OnFieldChanged;

      if (!string.IsNullOrEmpty(_initialFieldName))
      {
        FieldProperties.SelectedFieldName = _initialFieldName;
      }
      else if (oldProps != null)
      {
        if (oldProps.LayerOrTable == _reportDataSource.MapMember || oldProps.DataConnection == _reportDataSource.DataConnection)
          FieldProperties.SelectedFieldName = oldProps.SelectedFieldName;
      }

      // In a report template, the parsed initial name becomes the remembered field, which Query
      // then copies into ReportTemplateFieldName.
      if (IsReportTemplate)
      {
        _lastFieldName = _initialFieldName;
      }
    }

    /// <summary>
    /// Arcade is the only engine offered. The map series path resolves the index layer URI to a map
    /// member, and the report path uses the data source map member, or failing that its data
    /// connection. If neither applies, the previous view model is left as it was.
    /// </summary>
    private async void InitExpression(string arcadeExpression)
    {
      if (IsDynamic)
      {
        var expressionEngines = new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade };

        if (IsMapSeriesDefined)
        {
          var mms = await TableUtil.GetMapMemberOrTransientAsync((Container as ArcGIS.Desktop.Layouts.Layout)?.MapSeries is SpatialMapSeries mapSeries ? mapSeries.IndexLayer?.URI : null);
          _expressionVM = new BasicExpressionViewModel(mms, string.Empty, Properties.Resources.Expression, expressionEngines, LabelExpressionEngine.Arcade);
        }
        else if (IsReportDynamicDefined)
        {
          if (_reportDataSource?.MapMember != null)
          {
            _expressionVM = new BasicExpressionViewModel(_reportDataSource.MapMember, string.Empty, Properties.Resources.Expression, expressionEngines, LabelExpressionEngine.Arcade);
          }
          else if (_reportDataSource?.DataConnection != null)
          {
            _expressionVM = new BasicExpressionViewModel(_reportDataSource.DataConnection, string.Empty, Properties.Resources.Expression, expressionEngines, LabelExpressionEngine.Arcade);
          }
        }

        if (_expressionVM != null)
        {
          _expressionVM.Expression = arcadeExpression;
          _expressionVM.ExpressionType = ExpressionType.ExtensionScript;
        }
      }
    }

    #endregion

    #region Apply

    /// <summary>
    /// With _applying set, the Query started by the DynamicUrl change callback returns at once, so
    /// the picker and expression the user just set are not rebuilt.
    /// </summary>
    private void Apply()
    {
      _applying = true;
      DynamicUrl = BuildDynamicUrl;
      _applying = false;
    }

    /// <summary>
    /// Checked in priority order: a report template field name first, then a real field, then the
    /// attachment filter, then the expression. For example, map series field Photo gives "&lt;dyn
    /// field=\"Photo\"/&gt;", and attachment filter a gives "&lt;dyn filter=\"a\"/&gt;".
    /// </summary>
    private string BuildDynamicUrl
    {
      get
      {
        if (IsReportTemplate && !string.IsNullOrEmpty(ReportTemplateFieldName))
        {
          return $"<dyn type=\"report\" property=\"{ReportTextProperties.Value.ToText()}\" field=\"{ReportTemplateFieldName}\"/>";
        }

        if (FieldProperties == null)
          return string.Empty;

        if (!string.IsNullOrEmpty(FieldProperties.SelectedFieldName) && FieldProperties.SelectedFieldName != Properties.Resources.PictureAttachment && FieldProperties.SelectedFieldName != Properties.Resources.ExpressionOption)
        {
          // A real field with neither a map series nor report dynamic content falls through the
          // later checks and yields an empty string.
          if (IsMapSeriesDefined)
            return $"<dyn field=\"{FieldProperties.SelectedFieldName}\"/>";
          else if (IsReportDynamicDefined)
            return $"<dyn type=\"report\" property=\"{ReportTextProperties.Value.ToText()}\" field=\"{FieldProperties.SelectedFieldName}\"/>";
        }

        if (FieldProperties.SelectedFieldName == Properties.Resources.PictureAttachment)
          return $"<dyn filter=\"{Filter}\"/>";

        if (FieldProperties.SelectedFieldName == Properties.Resources.ExpressionOption)
        {
          if (IsMapSeriesDefined)
            return $"<dyn arcade=\"{DynamicTextUtil.EncodeXml(_expressionVM.Expression)}\"/>";
          else if (IsReportDynamicDefined)
            return $"<dyn type=\"report\" property=\"{ReportTextProperties.Value.ToText()}\" arcade=\"{DynamicTextUtil.EncodeXml(_expressionVM.Expression)}\"/>";
        }

        // Reached for an empty selection, or for the expression option outside both contexts.
        return string.Empty;
      }
    }

    #endregion
  }
}
