using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	/// <summary>
	/// The font picker's model: the installed font families, and the family and style of the text
	/// symbols it was initialized with. Picking a family or a style (UpdateCommand) hands the new
	/// font, once per symbol, to the owner's callback.
	/// </summary>
	public class FontViewModel : PropertyChangedBase
	{
		private readonly Action<string[], string[], FontType[], CIMFontVariation[][]> _selectedFontsChanged;
		private FontFamilyViewModel _selectedFont;
		private string _fontStyle;
		private CIMFontVariation[] _fontVariations;
		private int _symbolCount = 1;
		private bool _hasLoadedFontPreviews;

		public FontViewModel(Action<string[], string[], FontType[], CIMFontVariation[][]> selectedFontsChanged)
		{
			_selectedFontsChanged = selectedFontsChanged;
			UpdateCommand = new RelayCommand(item => Apply(item as Framework.Controls.ITreeViewItemProvider));
		}

		/// <summary>The installed font families, filled by the first Initialize.</summary>
		public ObservableCollection<FontFamilyViewModel> FontListCompositeCollection { get; } = new ObservableCollection<FontFamilyViewModel>();

		/// <summary>The family of the symbols; null when they differ.</summary>
		public FontFamilyViewModel SelectedFont
		{
			get => _selectedFont;
			set => SetProperty(ref _selectedFont, value);
		}

		/// <summary>The style of the symbols; null when they differ.</summary>
		public string FontStyle
		{
			get => _fontStyle;
			set => SetProperty(ref _fontStyle, value);
		}

		/// <summary>True once the list is filled, so its entries (and their previews) can be measured.</summary>
		public bool HasLoadedFontPreviews
		{
			get => _hasLoadedFontPreviews;
			private set => SetProperty(ref _hasLoadedFontPreviews, value);
		}

		/// <summary>Applies the family or style item it is given.</summary>
		public ICommand UpdateCommand { get; }

		public Task Initialize(IList<CIMTextSymbol> symbols)
		{
			_symbolCount = Math.Max(1, symbols.Count);
			var first = symbols.FirstOrDefault();
			bool same(Func<CIMTextSymbol, object> get) => first != null && symbols.All(s => Equals(get(s), get(first)));
			return Initialize(same(s => s.FontFamilyName) && same(s => s.FontType) ? first.FontFamilyName : null,
				same(s => s.FontStyleName) ? first.FontStyleName : null, first?.FontType ?? FontType.Unspecified, first?.FontVariationSettings);
		}

		public async Task Initialize(string fontFamilyName, string fontStyleName, FontType fontType, CIMFontVariation[] fontVariations)
		{
			if (FontListCompositeCollection.Count == 0)
			{
				var infos = await QueuedTask.Run(() => ((IMappingSettingsInternal)MappingModule.Current).GetAllAvailableFontInfo().ToList());
				foreach (var info in infos)
					FontListCompositeCollection.Add(new FontFamilyViewModel(info));
				HasLoadedFontPreviews = true;
			}
			FontStyle = fontStyleName;
			_fontVariations = fontVariations;
			SelectedFont = string.IsNullOrEmpty(fontFamilyName) ? null
				: FontListCompositeCollection.FirstOrDefault(f => f.Text == fontFamilyName && (fontType == FontType.Unspecified || f.FontType == fontType))
				?? new FontFamilyViewModel(fontFamilyName, fontType);
		}

		/// <summary>
		/// A style applies with its family; a family keeps the current style when it has one of that
		/// name, else takes its first. Variations stay only while the family does.
		/// </summary>
		private void Apply(Framework.Controls.ITreeViewItemProvider item)
		{
			var family = (item as FontStyleViewModel)?.Parent as FontFamilyViewModel ?? item as FontFamilyViewModel;
			if (family == null)
				return;
			var style = (item as FontStyleViewModel)?.Text
				?? family.Children.OfType<FontStyleViewModel>().Select(s => s.Text).FirstOrDefault(s => s == FontStyle)
				?? family.Children.OfType<FontStyleViewModel>().FirstOrDefault()?.Text;
			if (!family.Equals(SelectedFont))
				_fontVariations = null;
			SelectedFont = family;
			FontStyle = style;
			_selectedFontsChanged?.Invoke(Enumerable.Repeat(family.Text, _symbolCount).ToArray(), Enumerable.Repeat(style, _symbolCount).ToArray(),
				Enumerable.Repeat(family.FontType, _symbolCount).ToArray(), Enumerable.Repeat(_fontVariations, _symbolCount).ToArray());
		}
	}
}
