using System.Collections.ObjectModel;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateTable;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass
{
  /// <summary>
  /// The create feature class wizard's state that its pages share (a table wizard's, with its current page): the new
  /// class's name, type, fields and spatial reference, for the workspace item that the wizard creates it in.
  /// </summary>
  public class CreateFeatureClassWizardModel : CreateStandaloneTableWizardModel, ICreateFeatureClassWizardModel
  {
    public CreateFeatureClassWizardModel(Item projectItem)
    {
      ProjectItem = projectItem;
    }

    /// <summary>The workspace (or feature dataset) item the class is created in.</summary>
    public Item ProjectItem { get; }

    /// <summary>The wizard's control, shown by the wizard's dock pane.</summary>
    public UserControl WizardContent { get; set; }

    internal ObservableCollection<Field> FieldList { get; } = new ObservableCollection<Field>();

    /// <summary>Whether a field of the source item can be imported into the new class; none can without a source item.</summary>
    protected internal virtual bool CanImportField(Item projectItem, string fieldName)
    {
      return projectItem is not null;
    }

    private bool _isFeatureLinked;
    /// <summary>For annotation: whether it is linked to the features of <see cref="LinkedFeatureClass"/>.</summary>
    public bool IsFeatureLinked
    {
      get { return _isFeatureLinked; }
      set { SetProperty(ref _isFeatureLinked, value, () => IsFeatureLinked); }
    }

    private Item _linkedFeatureClass;
    public Item LinkedFeatureClass
    {
      get { return _linkedFeatureClass; }
      set { SetProperty(ref _linkedFeatureClass, value, () => LinkedFeatureClass); }
    }

    private CIMLabelClass[] _annoClasses;
    /// <summary>For annotation: the annotation classes (label classes) of the new class.</summary>
    public CIMLabelClass[] AnnoClasses
    {
      get { return _annoClasses; }
      set { SetProperty(ref _annoClasses, value, () => AnnoClasses); }
    }

    private CIMGeneralPlacementProperties _generalplacementProperties;
    /// <summary>For annotation: the label engine's general placement properties (Maplex or standard) of the new class.</summary>
    public CIMGeneralPlacementProperties GeneralplacementProperties
    {
      get { return _generalplacementProperties; }
      set { SetProperty(ref _generalplacementProperties, value, () => GeneralplacementProperties); }
    }

    private double _referenceScale;
    /// <summary>For annotation: the reference scale of the new class, in <see cref="RefScaleUnit"/>.</summary>
    public double ReferenceScale
    {
      get { return _referenceScale; }
      set { SetProperty(ref _referenceScale, value, () => ReferenceScale); }
    }

    private esriUnits _refScaleUnit;
    public esriUnits RefScaleUnit
    {
      get { return _refScaleUnit; }
      set { SetProperty(ref _refScaleUnit, value, () => RefScaleUnit); }
    }

    private bool _requireSymbolID;
    /// <summary>For annotation: whether each feature must take its symbol from the class's symbol collection.</summary>
    public bool RequireSymbolID
    {
      get { return _requireSymbolID; }
      set { SetProperty(ref _requireSymbolID, value, () => RequireSymbolID); }
    }

    private bool _autoCreate;
    /// <summary>For feature-linked annotation: whether annotation is created with new features.</summary>
    public bool AutoCreate
    {
      get { return _autoCreate; }
      set { SetProperty(ref _autoCreate, value, () => AutoCreate); }
    }

    private bool _updateOnShapeChange;
    /// <summary>For feature-linked annotation: whether annotation moves with its feature's shape.</summary>
    public bool UpdateOnShapeChange
    {
      get { return _updateOnShapeChange; }
      set { SetProperty(ref _updateOnShapeChange, value, () => UpdateOnShapeChange); }
    }

    private string _name = string.Empty;
    public string Name { get { return _name; } set { SetProperty(ref _name, value, () => Name); } }

    private string _alias = string.Empty;
    public string Alias { get { return _alias; } set { SetProperty(ref _alias, value, () => Alias); } }

    private string _xyUnits = string.Empty;
    public string XYUnits { get { return _xyUnits; } set { SetProperty(ref _xyUnits, value, () => XYUnits); } }

    private string _zUnits = string.Empty;
    public string ZUnits { get { return _zUnits; } set { SetProperty(ref _zUnits, value, () => ZUnits); } }

    private bool _hasMValues;
    public bool HasMValues { get { return _hasMValues; } set { SetProperty(ref _hasMValues, value, () => HasMValues); } }

    private bool _hasZValues;
    public bool HasZValues { get { return _hasZValues; } set { SetProperty(ref _hasZValues, value, () => HasZValues); } }

    private string _featureClassType = string.Empty;
    public string FeatureClassType { get { return _featureClassType; } set { SetProperty(ref _featureClassType, value, () => FeatureClassType); } }

    public double XYTolerance { get; set; }

    public double ZTolerance { get; set; }

    public double MTolerance { get; set; }

    public bool IsAcceptingDefaultResolution { get; set; } = true;

    public double XYResolution { get; set; }

    public double ZResolution { get; set; }

    public double MResolution { get; set; }

    public double MinZ { get; set; }

    public double MaxZ { get; set; }

    public double MinM { get; set; }

    public double MaxM { get; set; }

    public bool IsDefaultConfigurationKeywordChecked { get; set; } = true;

    public bool IsCustomConfigurationKeywordChecked { get; set; }

    public int SelectedFactoryCode { get; set; }

    public CoordinateSystemPickerProperties CoordinateSystemPickerProps { get; set; }
  }
}
