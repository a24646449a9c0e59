using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  /// <summary>
  /// An expression (with its code block) written in one engine over the fields of a map member, of a
  /// data connection or of a list of fields: what the expression builder edits. Editing the expression
  /// marks it changed.
  /// </summary>
  internal partial class TextExpressionViewModel : PropertyChangedBase
  {
    private string _expression = string.Empty;
    private string _codeBlock = string.Empty;
    private bool _useCodeBlock;
    private string _fieldToCalc;
    private LabelExpressionEngine _labelExpressionEngine;

    /// <summary>An expression with a name (the field or parameter it calculates), over fields given later.</summary>
    public TextExpressionViewModel(string name)
    {
      Name = name;
    }

    public TextExpressionViewModel(MapMember mapMember, string expression)
    {
      MapMember = mapMember;
      _expression = expression ?? string.Empty;
    }

    public TextExpressionViewModel(CIMDataConnection dataConnection, string expression)
    {
      DataConnection = dataConnection;
      _expression = expression ?? string.Empty;
    }

    public string Name { get; set; }

    /// <summary>The map member whose fields the expression reads.</summary>
    public MapMember MapMember { get; set; }

    /// <summary>The data connection whose fields the expression reads, when no map member is given.</summary>
    public CIMDataConnection DataConnection { get; set; }

    /// <summary>The fields the expression reads, when neither a map member nor a data connection gives them.</summary>
    public ArcGIS.Core.Internal.CIM.Fields Fields { get; set; }

    public ExpressionType ExpressionType { get; set; }

    /// <summary>Shown in a geoprocessing tool's pane.</summary>
    public bool IsGeoprocessingPane { get; set; }

    /// <summary>Field values are offered as their coded value domains' codes.</summary>
    public bool UseCodedValue { get; set; }

    /// <summary>The expression or its code block was edited.</summary>
    public bool ExpressionChanged { get; set; }

    public string Expression
    {
      get => _expression;
      set
      {
        if (SetProperty(ref _expression, value ?? string.Empty, () => Expression))
          ExpressionChanged = true;
      }
    }

    public string CodeBlock
    {
      get => _codeBlock;
      set
      {
        if (SetProperty(ref _codeBlock, value ?? string.Empty, () => CodeBlock))
          ExpressionChanged = true;
      }
    }

    public bool UseCodeBlock { get => _useCodeBlock; set => SetProperty(ref _useCodeBlock, value, () => UseCodeBlock); }

    /// <summary>The field the expression calculates.</summary>
    public string FieldToCalc { get => _fieldToCalc; set => SetProperty(ref _fieldToCalc, value, () => FieldToCalc); }

    /// <summary>The engine the expression is written in.</summary>
    public LabelExpressionEngine LabelExpressionEngine
    {
      get => _labelExpressionEngine;
      set => SetProperty(ref _labelExpressionEngine, value, () => LabelExpressionEngine);
    }

    /// <summary>Names offered besides the fields, by group (for example a task's variables).</summary>
    public Dictionary<string, string[]> CustomFields { get; } = new Dictionary<string, string[]>();

    public void InsertCustomFields(string groupName, string[] names)
    {
      CustomFields[groupName ?? string.Empty] = names ?? Array.Empty<string>();
      NotifyPropertyChanged(nameof(CustomFields));
    }

    /// <summary>The key under which a knowledge graph's data connection is handed to the engine with the profile.</summary>
    protected const string cKGDataConnection = Popups.PopupConstants.KGDataConnectionPropertyName;

    /// <summary>
    /// The profile the engine validates the expression in: where its fields come from (the map member,
    /// the data connection or the listed fields).
    /// </summary>
    protected virtual void AddProfileDataToPropertySet(INativePropertySet propSet)
    {
      if (MapMember != null)
      {
        propSet.AddKeyValue("MapPath", MapMember.Map?.URI ?? string.Empty);
        propSet.AddKeyValue("LayerPath", MapMember.URI);
      }
      if (DataConnection != null)
        propSet.AddKeyValue("DataConnection", CartoXSerializer.SerializeObject(DataConnection));
      if (Fields?.FieldArray != null)
        propSet.AddKeyValue("Fields", Fields.FieldArray.Select(f => f.Name).ToArray());
    }

    /// <summary>
    /// Has the engine validate the expression in its engine and kind over the profile; the engine reports
    /// its messages to sync.
    /// </summary>
    internal virtual Task<bool> VerifyExpression(ITextExpressionBuilderServiceSync sync = null)
    {
      var expression = Expression;
      return QueuedTask.Run(() =>
      {
        var propSet = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
        AddProfileDataToPropertySet(propSet);
        return MappingModule.Current.TextExpressionBuilderService.ValidateExpression(sync, expression, LabelExpressionEngine, ExpressionType, propSet);
      });
    }
  }

  /// <summary>An expression of a model: its variables are offered besides the fields.</summary>
  internal class ModelBuilderExpressionViewModel : TextExpressionViewModel
  {
    /// <summary>A variable of the model: its name and data type.</summary>
    public class MBVariable
    {
      public string Name { get; set; }
      public string Type { get; set; }
    }

    public ModelBuilderExpressionViewModel(string expression, string codeBlock)
      : base((MapMember)null, expression)
    {
      CodeBlock = codeBlock;
      ExpressionType = ExpressionType.MODELBUILDER;
      ExpressionChanged = false;
    }

    public List<MBVariable> ModelBuilderVariables { get; set; } = new List<MBVariable>();
  }

  /// <summary>The expression of an attribute rule of a kind.</summary>
  internal class AttributeRuleExpressionViewModel : TextExpressionViewModel
  {
    private AttributeRuleType _ruleType = AttributeRuleType.Calculation;

    public AttributeRuleExpressionViewModel()
      : base((MapMember)null, string.Empty)
    {
      ExpressionType = ExpressionType.ATTRIBUTE_RULE_EXPRESSION;
      LabelExpressionEngine = LabelExpressionEngine.Arcade;
    }

    public AttributeRuleType RuleType { get => _ruleType; set => SetProperty(ref _ruleType, value, () => RuleType); }
  }

  /// <summary>A field the expression builder offers: its name and the name it is shown under.</summary>
  internal class TEFieldInfo
  {
    public string Name { get; set; }
    public string Alias { get; set; }
    public string DisplayName => string.IsNullOrEmpty(Alias) ? Name : Alias;
  }

  /// <summary>
  /// The expression builder: it reads the fields the edited expression can use (those of its map
  /// member, else its list of fields, else its custom names).
  /// </summary>
  internal partial class TextExpressionBuilderViewModel : PropertyChangedBase, IDisposable
  {
    private TextExpressionViewModel _textExpressionVM;

    public TextExpressionBuilderViewModel()
    {
    }

    public TextExpressionBuilderViewModel(TextExpressionViewModel textExpressionVM)
    {
      _textExpressionVM = textExpressionVM;
    }

    public TextExpressionViewModel TextExpressionVM
    {
      get => _textExpressionVM;
      set => SetProperty(ref _textExpressionVM, value, () => TextExpressionVM);
    }

    public List<TEFieldInfo> FieldCollection { get; private set; }

    /// <summary>Reads the fields of the expression's source.</summary>
    public async Task InitializeExpressionAsync()
    {
      var vm = _textExpressionVM;
      var fields = new List<TEFieldInfo>();
      if (vm?.MapMember != null)
      {
        var member = vm.MapMember;
        var descriptions = await QueuedTask.Run(() => member.GetFieldDescriptionsFromEngine(member is StandaloneTable));
        fields.AddRange(descriptions.Where(d => d.IsVisible).Select(d => new TEFieldInfo { Name = d.Name, Alias = d.Alias }));
      }
      else if (vm?.Fields?.FieldArray != null)
        fields.AddRange(vm.Fields.FieldArray.Select(f => new TEFieldInfo { Name = f.Name, Alias = f.AliasName }));
      if (vm != null)
        fields.AddRange(vm.CustomFields.Values.SelectMany(names => names).Select(name => new TEFieldInfo { Name = name }));
      FieldCollection = fields;
      NotifyPropertyChanged(nameof(FieldCollection));
    }

    public void Dispose()
    {
      _textExpressionVM = null;
    }
  }
}
