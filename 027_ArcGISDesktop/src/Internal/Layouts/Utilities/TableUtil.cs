using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// Table helpers of the layout panels and dialogs that bind an element to a layer's or a table's
  /// fields: the member of a URI and the type of one of its fields.
  /// </summary>
  internal static class TableUtil
  {
    /// <summary>
    /// The map member of the URI; one that no map holds is made a transient member of the active
    /// map (null without the mapping module).
    /// </summary>
    internal static Task<MapMember> GetMapMemberOrTransientAsync(string memberURI)
    {
      return QueuedTask.Run(() => MappingModule.Internal?.GetMapMemberOrTransient(memberURI));
    }

    /// <summary>
    /// The type of the member's field of that name (names compare case-insensitively); the
    /// default type where the member has no fields or no such field.
    /// </summary>
    internal static Task<FieldType> GetFieldTypeAsync(MapMember mapMember, string fieldName)
    {
      return QueuedTask.Run(() =>
      {
        var field = (mapMember as IDisplayTable)?.GetFieldDescriptions()?
          .FirstOrDefault(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase));
        return field != null ? field.Type : default(FieldType);
      });
    }

    /// <summary>Whether a field of the type holds numbers (integers and floating-point values).</summary>
    internal static bool IsNumeric(FieldType fieldType)
    {
      return fieldType == FieldType.SmallInteger || fieldType == FieldType.Integer || fieldType == FieldType.BigInteger
        || fieldType == FieldType.Single || fieldType == FieldType.Double;
    }

    /// <summary>Whether a field type, if one is known, holds numbers (the report text dialog's selected field's type may be unknown).</summary>
    internal static bool IsNumeric(FieldType? fieldType) => fieldType.HasValue && IsNumeric(fieldType.Value);
  }
}
