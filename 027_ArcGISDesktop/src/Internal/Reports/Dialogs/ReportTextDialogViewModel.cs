using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using LocalResources = ArcGIS.Desktop.Internal.Reports.LocalResources;
using FieldType = ArcGIS.Core.Data.FieldType;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
  /// <summary>
  //#-pro_doc arcgis
  /// A view model for dynamic text dialog
  /// </summary>
  internal class ReportTextDialogViewModel : ViewModelBase
  {
    #region Private Members
    private bool? _dialogResult;
    private static string _toStringFormat = "{0} {{expression/{1}}}";
    private ReportDynamicText _reportText;
    private TableTextTypeItem _selectedType;
    private FieldType? _selectedFieldType;
    private FieldDescription[] _fieldDescriptions;
    private List<ReportElementProperties> _elementReportProperties;
    private CIMNumberFormat _fieldNumberFormatOverride;
    private Dictionary<FieldType, NumberFormatComboPickerProperties> _dateFormatProperties = new Dictionary<FieldType, NumberFormatComboPickerProperties>();
    private CIMNumberFormat _selectedNumberFormat;
    private Dictionary<string, FieldFormatInfo> _fieldInfoLookup;
    private List<CIMExpressionInfo> _expressionInfos;
    private bool _hasNumericFields;
    private bool _hasDateFields;
    private bool _isCreate;
    private bool _isDynamicPicture;
    #endregion

    #region Constructor
    
    public ReportTextDialogViewModel(bool isCreate, bool isDynamicPicture = false)
    {
      _elementReportProperties = new List<ReportElementProperties>();
      _isCreate = isCreate;
      _isDynamicPicture = isDynamicPicture;
      _fieldInfoLookup = new Dictionary<string, FieldFormatInfo>();
      _hasNumericFields = false;
      _hasDateFields = false;
    }

    // Clean up all event subscriptions
    internal void Dispose()
    {
      if (ExpressionCmd != null)
      {
        ExpressionCmd.Disconnect();
        ExpressionCmd = null;
      }
    }

    #endregion Constructor

    #region Public Members

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if the current report text is a statistic
    /// </summary>
    public bool IsStatistic => _reportText is { Property: var property } && property.IsStatisticProperty();

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if the current report text is a statistic count.
    /// With Count stat, field name is not required. 
    /// Hence the Numeric properties will contain <see cref="NumberFormatComboPickerProperties"/>
    /// </summary>
    public bool IsCountStat => _reportText?.Property == ReportTextProperties.Count;

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if the current report text is either <see cref="ReportTextProperties.CurrentPage"/> or <see cref="ReportTextProperties.TotalPages"/>
    /// </summary>
    public bool IsPageValue => _reportText is { Property: var property } && property.IsPageProperty();

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if selected field is numeric
    /// </summary>
    public bool IsNumericField => _selectedFieldType.IsNumericField();

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if selected field is a date or time field
    /// </summary>
    public bool IsAnyDateField => _selectedFieldType.IsAnyDateField();

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if current report text is dynamic picture field
    /// </summary>
    public bool IsDynamicPicture => _isDynamicPicture;

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if current text is for Subreport name, otherwise false
    /// </summary>
    public bool IsSubreportName => _reportText?.Property == ReportTextProperties.SubreportName;

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if current text is for related report name, otherwise false
    /// </summary>
    public bool IsRelateReportName => _reportText?.Property == ReportTextProperties.RelatedReportName;

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if current report text has either <see cref="ShowNumericFormats" /> or <see cref="ShowDateFormat" />.
    /// </summary>
    public bool ShowNumberFormats => ShowNumericFormats || ShowDateFormat || ShowExpressionFormats;

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if current report text has number format and a selected one
    /// </summary>
    public bool ShowFormatPreviewLabel => (ShowNumericFormats || ShowDateFormat || ShowExpressionFormats) && _selectedNumberFormat != null;

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if current report text has numeric field(<see cref="ReportTextProperties.Count"/> or numeric type field)
    /// </summary>
    public bool ShowNumericFormats => (IsNumericField || (!IsNumericField && IsCountStat)) && !ShowExpressionFormats;

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if current report text has date type field
    /// </summary>
    public bool ShowDateFormat => IsAnyDateField && !IsCountStat && !ShowExpressionFormats;

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if current section contains expressions
    /// </summary>
    public bool HasExpressions => _expressionInfos?.Count > 0;

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true if current report text has expression type field
    /// </summary>
    public bool ShowExpressionFormats => FieldProperties?.SelectedFieldName.Contains("expression/") == true && !IsCountStat;

    private bool _addLabel;
    /// <summary>
    //#-pro_doc arcgis
    /// If <see cref="ShowAddLabel"/> is true, then <see cref="AddStatLabel"/> is set. Default value is false 
    /// </summary>
    public bool AddLabel
    {
      get => _addLabel;
      set
      {
        // The statistic label flag is written only for statistics and only when the value actually
        // changed.
        if (SetProperty(ref _addLabel, value) && IsStatistic)
        {
          _reportText.AddStatLabel = value;
        }
      }
    }

    /// <summary>
    //#-pro_doc arcgis
    /// Returns true for the following conditions
    /// 1) If dynamic text has value field type and is not in the footer section(always create),
    /// OR (current section is footer and doing create) OR 2) is a statistic field (when active section is footer)
    /// </summary>
    public bool ShowAddLabel => _isCreate && ((!IsPageValue && !IsDynamicPicture && _isActiveSectionDetails) || IsStatistic);

    /// <summary>
    //#-pro_doc arcgis
    /// Checkbox content for <see cref="AddLabel"/>
    /// </summary>
    public string AddFieldLabel
    {
      get
      {
        if (!IsStatistic)
          return LocalResources.ReportRes.TemplateAddFieldLabelToHeader; //Append to Header
        return LocalResources.ReportRes.TemplateAddFieldLabelToStat; //Append to statistics
      }
    }

    /// <summary>
    //#-pro_doc arcgis
    /// Returns underlying field name. If Report text is statistic or page value(Current page, Total pages), null is returned
    /// Selected field name is available from <see cref="FieldProperties"/>
    /// </summary>
    public string SelectedFieldName => _reportText.FieldName;

    /// <summary>
    //#-pro_doc arcgis
    /// Dialog title
    /// </summary>
    public string Title
    {
      get
      {
        if (_isCreate)
        {
          if (IsPageValue)
            return LocalResources.ReportRes.ReportTextDialogCreatePageTitle;

          if (IsStatistic)
            return LocalResources.ReportRes.ReportTextDialogCreateStatisticTitle;

          if (IsDynamicPicture)
            return LocalResources.ReportRes.ReportTextDialogCreateDynamicPictureTitle;

          return LocalResources.ReportRes.ReportTextDialogCreateValueTitle;
        }
        else
        {
          if (IsPageValue)
            return LocalResources.ReportRes.ReportTextDialogUpdatePageTitle;

          if (IsStatistic)
            return LocalResources.ReportRes.ReportTextDialogUpdateStatisticTitle;

          if (IsDynamicPicture)
            return LocalResources.ReportRes.ReportTextDialogUpdateDynamicPictureTitle;

          return LocalResources.ReportRes.ReportTextDialogUpdateValueTitle;
        }
      }
    }

    /// <summary>
    //#-pro_doc arcgis
    /// Dialog Caption
    /// </summary>
    public string Caption
    {
      get
      {
        if (_isCreate)
        {
          if (IsPageValue)
            return LocalResources.ReportRes.ReportTextDialogCreatePageCaption;

          if (IsStatistic)
            return LocalResources.ReportRes.ReportTextDialogCreateStatisticCaption;

          if (IsDynamicPicture)
            return LocalResources.ReportRes.ReportTextDialogCreateDynamicPictureCaption;

          return LocalResources.ReportRes.ReportTextDialogCreateValueCaption;
        }
        else
        {
          if (IsPageValue)
            return LocalResources.ReportRes.ReportTextDialogUpdatePageCaption;

          if (IsStatistic)
            return LocalResources.ReportRes.ReportTextDialogUpdateStatisticCaption;

          if (IsDynamicPicture)
            return LocalResources.ReportRes.ReportTextDialogUpdateDynamicPictureCaption;

          return LocalResources.ReportRes.ReportTextDialogUpdateValueCaption;
        }
      }
    }
    #region Types Combobox and Operation Property

    /// <summary>
    //#-pro_doc arcgis
    /// If the current report text is "Value", then it will not have any value and types
    /// If the current text is statistic or page, an array of available operations is returned 
    /// </summary>
    public TableTextTypeItem[] Types { get; set; }

    /// <summary>
    //#-pro_doc arcgis
    /// Selected Type to create dynamic text with statistic value
    /// </summary>
    public TableTextTypeItem SelectedType
    {
      get => _selectedType;
      set
      {
        var oldText = _reportText?.Property;
        if (SetProperty(ref _selectedType, value) && _selectedType != null)
        {
          if (_reportText != null)
          {
            _reportText.SetProperty(_selectedType.TableTextType);

            // The filters are refreshed only when the change crosses between text and non-text
            // properties, because only that changes which field types are valid.
            if (oldText.HasValue && oldText.Value.IsTextFieldProperty() != _reportText.Property.IsTextFieldProperty())
            {
              UpdateFieldControlFilters(FieldProperties, updateSelectedItem: true);
            }
          }

          UpdateUI();
        }
      }
    }

    /// <summary>
    //#-pro_doc arcgis
    /// Every statistic, date or page value is represented using this token.
    /// </summary>
    public string Token => _reportText?.DynamicText;

    #endregion Types Combobox and Operation Property

    #region CommonControl Properties

    /// <summary>
    //#-pro_doc arcgis
    /// Field drop down property. Use this while updating <see cref="ReportElementProperties"/>
    /// </summary>
    public FieldsPickerProperties FieldProperties { get; set; }

    /// <summary>
    //#-pro_doc arcgis
    /// Numeric format properties
    /// </summary>
    public NumberFormatComboPickerProperties NumberProperties { get; set; }

    /// <summary>
    //#-pro_doc arcgis
    /// Date time format properties
    /// </summary>
    public NumberFormatComboPickerProperties DateNumberProperties { get; set; }

    /// <summary>
    //#-pro_doc arcgis
    /// Date time format properties
    /// </summary>
    public NumberFormatComboPickerProperties ExpressionProperties { get; set; }

    #endregion CommonControl Properties

    /// <summary>
    ///  true if the `OK' button was clicked.
    ///  false if the `Cancel' button was clicked.
    ///  null where the dialog's user interface is responsible for providing the value of DialogResult.
    //#-pro_doc arcgis
    /// </summary>
    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value);
    }

    /// <summary>
    //#-pro_doc arcgis
    /// Toggle <see cref="OnOk"/>
    /// </summary>
    public bool IsValid => _reportText != null &&
      ((FieldProperties != null && (NumberProperties != null || DateNumberProperties != null || ExpressionProperties != null)) || IsPageValue);

    /// <summary>
    //#-pro_doc arcgis
    /// Toggle "OK" button
    /// </summary>
    public bool IsOkEnabled => IsValid;

    internal BasicExpressionViewModel ExpressionVM { get; set; }
    public RelayCommand ExpressionCmd { get; private set; }
    private bool _isActiveSectionDetails;
    private string _lastFieldName;
    private string _originalFieldName;

    internal void OnExpression()
    {
      if (ExpressionVM == null)
        return;

      var vm = new ExpressionBuilderPopupViewModel(ExpressionVM);
      DialogManager.ShowDialog(vm);

      // If the expression is empty, update the FieldProperties selection to the last field name
      if (string.IsNullOrEmpty(ExpressionVM.Expression) && FieldProperties != null)
      {
        // If the builder is closed with an empty expression, the previous field is selected again
        // so that the expression option does not stay selected.
        FieldProperties.SelectedFieldName = _lastFieldName;
      }
    }
    #endregion
 

    #region Public Methods

    /// <summary>
    //#-pro_doc arcgis
    /// Initialize the instance using the dynamic text key value properties.
    /// </summary>
    public Task Initialize(Layout layout, Dictionary<string, string> props)
    {
      return Initialize(layout, ReportDynamicText.Create(props));
    }

    /// <summary>
    //#-pro_doc arcgis
    /// Initialize the instance using the dynamic text instance
    /// </summary>
    public async Task Initialize(Layout layout, ReportDynamicText reportText)
    {
      // Any pending edits need to be cleared before opening the dialog
      ReportUtilities.SetEditingElementFieldProperties(null);

      // Any pending new elements need to be cleared before opening the dialog
      ReportUtilities.SetNewElementFieldProperties(null, null);

      var report = layout?.FindReport();
      // The details flag is read before anything else, because ShowAddLabel depends on it.
      _isActiveSectionDetails = report != null && report.ActiveSection.IsDetailsElement();
      _reportText = reportText;

      if (report is { ActiveSectionDataSource: { } dataSource } && _reportText != null)
      {
        if (!IsPageValue)
        {
          // Fields must be loaded before expressions are added and before number formats are set
          // up, because both need FieldProperties, _originalFieldName and the lookups built here.
          await InitializeFields(dataSource);

          if (!IsDynamicPicture)
            AddExpressions(report);
        }

        if (!IsPageValue)
          await InitializeNumberFormat(report);

        // An empty property name notifies every binding at once after the asynchronous setup.
        NotifyPropertyChanged(string.Empty);

        // Start editing dynamic picture expression
        if (IsDynamicPicture)
        {
          // The command sets the selection to null and then back to the expression option, because
          // assigning the same value again would raise no change and the builder would not open.
          ExpressionCmd = new RelayCommand(() =>
          {
            // Force selection event
            FieldProperties.SelectedFieldName = null;
            FieldProperties.SelectedFieldName = Resources.ExpressionOption;
          }, () => IsDynamicPicture);

          // The expression builder prefers the map member and falls back to the data connection.
          // If neither is present, ExpressionVM stays null and OnExpression returns at once.
          if (dataSource?.MapMember != null)
          {
            ExpressionVM = new BasicExpressionViewModel(dataSource.MapMember, string.Empty, Resources.Expression,
              new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade },
              LabelExpressionEngine.Arcade, showHiddenFields: false) { ExpressionType = ExpressionType.ReportTemplateElementRelationship };
          }
          else if (dataSource?.DataConnection != null)
          {
            ExpressionVM = new BasicExpressionViewModel(dataSource.DataConnection, string.Empty, Resources.Expression,
              new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade },
              LabelExpressionEngine.Arcade, showHiddenFields: false) { ExpressionType = ExpressionType.ReportTemplateElementRelationship };
          }

          NotifyPropertyChanged(nameof(ExpressionCmd));
        }
      }

      // Types are built after the fields, so the numeric check can see _selectedFieldType.
      InitializeTypes();

      NotifyPropertyChanged(nameof(ShowAddLabel));
      UpdateUI();
    }

    /// <summary>
    //#-pro_doc arcgis
    /// Run the update or create from <see cref="ReportElementProperties"/>.
    /// This method does not allow updating date fields using expressions.
    /// Consider using <see cref="ReportUtilities.SetEditingElementFieldProperties"/> or <see cref="ReportUtilities.SetNewElementFieldProperties"/>
    /// Note intended to be used in the UI in the dialogs to create or update report text.
    //#-pro_doc arcgis
    /// </summary>
    public void OnOk()
    {
      try
      {
        // Page values write no field properties. The dialog still closes with a true result.
        if (IsValid && !IsPageValue)
        {
          foreach (var elementProp in _elementReportProperties)
          {
            // Every element gathered in InitializeNumberFormat is given the same field, format and
            // statistic.
            elementProp.FieldProperties = CreateElementFieldProperty(elementProp.Element.Name);
          }

          ReportUtilities.SetEditingElementFieldProperties(new ReportElementEditingFieldProperties(_elementReportProperties, _originalFieldName));

          if (_isCreate)
          {
            // This fixed name serves as the element name on the new element's field properties.
            var newText = CreateElementFieldProperty("37A3D19A-276F-4F66-B3EF-68939818EB3D");

            ReportUtilities.SetNewElementFieldProperties(newText, null);
          }
        }

        DialogResult = true;
      }
      catch (Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
      }
    }

    /// <summary>
    //#-pro_doc arcgis
    /// Cancel the dialog
    /// </summary>
    public void OnCancel()
    {
      DialogResult = false;
    }
    #endregion Public Methods

    #region Private Methods
    private void InitializeTypes()
    {
      // Plain value text has no type list. A placeholder item carries Value, and Types keeps
      // whatever it held before.
      if (IsStatistic == false && IsPageValue == false)
      {
        _selectedType = new TableTextTypeItem("", "", ReportTextProperties.Value.ToText());
        return;
      }

      List<TableTextTypeItem> types = new List<TableTextTypeItem>();

      if (IsStatistic)
      {
        types.Add(new TableTextTypeItem(Resources.TableTextCount,
                                       Resources.TableTextCountTip,
                                       ReportTextProperties.Count.ToText()));

        // Mean and Median are offered only for numeric fields or expressions. Count, Max and Min
        // are always listed.
        if (TableUtil.IsNumeric(_selectedFieldType) || FieldProperties.SelectedFieldName.Contains("expression/"))
        {
          types.Add(new TableTextTypeItem(Resources.TableTextMean,
                                       Resources.TableTextMeanTip,
                                       ReportTextProperties.Mean.ToText()));

          types.Add(new TableTextTypeItem(Resources.TableTextMedian,
                                       Resources.TableTextMedianTip,
                                       ReportTextProperties.Median.ToText()));
        }

        types.Add(new TableTextTypeItem(Resources.TableTextMax,
                                     Resources.TableTextMaxTip,
                                     ReportTextProperties.Max.ToText()));
        types.Add(new TableTextTypeItem(Resources.TableTextMin,
                                       Resources.TableTextMinTip,
                                       ReportTextProperties.Min.ToText()));

        if (TableUtil.IsNumeric(_selectedFieldType) || FieldProperties.SelectedFieldName.Contains("expression/"))
        {
          types.Add(new TableTextTypeItem(Resources.TableTextStdDev,
                                       Resources.TableTextStdDevTip,
                                       ReportTextProperties.StdDev.ToText()));

          types.Add(new TableTextTypeItem(Resources.TableTextSum,
                                       Resources.TableTextSumTip,
                                       ReportTextProperties.Sum.ToText()));
        }
      }
      else
      {
        types.Add(new TableTextTypeItem(LocalResources.ReportRes.ReportTextCurrentPageTypeCaption,
                                       LocalResources.ReportRes.ReportTextCurrentPageTypeTip,
                                       ReportTextProperties.CurrentPage.ToText()));

        types.Add(new TableTextTypeItem(LocalResources.ReportRes.ReportTextTotalPagesTypeCaption,
                                       LocalResources.ReportRes.ReportTextTotalPagesTypeTip,
                                       ReportTextProperties.TotalPages.ToText()));
      }

      this.Types = types.ToArray();
      string selectedItemType = _reportText?.Property.ToText();

      if (string.IsNullOrEmpty(selectedItemType) == false)
        _selectedType = Types.Where(t => t.TableTextType == selectedItemType).FirstOrDefault();

      // If the current property is not among the listed types, the item whose caption is the Value
      // caption is tried next, and the selection can still end up null.
      if (_selectedType == null)
        _selectedType = Types.Where(t => t.Caption == Resources.TableTextValue).FirstOrDefault();
    }

    private async Task InitializeFields(ReportDataSource dataSource)
    {
      if (IsPageValue)
        return;

      _selectedFieldType = null;

      if (FieldProperties != null)
        FieldProperties.PropertyChanged -= OnFieldPropertiesChanged;

      if (dataSource != null && _reportText != null)
      {
        FieldsPickerProperties fieldProperties = null;
        if (dataSource.MapMember != null || dataSource.DataConnection != null)
        {
          if (dataSource.MapMember != null)
          {
            // Field descriptions are read inside QueuedTask.Run because they come from the map
            // member or data connection. If either read yields null, the method returns early and
            // FieldProperties keeps its old value with no handler attached.
            await QueuedTask.Run(() =>
            {
              _fieldDescriptions = FieldUtilities.GetFieldDescriptions(dataSource.MapMember);
            });
          }
          else if (dataSource.DataConnection != null)
          {
            await QueuedTask.Run(() =>
            {
              _fieldDescriptions = FieldUtilities.GetFieldDescriptions(dataSource.DataConnection);
            });
          }

          if (_fieldDescriptions is null)
            return;

          InitializeFieldFormatLookup(_fieldDescriptions);

          // The same flag is passed for both arguments, so both options of the field type filter
          // follow the dynamic picture mode.
          var typesToDisplay = _reportText.Property.GetSupportedEsriFieldTypes(_isDynamicPicture, _isDynamicPicture);

          // Select the first field if not previously set.
          if (string.IsNullOrEmpty(_reportText.FieldName) && _fieldDescriptions.Length > 0)
          {
            // With no field set, the first field whose type is allowed is picked. If none fits,
            // the name stays null.
            _reportText.FieldName = _fieldDescriptions.FirstOrDefault(fd => typesToDisplay.Contains(fd.Type.ToEsriFieldType()))?.Name;
          }

          fieldProperties = new FieldsPickerProperties(dataSource.MapMember, true,
            false, dataSource.DataConnection)
          {
            SelectedFieldName = _reportText.FieldName,
            ShowNone = false,
            ShowRasterAttributeTableFields = true,
            ShowHiddenFields = true,
          };
          if (IsDynamicPicture)
          {
            fieldProperties.AdditionalValues = new List<string> { Resources.ExpressionOption };
          }

          // Set the FieldDescription to match the selected field name
          _selectedFieldType = _fieldDescriptions.Where(fd => fd.Name == fieldProperties.SelectedFieldName).FirstOrDefault()?.Type;

          fieldProperties.FieldTypesToDisplay = typesToDisplay;
          // _originalFieldName is the field as it was when the dialog opened and is passed on with
          // the editing properties in OnOk. _lastFieldName follows the current selection.
          _lastFieldName = _originalFieldName = _reportText.FieldName;
        }

        FieldProperties = fieldProperties;

        if (FieldProperties != null)
          FieldProperties.PropertyChanged += OnFieldPropertiesChanged;
      }
    }

    private void AddExpressions(Report report)
    {
      var section = report?.ActiveDataSourceSection;
      if (section == null)
        return;

      if (FieldProperties == null)
        return;

      var fieldInfoValues = FieldProperties.AdditionalValues;
      if (fieldInfoValues == null)
      {
        fieldInfoValues = new List<string>();
      }

      if (section is ReportSection reportSection)
        _expressionInfos = reportSection.GetCIMExpressionInfos();
      else if (section is ReportRelateSection relateSection)
        _expressionInfos = relateSection.GetCIMExpressionInfos();

      // Each expression is shown as "{title} {expression/{name}}". Lookup entries are typed as
      // String and given no format.
      foreach (var item in _expressionInfos)
      {
        var name = string.Format(_toStringFormat, item.Title, item.Name);
        fieldInfoValues.Add(name);

        _fieldInfoLookup[name] = new FieldFormatInfo(item.Name, FieldType.String, null, _isCreate && IsCountStat);

        FieldProperties.AddAdditionalValuesToEnd = true;
      }

      FieldProperties.AdditionalValues = fieldInfoValues;
    }

    private void InitializeFieldFormatLookup(FieldDescription[] fieldDescriptions)
    {
      _fieldInfoLookup.Clear();
      _dateFormatProperties.Clear();

      if (fieldDescriptions == null)
        return;

      foreach (var field in fieldDescriptions)
      {
        _fieldInfoLookup[field.Name] = new FieldFormatInfo(field, _isCreate && IsCountStat);

        if (!_hasNumericFields && TableUtil.IsNumeric(field.Type))
          _hasNumericFields = true;

        if (field.Type.IsAnyDateField())
        {
          if (!_hasDateFields)
            _hasDateFields = true;

          CreateDateFormatForType(field.Type);
        }
      }
    }

    private NumberFormatComboPickerProperties GetDateFormatForType(FieldType type)
    {
      _dateFormatProperties.TryGetValue(type, out NumberFormatComboPickerProperties props);
      return props;
    }

    private void CreateDateFormatForType(FieldType type)
    {
      // Only one picker is kept per date type, and it offers only the single format that suits
      // that type.
      if (_dateFormatProperties.ContainsKey(type) || type.IsAnyDateField() == false)
        return;

      var dateFormatProperties = new NumberFormatComboPickerProperties(isForDate: true);
      dateFormatProperties.ShowSample = true;
      dateFormatProperties.AutoGenerateSample = true;
      // The sample shows the current time as an OLE Automation date, which is how the picker takes
      // date samples.
      dateFormatProperties.NumericSample = DateTime.Now.ToOADate();
      dateFormatProperties.SupportedNumberFormats = new List<SupportedNumberFormat>() { type.GetSupportedDateNumberFormat().Value };
      _dateFormatProperties[type] = dateFormatProperties;
    }

    private FieldFormatInfo FindFieldInfo(string fieldName)
    {
      FieldFormatInfo retVal = null;
      // A null field name would make TryGetValue throw an ArgumentNullException.
      if (fieldName != null)
        _fieldInfoLookup.TryGetValue(fieldName, out retVal);

      return retVal;
    }

    /// <summary>
    /// Two notifications are handled. A change of SelectedFieldDescription updates the type and
    /// statistic list, and a change of SelectedFieldName moves the format state to the new field.
    /// </summary>
    private void OnFieldPropertiesChanged(object sender, PropertyChangedEventArgs e)
    {
      var fieldProps = sender as FieldsPickerProperties;
      if (fieldProps == null || _reportText == null)
        return;

      if (e.PropertyName == nameof(FieldsPickerProperties.SelectedFieldDescription))
      {
        var fieldInfo = FindFieldInfo(fieldProps.SelectedFieldName);
        // Names that are not in the lookup are ignored. This covers the expression option entry,
        // which is only a menu value.
        if (fieldInfo != null)
        {
          _selectedFieldType = fieldInfo.Type;
          _reportText.FieldName = fieldProps.SelectedFieldName;
          InitializeTypes();
          UpdateUI();
        }
      }

      if (e.PropertyName == nameof(FieldsPickerProperties.SelectedFieldName))
      {
        if (!string.IsNullOrEmpty(fieldProps.SelectedFieldName))
        {
          // Choosing the expression option opens the builder on a later dispatcher pass instead of
          // inside this change notification, and no further field handling is done for it.
          if (fieldProps.SelectedFieldName == Resources.ExpressionOption)
          {
            // Run expression builder
            Mapping.Utilities.NonAwaitScheduleUIThread(() =>
            {
              OnExpression();
            }, System.Windows.Threading.DispatcherPriority.Normal);
            return;
          }

          // Expression entries keep their full display name, for example "Total
          // {expression/expr0}", as the report text field name.
          if (fieldProps.SelectedFieldName.Contains("expression/"))
          {
            _reportText.FieldName = fieldProps.SelectedFieldName;
          }

          OnSelectedFieldChanged(fieldProps.SelectedFieldName);
          UpdateUI();
        }
      }
    }

    private void OnSelectedFieldChanged(string selectedFieldName)
    {
      var old = FindFieldInfo(_lastFieldName);
      var current = FindFieldInfo(selectedFieldName);

      _lastFieldName = selectedFieldName;

      // The format of the field being left is stored on its lookup entry, so switching back to
      // that field restores what the user chose.
      if (old != null)
        old.NumberFormat = _selectedNumberFormat;

      if (current != null)
      {
        NumberFormatComboPickerProperties props;
        // Count takes precedence over every field kind, including expressions, because a count is
        // always numeric. A missing format or a date format is replaced by an integer format with
        // zero decimals.
        if (IsCountStat)
        {
          // Each branch sets the bound properties to null, notifies, and then restores them, so
          // the picker sees a real change and rebinds to the new current format.
          props = NumberProperties;
          NumberProperties = null;
          NotifyPropertyChanged(nameof(NumberProperties));

          _selectedNumberFormat = current.NumberFormat == null || current.NumberFormat is CIMDateFormat
            ? CreateDefaultNumericFormat(FieldType.Integer, forCountStat: true)
            : current.NumberFormat;

          if (props != null)
            props.CurrentNumberFormat = _selectedNumberFormat;
          NumberProperties = props;
          NotifyPropertyChanged(nameof(NumberProperties));
        }
        else if (selectedFieldName.Contains("expression/"))
        {
          props = ExpressionProperties;
          ExpressionProperties = null;
          NotifyPropertyChanged(nameof(ExpressionProperties));
          _selectedNumberFormat = IsCountStat && (current.NumberFormat == null || current.NumberFormat is CIMDateFormat)
            ? CreateDefaultNumericFormat(FieldType.Integer, forCountStat: true)
            : current.NumberFormat;
          // The picker receives the field's stored format, not _selectedNumberFormat. The Count
          // default above can therefore apply only to _selectedNumberFormat.
          props.CurrentNumberFormat = current.NumberFormat;
          ExpressionProperties = props;
          NotifyPropertyChanged(nameof(ExpressionProperties));
        }
        else if (current.Type.IsAnyDateField())
        {
          DateNumberProperties = null;
          NotifyPropertyChanged(nameof(DateNumberProperties));
          _selectedNumberFormat = current.NumberFormat;
          // The per-type date properties are built in InitializeFieldFormatLookup for every date
          // type that appears in the field descriptions, so props is expected to be found here.
          props = GetDateFormatForType(current.Type);
          props.CurrentNumberFormat = current.NumberFormat;
          DateNumberProperties = props;
          NotifyPropertyChanged(nameof(DateNumberProperties));
        }
        else
        {
          props = NumberProperties;
          NumberProperties = null;
          NotifyPropertyChanged(nameof(NumberProperties));
          _selectedNumberFormat = current.NumberFormat;
          if (props != null)
            props.CurrentNumberFormat = current.NumberFormat;
          NumberProperties = props;
          NotifyPropertyChanged(nameof(NumberProperties));
        }
      }
    }

    private void UpdateUI()
    {
      NotifyPropertyChanged(nameof(Types));
      NotifyPropertyChanged(nameof(SelectedType));
      NotifyPropertyChanged(nameof(IsNumericField));
      NotifyPropertyChanged(nameof(NumberProperties));
      NotifyPropertyChanged(nameof(DateNumberProperties));
      NotifyPropertyChanged(nameof(ExpressionProperties));
      NotifyPropertyChanged(nameof(ShowNumberFormats));
      NotifyPropertyChanged(nameof(ShowNumericFormats));
      NotifyPropertyChanged(nameof(ShowDateFormat));
      NotifyPropertyChanged(nameof(ShowExpressionFormats));
      NotifyPropertyChanged(nameof(ShowFormatPreviewLabel));
    }

    private CIMReportElementFieldProperties CreateElementFieldProperty(string elementName)
    {
      // The date picker is used only for date fields outside Count. Expression fields always use
      // the expression picker.
      var format = IsAnyDateField && !IsCountStat ? DateNumberProperties?.CurrentNumberFormat : NumberProperties?.CurrentNumberFormat;
      if (FieldProperties.SelectedFieldName.Contains("expression/"))
      {
        format = ExpressionProperties?.CurrentNumberFormat;
      }

      return new CIMReportElementFieldProperties
      {
        Element = elementName,
        Field = FieldProperties.SelectedFieldName,
        Format = format,
        Statistic = _reportText.Property.ToStatisticFlag(),
      };
    }

    private async Task InitializeNumberFormat(Report report)
    {
      _fieldNumberFormatOverride = null;
      _selectedNumberFormat = null;
      _elementReportProperties.Clear();

      if (IsPageValue)
        return;

      if (report != null)
      {
        // For a new text the container section element of each selection is used. When updating,
        // the selected element is used as it is.
        foreach (var elem in report.Layout.SelectedElements)
        {
          // For new dynamic text, the selected element is the one which needs to be updated and has number format.
          // When updating an existing one, selected element is the dynamic text element and the relevant element is the sibling
          var field = _isCreate ? ReportSectionElement.FindContainerReportSectionElement(elem) : elem;
          // Only the second item of the returned tuple is kept. Each selected element adds exactly
          // one entry, and OnOk later fills in its FieldProperties.
          ReportElementProperties reportElemProp = ReportElementProperties.Create(report, field, _lastFieldName).Item2;
          // The first selected element that has a format supplies the override for the whole
          // dialog. Formats on the other selected elements are ignored.
          if (_fieldNumberFormatOverride == null)
          {
            _fieldNumberFormatOverride = reportElemProp.FieldProperties?.Format;
          }

          _elementReportProperties.Add(reportElemProp);
        }
      }

      var info = FindFieldInfo(_originalFieldName);
      if (_fieldNumberFormatOverride != null)
      {
        // The override is round-tripped through XML on the queued thread, so edits made in the
        // dialog work on a copy and not on the format object held by the element properties.
        _fieldNumberFormatOverride = await QueuedTask.Run(() => _fieldNumberFormatOverride.ToXml().DeserializeXMLEx<CIMNumberFormat>());
        if (info != null)
          info.NumberFormat = _fieldNumberFormatOverride;

        _selectedNumberFormat = _fieldNumberFormatOverride;
      }
      else
      {
        // Select the number format from the selected field if available
        if (FieldProperties != null)
        {
          var selectedField = FindFieldInfo(FieldProperties.SelectedFieldName);
          _selectedNumberFormat = selectedField?.NumberFormat;

          if (_selectedNumberFormat == null)
          {
            _selectedNumberFormat = info?.NumberFormat;
          }
        }
      }

      // A default format is used when none was found, or when a date field ended up with a
      // non-date format outside a Count statistic. Expression fields are left without a default so
      // that a null format stays null.
      if (_selectedNumberFormat == null ||
          (IsAnyDateField &&
           _selectedNumberFormat is not CIMDateFormat &&
           !IsCountStat))
      {
        // Expression fields don't get a default number format
        if (_originalFieldName.Contains("expression/") is false)
          _selectedNumberFormat = CreateDefaultNumericFormat(_selectedFieldType, IsCountStat);
      }

      if (_hasDateFields)
      {
        // Date field exists in the report, so initialize all fields
        if (DateNumberProperties != null)
          DateNumberProperties.PropertyChanged -= OnNumberFormatPropertiesChanges;

        // When the original field is not known, the date picker is set up for FieldType.Date.
        var fieldType = info?.Type ?? FieldType.Date;
        var props = GetDateFormatForType(fieldType);
        if (props != null)
        {
          DateNumberProperties = props;
          // A non-date field, or a format that is not a date format, gives the date picker a
          // default date format so that it never shows a numeric one.
          DateNumberProperties.CurrentNumberFormat = IsAnyDateField && _selectedNumberFormat is CIMDateFormat ? _selectedNumberFormat :
            CreateDefaultNumericFormat(fieldType);

          DateNumberProperties.PropertyChanged += OnNumberFormatPropertiesChanges;
        }
      }

      if (_hasNumericFields)
      {
        if (NumberProperties != null)
          NumberProperties.PropertyChanged -= OnNumberFormatPropertiesChanges;

        NumberProperties = new NumberFormatComboPickerProperties(true)
        {
          ShowSample = true,
          AutoGenerateSample = true,
          NumericSample = 123456.789,
          CurrentNumberFormat = IsAnyDateField && !IsCountStat ? CreateDefaultNumericFormat(FieldType.Integer, forCountStat: IsCountStat) : _selectedNumberFormat
        };

        NumberProperties.PropertyChanged += OnNumberFormatPropertiesChanges;
      }

      if (HasExpressions)
      {
        if (ExpressionProperties != null)
          ExpressionProperties.PropertyChanged -= OnNumberFormatPropertiesChanges;

        ExpressionProperties = new NumberFormatComboPickerProperties(true)
        {
          ShowSample = true,
          AutoGenerateSample = true,
          NumericSample = 123456.789,
          CurrentNumberFormat = IsAnyDateField && !IsCountStat ? CreateDefaultNumericFormat(FieldType.Integer, forCountStat: IsCountStat) : _selectedNumberFormat,
          SupportedNumberFormats = new List<SupportedNumberFormat>() {
            SupportedNumberFormat.Number,
            SupportedNumberFormat.Percentage,
            SupportedNumberFormat.Currency,
            SupportedNumberFormat.Scientific,
            SupportedNumberFormat.FileSize,
            SupportedNumberFormat.Coordinate,
            SupportedNumberFormat.Angle,
            SupportedNumberFormat.String,
            SupportedNumberFormat.ShortDate,
            SupportedNumberFormat.LongDate,
            SupportedNumberFormat.ShortTime,
            SupportedNumberFormat.LongTime,
            SupportedNumberFormat.ShortDateShortTime,
            SupportedNumberFormat.LongDateShortTime,
          }
        };

        ExpressionProperties.PropertyChanged += OnNumberFormatPropertiesChanges;
      }
    }

    internal static CIMNumberFormat CreateDefaultNumericFormat(FieldType? fieldType, bool forCountStat = false)
    {
      CIMNumberFormat result = null;
      // A null type is treated as Integer. Only the four date and time types get a CIMDateFormat.
      switch (fieldType ?? FieldType.Integer)
      {
        case FieldType.Date:
        case FieldType.DateOnly:
        case FieldType.TimeOnly:
        case FieldType.TimestampOffset:
          result = new CIMDateFormat();
          break;
        default:
          result = new CIMNumericFormat()
          {
            RoundingOption = esriRoundingOptionEnum.esriRoundNumberOfDecimals,
            RoundingValue = forCountStat ? 0 : 6,
            ShowPlusSign = false,
            UseSeparator = false,
            ZeroPad = false
          };
          break;
      }

      return result;
    }

    private void OnNumberFormatPropertiesChanges(object sender, PropertyChangedEventArgs e)
    {
      var props = sender as NumberFormatPickerProperties;
      if (props == null || _reportText == null)
        return;

      if (e.PropertyName == nameof(NumberFormatPickerProperties.CurrentNumberFormat))
      {
        _selectedNumberFormat = props.CurrentNumberFormat;
        UpdateUI();
      }
    }

    private void UpdateFieldControlFilters(FieldsPickerProperties fieldProperties, bool updateSelectedItem = true)
    {
      if (fieldProperties != null && _reportText != null && _fieldDescriptions != null)
      {
        // Select a different field
        string toSelect = null;
        if (updateSelectedItem && fieldProperties.SelectedFieldDescription != null)
        {
          // Text fields do not support Statistics
          var isText = _reportText.Property.IsTextFieldProperty();
          // Moving from a text property to a statistic while a text statistic field is selected
          // switches the selection to the first report field. If there is none, the selection is
          // not changed.
          if (isText == false && fieldProperties.SelectedFieldDescription.Type.IsReportStatisticTextField())
          {
            toSelect = _fieldDescriptions.FirstOrDefault(fd => fd.Type.IsReportField())?.Name;
          }
        }

        if (toSelect != null)
        {
          fieldProperties.SelectedFieldName = toSelect;
        }

        fieldProperties.FieldTypesToDisplay = _reportText.Property.GetSupportedEsriFieldTypes(_isDynamicPicture, _isDynamicPicture);
      }
    }
    #endregion Private Methods
  }
}
