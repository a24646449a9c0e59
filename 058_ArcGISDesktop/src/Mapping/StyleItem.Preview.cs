using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Mapping
{
	public partial class StyleItem
	{
		/// <summary>The item's symbol drawn by the style service in a patch of the size; null for an item without a symbol or an empty drawing.</summary>
		public static ImageSource GeneratePreview(StyleItem styleItem, int width, int height) => DrawPreview(styleItem, null, width, height);

		/// <summary>The item's symbol drawn as GeneratePreview draws it, highlighted in the color.</summary>
		public static ImageSource GenerateSymbolPreview(StyleItem styleItem, CIMColor highlightColor, int width, int height) =>
			DrawPreview(styleItem, highlightColor?.ToXml(), width, height);

		private static ImageSource DrawPreview(StyleItem styleItem, string highlightColorXml, int width, int height)
		{
			if (styleItem?.GetObject() is not CIMSymbol symbol)
				return null;
			var buffer = SymbolUtil.GenerateStyleItemPreviewBuffer(symbol.ToXml(), new PatchShapeArgs { patchWidth = width, patchHeight = height }, highlightColorXml, false, 0);
			if (buffer == null || buffer.GetSize() == 0)
				return null;
			return BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize(), height, width);
		}
	}
}
