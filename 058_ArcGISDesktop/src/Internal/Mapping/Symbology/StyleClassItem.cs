/*
 * Represents one entry of the style class combo box: a style item type, a display text built from
 * its localized class name and item count, and an icon. The icon is looked up in the application
 * resources or taken from StyleItemInternal. Setting Text raises a property change, so a bound
 * view shows a new count. Icon is computed anew on every read and raises no change notice.
 */
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	public class StyleClassItem: PropertyChangedBase
	{
		private StyleItemType _Type;
		private string _Text;
		/// <summary>
		/// SetCount builds Text once here; calling it again with a new count rebuilds it.
		/// </summary>
		public StyleClassItem(StyleItemType type, int count)
		{
			_Type = type;
			SetCount(count);
		}

		public StyleItemType Type
		{
			get { return _Type; }
		}

		public ImageSource Icon
		{
			get { return Image(_Type); }
		}

		public string Text
		{
			get
			{
				return _Text;
			}

			set
			{
				_Text = value;
				NotifyPropertyChanged("Text");
			}
		}

		public void SetCount(int count)
		{
			// The Unknown type ignores the count and shows fixed text; StyleClassComboBox adds it
			// with count zero as the placeholder for an empty style.
			if (_Type == StyleItemType.Unknown)
			{
				Text = "No style item";
				return;
			}

			// A count of -1 shows the class name alone; any other count, zero included, goes in
			// parentheses, so LineSymbol with 12 shows its localized name followed by (12).
			if (count == -1)
			{
				Text = ClassName(_Type);
				return;
			}
			else
				Text = ClassName(_Type) + " (" + count.ToString() + ")";
		}

		 /// <summary>
		 /// Maps a type to a named entry in the running WPF application's resources, and the as
		 /// cast gives null when that entry is not an ImageSource. Both label placement types share
		 /// one icon. The eight layout element types take theirs from
		 /// StyleItemInternal.GetSmallImage.
		 /// </summary>
		 public static ImageSource Image(StyleItemType type)
		{
			switch (type)
			{
				case StyleItemType.Color:
					return System.Windows.Application.Current.Resources["ColorSelector16"] as ImageSource;

				case StyleItemType.ColorRamp:
					return System.Windows.Application.Current.Resources["ColorRamp16"] as ImageSource;

				case StyleItemType.LineSymbol:
					return System.Windows.Application.Current.Resources["ElementCurve16"] as ImageSource;

				case StyleItemType.MaplexLabelPlacement:
					return System.Windows.Application.Current.Resources["LabelingProperties16"] as ImageSource;

				case StyleItemType.PointSymbol:
					return System.Windows.Application.Current.Resources["ElementMarker16"] as ImageSource;

				case StyleItemType.PolygonSymbol:
					return System.Windows.Application.Current.Resources["ElementPolygon16"] as ImageSource;

				case StyleItemType.StandardLabelPlacement:
					return System.Windows.Application.Current.Resources["LabelingProperties16"] as ImageSource;

				case StyleItemType.TextSymbol:
					return System.Windows.Application.Current.Resources["ElementText16"] as ImageSource;

				case StyleItemType.MeshSymbol:
					return System.Windows.Application.Current.Resources["NewMeshSymbol16"] as ImageSource;

				case StyleItemType.DimensionStyle:
					return System.Windows.Application.Current.Resources["DistanceParameters16"] as ImageSource;

				case StyleItemType.AreaLegendPatch:
					return System.Windows.Application.Current.Resources["ElementLasso16"] as ImageSource;

				case StyleItemType.LineLegendPatch:
					return System.Windows.Application.Current.Resources["ElementFreehand16"] as ImageSource;

				case StyleItemType.NorthArrow:
				case StyleItemType.ScaleBar:
				case StyleItemType.Grid:
				case StyleItemType.Legend:
				case StyleItemType.TableFrame:
				case StyleItemType.MapSurround:
				case StyleItemType.LegendItem:
				case StyleItemType.TableFrameField:
					return StyleItemInternal.GetSmallImage(type);
				// Unknown and any type not listed above get the ElementMarker32 resource.
				default:
					return System.Windows.Application.Current.Resources["ElementMarker32"] as ImageSource;
			}
		}

		/// <summary>
		/// Returns the localized display name for each of the twenty classes listed by
		/// StyleClassComboBox.GetClassList; every other type, Unknown included, gets the Unknown
		/// name.
		/// </summary>
		public static string ClassName(StyleItemType type)
		{
			switch (type)
			{
				case StyleItemType.Color:
					return Resources.StyleItemType_Color;

				case StyleItemType.ColorRamp:
					return Resources.StyleItemType_ColorRamp;

				case StyleItemType.LineSymbol:
					return Resources.StyleItemType_LineSymbol;

				case StyleItemType.MaplexLabelPlacement:
					return Resources.StyleItemType_MaplexLabelPlacement;

				case StyleItemType.NorthArrow:
					return Resources.StyleItemType_NorthArrow;

				case StyleItemType.PointSymbol:
					return Resources.StyleItemType_PointSymbol;

				case StyleItemType.PolygonSymbol:
					return Resources.StyleItemType_PolygonSymbol;

				case StyleItemType.ScaleBar:
					return Resources.StyleItemType_ScaleBar;

				case StyleItemType.StandardLabelPlacement:
					return Resources.StyleItemType_StandardLabelPlacement;

				case StyleItemType.TextSymbol:
					return Resources.StyleItemType_TextSymbol;

				case StyleItemType.Grid:
					return Resources.StyleItemType_Grid;

				case StyleItemType.MeshSymbol:
					return Resources.StyleItemType_MeshSymbol;

				case StyleItemType.Legend:
					return Resources.StyleItemType_Legend;

				case StyleItemType.TableFrame:
					return Resources.StyleItemType_TableFrame;

				case StyleItemType.MapSurround:
					return Resources.StyleItemType_MapSurround;

				case StyleItemType.DimensionStyle:
					return Resources.StyleItemType_DimensionStyle;

				case StyleItemType.LegendItem:
					return Resources.StyleItemType_LegendItem;

				case StyleItemType.TableFrameField:
					return Resources.StyleItemType_TableFrameField;

				case StyleItemType.AreaLegendPatch:
					return Resources.StyleItemType_AreaLegendPatch;

				case StyleItemType.LineLegendPatch:
					return Resources.StyleItemType_LineLegendPatch;

				default:
					return Resources.StyleItemType_Unknown;
			}
		}
	}
}
