/*
 * Holds one attribute rule for editing in a table's rules view, built from one of three sources: a
 * new rule of a given type, the engine's rule read through its interop getters, or a kept
 * AttributeRule. Each constructor fills the rule's settings and merges its check parameters into
 * the shared CheckProperties instance. The public properties then carry the user's edits and raise
 * change notifications. Validity is worked out on every read from the name, triggers and
 * expression, so it always reflects the current values.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>
  /// A rule of the attribute rules view of a table (<see cref="Key"/>) of a workspace: a new rule of a type, the engine's rule
  /// or a kept <see cref="AttributeRule"/>. The rules of the reviewer checks derive from it.
  /// </summary>
  internal abstract class AttributeRuleViewModel : ViewModelBase
  {
    /// <summary>
    /// The engine and kept-rule constructors assign these backing fields directly, so loading a
    /// rule raises no change notifications; only later assignments through the properties notify.
    /// </summary>
    private string _name;
    private string _description;
    private string _expression;
    private long _errorNumber;
    private string _errorMessage;
    private bool _exclude;
    private bool _batch;
    private long _attributeRuleCategory;
    private int _severity;
    private bool _insert;
    private bool _update;
    private bool _delete;
    /// <summary>
    /// No constructor sets the filter, so it starts null for every kind of rule.
    /// </summary>
    private string _filter;
    private DesignViewEditState _editState;

    /// <summary>A new rule of the type.</summary>
    protected AttributeRuleViewModel(AttributeRuleType type, WorkspaceViewModel parentWorkspace, string key)
    {
      Type = type;
      ParentWorkspace = parentWorkspace;
      Key = key;
      // Going through the EditState setter makes IsNewRule true from the start; the other
      // constructors leave _editState at the enum's default value.
      EditState = DesignViewEditState.New;
    }

    /// <summary>The engine's rule, unmodified.</summary>
    protected AttributeRuleViewModel(IAttributeRuleInterop interop, WorkspaceViewModel parentWorkspace, string key)
    {
      ParentWorkspace = parentWorkspace;
      Key = key;
      Type = interop.GetAttributeRuleType();
      _name = interop.GetName();
      _description = interop.GetDescription();
      _expression = interop.GetScriptExpression();
      _errorNumber = interop.GetErrorNumber();
      _errorMessage = interop.GetErrorMessage();
      _exclude = interop.GetExcludeFromClientEvaluation();
      _batch = interop.GetBatch();
      _attributeRuleCategory = interop.GetAttributeRuleCategory();
      _severity = interop.GetSeverity();
      _insert = interop.GetInsertTriggered();
      _update = interop.GetUpdateTriggered();
      _delete = interop.GetDeleteTriggered();
      // Load copies every key and value of the engine's property set into
      // CheckParameters.Parameters and adds nothing when the set is null. It can run here because
      // the property initializer has already built the CheckProperties instance before this
      // constructor body runs.
      CheckParameters.Load(interop.GetCheckParameters());
    }

    /// <summary>A kept rule, unmodified.</summary>
    protected AttributeRuleViewModel(AttributeRule attributeRule, WorkspaceViewModel parentWorkspace, string key)
    {
      ParentWorkspace = parentWorkspace;
      Key = key;
      Type = attributeRule.Type;
      _name = attributeRule.Name;
      _description = attributeRule.Description;
      _expression = attributeRule.Expression;
      _errorNumber = attributeRule.ErrorNumber;
      _errorMessage = attributeRule.ErrorMessage;
      _exclude = attributeRule.Exclude;
      _batch = attributeRule.Batch;
      _severity = attributeRule.Severity;
      _insert = attributeRule.Insert;
      _update = attributeRule.Update;
      _delete = attributeRule.Delete;
      // The kept rule's CheckParameters property set is merged in the same way, with later keys
      // overwriting earlier ones.
      CheckParameters.Load(attributeRule.CheckParameters);
    }

    public WorkspaceViewModel ParentWorkspace { get; }

    /// <summary>The table whose rule this is.</summary>
    public string Key { get; }

    /// <summary>
    /// Type is fixed at construction; the reviewer base class passes Unknown for new rules whose
    /// type is not chosen yet.
    /// </summary>
    public AttributeRuleType Type { get; }

    public CheckProperties CheckParameters { get; } = new CheckProperties();

    /// <summary>
    /// Every setter goes through SetProperty, and the notified property name is what
    /// FeatureOnFeatureRuleViewModel's change handler uses to decide whether to mark the rule
    /// Modified and re-announce IsRuleValid.
    /// </summary>
    public string Name { get => _name; set => SetProperty(ref _name, value); }
    public string Description { get => _description; set => SetProperty(ref _description, value); }
    public string Expression { get => _expression; set => SetProperty(ref _expression, value); }
    public long ErrorNumber { get => _errorNumber; set => SetProperty(ref _errorNumber, value); }
    public string ErrorMessage { get => _errorMessage; set => SetProperty(ref _errorMessage, value); }
    public bool Exclude { get => _exclude; set => SetProperty(ref _exclude, value); }
    public bool Batch { get => _batch; set => SetProperty(ref _batch, value); }
    public long AttributeRuleCategory { get => _attributeRuleCategory; set => SetProperty(ref _attributeRuleCategory, value); }
    public int Severity { get => _severity; set => SetProperty(ref _severity, value); }
    public bool Insert { get => _insert; set => SetProperty(ref _insert, value); }
    public bool Update { get => _update; set => SetProperty(ref _update, value); }
    public bool Delete { get => _delete; set => SetProperty(ref _delete, value); }
    public string Filter { get => _filter; set => SetProperty(ref _filter, value); }
    public DesignViewEditState EditState { get => _editState; set => SetProperty(ref _editState, value); }

    public bool IsNewRule => EditState == DesignViewEditState.New;

    /// <summary>Calculation and constraint rules run on edits, so they need a trigger.</summary>
    private bool NeedsTrigger => (Type == AttributeRuleType.Calculation || Type == AttributeRuleType.Constraint) && !Insert && !Update && !Delete;

    /// <summary>
    /// The rule is valid exactly when RuleError is null. RuleError checks the name, then the
    /// triggers, then the expression, and reports only the first one missing. For example, a
    /// calculation rule with no name, no triggers and no expression reports the name message. Once
    /// it is named but Insert, Update and Delete are all false, it reports the triggers message.
    /// Rule types other than calculation and constraint skip the trigger check, and derived rules
    /// may override this property.
    /// </summary>
    public virtual bool IsRuleValid => RuleError == null;

    /// <summary>Why the rule can't be saved (null when it can).</summary>
    public virtual string InvalidValidationError => RuleError;

    /// <summary>The first of the rule's name, triggers and expression that is missing; null when none is.</summary>
    private string RuleError =>
      string.IsNullOrEmpty(Name) ? DesignViewRes.AttributeRuleNameRequired
      : NeedsTrigger ? DesignViewRes.AttributeRuleTriggersRequired
      : string.IsNullOrEmpty(Expression) ? DesignViewRes.AttributeRuleExpressionRequired
      : null;
  }
}
