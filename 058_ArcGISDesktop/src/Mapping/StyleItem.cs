using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// An item of a style: its kind, its name and the CIM object it holds.
	/// </summary>
	public partial class StyleItem
	{
		protected StyleItem(StyleItemType itemType)
		{
			ItemType = itemType;
		}

		public StyleItemType ItemType { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// The CIM object of the item.
		/// </summary>
		public virtual CIMObject GetObject() => null;
	}

	/// <summary>
	/// A style item holding a map surround.
	/// </summary>
	public class MapSurroundStyleItem : StyleItem
	{
		public MapSurroundStyleItem() : this(StyleItemType.MapSurround) { }

		protected MapSurroundStyleItem(StyleItemType itemType) : base(itemType) { }

		public CIMMapSurround MapSurround { get; set; }

		public override CIMObject GetObject() => MapSurround;
	}

	/// <summary>
	/// A style item holding a north arrow.
	/// </summary>
	public class NorthArrowStyleItem : MapSurroundStyleItem
	{
		public NorthArrowStyleItem() : base(StyleItemType.NorthArrow) { }

		public CIMNorthArrow NorthArrow { get => MapSurround as CIMNorthArrow; set => MapSurround = value; }
	}

	/// <summary>
	/// A style item holding a scale bar.
	/// </summary>
	public class ScaleBarStyleItem : MapSurroundStyleItem
	{
		public ScaleBarStyleItem() : base(StyleItemType.ScaleBar) { }

		public CIMScaleBar ScaleBar { get => MapSurround as CIMScaleBar; set => MapSurround = value; }
	}

	/// <summary>
	/// A style item holding a legend.
	/// </summary>
	public class LegendStyleItem : MapSurroundStyleItem
	{
		public LegendStyleItem() : base(StyleItemType.Legend) { }

		public CIMLegend Legend { get => MapSurround as CIMLegend; set => MapSurround = value; }
	}

	/// <summary>
	/// A style item holding a table frame.
	/// </summary>
	public class TableFrameStyleItem : MapSurroundStyleItem
	{
		public TableFrameStyleItem() : base(StyleItemType.TableFrame) { }

		public CIMTableFrame TableFrame { get => MapSurround as CIMTableFrame; set => MapSurround = value; }
	}
}
