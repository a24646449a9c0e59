using ArcGIS.Core.CIM;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core
{
	public class FontFamilyInfo
	{
		/// <summary>
		/// specific font family name as defined by the font.
		/// </summary>
		public string? FamilyName { get; set; }

		/// <summary>
		/// The font type
		/// </summary>
		public FontType FontType { get; set; }

		public List<string> FontStyles { get; set; } = new List<string>();

		public List<CIMFontVariation> FontVariations { get; set; } = new List<CIMFontVariation>();

		/// <summary>
		/// The copy gets its own lists, so adding to or removing from them leaves the original
		/// untouched. The CIMFontVariation elements are shared references, not cloned.
		/// </summary>
		public FontFamilyInfo Copy()
		{
			var tmp = new FontFamilyInfo()
			{
				FamilyName = this.FamilyName,
				FontType = this.FontType,

			};
			tmp.FontStyles.AddRange(this.FontStyles);
			tmp.FontVariations.AddRange(this.FontVariations);

			return tmp;
		}
	}
}
