namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// A group the attribute editor shows fields under, in Order. A product configuration names the
  /// groups that S-57 attributes, other fields and hidden fields go to.
  /// </summary>
  internal class AttributeGroup
  {
    public string ID { get; set; }
    public string Name { get; set; }
    public int Order { get; set; }

    public static AttributeGroup S57AttributesGroup { get; set; } = new AttributeGroup { ID = "S57", Name = "S-57", Order = 0 };
    public static AttributeGroup DefaultAttributesGroup { get; set; } = new AttributeGroup { ID = "Default", Name = "Attributes", Order = 1 };
    public static AttributeGroup HiddenAttributeGroup { get; set; } = new AttributeGroup { ID = "Hidden", Name = "Hidden", Order = int.MaxValue };
  }
}
