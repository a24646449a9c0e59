using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using QuaneniaSoftware.Compatibility;
using QuaneniaSoftware.Windows.Controls.Views.Primitives;
using QuaneniaSoftware.Windows.Data;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace QuaneniaSoftware.Windows.Controls.Views
{
	/// <summary>
	/// Represents a page contained in a <see cref="Book"/> control.
	/// </summary>
	[TemplatePart(Name = BindingShadowPartName, Type = typeof(Rectangle))]
	[TemplatePart(Name = FlippingShadowPartName, Type = typeof(System.Windows.Shapes.Path))]
	public class BookPage : ContentControl
	{
		/// <summary>
		/// Fully transparent black is used rather than Colors.Transparent so that gradients fade
		/// only in alpha and never blend toward white.
		/// </summary>
		private static readonly Color TransparentBlackColor = Color.FromArgb(0, 0, 0, 0);
		/// <summary>
		/// Alpha 68 of 255 gives a shadow about 27% opaque; the binding shadow's middle stop uses a
		/// third of this, 22 after integer division.
		/// </summary>
		private static readonly Color ShadowColor = Color.FromArgb(68, 0, 0, 0);

		/// <summary>
		/// Changing the face flips the direction of the binding shadow gradient, so the callback
		/// rebuilds it.
		/// </summary>
		private static readonly DependencyPropertyKey FacePropertyKey = DependencyPropertyEx.RegisterReadOnly("Face", typeof(BookPageFace), typeof(BookPage), new FrameworkPropertyMetadata(BookPageFace.Front, OnFacePropertyValueChanged));
		/// <summary>
		/// The value -1 is the default before the page is given a place in the book.
		/// </summary>
		private static readonly DependencyPropertyKey IndexPropertyKey = DependencyPropertyEx.RegisterReadOnly("Index", typeof(int), typeof(BookPage), new FrameworkPropertyMetadata(-1));
		private static readonly DependencyPropertyKey IsFirstPagePropertyKey = DependencyPropertyEx.RegisterReadOnly("IsFirstPage", typeof(bool), typeof(BookPage), new FrameworkPropertyMetadata(false));
		private static readonly DependencyPropertyKey IsLastPagePropertyKey = DependencyPropertyEx.RegisterReadOnly("IsLastPage", typeof(bool), typeof(BookPage), new FrameworkPropertyMetadata(false));
		/// <summary>
		/// Becoming or ceasing to be the reverse page changes both the clip set by Reset and the
		/// shadow, so both are redone.
		/// </summary>
		private static readonly DependencyPropertyKey IsReversePagePropertyKey = DependencyPropertyEx.RegisterReadOnly("IsReversePage", typeof(bool), typeof(BookPage), new FrameworkPropertyMetadata(false, OnIsReversePagePropertyValueChanged));
		private static readonly DependencyPropertyKey IsSelectedPropertyKey = DependencyPropertyEx.RegisterReadOnly("IsSelected", typeof(bool), typeof(BookPage), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the CornerRadius dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(BookPage), new FrameworkPropertyMetadata(new CornerRadius()));

		/// <summary>
		/// Identifies the Face dependency property.
		/// </summary>
		public static readonly DependencyProperty FaceProperty = FacePropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the Footer dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterProperty = DependencyProperty.Register("Footer", typeof(object), typeof(BookPage), new FrameworkPropertyMetadata(null, OnFooterPropertyValueChanged));

		/// <summary>
		/// Identifies the FooterTemplate dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterTemplateProperty = DependencyProperty.Register("FooterTemplate", typeof(DataTemplate), typeof(BookPage), new FrameworkPropertyMetadata(null, OnFooterTemplatePropertyValueChanged));

		/// <summary>
		/// Identifies the FooterTemplateSelector dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterTemplateSelectorProperty = DependencyProperty.Register("FooterTemplateSelector", typeof(DataTemplateSelector), typeof(BookPage), new FrameworkPropertyMetadata(null, OnFooterTemplateSelectorPropertyValueChanged));

		/// <summary>
		/// Identifies the Header dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(BookPage), new FrameworkPropertyMetadata(null, OnHeaderPropertyValueChanged));

		/// <summary>
		/// Identifies the HeaderTemplate dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(BookPage), new FrameworkPropertyMetadata(null, OnHeaderTemplatePropertyValueChanged));

		/// <summary>
		/// Identifies the HeaderTemplateSelector dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderTemplateSelectorProperty = DependencyProperty.Register("HeaderTemplateSelector", typeof(DataTemplateSelector), typeof(BookPage), new FrameworkPropertyMetadata(null, OnHeaderTemplateSelectorPropertyValueChanged));

		/// <summary>
		/// Identifies the Index dependency property.
		/// </summary>
		public static readonly DependencyProperty IndexProperty = IndexPropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the IsBindingShadowVisible dependency property.
		/// </summary>
		public static readonly DependencyProperty IsBindingShadowVisibleProperty = DependencyProperty.Register("IsBindingShadowVisible", typeof(bool), typeof(BookPage), new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Identifies the IsFirstPage dependency property.
		/// </summary>
		public static readonly DependencyProperty IsFirstPageProperty = IsFirstPagePropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the IsLastPage dependency property.
		/// </summary>
		public static readonly DependencyProperty IsLastPageProperty = IsLastPagePropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the IsReversePage dependency property.
		/// </summary>
		public static readonly DependencyProperty IsReversePageProperty = IsReversePagePropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the IsSelected dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = IsSelectedPropertyKey.DependencyProperty;

		/// <summary>
		/// This is internal and is bound to the parent book's Orientation in PrepareContainer; it
		/// picks whether flips and shadows run along the width or the height.
		/// </summary>
		internal static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(BookPage), new FrameworkPropertyMetadata(Orientation.Horizontal, OnOrientationPropertyValueChanged));

		private const string BindingShadowPartName = "PART_BindingShadow";
		private const string FlippingShadowPartName = "PART_FlippingShadow";

		/// <summary>
		/// Initializes the <see cref="BookPage"/> class.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static BookPage()
		{
			// Without this override the page would keep the ContentControl default style and the
			// shadow template parts would never be found.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(BookPage), new FrameworkPropertyMetadata(typeof(BookPage)));
		}

		/// <summary>
		/// Gets or sets the binding shadow.
		/// </summary>
		/// <remarks>The binding shadow is an optional part that's used to display the shadow effect near the binding.</remarks>
		private Rectangle BindingShadow { get; set; }

		/// <summary>
		/// Clears the specified container.
		/// </summary>
		/// <param name="book">The parent <see cref="Book"/>.</param>
		/// <param name="item">The item.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "book")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "item")]
		internal void ClearContainer(Book book, object item)
		{
			// The orientation binding is removed so a recycled container does not keep following a
			// book it no longer belongs to.
			this.ClearValue(OrientationProperty);
			// Content is cleared only for containers the book generated; a page added explicitly
			// keeps its own content.
			if (this.IsGeneratedContainer)
				this.ClearValue(ContentProperty);
		}

		/// <summary>
		/// Gets or sets the flipping shadow.
		/// </summary>
		private System.Windows.Shapes.Path FlippingShadow { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this object container was generated by the parent, or explicitly added.
		/// </summary>
		internal bool IsGeneratedContainer { get; set; }

		/// <summary>
		/// Called when the <see cref="FaceProperty"/> value changes.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnFacePropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is BookPage pageContainer)
				pageContainer.UpdateBindingShadow();
		}

		/// <summary>
		/// Called when the <see cref="FooterProperty"/> value changes.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnFooterPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is BookPage pageContainer)
				pageContainer.OnFooterChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Called when the <see cref="FooterTemplateProperty"/> value changes.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnFooterTemplatePropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is BookPage pageContainer)
				pageContainer.OnFooterTemplateChanged(e.OldValue as DataTemplate, e.NewValue as DataTemplate);
		}

		/// <summary>
		/// Called when the <see cref="FooterTemplateSelectorProperty"/> value changes.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnFooterTemplateSelectorPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is BookPage pageContainer)
				pageContainer.OnFooterTemplateSelectorChanged(e.OldValue as DataTemplateSelector, e.NewValue as DataTemplateSelector);
		}

		/// <summary>
		/// Called when the <see cref="HeaderProperty"/> value changes.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnHeaderPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is BookPage pageContainer)
				pageContainer.OnHeaderChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Called when the <see cref="HeaderTemplateProperty"/> value changes.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnHeaderTemplatePropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is BookPage pageContainer)
				pageContainer.OnHeaderTemplateChanged(e.OldValue as DataTemplate, e.NewValue as DataTemplate);
		}

		/// <summary>
		/// Called when the <see cref="HeaderTemplateSelectorProperty"/> value changes.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnHeaderTemplateSelectorPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is BookPage pageContainer)
				pageContainer.OnHeaderTemplateSelectorChanged(e.OldValue as DataTemplateSelector, e.NewValue as DataTemplateSelector);
		}

		/// <summary>
		/// Called when the <see cref="IsReversePageProperty"/> value changes.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnIsReversePagePropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is BookPage pageContainer)
			{
				// Reset comes first so the clip matches the new reverse state before the shadow is
				// redrawn.
				pageContainer.Reset();
				pageContainer.UpdateBindingShadow();
			}
		}

		/// <summary>
		/// Called when the <see cref="OrientationProperty"/> value changes.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnOrientationPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is BookPage pageContainer)
			{
				// A new orientation makes any clip or transform from an earlier flip wrong, so the
				// page is reset before the shadow follows the new axis.
				pageContainer.Reset();
				pageContainer.UpdateBindingShadow();
			}
		}

		/// <summary>
		/// Prepares the container for display.
		/// </summary>
		/// <param name="book">The parent <see cref="Book"/>.</param>
		/// <param name="item">The item.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "item")]
		internal void PrepareContainer(Book book, object item)
		{
			// Binding rather than copying keeps the page in step when the book's orientation
			// changes later.
			this.SetBinding(OrientationProperty, new System.Windows.Data.Binding("Orientation") { Source = book });
		}

		/// <summary>
		/// Resets the properties of the container for display.
		/// </summary>
		internal void Reset()
		{
			// A reverse page gets an empty clip, which hides it until UpdateReversePage sets a
			// real clip; other pages are left unclipped.
			this.Clip = this.IsReversePage ? new RectangleGeometry() : null;
			this.RenderTransform = null;

			if (this.BindingShadow != null)
				this.BindingShadow.Opacity = 1;

			if (this.FlippingShadow != null)
			{
				this.FlippingShadow.Clip = null;
				this.FlippingShadow.Data = null;
				this.FlippingShadow.Fill = null;
				this.FlippingShadow.Opacity = 1;
			}
		}

		/// <summary>
		/// Updates the <see cref="BindingShadow"/> part.
		/// </summary>
		private void UpdateBindingShadow()
		{
			// The binding shadow is an optional template part, so nothing is drawn when the
			// template does not supply it.
			if (this.BindingShadow != null)
			{
				bool isHorizontal = (Orientation)this.GetValue(OrientationProperty) == Orientation.Horizontal;
				// A front page darkens toward its far edge at offset 1, while a back page mirrors
				// the same stops to darken toward offset 0. For a front page the first 90% stays
				// clear, then it ramps to a third of the shadow by 96% and to full shadow at the
				// edge.
				var offsets = this.Face == BookPageFace.Front
					? new double[] { 0d, .9d, .96d, 1d }
					: new double[] { 1d, .1d, .04d, 0d };

				this.BindingShadow.Fill = new LinearGradientBrush()
				{
					StartPoint = new Point(0, 0),
					EndPoint = isHorizontal ? new Point(1, 0) : new Point(0, 1),
					GradientStops = 
					{
						new GradientStop() { Color = TransparentBlackColor, Offset = offsets[0]},
						new GradientStop() { Color = TransparentBlackColor, Offset = offsets[1] },
						new GradientStop() { Color = Color.FromArgb((byte)(ShadowColor.A / 3), ShadowColor.R, ShadowColor.G, ShadowColor.B), Offset = offsets[2]},
						new GradientStop() { Color = ShadowColor, Offset = offsets[3]},
					}
				};
			}
		}

		/// <summary>
		/// Updates the obverse page.
		/// </summary>
		/// <param name="transformData">The transform data.</param>
		internal void UpdateObversePage(BookPageTransformData transformData)
		{
			// The obverse page is clipped to the part not yet folded over, so the reverse page can
			// be drawn over the rest.
			this.Clip = transformData.ObversePageClip.ToPathGeometry();
		}

		/// <summary>
		/// Updates the revealed page.
		/// </summary>
		/// <param name="book">The parent book.</param>
		/// <param name="flipData">The flip data.</param>
		/// <param name="transformData">The transform data.</param>
		internal void UpdateRevealedPage(Book book,  BookPageFlipData flipData, BookPageTransformData transformData)
		{
			if (this.FlippingShadow != null)
			{
				var isHorizontal = (Orientation)this.GetValue(OrientationProperty) == Orientation.Horizontal;
				double actualWidth = this.ActualWidth;
				double actualHeight = this.ActualHeight;
				double flipDimension = isHorizontal ? actualWidth : actualHeight;
				double distance = transformData.BisectorPoint.DistanceTo(transformData.ConstrainedMousePosition);
				// Distance is measured as a fraction of the page size along the flip axis. A zero
				// size yields 0 so there is no division by zero before layout.
				double pctDistance = flipDimension != 0 ? distance / flipDimension : 0;

				var bisectorPoint = transformData.BisectorPoint;
				// The angle is taken in book coordinates, before the point is moved into page
				// coordinates, so the shadow runs from the nearest edge toward the fold.
				var angle = flipData.NearestEdgePoint.AngleTo(bisectorPoint).ToDegrees();
				bisectorPoint = book.TransformToVisual(this).Transform(bisectorPoint);

				var startPoint = bisectorPoint;
				// The gradient spans a third of the page size from the fold line along that angle.
				var endPoint = startPoint.GetPoint(flipDimension / 3, angle);

				var revealedPageClipBounds = transformData.RevealedPageClip.Bounds;
				// Brush points are relative to the bounds of the filled geometry by default, so
				// both points are scaled to the revealed clip bounds. For example, a point at X
				// 150 with bounds Left 100 and Width 200 becomes 0.25.
				startPoint = new Point((startPoint.X - revealedPageClipBounds.Left) / revealedPageClipBounds.Width, (startPoint.Y - revealedPageClipBounds.Top) / revealedPageClipBounds.Height);
				endPoint = new Point((endPoint.X - revealedPageClipBounds.Left) / revealedPageClipBounds.Width, (endPoint.Y - revealedPageClipBounds.Top) / revealedPageClipBounds.Height);

				this.FlippingShadow.Data = transformData.RevealedPageClip.ToPathGeometry();
				this.FlippingShadow.Fill = new LinearGradientBrush()
				{
					StartPoint = startPoint,
					EndPoint = endPoint,
					GradientStops =
					{
						new GradientStop() { Color = ShadowColor, Offset = 0 },
						new GradientStop() { Color = TransparentBlackColor, Offset = 1 },
					}
				};
				// The shadow stays fully opaque until the fold is 20% of the page away and then
				// fades, reaching zero at 120%.
				this.FlippingShadow.Opacity = (1.2d - pctDistance).Range(0, 1);
				// This stops the shadow geometry from being drawn outside the page's own area.
				this.FlippingShadow.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, actualWidth, actualHeight) };
			}
		}

		/// <summary>
		/// Updates the reverse page.
		/// </summary>
		/// <param name="transformData">The transform data.</param>
		internal void UpdateReversePage(BookPageTransformData transformData)
		{
			this.RenderTransform = transformData.ReversePageRenderTransform;
			this.Clip = transformData.ReversePageClip.ToPathGeometry();
			// The reverse page is raised above its siblings so the folded flap draws over all
			// other pages.
			this.SetValue(Panel.ZIndexProperty, int.MaxValue);
			bool isHorizontal = (Orientation)this.GetValue(OrientationProperty) == Orientation.Horizontal;
			double actualWidth = this.ActualWidth;
			double actualHeight = this.ActualHeight;
			double flipDimension = isHorizontal ? actualWidth : actualHeight;
			double distance = transformData.BisectorPoint.DistanceTo(transformData.ConstrainedMousePosition);
			double pctDistance = flipDimension != 0 ? distance / flipDimension : 0;

			if (this.BindingShadow != null)
				this.BindingShadow.Opacity = (pctDistance - 0.5d).Range(0, 1);

			if (this.FlippingShadow != null)
			{
				this.FlippingShadow.Data = transformData.ReversePageClip.ToPathGeometry();
				// The normalized corners set the gradient axis. Point2 runs across the width and
				// Point4 runs down the height, chosen by orientation.
				var reverseWarpedPageNormalized = transformData.ReversePageClip.Normalize();
				// The dark band sits near the fold: at 96% of the way for a front face and at 4%
				// for a back face.
				var offsets = this.Face == BookPageFace.Front
					? new double[] { 0, .96, 1 }
					: new double[] { 0, .04, 1 };
				this.FlippingShadow.Fill = new LinearGradientBrush()
				{
					StartPoint = reverseWarpedPageNormalized.Point1,
					EndPoint = isHorizontal ? reverseWarpedPageNormalized.Point2 : reverseWarpedPageNormalized.Point4,
					GradientStops =
					{
						new GradientStop() { Color = TransparentBlackColor, Offset = offsets[0]},
						new GradientStop() { Color = ShadowColor, Offset = offsets[1] },
						new GradientStop() { Color = TransparentBlackColor, Offset = offsets[2]},
					},
				};
				// The same fade as on the revealed page keeps the two shadows in step.
				this.FlippingShadow.Opacity = (1.2d - pctDistance).Range(0, 1);
				this.FlippingShadow.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, actualWidth, actualHeight) };
			}
		}

		/// <summary>
		/// Gets or sets the corner radius of the page.
		/// </summary>
		/// <value>The corner radius.</value>
		public CornerRadius CornerRadius
		{
			get => (CornerRadius)GetValue(CornerRadiusProperty);
			set => SetValue(CornerRadiusProperty, value);
		}

		/// <summary>
		/// Gets the face of the <see cref="BookPage"/>.
		/// </summary>
		/// <value>The <see cref="BookPageFace"/>.</value>
		public BookPageFace Face
		{
			get => (BookPageFace)GetValue(FaceProperty);
			internal set => SetValue(FacePropertyKey, value);
		}

		/// <summary>
		/// Gets or sets the footer content.
		/// </summary>
		/// <value>The footer content.</value>
		public object Footer
		{
			get => GetValue(FooterProperty);
			set => SetValue(FooterProperty, value);
		}

		/// <summary>
		/// Gets or sets the template used to display the footer.
		/// </summary>
		/// <value>The footer template.</value>
		public DataTemplate FooterTemplate
		{
			get => (DataTemplate)GetValue(FooterTemplateProperty);
			set => SetValue(FooterTemplateProperty, value);
		}

		/// <summary>
		/// Gets or sets the selector that chooses the template used to display the footer.
		/// </summary>
		/// <value>The footer template selector.</value>
		public DataTemplateSelector FooterTemplateSelector
		{
			get => (DataTemplateSelector)GetValue(FooterTemplateSelectorProperty);
			set => SetValue(FooterTemplateSelectorProperty, value);
		}

		/// <summary>
		/// Gets or sets the header content.
		/// </summary>
		/// <value>The header content.</value>
		public object Header
		{
			get => GetValue(HeaderProperty);
			set => SetValue(HeaderProperty, value);
		}

		/// <summary>
		/// Gets or sets the template used to display the header.
		/// </summary>
		/// <value>The header template.</value>
		public DataTemplate HeaderTemplate
		{
			get => (DataTemplate)GetValue(HeaderTemplateProperty);
			set => SetValue(HeaderTemplateProperty, value);
		}

		/// <summary>
		/// Gets or sets the selector that chooses the template used to display the header.
		/// </summary>
		/// <value>The header template selector.</value>
		public DataTemplateSelector HeaderTemplateSelector
		{
			get => (DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty);
			set => SetValue(HeaderTemplateSelectorProperty, value);
		}

		/// <summary>
		/// Gets the index of the page.
		/// </summary>
		/// <value>The index of the page.</value>
		public int Index
		{
			get => (int)GetValue(IndexProperty);
			internal set => SetValue(IndexPropertyKey, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the binding shadow is visible.
		/// </summary>
		/// <value>
		/// <c>true</c> if the binding shadow is visible; otherwise, <c>false</c>.
		/// </value>
		public bool IsBindingShadowVisible
		{
			get => (bool)GetValue(IsBindingShadowVisibleProperty);
			set => SetValue(IsBindingShadowVisibleProperty, value);
		}

		/// <summary>
		/// Gets a value indicating whether the page is the first page in the book.
		/// </summary>
		/// <value>
		/// <c>true</c> if the page is the first page in the book; otherwise, <c>false</c>.
		/// </value>
		public bool IsFirstPage
		{
			get => (bool)GetValue(IsFirstPageProperty);
			internal set => SetValue(IsFirstPagePropertyKey, value);
		}

		/// <summary>
		/// Gets a value indicating whether the page is the last page in the book.
		/// </summary>
		/// <value>
		/// <c>true</c> if the page is the last page in the book; otherwise, <c>false</c>.
		/// </value>
		public bool IsLastPage
		{
			get => (bool)GetValue(IsLastPageProperty);
			internal set => SetValue(IsLastPagePropertyKey, value);
		}

		/// <summary>
		/// Gets a value indicating whether the page is the reverse page of the page-fold that's being flipped.
		/// </summary>
		/// <value>
		/// <c>true</c> if the page is the reverse page of the page-fold that's being flipped; otherwise, <c>false</c>.
		/// </value>
		public bool IsReversePage
		{
			get => (bool)GetValue(IsReversePageProperty);
			internal set => SetValue(IsReversePagePropertyKey, value);
		}

		/// <summary>
		/// Gets a value indicating whether this object is selected.
		/// </summary>
		public bool IsSelected
		{
			get => (bool)GetValue(IsSelectedProperty);
			internal set => SetValue(IsSelectedPropertyKey, value);
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The part may be missing or of another type, and then it stays null; every use checks
			// for that. The shadow is rebuilt at once because property changes made before the
			// template was applied found no part.
			this.BindingShadow = this.GetTemplateChild(BindingShadowPartName) as Rectangle;
			this.UpdateBindingShadow();

			this.FlippingShadow = this.GetTemplateChild(FlippingShadowPartName) as System.Windows.Shapes.Path;
		}

		/// <summary>
		/// Raises the <see cref="FooterProperty"/> change notification.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnFooterChanged(object oldValue, object newValue)
		{
		}

		/// <summary>
		/// Raises the <see cref="FooterTemplateProperty"/> change notification.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnFooterTemplateChanged(DataTemplate oldValue, DataTemplate newValue)
		{
		}

		/// <summary>
		/// Raises the <see cref="FooterTemplateSelectorProperty"/> change notification.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnFooterTemplateSelectorChanged(DataTemplateSelector oldValue, DataTemplateSelector newValue)
		{
		}

		/// <summary>
		/// Raises the <see cref="HeaderProperty"/> change notification.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnHeaderChanged(object oldValue, object newValue)
		{
		}

		/// <summary>
		/// Raises the <see cref="HeaderTemplateProperty"/> change notification.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnHeaderTemplateChanged(DataTemplate oldValue, DataTemplate newValue)
		{
		}

		/// <summary>
		/// Raises the <see cref="HeaderTemplateSelectorProperty"/> change notification.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnHeaderTemplateSelectorChanged(DataTemplateSelector oldValue, DataTemplateSelector newValue)
		{
		}
	}
}
