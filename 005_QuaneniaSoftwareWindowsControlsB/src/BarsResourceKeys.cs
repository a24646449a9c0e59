using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>The resource keys of the bars library's theme resources.</summary>
	public static class BarsResourceKeys {

		private static ComponentResourceKey barMenuGalleryCategoryHeaderTemplateKey;

		/// <summary>Gets the key of the template of a category header in a <see cref="BarMenuGallery"/>.</summary>
		public static ResourceKey BarMenuGalleryCategoryHeaderTemplateKey
			=> barMenuGalleryCategoryHeaderTemplateKey ?? (barMenuGalleryCategoryHeaderTemplateKey = new ComponentResourceKey(typeof(BarsResourceKeys), nameof(BarMenuGalleryCategoryHeaderTemplateKey)));
	}
}
