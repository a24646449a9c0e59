/*
 * Turns brushes into editor text and back, and supplies the single BrushPart the editor works
 * with. Solid brushes go through ColorHelper's color text, gradient brushes show a localized
 * label, and any other brush falls back to its ToString. Parsing only ever yields a new solid
 * brush.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	using QuaneniaSoftware.Products.Editors;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Windows.Media;

	internal static class BrushHelper {
		public readonly static Brush DefaultBrush = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

		public static string ConvertToString(Brush value, bool isAlphaEnabled) {
			if (value == null)
				return null;

			SolidColorBrush solidBrush = value as SolidColorBrush;
			if (solidBrush != null)
				return ColorHelper.ConvertToString(solidBrush.Color, isAlphaEnabled);

			if (value is GradientBrush)
				return SR.GetString(SRName.UIGradientBrushText);

			return value.ToString();
		}

		public static IList<IPart> GenerateParts() {
			return new ReadOnlyCollection<IPart>(new List<IPart> {
				new BrushPart()
			});
		}

		public static bool TryConvertFromString(string text, bool isAlphaEnabled, out Brush value) {
			value = null;
			// Null or empty text is an accepted entry meaning no brush, so true comes back with
			// value null.
			if (string.IsNullOrEmpty(text))
				return true;

			Color? color;
			if (ColorHelper.TryConvertFromString(text, isAlphaEnabled, out color)) {
				value = new SolidColorBrush {
					Color = color.Value
				};
				return true;
			}

			return false;
		}
	}
}
