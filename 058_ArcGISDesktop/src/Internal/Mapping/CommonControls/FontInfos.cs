using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	/// <summary>
	/// The fonts of a selection, as parallel arrays: index i of each array describes the same font
	/// (family name, style name, type and variation settings).
	/// </summary>
	public class FontInfos
	{
		public string[] fontNames;
		public string[] fontStyles;
		public FontType[] fontTypes;
		public CIMFontVariation[][] fontVariations;

		/// <summary>
		/// Room for <paramref name="count"/> fonts, all entries empty.
		/// </summary>
		public FontInfos(int count)
			: this(new string[count], new string[count], new FontType[count], new CIMFontVariation[count][])
		{
		}

		public FontInfos(string[] fontNames, string[] fontStyles, FontType[] fontTypes, CIMFontVariation[][] fontVariations)
		{
			this.fontNames = fontNames;
			this.fontStyles = fontStyles;
			this.fontTypes = fontTypes;
			this.fontVariations = fontVariations;
		}
	}
}
