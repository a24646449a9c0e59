using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Core.History
{
  /// <summary>
  /// Makes the history pane's controls from the components of the history controls category:
  /// the component's class is the control, the class its content names is the control's view,
  /// and the content gives the title and the icon.
  /// </summary>
  internal static class ProjectHistoryUtils
  {
    /// <summary>The control and its view (with the control as its data context); both null when the component makes none.</summary>
    internal static Tuple<ProjectHistoryControl, UserControl> CreateControl(IEnumerable<ComponentElement> components, string id)
    {
      var component = components?.FirstOrDefault(c => c.ID == id);
      if (component?.CreateComponent(GetAttributeValueFromContent(component, "itemContextMenu")) is not ProjectHistoryControl control)
        return Tuple.Create((ProjectHistoryControl)null, (UserControl)null);
      control._id = id;
      string viewClass = GetAttributeValueFromContent(component, "className");
      Type viewType = string.IsNullOrEmpty(viewClass) ? null : control.GetType().Assembly.GetType(viewClass) ?? Type.GetType(viewClass);
      var view = viewType != null ? Activator.CreateInstance(viewType) as UserControl : new UserControl { Content = control };
      if (view != null)
        view.DataContext = control;
      return Tuple.Create(control, view);
    }

    /// <summary>The icon of the control: its content's image, else the component's.</summary>
    internal static string GetIconPath(ComponentElement component) =>
      GetAttributeValueFromContent(component, "image") ?? component?.ReadAttribute("image") ?? string.Empty;

    /// <summary>The attribute of the component's content element; null when it has none.</summary>
    internal static string GetAttributeValueFromContent(ComponentElement component, string attributeName)
    {
      XElement content = component?.GetContent();
      if (content == null)
        return null;
      if (content.Name.LocalName != "content")
        content = content.Elements().FirstOrDefault(e => e.Name.LocalName == "content") ?? content;
      return (string)content.Attribute(attributeName);
    }

    /// <summary>Writes the failure to the event log.</summary>
    internal static void ProcessException(string className, string methodName, Exception e) =>
      EventLog.Write(EventLog.EventType.Error, $"{className}.{methodName}: {e.Message}");
  }
}
