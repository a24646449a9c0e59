/*
 * Writes one task file property into the task item's metadata XML: it reads the document from the
 * task assistant model, finds or builds the property's element path with Child, replaces its text
 * and stores the document back. The returned task is already complete.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal static partial class TaskUtil
  {
    /// <summary>
    /// Writes a task file property into the metadata kept with the project's task item (the item's metadata
    /// document: title, abstract, credits, use limitation, keywords separated by commas); nothing without metadata.
    /// </summary>
    internal static Task UpdateTaskItemMetadata(string taskItemGuid, ItemProperty prop, string value)
    {
      var model = ArcGIS.Desktop.TaskAssistant.TaskAssistantModule.Current?.GetTaskAssistantViewModel()?.TaskAssistantModel;
      // A text that is no GUID gives null, so no metadata is read.
      var guid = ParseGuid(taskItemGuid);
      string xml = guid == null ? null : model?.GetMetadata(guid.Value);
      if (string.IsNullOrEmpty(xml))
        return Task.CompletedTask;
      var doc = XDocument.Parse(xml);
      XElement info = Child(doc.Root, "dataIdInfo");
      switch (prop)
      {
        case ItemProperty.TaskFileName:
          Child(Child(info, "idCitation"), "resTitle").Value = value;
          break;
        case ItemProperty.TaskFileDesc:
          Child(info, "idAbs").Value = value;
          break;
        case ItemProperty.TaskFileAuthor:
          Child(info, "idCredit").Value = value;
          break;
        case ItemProperty.TaskFileUseLimitation:
          Child(Child(Child(info, "resConst"), "Consts"), "useLimit").Value = value;
          break;
        case ItemProperty.TaskFileTags:
          var keys = Child(info, "searchKeys");
          keys.RemoveNodes();
          // Tags "roads, ,parcels " give the keywords roads and parcels: pieces are trimmed, blank
          // ones are dropped, and the old keywords are removed first.
          keys.Add(value.Split(',').Select(tag => tag.Trim()).Where(tag => tag.Length > 0).Select(tag => new XElement("keyword", tag)));
          break;
        default:
          // Other properties leave the stored metadata untouched.
          return Task.CompletedTask;
      }
      model.SetMetadata(guid.Value, doc.ToString(SaveOptions.DisableFormatting));
      return Task.CompletedTask;
    }

    /// <summary>
    /// Finds the named child, appending an empty one when none exists, so any path can be set.
    /// </summary>
    private static XElement Child(XElement parent, string name)
    {
      var child = parent.Element(name);
      if (child == null)
        parent.Add(child = new XElement(name));
      return child;
    }
  }
}
