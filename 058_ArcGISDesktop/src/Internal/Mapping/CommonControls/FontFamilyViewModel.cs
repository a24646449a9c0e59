using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	/// <summary>
	/// A font family in the font list: its name and type, with its styles as children.
	/// Two families are equal when their names and types are.
	/// </summary>
	public class FontFamilyViewModel : PropertyChangedBase, ITreeViewItemProvider
	{
		private bool _isExpanded, _isSelected;
		private ImageSource _previewImage;

		public FontFamilyViewModel(FontFamilyInfo info)
		{
			Text = info.FamilyName;
			FontType = info.FontType;
			foreach (var style in info.FontStyles)
				Children.Add(new FontStyleViewModel(this, style));
		}

		/// <summary>A family named by a symbol but not in the font list has no styles.</summary>
		public FontFamilyViewModel(string name, FontType fontType)
		{
			Text = name;
			FontType = fontType;
		}

		/// <summary>A copy of another family, with copies of its styles when <paramref name="withStyles"/>.</summary>
		public FontFamilyViewModel(FontFamilyViewModel other, bool withStyles) : this(other.Text, other.FontType)
		{
			if (withStyles)
				foreach (var style in other.Children)
					Children.Add(new FontStyleViewModel(this, ((FontStyleViewModel)style).Text));
		}

		public string Text { get; }

		public FontType FontType { get; }

		/// <summary>A sample drawn in the family, made when first read.</summary>
		public ImageSource PreviewImage => _previewImage ??= MakePreview();

		private ImageSource MakePreview()
		{
			var text = new FormattedText("Abc", CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface(Text), 14, Brushes.Black, 1.0);
			var image = new DrawingImage(new GeometryDrawing(Brushes.Black, null, text.BuildGeometry(new Point())));
			image.Freeze();
			return image;
		}

		public ObservableCollection<ITreeViewItemProvider> Children { get; } = new ObservableCollection<ITreeViewItemProvider>();

		public bool HasDummyChild => false;

		public bool IsExpanded
		{
			get => _isExpanded;
			set => SetProperty(ref _isExpanded, value);
		}

		public bool IsSelected
		{
			get => _isSelected;
			set => SetProperty(ref _isSelected, value);
		}

		public ITreeViewItemProvider Parent => null;

		public bool IsLoadingChildren => false;

		public override bool Equals(object obj) => obj is FontFamilyViewModel other && other.Text == Text && other.FontType == FontType;

		public override int GetHashCode() => (Text, FontType).GetHashCode();

		public override string ToString() => Text;
	}

	/// <summary>A style of a font family in the font list.</summary>
	public class FontStyleViewModel : PropertyChangedBase, ITreeViewItemProvider
	{
		private bool _isExpanded, _isSelected;

		public FontStyleViewModel(FontFamilyViewModel family, string style)
		{
			Parent = family;
			Text = style;
		}

		public string Text { get; }

		public ObservableCollection<ITreeViewItemProvider> Children { get; } = new ObservableCollection<ITreeViewItemProvider>();

		public bool HasDummyChild => false;

		public bool IsExpanded
		{
			get => _isExpanded;
			set => SetProperty(ref _isExpanded, value);
		}

		public bool IsSelected
		{
			get => _isSelected;
			set => SetProperty(ref _isSelected, value);
		}

		public ITreeViewItemProvider Parent { get; }

		public bool IsLoadingChildren => false;

		public override string ToString() => Text;
	}
}
