using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Editing.Attributes;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>The attribute editor's rows for the inspected features, and their S-57 object class.</summary>
  internal class FlatAttributesModel
  {
    public List<FlatAttribute> Attributes { get; } = new();
    public S57Object S57Object { get; set; }
  }

  /// <summary>
  /// One inspector attribute as the attribute editor shows it: in a group, under a display name,
  /// with its S-57 binding and code list. Rows sort by group order, then display name.
  /// </summary>
  internal class FlatAttribute : IComparable<FlatAttribute>
  {
    public Inspector Inspector { get; set; }
    public ArcGIS.Desktop.Editing.Attributes.Attribute Attribute { get; set; }
    public S57AttributeBinding S57AttributeBinding { get; set; }
    public AttributeGroup AttributeGroup { get; set; } = AttributeGroup.DefaultAttributesGroup;
    public string DisplayName { get; set; }
    public bool IsReadOnly { get; set; }
    public bool SupportsUnknownValue { get; set; }
    public S57AttributeType S57AttributeType { get; set; } = S57AttributeType.Other;
    public List<KeyValuePair<string, string>> AllowedCodeValuesPairs { get; set; }
    public string ProductName { get; set; }
    /// <summary>The renderer's classes, when the field picks the feature's symbol.</summary>
    public List<SymbologyClassItemModel> SymbolClasses { get; set; } = new();
    public bool IsSymbologyField => SymbolClasses.Count > 0;

    /// <summary>A copy sharing the attribute, binding and lists, so one field can show in a second group.</summary>
    public FlatAttribute CreateShallowClone() => (FlatAttribute)MemberwiseClone();

    public int CompareTo( FlatAttribute other )
    {
      if ( other == null )
        return 1;
      int result = ( AttributeGroup?.Order ?? 0 ).CompareTo( other.AttributeGroup?.Order ?? 0 );
      return result != 0 ? result : string.Compare( DisplayName, other.DisplayName, StringComparison.CurrentCultureIgnoreCase );
    }
  }

  /// <summary>One class of a unique value renderer: its label, its values and a preview of its symbol.</summary>
  internal class SymbologyClassItemModel
  {
    public string Name { get; set; }
    public string Values { get; set; }
    public System.Windows.Media.ImageSource Image { get; set; }
  }
}
