using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	/// <summary>
	/// Base of a ribbon font control: it shows the fonts of whatever its owner has selected (a layout
	/// element, a chart element, ...) and applies the fonts picked to them. The owner says how the
	/// fonts are read and written, and calls RefreshAsync when its selection or styles change.
	/// </summary>
	public abstract class FontControlVMBase : CustomControl, IDisposable
	{
		private FontInfos _selectedFonts;

		/// <summary>
		/// The fonts of the owner's selection, as last read by RefreshAsync; null when nothing
		/// with fonts is selected.
		/// </summary>
		public FontInfos SelectedFonts
		{
			get => _selectedFonts;
			private set => SetProperty(ref _selectedFonts, value, nameof(SelectedFonts));
		}

		/// <summary>
		/// Reads the fonts of the owner's selection again.
		/// </summary>
		public async Task RefreshAsync()
		{
			SelectedFonts = await QuerySelectedFontsAsync();
		}

		/// <summary>
		/// The fonts of the owner's selection.
		/// </summary>
		public abstract Task<FontInfos> QuerySelectedFontsAsync();

		/// <summary>
		/// Applies the fonts picked to the owner's selection; index i of each list describes the
		/// same font.
		/// </summary>
		public abstract Task ApplyAsync(IList<string> fontNames, IList<string> fontStyles, IList<FontType> fontTypes, IList<CIMFontVariation[]> fontVariations);

		public virtual void Dispose()
		{
		}
	}
}
