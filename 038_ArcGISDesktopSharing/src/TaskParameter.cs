using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// One parameter of a shared task, read from the task's "Param" element: its name, data type and default, the
  /// template that shows it (TemplateType: "outputVM", "stringVM", "stringlikeVM", "constantVM", "recordsetVM",
  /// "valuetableVM" or "compositeVM"), the columns of a value table or composite, and whether the web tool empties
  /// its default value.
  /// </summary>
  internal class TaskParameter : ViewModelBase
  {
    /// <summary>
    /// The server version from which a column of each GP type may be sent as a GP string at the user's choice (below it,
    /// it always is). No file of the program names a type here, so no column is converted.
    /// </summary>
    internal static readonly Dictionary<string, double> _GPTypeNameToVersion = new Dictionary<string, double>();

    private readonly GPTaskViewModel _task;
    private bool _doEmptyValue;

    public TaskParameter(XElement node, GPTaskViewModel task, GPSharingWebToolViewModel sharingVM)
    {
      _task = task;
      Name = node.Attribute("name")?.Value ?? string.Empty;
      DisplayName = node.Attribute("displayName")?.Value ?? Name;
      Direction = node.Attribute("direction")?.Value ?? string.Empty;
      DataType = new DataType(node.Element("datatype"));
      DefaultValue = node.Element("defaultValue")?.Value ?? string.Empty;
      bool isOutput = Direction.EndsWith("Output", System.StringComparison.OrdinalIgnoreCase);
      TemplateType = node.Attribute("templateType")?.Value ?? (isOutput ? "outputVM" : "stringVM");
      double serverVersion = sharingVM?.SelectedFederatedServer?.ServerVersion ?? 0;
      SubParameters = DataType.SubTypes == null || DataType.SubTypes.Length == 0 || DataType.Name == "GPMultiValue"
        ? new List<SubParameter>()
        : DataType.SubTypes.Select((subType, index) => new SubParameter(subType, index, node, DataType, serverVersion)).ToList();
      // Only an input's default can be emptied: the web tool then starts it blank.
      EnableDoEmptyValue = !isOutput && DefaultValue.Length > 0;
    }

    public string Name { get; }
    public string DisplayName { get; }
    public string Direction { get; }
    public DataType DataType { get; }
    public string DefaultValue { get; }
    public string TemplateType { get; }
    public List<SubParameter> SubParameters { get; }
    public bool EnableDoEmptyValue { get; }

    private bool _isExpanded;
    private bool _scrollIntoView;

    /// <summary>Whether the parameter's row is open (its settings shown), and whether the page brings it into view.</summary>
    public bool IsExpanded
    {
      get => _isExpanded;
      set => SetProperty(ref _isExpanded, value, () => IsExpanded);
    }

    public bool ScrollIntoView
    {
      get => _scrollIntoView;
      set => SetProperty(ref _scrollIntoView, value, () => ScrollIntoView);
    }

    /// <summary>Whether the web tool starts the parameter blank instead of with its default.</summary>
    public bool DoEmptyValue
    {
      get => _doEmptyValue;
      set => SetProperty(ref _doEmptyValue, value, () => DoEmptyValue);
    }
  }

  internal static class TaskParameterValueExtensions
  {
    /// <summary>Whether a parameter's value list (values separated by ';', each may be quoted) holds the value.</summary>
    internal static bool containsItem(this string valueList, string value)
    {
      if (string.IsNullOrEmpty(valueList) || value == null)
        return false;
      return valueList.Split(';').Select(v => v.Trim().Trim('\'', '"')).Contains(value);
    }
  }
}
