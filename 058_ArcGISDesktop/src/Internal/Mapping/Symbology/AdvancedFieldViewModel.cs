using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The axis of a rotation visual variable that a rotation field edits.</summary>
  internal enum RotationInfoAxis
  {
    None,
    X,
    Y,
    Z
  }

  /// <summary>Told when a field of a visual variable was edited, so it writes the field into its renderer.</summary>
  internal interface IFieldUpdatedCallBack
  {
    Task FieldUpdated(AdvancedFieldViewModel field);
  }

  /// <summary>
  /// The field (attribute expression) that drives one visual variable of a renderer: its kind, its
  /// expression, and the entries offered besides the fields (none, random). Each edit after Initialize
  /// goes to the owner.
  /// </summary>
  internal abstract class AdvancedFieldViewModel : ViewModelBase
  {
    private readonly IFieldUpdatedCallBack _parent;
    protected readonly bool _layerHasJoins;
    private VisualVariableInfoType _visualVariableInfoType = VisualVariableInfoType.None;
    private string _expression;
    private CIMExpressionInfo _expressionInfo;

    /// <param name="arcadeOnly">The variable is driven by an Arcade expression only (no field or VBScript expression).</param>
    protected AdvancedFieldViewModel(IFieldUpdatedCallBack parent, string label, List<string> specialEntries, bool arcadeOnly, bool showEditExpression, bool layerHasJoins)
    {
      _parent = parent;
      Label = label;
      SpecialEntries = specialEntries;
      ArcadeOnly = arcadeOnly;
      ShowEditExpression = showEditExpression;
      _layerHasJoins = layerHasJoins;
    }

    public string Label { get; }
    public List<string> SpecialEntries { get; }
    public bool ArcadeOnly { get; }
    public bool ShowEditExpression { get; }

    protected bool Initialized { get; set; }
    protected bool Disposed { get; private set; }

    public VisualVariableInfoType VisualVariableInfoType
    {
      get => _visualVariableInfoType;
      set => SetProperty(ref _visualVariableInfoType, value);
    }

    public string Expression
    {
      get => _expression;
      set => SetProperty(ref _expression, value);
    }

    public CIMExpressionInfo ExpressionInfo
    {
      get => _expressionInfo;
      set => SetProperty(ref _expressionInfo, value);
    }

    public virtual Task Initialize(CIMVisualVariable visualVariable) => Task.CompletedTask;

    /// <summary>Writes the field into the visual variable; false when it is not one this field edits.</summary>
    public abstract bool UpdateVisualVariableProperties(ref CIMVisualVariable visualVariable);

    /// <summary>Hands the edited field to the owner.</summary>
    protected Task Update() => _parent?.FieldUpdated(this) ?? Task.CompletedTask;

    public virtual void Dispose(bool gargabeCollector)
    {
      Disposed = true;
    }
  }
}
