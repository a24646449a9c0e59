using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Attributes
{
  public partial class Inspector
  {
    /// <summary>
    /// Adds a field of a map member (the task assistant's attribute steps show fields of their own layer) to the
    /// inspector under the label, with no value yet; editable only when isDirectlyEditable is set. The field is
    /// found by name, else by alias; null when the map member has no such field.
    /// </summary>
    internal Task<Attribute> AddAttributeAsync(string label, MapMember mapMember, string fieldName, bool isDirectlyEditable, string tooltip)
    {
      return QueuedTask.Run(() =>
      {
        using (var table = GetTable(mapMember))
        {
          var fields = table?.GetDefinition().GetFields();
          var field = fields?.FirstOrDefault(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase))
                   ?? fields?.FirstOrDefault(f => string.Equals(f.AliasName, fieldName, StringComparison.OrdinalIgnoreCase));
          if (field == null)
            return null;
          var attribute = new Attribute(field.Name, label, field.FieldType, isDirectlyEditable, field.GetDomain() != null, field.GetDefaultValue(), new object[0]);
          _attributes.Add(attribute);
          return attribute;
        }
      });
    }
  }
}
