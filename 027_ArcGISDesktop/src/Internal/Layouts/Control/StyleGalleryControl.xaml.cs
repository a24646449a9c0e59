/*
 * The control creates its own view model, and its StyleItemType string drives that view model.
 * Each change is parsed into the StyleItemType enum and copied to the view model. The value picks
 * a named DataTemplate resource, whose root element is resized to the image size for that item
 * type. The template and a small image are then handed to the view model. A string that does not
 * parse, or a null view model, leaves the view model untouched.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
	/// <summary>
	/// Interaction logic for StyleGalleryControl.xaml
	/// </summary>
	public partial class StyleGalleryControl : UserControl
	{
		// Using a DependencyProperty as the backing store for ViewModel.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ViewModelProperty =
				DependencyProperty.Register("ViewModel", typeof(StyleGalleryControlVM), typeof(StyleGalleryControl));

		// Using a DependencyProperty as the backing store for StyleItemType.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty StyleItemTypeProperty = DependencyProperty.RegisterAttached("StyleItemType", typeof(String), typeof(StyleGalleryControl),
										new FrameworkPropertyMetadata("Unknown", OnStyleItemTypeChanged) { BindsTwoWayByDefault = false });

		public StyleGalleryControl()
		{
			// Assigned before InitializeComponent, so a StyleItemType applied while the XAML loads
			// already finds a view model, since the change handler does nothing while ViewModel is
			// null.
			ViewModel = new StyleGalleryControlVM();
			InitializeComponent();
		}

		/// <summary>
		/// The ViewModel property
		/// </summary>
		internal StyleGalleryControlVM ViewModel
		{
			get { return (StyleGalleryControlVM)GetValue(ViewModelProperty); }
			// SetCurrentValue changes the value without replacing a binding or style setter on the
			// property.
			set { SetCurrentValue(ViewModelProperty, value); }
		}

		/// <summary>
		/// Handles changes to the <see cref="StyleItemTypeProperty"/>.
		/// </summary>
		private static void OnStyleItemTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			if (d as StyleGalleryControl is StyleGalleryControl styleGalleryControl)
			{
				// This TryParse overload is case-sensitive and also accepts numeric strings, so
				// "grid" fails while "Grid" or a matching number succeeds.
				if (styleGalleryControl.ViewModel != null && Enum.TryParse(styleGalleryControl.StyleItemType, out StyleItemType result))
				{
					styleGalleryControl.ViewModel.StyleItemType = result;

					string templateName = null;
					switch (result)
					{
						case ArcGIS.Desktop.Mapping.StyleItemType.Grid:
							templateName = "GridTemplate";
							break;
						case ArcGIS.Desktop.Mapping.StyleItemType.Legend:
							templateName = "LegendTemplate";
							break;
						case ArcGIS.Desktop.Mapping.StyleItemType.LegendItem:
							templateName = "LegendItemTemplate";
							break;
						case ArcGIS.Desktop.Mapping.StyleItemType.NorthArrow:
							templateName = "NorthArrowTemplate";
							break;
						case ArcGIS.Desktop.Mapping.StyleItemType.ScaleBar:
							templateName = "ScaleBarTemplate";
							break;
						case ArcGIS.Desktop.Mapping.StyleItemType.TableFrame:
							templateName = "TableFrameTemplate";
							break;
						case ArcGIS.Desktop.Mapping.StyleItemType.TableFrameField:
							templateName = "TableFrameFieldTemplate";
							break;
					}
					// Item types without a case here keep whatever StyleItemTemplate the view
					// model already held.
					if (!String.IsNullOrEmpty(templateName))
					{
						var dataTemplate = styleGalleryControl.FindResource(templateName) as DataTemplate;
						var size = StyleItemInternal.GetImageSize(result, 32, true);
						// The size is set on the shared template's root factory, so it applies to
						// every element later built from this resource.
						dataTemplate?.VisualTree?.FirstChild?.SetValue(FrameworkElement.WidthProperty, size.Width);
						dataTemplate?.VisualTree?.FirstChild?.SetValue(FrameworkElement.HeightProperty, size.Height);
						styleGalleryControl.ViewModel.StyleItemTemplate = dataTemplate;
					}

					// Runs for every parsed type, including those that got no template.
					styleGalleryControl.ViewModel.StyleImage = StyleItemInternal.GetSmallImage(result);
				}
			}
		}

		/// <summary>
		/// The style item type name
		/// </summary>
		public String StyleItemType
		{
			get { return (String)GetValue(StyleItemTypeProperty); }
			set { SetCurrentValue(StyleItemTypeProperty, value); }
		}
	}
}
