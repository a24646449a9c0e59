/*
 * Describes a field by its CIM description and field type, plus search and full-text index flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Catalog
{
  public interface IFieldDescription
  {
    CIMFieldDescription CIMFieldDescription { get; set; }
    FieldType Type { get; set; }
    bool IsSearchableField { get; }
    bool HasFullTextIndex { get; set; }
  }
}
