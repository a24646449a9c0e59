/*
 * Holds the state shared by the template wizard pages: the chosen data product type, template file
 * and description, network, route and referent fields, and the field lists for each product with
 * their selected indices. Properties raise change notification through SetProperty so bound pages
 * update, and Notify raises it by name for changes made in place. Initialize restores defaults for
 * a fresh run, InitializeOnFinish keeps the product type, network and route fields but clears the
 * file path, description and field lists, and both end by calling InitializeFields. A selected
 * index of -1 means nothing is selected.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal class TemplatesWizardData : PropertyChangedBase
  {
    /// <summary>
    /// These backing fields have no initializer; Initialize gives _referentField a new object,
    /// while the others keep their defaults of false or null until set.
    /// </summary>
    private bool _isFromFile;
    private LrsLayerInfo _networkLayerInfo;
    private TemplateReferentField _referentField;
    private bool _summarizeUnclassifiedValues;
    private bool _calculateRowAndColumnTotals;

    /// <summary>
    /// Runs Initialize so every collection and selection starts in its reset state.
    /// </summary>
    internal TemplatesWizardData()
    {
      Initialize();
    }

    /// <summary>
    /// Sets the network back to an empty name with id -1 and replaces both route field objects,
    /// which drops any earlier choice; NetworkLayerInfo and IsFromFile are left as they are.
    /// </summary>
    public void Initialize()
    {
      DataProductType = DataTemplateViewRes.Length;
      TemplateFilePath = string.Empty;
      NetworkName = string.Empty;
      NetworkID = -1;
      TemplateDescription = string.Empty;

      RouteField = new TemplateRouteField();
      FeatureCountRouteField = new FeatureCountTemplateRouteField();

      //We need the following function because the user can come back to this page and also because we need to 
      //clear out variables when the user hits the finish button
      InitializeFields();
    }

    /// <summary>
    /// Used when the wizard finishes: only the file path, description and field lists are cleared,
    /// so the next template starts with the same product type, network and route fields.
    /// </summary>
    public void InitializeOnFinish()
    {
      TemplateFilePath = string.Empty;
      TemplateDescription = string.Empty;
      InitializeFields();
    }

    /// <summary>
    /// Every collection is replaced by a new instance rather than cleared, so a caller still
    /// holding an old list keeps its old contents; SelectedFeatureCountFields,
    /// LocationFieldNamesInTable and the preview name strings are not touched here.
    /// </summary>
    public void InitializeFields()
    {
      //Reset Summary Fields
      SelectedSummaryFieldIndex = -1;
      SummaryFields = new ObservableCollection<TemplateSummaryField>();
      SelectedFieldDisplayValuesToDelete = new List<FieldDisplayValue>();
      SummarizeUnclassifiedValues = false;

      //Reset Length fields
      SelectedLengthFieldIndex = -1;
      LengthFields = new ObservableCollection<TemplateLengthField>();
      SelectedLengthFields = new List<TemplateLengthField>();
      SelectedLengthNameInTable = string.Empty;
      LengthNamesInTable = new List<string>();
      CalculateRowAndColumnTotals = false;

      //Reset Log fields
      SelectedLogFieldIndex = -1;
      LogFields = new ObservableCollection<TemplateLogField>();
      LogFieldNamesInTable = new List<string>();

      //Reset Location Fields
      SelectedLocationFieldIndex = -1;
      LocationFields = new ObservableCollection<TemplateLocationField>();

      // The referent field object is replaced as well, so each reset drops the chosen referent.
      ReferentField = new TemplateReferentField();

      //Reset Feature Count fields
      SelectedFeatureCountFieldIndex = -1;
      FeatureCountFields = new ObservableCollection<TemplateFeatureCountField>();
      SelectedFeatureCountNameInTable = string.Empty;
      FeatureCountNamesInTable = new List<string>();
    }

    /// <summary>
    /// Fixed key strings for where a referent is located and for the three product types;
    /// DataProductType itself defaults to the DataTemplateViewRes.Length resource string rather
    /// than these literals.
    /// </summary>
    public static string ReferentLocatedAtNone => "None";

    public static string ReferentLocatedAtClosest => "closest";

    public static string ReferentLocatedAtNearestUpstream => "nearestUpstream";

    public static string DataProductTypeLength => "Length";

    public static string DataProductTypeRouteLog => "Route Log";

    public static string DataProductTypeFeatureCount => "Feature Count";

    /// <summary>
    /// Holds one of the DataTemplateViewRes product strings; the footer view model compares it with
    /// those same strings to decide which section to show.
    /// </summary>
    private string _dataProductType = DataTemplateViewRes.Length;

    public string DataProductType
    {
      get
      {
        return _dataProductType;
      }

      set
      {
        SetProperty(ref _dataProductType, value, () => DataProductType);
      }
    }

    private string _templateFilePath = string.Empty;

    public string TemplateFilePath
    {
      get
      {
        return _templateFilePath;
      }

      set
      {
        SetProperty(ref _templateFilePath, value, () => TemplateFilePath);
      }
    }

    public bool IsFromFile
    {
      get
      {
        return _isFromFile;
      }

      set
      {
        SetProperty(ref _isFromFile, value, () => IsFromFile);
      }
    }

    public LrsLayerInfo NetworkLayerInfo
    {
      get
      {
        return _networkLayerInfo;
      }

      set
      {
        SetProperty(ref _networkLayerInfo, value, () => NetworkLayerInfo);
      }
    }

    private string _networkName = string.Empty;

    public string NetworkName
    {
      get
      {
        return _networkName;
      }

      set
      {
        SetProperty(ref _networkName, value, () => NetworkName);
      }
    }

    /// <summary>
    /// -1 stands for no network chosen and is the value Initialize restores.
    /// </summary>
    private int _networkID = -1;

    public int NetworkID
    {
      get
      {
        return _networkID;
      }

      set
      {
        SetProperty(ref _networkID, value, () => NetworkID);
      }
    }

    private string _templateDescription = string.Empty;

    public string TemplateDescription
    {
      get
      {
        return _templateDescription;
      }

      set
      {
        SetProperty(ref _templateDescription, value, () => TemplateDescription);
      }
    }

    /// <summary>
    /// An auto-property without notification; the preview footer stores its open window here and
    /// sets it back to null when the window closes, so footers sharing this object reuse one
    /// window.
    /// </summary>
    public TemplatePreview PreviewWindow
    {
      get;
      set;
    }

    /// <summary>
    /// Lets callers refresh bindings for one property by name, for example after adding to one of
    /// the List properties, which raise no events of their own.
    /// </summary>
    public void Notify(string property)
    {
      NotifyPropertyChanged(property);
    }

    /// <summary>
    /// Selected indices use -1 for no selection, and InitializeFields puts each one back to that
    /// value.
    /// </summary>
    private int _selectedLocationFieldIndex = -1;
    public int SelectedLocationFieldIndex
    {
      get
      {
        return _selectedLocationFieldIndex;
      }

      set
      {
        SetProperty(ref _selectedLocationFieldIndex, value, () => SelectedLocationFieldIndex);
      }
    }

    private ObservableCollection<TemplateLocationField> _locationFields = new ObservableCollection<TemplateLocationField>();
    public ObservableCollection<TemplateLocationField> LocationFields
    {
      get
      {
        return _locationFields;
      }

      set
      {
        SetProperty(ref _locationFields, value, () => LocationFields);
      }
    }

    private int _selectedLogFieldIndex = -1;
    public int SelectedLogFieldIndex
    {
      get
      {
        return _selectedLogFieldIndex;
      }

      set
      {
        SetProperty(ref _selectedLogFieldIndex, value, () => SelectedLogFieldIndex);
      }
    }

    private ObservableCollection<TemplateLogField> _logFields = new ObservableCollection<TemplateLogField>();
    public ObservableCollection<TemplateLogField> LogFields
    {
      get
      {
        return _logFields;
      }

      set
      {
        SetProperty(ref _logFields, value, () => LogFields);
      }
    }

    /// <summary>
    /// Adding items to a List property does not notify views; replacing the list through the
    /// setter, or calling Notify, does.
    /// </summary>
    private List<string> _logFieldNamesInTable = new List<string>();
    public List<string> LogFieldNamesInTable
    {
      get
      {
        return _logFieldNamesInTable;
      }

      set
      {
        SetProperty(ref _logFieldNamesInTable, value, () => LogFieldNamesInTable);
      }
    }

    /// <summary>
    /// Not reset by InitializeFields or by either Initialize method, so location field names
    /// survive a finish or a restart of the wizard.
    /// </summary>
    private List<string> _locationFieldNamesInTable = new List<string>();
    public List<string> LocationFieldNamesInTable
    {
      get
      {
        return _locationFieldNamesInTable;
      }

      set
      {
        SetProperty(ref _locationFieldNamesInTable, value, () => LocationFieldNamesInTable);
      }
    }

    /// <summary>
    /// Neither reset method clears the three preview name strings, so they keep their values across
    /// wizard runs.
    /// </summary>
    private string _previewReferentFieldNameInTable = string.Empty;
    public string PreviewReferentFieldNameInTable
    {
      get
      {
        return _previewReferentFieldNameInTable;
      }

      set
      {
        SetProperty(ref _previewReferentFieldNameInTable, value, () => PreviewReferentFieldNameInTable);
      }
    }

    public TemplateReferentField ReferentField
    {
      get
      {
        return _referentField;
      }

      set
      {
        SetProperty(ref _referentField, value, () => ReferentField);
      }
    }

    private string _previewRouteFieldNameInTable = string.Empty;
    public string PreviewRouteFieldNameInTable
    {
      get
      {
        return _previewRouteFieldNameInTable;
      }

      set
      {
        SetProperty(ref _previewRouteFieldNameInTable, value, () => PreviewRouteFieldNameInTable);
      }
    }

    private string _previewFeatureCountRouteFieldNameInTable = string.Empty;
    public string PreviewFeatureCountRouteFieldNameInTable
    {
      get
      {
        return _previewFeatureCountRouteFieldNameInTable;
      }

      set
      {
        SetProperty(ref _previewFeatureCountRouteFieldNameInTable, value, () => PreviewFeatureCountRouteFieldNameInTable);
      }
    }

    /// <summary>
    /// Set here and again in Initialize; InitializeOnFinish keeps whatever route field is current.
    /// </summary>
    private TemplateRouteField _routeField = new TemplateRouteField();
    public TemplateRouteField RouteField
    {
      get
      {
        return _routeField;
      }

      set
      {
        SetProperty(ref _routeField, value, () => RouteField);
      }
    }

    /// <summary>
    /// Like RouteField, replaced by Initialize but kept by InitializeOnFinish.
    /// </summary>
    private FeatureCountTemplateRouteField _featureCountRouteField = new FeatureCountTemplateRouteField();
    public FeatureCountTemplateRouteField FeatureCountRouteField
    {
      get
      {
        return _featureCountRouteField;
      }

      set
      {
        SetProperty(ref _featureCountRouteField, value, () => FeatureCountRouteField);
      }
    }

    private int _selectedSummaryFieldIndex = -1;
    public int SelectedSummaryFieldIndex
    {
      get
      {
        return _selectedSummaryFieldIndex;
      }

      set
      {
        SetProperty(ref _selectedSummaryFieldIndex, value, () => SelectedSummaryFieldIndex);
      }
    }

    private ObservableCollection<TemplateSummaryField> _summaryFields = new ObservableCollection<TemplateSummaryField>();
    public ObservableCollection<TemplateSummaryField> SummaryFields
    {
      get
      {
        return _summaryFields;
      }

      set
      {
        SetProperty(ref _summaryFields, value, () => SummaryFields);
      }
    }

    /// <summary>
    /// Put back to false by InitializeFields on every reset.
    /// </summary>
    public bool SummarizeUnclassifiedValues
    {
      get
      {
        return _summarizeUnclassifiedValues;
      }

      set
      {
        SetProperty(ref _summarizeUnclassifiedValues, value, () => SummarizeUnclassifiedValues);
      }
    }

    public bool CalculateRowAndColumnTotals
    {
      get
      {
        return _calculateRowAndColumnTotals;
      }

      set
      {
        SetProperty(ref _calculateRowAndColumnTotals, value, () => CalculateRowAndColumnTotals);
      }
    }

    /// <summary>
    /// An auto-property without notification; InitializeFields gives it a new empty list.
    /// </summary>
    public List<FieldDisplayValue> SelectedFieldDisplayValuesToDelete { get; set; }

    private int _selectedLengthFieldIndex = -1;
    public int SelectedLengthFieldIndex
    {
      get
      {
        return _selectedLengthFieldIndex;
      }

      set
      {
        SetProperty(ref _selectedLengthFieldIndex, value, () => SelectedLengthFieldIndex);
      }
    }

    private ObservableCollection<TemplateLengthField> _lengthFields = new ObservableCollection<TemplateLengthField>();
    public ObservableCollection<TemplateLengthField> LengthFields
    {
      get
      {
        return _lengthFields;
      }

      set
      {
        SetProperty(ref _lengthFields, value, () => LengthFields);
      }
    }

    private List<string> _lengthNamesInTable = new List<string>();
    public List<string> LengthNamesInTable
    {
      get
      {
        return _lengthNamesInTable;
      }

      set
      {
        SetProperty(ref _lengthNamesInTable, value, () => LengthNamesInTable);
      }
    }

    /// <summary>
    /// An auto-property without notification; InitializeFields replaces it with an empty list.
    /// </summary>
    public List<TemplateLengthField> SelectedLengthFields { get; set; }

    private string _selectedLengthNameInTable = string.Empty;
    public string SelectedLengthNameInTable
    {
      get
      {
        return _selectedLengthNameInTable;
      }

      set
      {
        SetProperty(ref _selectedLengthNameInTable, value, () => SelectedLengthNameInTable);
      }
    }

    private int _selectedFeatureCountFieldIndex = -1;
    public int SelectedFeatureCountFieldIndex
    {
      get
      {
        return _selectedFeatureCountFieldIndex;
      }

      set
      {
        SetProperty(ref _selectedFeatureCountFieldIndex, value, () => SelectedFeatureCountFieldIndex);
      }
    }

    private ObservableCollection<TemplateFeatureCountField> _featureCountFields = new ObservableCollection<TemplateFeatureCountField>();
    public ObservableCollection<TemplateFeatureCountField> FeatureCountFields
    {
      get
      {
        return _featureCountFields;
      }

      set
      {
        SetProperty(ref _featureCountFields, value, () => FeatureCountFields);
      }
    }

    private List<string> _featureCountNamesInTable = new List<string>();
    public List<string> FeatureCountNamesInTable
    {
      get
      {
        return _featureCountNamesInTable;
      }

      set
      {
        SetProperty(ref _featureCountNamesInTable, value, () => FeatureCountNamesInTable);
      }
    }

    /// <summary>
    /// Neither reset method assigns this list, so it stays null until something sets it.
    /// </summary>
    public List<TemplateFeatureCountField> SelectedFeatureCountFields { get; set; }

    /// <summary>
    /// InitializeFields resets it to empty together with FeatureCountNamesInTable.
    /// </summary>
    private string _selectedFeatureCountNameInTable = string.Empty;
    public string SelectedFeatureCountNameInTable
    {
      get
      {
        return _selectedFeatureCountNameInTable;
      }

      set
      {
        SetProperty(ref _selectedFeatureCountNameInTable, value, () => SelectedFeatureCountNameInTable);
      }
    }
  }
}
