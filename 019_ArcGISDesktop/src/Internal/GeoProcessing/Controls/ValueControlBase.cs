using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Controls
{
  /// <summary>
  /// One parameter's (or environment's) value as its editor holds it: the tool dialog, the
  /// environments pages and composite controls host these and read and push the value string.
  /// </summary>
  public interface IValueControl
  {
    string paramName { get; }
    string Value { get; set; }
    string getValueRaw();
    void setValueRaw(string val);
    void update_value();
    void bind(IValueEdit host);
    /// <summary>Called when its page closes, after it is unbound; a control holds nothing to let go of unless it says so.</summary>
    void OnClose() { }
  }

  /// <summary>
  /// The host of value controls (a tool dialog, an environments page, a composite or value table
  /// control): it gives each control its value, takes the edited values back and answers the
  /// controls' questions about the tool.
  /// </summary>
  public interface IValueEdit
  {
    Task<string> GetValueAsync(IValueControl paramViewModel);
    void UpdateValue(IValueControl param);
    Task<string> getMetadataAsync(string paramName);
    bool NoLabels();
    /// <summary>Adds the values as several entries of a multivalue parameter; false when it cannot (asked without values: whether it could).</summary>
    bool add_many(IValueControl param, string[] values = null);
    /// <summary>The controls whose values the control's parameter depends on; a host without dependencies has none.</summary>
    IValueControl[] GetDependency(IValueControl from) => Array.Empty<IValueControl>();
    void SetBusy(bool busy);
  }

  /// <summary>A host that edits a tool's parameters and knows the tool's attributes.</summary>
  public interface IValueEditProperty : IValueEdit
  {
    bool hasToolAttribute(string name);
  }

  /// <summary>
  /// The base of the parameter value controls. A control is made for a parameter's type XML
  /// (<c>&lt;param name=".." type=".."&gt;&lt;displayname/&gt;&lt;category/&gt;&lt;datatype name=".."/&gt;&lt;domain/&gt;&lt;/param&gt;</c>)
  /// by <see cref="createControl"/>, which picks the control class registered for the parameter's
  /// control GUID or data type name in the category <see cref="ControlsCategory"/>; the value XML
  /// (<see cref="_valueXml"/>: choice list, domain, value support) comes from the host with each value.
  /// </summary>
  public abstract class ValueControlBase : PropertyChangedBase, IValueControl
  {
    #region attributes
    /// <summary>Names the control's view (a pack URI path in the control's assembly).</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class gpControlAttribute : Attribute
    {
      public gpControlAttribute(string xaml) { Xaml = xaml; }
      public string Xaml { get; }
    }
    /// <summary>Marks the static method that makes the AI schema of the control's type: (schema, typeXml).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class gpControlSchemaAttribute : Attribute { }
    /// <summary>Marks the static method that makes the AI schema from the type and value: (schema, typeXml, valueXml).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class gpControlMapSchemaAttribute : Attribute { }
    /// <summary>Marks the static method that makes a value table's AI schema: (schema, type, typeXml, valueXml).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class gpControlValueTableSchemaAttribute : Attribute { }
    /// <summary>Marks the static method that makes one value table row's value from its cells.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class gpParseValueTableSchemaAttribute : Attribute { }
    #endregion

    /// <summary>The category whose components are the value controls, by control GUID or data type name.</summary>
    public const string ControlsCategory = "esri_geoprocessing_valueControls";

    protected internal XElement _typeXml;
    protected internal XElement _valueXml;
    protected IValueEdit _host;
    protected bool _canHandleMDElement;
    string _value = string.Empty;

    #region type
    public string paramName => _typeXml?.Attribute("name")?.Value ?? string.Empty;
    public string Name => _typeXml?.Element("displayname")?.Value ?? paramName;
    public string Category => _typeXml?.Element("category")?.Value ?? string.Empty;
    public string DataTypeName => _typeXml?.Element("datatype")?.Attribute("name")?.Value;
    public bool IsOutput => _typeXml?.Attribute("direction")?.Value == "out";
    public bool Optional => _typeXml?.Attribute("type")?.Value == "Optional";
    public bool CanHandleMDElement => _canHandleMDElement;
    /// <summary>Whether the value the host gave is in error (its value support holds the value in error).</summary>
    public bool HasError => _valueXml?.Element("value-support")?.Element("error-value") != null;
    /// <summary>Whether the control is shown with its label: not where its host shows none (a composite or value table cell).</summary>
    public bool ShowLabel => _host == null || !_host.NoLabels();

    protected virtual void assignType(XElement typeInfo)
    {
      _typeXml = typeInfo;
    }
    #endregion

    #region value
    /// <summary>The value the user edits: a change is handed to the host.</summary>
    public string Value
    {
      get => _value;
      set
      {
        value ??= string.Empty;
        if (_value == value)
          return;
        _value = value;
        notify(() => Value);
        _host?.UpdateValue(this);
      }
    }

    /// <summary>Takes the value from the host without handing it back.</summary>
    public virtual void setValueRaw(string val)
    {
      val ??= string.Empty;
      if (_value == val)
        return;
      _value = val;
      notify(() => Value);
    }

    /// <summary>The value string the host stores and runs the tool with.</summary>
    public virtual string getValueRaw() => Value;

    public virtual void bind(IValueEdit host)
    {
      _host = host;
    }

    /// <summary>Asks the host for the current value.</summary>
    public virtual void update_value()
    {
      _ = pull_value();
    }

    async Task pull_value()
    {
      if (_host == null)
        return;
      var val = await _host.GetValueAsync(this);
      if (val != null)
      {
        setValueRaw(val);
        invalidateUI(true);
      }
    }

    /// <summary>Tells the view that the value (or, not only the value, everything) changed.</summary>
    public virtual void invalidateUI(bool value_only)
    {
      if (value_only)
        notify(() => Value);
      else
        NotifyPropertyChanged(string.Empty);
    }

    protected virtual void OnFocus(bool bActive) { }

    protected void notify<T>(Expression<Func<T>> propertyExpression) => NotifyPropertyChanged(propertyExpression);
    #endregion

    #region creation
    /// <summary>
    /// The control class for a parameter: the one registered for the parameter's control GUID,
    /// else for its data type's control GUID, else for its data type name; a text control when none
    /// is. Gives the class and the path of its view.
    /// </summary>
    public static (Type, string) createType(XElement typeXml)
    {
      var datatype = typeXml?.Element("datatype");
      var keys = new[]
      {
        typeXml?.Attribute("control_guid")?.Value,
        datatype?.Attribute("control_guid")?.Value,
        datatype?.Attribute("name")?.Value
      };
      Type type = null;
      foreach (var key in keys.Where(k => !string.IsNullOrEmpty(k)))
      {
        if (Registered.TryGetValue(key, out type))
          break;
      }
      type ??= typeof(gpString);
      return (type, type.GetCustomAttribute<gpControlAttribute>(false)?.Xaml);
    }

    /// <summary>Makes the control for the parameter's type XML.</summary>
    public static ValueControlBase createControl(XElement typeXml)
    {
      var (type, _) = createType(typeXml);
      var ctrl = (ValueControlBase)Activator.CreateInstance(type, true);
      ctrl.assignType(typeXml);
      return ctrl;
    }

    static Dictionary<string, Type> _registered;
    /// <summary>The controls of the configurations' category, read once, keys compared without case.</summary>
    static Dictionary<string, Type> Registered
    {
      get
      {
        if (_registered == null)
        {
          var map = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
          foreach (var component in Categories.GetComponentElements(ControlsCategory) ?? Enumerable.Empty<ComponentElement>())
          {
            var type = resolve(component.ReadAttribute("className"), component.ContainerType);
            if (type != null && typeof(ValueControlBase).IsAssignableFrom(type))
              map[component.ID] = type;
          }
          _registered = map;
        }
        return _registered;
      }
    }

    static Type resolve(string className, string assemblyPath)
    {
      if (string.IsNullOrEmpty(className))
        return null;
      var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null);
      if (type == null && !string.IsNullOrEmpty(assemblyPath) && File.Exists(assemblyPath))
        type = Assembly.LoadFrom(assemblyPath).GetType(className, false);
      return type;
    }
    #endregion
  }
}
