using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Products.Ribbon;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
	/// <summary>
	/// Represents a <see cref="PopupGallery"/> bound to a color scheme.
	/// </summary>
	public class ColorPickerGallery : PopupGallery
	{
		#region Private Fields
		/// <summary>
		/// Holds the source brushes followed by the generated shade brushes; it is created on first
		/// use, rebuilt in place and returned as the categorized items source.
		/// </summary>
		QuaneniaSoftware.Windows.DeferrableObservableCollection<System.Windows.Media.SolidColorBrush> brushes;
		#endregion

		#region Public Dependency Properties

		/// <summary>
		/// Identifies the <see cref="LayoutBehavior"/> attached property.
		/// </summary>
		public static readonly DependencyProperty LayoutBehaviorProperty = DependencyProperty.RegisterAttached("LayoutBehavior", typeof(ColorPickerGalleryItemLayoutBehavior), typeof(ColorPickerGallery), new FrameworkPropertyMetadata(ColorPickerGalleryItemLayoutBehavior.Default));

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes static members of the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ColorPickerGallery"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ColorPickerGallery()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPickerGallery), new FrameworkPropertyMetadata(typeof(ColorPickerGallery)));
			// Rebuilding only runs when the brushes are read; this callback just moves the change
			// subscription from the old collection to the new one.
			PopupGallery.CategorizedItemsSourceProperty.OverrideMetadata(typeof(ColorPickerGallery), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnCategorizedItemsSourcePropertyValueChanged)));
			// Ten columns match the ten colors in DefaultThemeColors and in StandardColors.
			PopupGallery.InitialColumnCountProperty.OverrideMetadata(typeof(ColorPickerGallery), new FrameworkPropertyMetadata(10));
			PopupGallery.VerticalScrollBarVisibilityProperty.OverrideMetadata(typeof(ColorPickerGallery), new FrameworkPropertyMetadata(System.Windows.Controls.ScrollBarVisibility.Disabled));
		}

		/// <summary>
		/// Called when the collection of items changes.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
		private void OnCategorizedItemSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Any change in the source collection rebuilds every brush, including all of the
			// generated shades.
			this.UpdateBrushes();
		}

		/// <summary>
		/// Called when the value of the <see cref="PopupGallery.CategorizedItemsSource"/> property has changed.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Windows.DependencyObject"/> to which the <see cref="T:System.Windows.DependencyProperty"/> is attached.</param>
		/// <param name="e">The <see cref="T:System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private static void OnCategorizedItemsSourcePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			ColorPickerGallery gallery = (ColorPickerGallery) obj;

			// Unwire the old collection
			INotifyCollectionChanged oldValue = e.OldValue as INotifyCollectionChanged;
			// Unsubscribing from the old collection stops it from keeping this gallery alive and
			// stops it from causing further rebuilds.
			if (oldValue != null)
				oldValue.CollectionChanged -= gallery.OnCategorizedItemSourceCollectionChanged;

			// Wire the new collection
			INotifyCollectionChanged newValue = e.NewValue as INotifyCollectionChanged;
			if (newValue != null)
				newValue.CollectionChanged += gallery.OnCategorizedItemSourceCollectionChanged;
		}

		/// <summary>
		/// Updates the internal collection of brushes by extrapolating data from the source.
		/// </summary>
		private void UpdateBrushes()
		{
			// Ensure brushes is allocated
			if (this.brushes == null)
				this.brushes = new QuaneniaSoftware.Windows.DeferrableObservableCollection<System.Windows.Media.SolidColorBrush>();

			// Clear any prior values
			this.brushes.Clear();

			// Skip processing if source is missing
			if (this.CategorizedItemsSource == null)
				return;

			// Begin bulk changes
			this.brushes.BeginUpdate();
			// The clear above runs outside the batch, so it notifies on its own. EndUpdate in the
			// finally block always closes the batch, even when a brush conversion throws.
			try
			{
				// Add source brushes
				foreach (object item in this.CategorizedItemsSource)
				{
					// Only SolidColorBrush items are used; anything else in the source is dropped.
					System.Windows.Media.SolidColorBrush brush = item as System.Windows.Media.SolidColorBrush;
					if (brush != null)
						this.brushes.Add(brush);
				}

				// Add theme brushes
				int lightDarkCount = 5;
				// Each row lists the shade percentages, from first to last, for one kind of base
				// color: white, black, bright colors (W3C brightness above 178), and all other
				// colors. Negative values darken and positive values lighten.
				int[][] shadePercentages = new int[4][] 
					{	
						new int[] {-5, -15, -25, -35, -50},
						new int[] { 50,  35,  25,  15,   5},
						new int[] {-10, -25, -50, -75, -90},
						new int[] { 80,  60,  40, -25, -50}
					};

				List<System.Windows.Media.SolidColorBrush> themeBrushes = new List<System.Windows.Media.SolidColorBrush>();
				// The loop runs over shade steps on the outside and base colors on the inside, so
				// the shades are added row by row: the first shade of every Shaded color, then the
				// second shade of every one, and so on.
				for (int i = 0; i < lightDarkCount; i++)
				{
					// This includes only brushes that were already present, because new shades go
					// into themeBrushes and are added after the loop.
					foreach (System.Windows.Media.SolidColorBrush parentBrush in this.brushes)
					{
						if (ColorPickerGallery.GetLayoutBehavior(parentBrush) == ColorPickerGalleryItemLayoutBehavior.Shaded)
						{
							// Get the base color
							UIColor baseColor = UIColor.FromColor(parentBrush.Color);

							// Create the shaded color brush
							System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush();
							// Each shade takes its parent's category so it is grouped under the
							// same heading.
							ColorPickerGallery.SetCategory(brush, ColorPickerGallery.GetCategory(parentBrush));

							// Determine type of item
							if (i == 0)
								ColorPickerGallery.SetLayoutBehavior(brush, ColorPickerGalleryItemLayoutBehavior.GroupStart);
							else if (i == lightDarkCount - 1)
								ColorPickerGallery.SetLayoutBehavior(brush, ColorPickerGalleryItemLayoutBehavior.GroupEnd);
							else
								ColorPickerGallery.SetLayoutBehavior(brush, ColorPickerGalleryItemLayoutBehavior.GroupInner);

							// Determine the tooltip
							string tooltip = ScreenTipService.GetScreenTipHeader(parentBrush) as string;
							// A separator is added only when the parent has a header, so a parent
							// without a header gives a tooltip such as "Darker 25%" with no
							// leading comma.
							if (!string.IsNullOrEmpty(tooltip))
								tooltip += ", ";

							// Determine shade to use
							int percentIndex = 3;
							// Exact white and black are tested first, so pure white uses the first
							// row even though its brightness is also above 178.
							if (parentBrush.Color == System.Windows.Media.Colors.White)
								percentIndex = 0;
							else if (parentBrush.Color == System.Windows.Media.Colors.Black)
								percentIndex = 1;
							else if (baseColor.W3CBrightness > 178)
								percentIndex = 2;
							int percent = shadePercentages[percentIndex][i];

							// Modify brightness
							if (percent < 0)
							{
								// Darkening scales the lightness toward zero. For example,
								// lightness 0.6 at -25 gives 0.6 × 75 / 100 = 0.45.
								baseColor.HlsLightness = baseColor.HlsLightness * (100 + percent) / 100;

								tooltip = tooltip + SR.GetString(SRName.UIColorPickerGalleryItemShadeDarkerToolTip) + " " + Math.Abs(percent).ToString() + "%";
							}
							else
							{
								// Lightening moves the lightness toward 1 by the given share of
								// the remaining gap. For example, lightness 0.4 at 60 gives 0.4 +
								// 0.6 × 0.6 = 0.76.
								baseColor.HlsLightness = baseColor.HlsLightness + (1 - baseColor.HlsLightness) * percent / 100;

								tooltip = tooltip + SR.GetString(SRName.UIColorPickerGalleryItemShadeLighterToolTip) + " " + percent.ToString() + "%";
							}

							// Set the brush properties
							ScreenTipService.SetScreenTipHeader(brush, tooltip);
							// Setting Color after the screen tip means each brush is complete
							// before it is added.
							brush.Color = baseColor.ToColor();

							// Add to theme brushes (so as to not modify the base collection we are iterating)
							themeBrushes.Add(brush);
						}
					}
				}

				// Add all values into the base collection
				foreach (System.Windows.Media.SolidColorBrush brush in themeBrushes)
					this.brushes.Add(brush);
			}
			finally
			{
				// End bulk changes
				this.brushes.EndUpdate();
			}
		}
		#endregion

		#region Public Static Properties

		/// <summary>
		/// Gets the default theme colors.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public static System.Windows.Media.Color[] DefaultThemeColors
		{
			get
			{
				// This returns a new array on every read, so callers can modify the result without
				// affecting other callers.
				return new System.Windows.Media.Color[10]
				{
					System.Windows.Media.Color.FromRgb(255, 255, 255),
					System.Windows.Media.Color.FromRgb(  0,   0,   0),
					System.Windows.Media.Color.FromRgb(238, 236, 225),
					System.Windows.Media.Color.FromRgb( 31,  73, 125),
					System.Windows.Media.Color.FromRgb( 79, 129, 189),
					System.Windows.Media.Color.FromRgb(192,  80,  77),
					System.Windows.Media.Color.FromRgb(155, 187,  89),
					System.Windows.Media.Color.FromRgb(128, 100, 162),
					System.Windows.Media.Color.FromRgb( 75, 172, 198),
					System.Windows.Media.Color.FromRgb(247, 150,  70)
				};
			}
		}

		/// <summary>
		/// Gets the standard theme colors.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public static System.Windows.Media.Color[] StandardColors
		{
			get
			{
				// This returns a new array on every read, so changes made by one caller are not
				// seen by others.
				return new System.Windows.Media.Color[10]
				{
					System.Windows.Media.Color.FromRgb(192,   0,   0),
					System.Windows.Media.Color.FromRgb(255,   0,   0),
					System.Windows.Media.Color.FromRgb(255, 192,   0),
					System.Windows.Media.Color.FromRgb(255, 255,   0),
					System.Windows.Media.Color.FromRgb(146, 208,  80),
					System.Windows.Media.Color.FromRgb(  0, 176,  80),
					System.Windows.Media.Color.FromRgb(  0, 176, 240),
					System.Windows.Media.Color.FromRgb(  0, 112, 192),
					System.Windows.Media.Color.FromRgb(  0,  32,  96),
					System.Windows.Media.Color.FromRgb(112,  48, 160),
				};
			}
		}

		#endregion

		#region Protected Event Handlers and Overridden Methods

		/// <summary>
		/// Gets the source that was adapted into <see cref="CategorizedItemsSource"/>.
		/// </summary>
		/// <returns>The categorized items source.</returns>
		protected override IEnumerable GetCategorizedItemsSource()
		{
			// Rebuilds the brushes each time the source is requested, so the result always
			// reflects the current source items.
			this.UpdateBrushes();

			// With no source, the gallery shows nothing, even though the brushes collection has
			// just been cleared and still exists.
			if (this.CategorizedItemsSource == null)
				return null;
			else
				return brushes;
		}

		/// <summary>
		/// Gets the value of the <see cref="ColorPickerGalleryItemLayoutBehavior"/> attached property on the element.
		/// </summary>
		/// <param name="obj">The element.</param>
		/// <returns>
		/// The value of the <see cref="ColorPickerGalleryItemLayoutBehavior"/> attached property on the element.
		/// </returns>
		public static ColorPickerGalleryItemLayoutBehavior GetLayoutBehavior(DependencyObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			return (ColorPickerGalleryItemLayoutBehavior)obj.GetValue(ColorPickerGallery.LayoutBehaviorProperty);
		}

		/// <summary>
		/// Sets the value of the <see cref="ColorPickerGalleryItemLayoutBehavior"/> attached property on the element.
		/// </summary>
		/// <param name="obj">The element.</param>
		/// <param name="value">The behavior.</param>
		public static void SetLayoutBehavior(DependencyObject obj, ColorPickerGalleryItemLayoutBehavior value)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			obj.SetValue(ColorPickerGallery.LayoutBehaviorProperty, value);
		}
		#endregion
	}
}
