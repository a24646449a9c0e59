using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The schema's data element of a table: the description of a table that the native item-info
  /// service returns as an XML document (read through XmlUtil). A feature class's document names
  /// its own class, so a table read from it is a DEFeatureClass.
  /// </summary>
  [XmlInclude(typeof(DEFeatureClass))]
  public class DETable : DEDataset
  {
    /// <summary>The table's alias name (empty where it has none).</summary>
    public string AliasName { get; set; }

    /// <summary>Whether the table has an object ID field.</summary>
    public bool HasOID { get; set; }

    /// <summary>The object ID field.</summary>
    public string OIDFieldName { get; set; }

    /// <summary>The fields of the table.</summary>
    public Fields Fields { get; set; }

    /// <summary>Whether the table has a global ID field.</summary>
    public bool HasGlobalID { get; set; }

    /// <summary>The global ID field.</summary>
    public string GlobalIDFieldName { get; set; }

    /// <summary>Whether the table records who made and edited its rows, and when.</summary>
    public bool EditorTrackingEnabled { get; set; }

    /// <summary>The field of the user who made a row.</summary>
    public string CreatorFieldName { get; set; }

    /// <summary>The field of the time a row was made.</summary>
    public string CreatedAtFieldName { get; set; }

    /// <summary>The field of the user who last edited a row.</summary>
    public string EditorFieldName { get; set; }

    /// <summary>The field of the time a row was last edited.</summary>
    public string EditedAtFieldName { get; set; }

    /// <summary>Whether the table is registered as versioned.</summary>
    public bool Versioned { get; set; }

    /// <summary>Whether the table's versioning is branch versioning.</summary>
    public bool IsBranch { get; set; }

    /// <summary>The field that holds the rows' subtype codes (null where the table has no subtypes).</summary>
    public string SubtypeFieldName { get; set; }

    /// <summary>The table's subtypes (null where it has none).</summary>
    public DESubtype[] Subtypes { get; set; }
  }

  /// <summary>A subtype of a table: its code, name, and the domains its fields take in it.</summary>
  [XmlType("Subtype")]
  public class DESubtype
  {
    public int SubtypeCode { get; set; }
    public string SubtypeName { get; set; }
    public DESubtypeFieldInfo[] FieldInfos { get; set; }
  }

  [XmlType("SubtypeFieldInfo")]
  public class DESubtypeFieldInfo
  {
    public string FieldName { get; set; }
    public string DomainName { get; set; }
  }
}
