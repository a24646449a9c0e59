using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.History
{
  /// <summary>
  /// A filter of a history's items (by status, by the layer a tool used, ...). Filters of one group
  /// add up: an item shows when one filter that is on in the group takes it.
  /// </summary>
  public class HistoryItemFilter : PropertyChangedBase
  {
    private readonly Func<object, bool> _accepts;
    private bool _enabled;

    public HistoryItemFilter(string id, string name, string groupName, Func<object, bool> accepts, bool enabled)
    {
      ID = id;
      Name = name;
      GroupName = groupName;
      _accepts = accepts;
      _enabled = enabled;
    }

    public string ID { get; }

    public string Name { get; }

    public string GroupName { get; }

    /// <summary>The user turned the filter on.</summary>
    public bool Enabled
    {
      get => _enabled;
      set => SetProperty(ref _enabled, value);
    }

    /// <summary>The filter takes the item.</summary>
    public bool Accepts(object item) => _accepts != null && _accepts(item);
  }

  /// <summary>Names the data template (resource dictionary and key) that shows the content of a kind of history item.</summary>
  [AttributeUsage(AttributeTargets.Class, Inherited = true)]
  public sealed class HistoryItemCustomTemplateAttribute : Attribute
  {
    public HistoryItemCustomTemplateAttribute(string resourcePath, string templateKey)
    {
      ResourcePath = resourcePath;
      TemplateKey = templateKey;
    }

    public string ResourcePath { get; }

    public string TemplateKey { get; }
  }
}
