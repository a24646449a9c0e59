using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// A style item made in code rather than read from a style: its kind, name and content, held
/// either as the serialized CIM XML or as the CIM object itself.
/// </summary>
public partial class StyleItemInternal
{
	private readonly string _xml;
	private readonly CIMObject _item;

	public StyleItemInternal(StyleItemType itemType, string xml)
	{
		ItemType = itemType;
		_xml = xml;
	}

	public StyleItemInternal(StyleItemType itemType, CIMObject item, string name = null)
	{
		ItemType = itemType;
		_item = item;
		Name = name;
	}

	public StyleItemType ItemType { get; }

	public string Name { get; set; }
}
