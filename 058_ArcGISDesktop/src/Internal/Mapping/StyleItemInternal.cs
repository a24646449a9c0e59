using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// A style item made in code rather than read from a style: its kind, name and content, held
/// either as the serialized CIM XML or as the CIM object itself.
/// </summary>
public partial class StyleItemInternal : StyleItem
{
	private readonly string _xml;
	private readonly CIMObject _item;

	public StyleItemInternal(StyleItemType itemType, string xml) : base(itemType)
	{
		_xml = xml;
	}

	public StyleItemInternal(StyleItemType itemType, CIMObject item, string name = null) : base(itemType)
	{
		_item = item;
		Name = name;
	}

	/// <summary>
	/// The CIM object itself, or the one read from the XML it was made with.
	/// </summary>
	public override CIMObject GetObject() => _item ?? (string.IsNullOrEmpty(_xml) ? null : ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(_xml));

	/// <summary>
	/// The small image of a kind of map surround style item: north arrows and legends have their
	/// own, the other surrounds share the map surround image.
	/// </summary>
	public static ImageSource GetSmallImage(StyleItemType itemType)
	{
		string key = itemType switch
		{
			StyleItemType.NorthArrow => "NorthArrow16",
			StyleItemType.Legend => "Legend16",
			StyleItemType.LegendItem => "LegendItemHorizontal16",
			_ => "MapSurround16",
		};
		return System.Windows.Application.Current?.Resources[key] as ImageSource;
	}
}
