using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Popups;

/// <summary>
/// One property that a properties source offers to its popup, as a field: its name, alias and type.
/// </summary>
public partial class PopupOptionsPropertiesSourcePropertyInfo
{
    public PopupOptionsPropertiesSourcePropertyInfo(string name, string alias, esriFieldType fieldType)
    {
        Name = name;
        Alias = alias;
        FieldType = fieldType;
    }

    public string Name { get; }

    public string Alias { get; }

    public esriFieldType FieldType { get; }
}

/// <summary>
/// What a popup is configured over when no layer gives it: a list of properties (read as fields), their
/// sample values, and the objects its Arcade expressions are evaluated against. The source makes its own
/// previews.
/// </summary>
public abstract class PopupOptionsPropertiesSource
{
    protected PopupOptionsPropertiesSource(List<PopupOptionsPropertiesSourcePropertyInfo> properties)
    {
        Properties = properties ?? new List<PopupOptionsPropertiesSourcePropertyInfo>();
    }

    public List<PopupOptionsPropertiesSourcePropertyInfo> Properties { get; }

    /// <summary>A sample value for each property, by property name.</summary>
    public Dictionary<string, object> SampleValues { get; set; } = new Dictionary<string, object>();

    /// <summary>The objects Arcade expressions are evaluated against, by kind.</summary>
    public Dictionary<PopupPropertySourceArcadeObject, object> SampleArcadeValues { get; set; } = new Dictionary<PopupPropertySourceArcadeObject, object>();

    /// <summary>The properties as the fields an expression over them is validated against.</summary>
    public Fields GetPropertiesAsFields()
    {
        return new Fields
        {
            FieldArray = Properties.Select(p => new Field { Name = p.Name, AliasName = p.Alias, Type = p.FieldType, IsNullable = true }).ToArray()
        };
    }

    /// <summary>Renders a preview of the media element over the sample values; returns the file it wrote.</summary>
    public abstract Task<string> GeneratePreview(CIMMediaInfo mediaInfo);
}
