/*
 * Wraps a link chart node for data binding. Identity, name, overview color and preview images are
 * read straight from the wrapped node, while label, frame, selection and path flags live here and
 * raise change notifications. SetProperties takes a batch of entity property changes and writes
 * each one either into this object or into the node. It then raises notifications for the values
 * computed from the node.
 */
using System.Collections.Generic;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Common.Models;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
	/// <summary>
	/// What a link chart graph node carries as its tag: the entity's node with the label font and the
	/// path and selection state that the analyses and styles read.
	/// </summary>
	public sealed class LinkChartNodeViewModel : PropertyChangedBase
	{
		internal LinkChartNodeViewModel(LinkChartNode node, Typeface typeface)
		{
			Node = node;
			Typeface = typeface;
		}

		internal LinkChartNode Node { get; }
		public Typeface Typeface { get; }

		public string NodeSetUri => Node.EntitySourceMapUri;
		public long Oid => Node.Oid;
		public string Key => Node.Key;

		public string FullName
		{
			get => Node.FullName;
			set { Node.FullName = value; NotifyPropertyChanged(); }
		}

		/// <summary>
		/// Computed from the node on each read, so a change to the node's color shows only after
		/// SetProperties raises this property's notification.
		/// </summary>
		public Color OverviewSymbolColor => ToColor(Node.OverviewSymbolColor);

		public ImageSource PreviewImage => Node.PreviewImages.DefaultImageSource;
		public ImageSource HighlightedPreviewImage => Node.PreviewImages.HighlightedImageSource;
		/// <summary>
		/// Both scaled sizes fall back to 0 when the node has no default image.
		/// </summary>
		public double PreviewImageHeightScaled => PreviewImage?.Height ?? 0;
		public double PreviewImageWidthScaled => PreviewImage?.Width ?? 0;

		private double _fontSize;
		public double FontSize { get => _fontSize; set => SetProperty(ref _fontSize, value); }

		private Brush _fontColorBrush;
		public Brush FontColorBrush { get => _fontColorBrush; set => SetProperty(ref _fontColorBrush, value); }

		private bool _displayNodeFrame;
		public bool DisplayNodeFrame { get => _displayNodeFrame; set => SetProperty(ref _displayNodeFrame, value); }

		private bool _displayNodeLabel;
		public bool DisplayNodeLabel { get => _displayNodeLabel; set => SetProperty(ref _displayNodeLabel, value); }

		private bool _isSelected;
		public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

		private bool _isInPath;
		public bool IsInPath { get => _isInPath; set => SetProperty(ref _isInPath, value); }

		private bool _isSourceInPath;
		public bool IsSourceInPath { get => _isSourceInPath; set => SetProperty(ref _isSourceInPath, value); }

		private bool _isTargetInPath;
		public bool IsTargetInPath { get => _isTargetInPath; set => SetProperty(ref _isTargetInPath, value); }

		private static Color ToColor(CIMColor cimColor)
		{
			// A null conversion gives Transparent. CIM alpha is a 0–100 percentage scaled to a
			// byte, so an alpha of 50 becomes 50 * 255 / 100, cast to 127.
			var rgb = ColorFactory.Instance.ConvertToRGB(cimColor);
			return rgb == null ? Colors.Transparent
				: Color.FromArgb((byte)(rgb.Alpha * 255 / 100), (byte)rgb.R, (byte)rgb.G, (byte)rgb.B);
		}

		/// <summary>
		/// Takes the entity's changed properties into the node; a new symbol image (not the default one) replaces the preview.
		/// </summary>
		internal void SetProperties(Dictionary<LinkChartEntityProperty, object> changes, ImageSourceCacheItem imageSource)
		{
			foreach (var change in changes)
			{
				switch (change.Key)
				{
					case LinkChartEntityProperty.LabelFieldName:
						// Any non-string value, null included, sets FullName to null.
						FullName = change.Value as string;
						break;
					// Each guarded case matches only when the value has the expected type;
					// otherwise the change is silently skipped.
					case LinkChartEntityProperty.LabelingInfo_ShowLabels when change.Value is bool showLabels:
						DisplayNodeLabel = showLabels;
						break;
					case LinkChartEntityProperty.DrawingInfo_ShowNodeFrames when change.Value is bool showFrames:
						DisplayNodeFrame = showFrames;
						break;
					case LinkChartEntityProperty.LabelingInfo_FontSize when change.Value is double fontSize:
						FontSize = fontSize;
						break;
					case LinkChartEntityProperty.LabelingInfo_FontColor when change.Value is CIMColor fontColor:
						FontColorBrush = new SolidColorBrush(ToColor(fontColor));
						// Freezing makes the brush read-only, which lets WPF share it across
						// threads.
						FontColorBrush.Freeze();
						break;
					case LinkChartEntityProperty.DrawingInfo_OverrideOverviewSymbolColor when change.Value is bool overridden:
						// These two cases write only to the node; the OverviewSymbolColor
						// notification after the loop surfaces them.
						Node.NodeOverviewSymbologyColorOverriden = overridden;
						break;
					case LinkChartEntityProperty.DrawingInfo_OverviewSymbolColor when change.Value is CIMColor overviewColor:
						Node.OverviewSymbolColor = overviewColor;
						break;
				}
			}
			// A default cache item means no new symbol image, so the current preview is kept.
			if (!imageSource.Equals(default(ImageSourceCacheItem)))
			{
				Node.PreviewImages = imageSource;
			}
			// Raised even when the dictionary is empty or nothing matched.
			NotifyPropertyChanged(nameof(OverviewSymbolColor));
			NotifyPropertyChanged(nameof(PreviewImage));
		}
	}
}
