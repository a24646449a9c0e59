using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>
	/// Represents a control that displays rich information in a modern style, commonly used
	/// as a tile for representing a single result in a list. It offers optional sections
	/// including a cover image or content, header, body, footer and shadow.
	/// </summary>
	[
		TemplatePart(Name = Card.ContentPresenterPartName, Type = typeof(ContentPresenter)),
		TemplatePart(Name = Card.CoverPresenterPartName, Type = typeof(ContentPresenter)),
		TemplatePart(Name = Card.FooterPresenterPartName, Type = typeof(ContentPresenter)),
		TemplatePart(Name = Card.HeaderPresenterPartName, Type = typeof(ContentPresenter)),
		TemplatePart(Name = Card.ThumbnailPresenterPartName, Type = typeof(ContentPresenter))
	]
	public class Card : Button
	{
		/// <summary>
		/// Identifies the read-only <see cref="HasFooterSeparation"/> dependency property key.
		/// </summary>
		private static readonly DependencyPropertyKey HasFooterSeparationPropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(HasFooterSeparation),
			typeof(bool),
			typeof(Card),
			new FrameworkPropertyMetadata(false)
        );

		/// <summary>
		/// Identifies the read-only <see cref="HasHeaderContent"/> dependency property key.
		/// </summary>
		private static readonly DependencyPropertyKey HasHeaderContentPropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(HasHeaderContent),
			typeof(bool),
			typeof(Card),
			new FrameworkPropertyMetadata(false)
        );

		/// <summary>
		/// Identifies the read-only <see cref="HasHeaderSeparation"/> dependency property key.
		/// </summary>
		private static readonly DependencyPropertyKey HasHeaderSeparationPropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(HasHeaderSeparation),
			typeof(bool),
			typeof(Card),
			new FrameworkPropertyMetadata(false)
		);

        /// <summary>
        /// Identifies the <see cref="BadgeHorizontalAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BadgeHorizontalAlignmentProperty = DependencyProperty.RegisterAttached(
            nameof(BadgeHorizontalAlignment), 
            typeof(AdornmentHorizontalAlignment), 
            typeof(Card),
            new FrameworkPropertyMetadata(AdornmentHorizontalAlignment.CenterOnTargetRightEdge));

        /// <summary>
        /// Identifies the <see cref="BadgeHorizontalOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BadgeHorizontalOffsetProperty = DependencyProperty.RegisterAttached(
            nameof(BadgeHorizontalOffset), 
            typeof(double), 
            typeof(Card),
            new FrameworkPropertyMetadata((double)0));

        /// <summary>
        /// Identifies the attached <see cref="Badge"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BadgeProperty = DependencyProperty.RegisterAttached(
            nameof(Badge),
			typeof(Badge),
			typeof(Card),
			new FrameworkPropertyMetadata(null!)
		);

        /// <summary>
        /// Identifies the <see cref="BadgeVerticalAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BadgeVerticalAlignmentProperty = DependencyProperty.RegisterAttached(
	        nameof(BadgeVerticalAlignment), 
	        typeof(AdornmentVerticalAlignment), 
	        typeof(Card),
	        new FrameworkPropertyMetadata(AdornmentVerticalAlignment.CenterOnTargetTopEdge));

        /// <summary>
        /// Identifies the <see cref="BadgeVerticalOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BadgeVerticalOffsetProperty = DependencyProperty.RegisterAttached(
            nameof(BadgeVerticalOffset), 
            typeof(double), 
            typeof(Card),
            new FrameworkPropertyMetadata((double)0));

        /// <summary>
        /// Identifies the <see cref="CornerRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = Themes.ThemeProperties.CornerRadiusProperty.AddOwner(typeof(Card));
        
        /// <summary>
		/// Identifies the <see cref="Cover"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CoverProperty = DependencyProperty.Register(
	        nameof(Cover),
			typeof(object),
			typeof(Card),
			new FrameworkPropertyMetadata(null!, OnCoverRelatedPropertyValueChanged)
		);

        /// <summary>
        /// Identifies the <see cref="CoverDock"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CoverDockProperty = DependencyProperty.Register(
	        nameof(CoverDock),
	        typeof(Dock),
	        typeof(Card),
	        new FrameworkPropertyMetadata(Dock.Top));

        /// <summary>
        /// Identifies the <see cref="CoverTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CoverTemplateProperty = DependencyProperty.Register(
	        nameof(CoverTemplate),
	        typeof(DataTemplate),
	        typeof(Card));
        
        /// <summary>
        /// Identifies the <see cref="CoverTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CoverTemplateSelectorProperty = DependencyProperty.Register(
	        nameof(CoverTemplateSelector),
	        typeof(DataTemplateSelector),
	        typeof(Card),
	        new FrameworkPropertyMetadata(null!));

		/// <summary>
		/// Identifies the <see cref="Description"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
	        nameof(Description),
			typeof(string),
			typeof(Card),
			new FrameworkPropertyMetadata(null!, OnHeaderRelatedPropertyValueChanged)
		);

		/// <summary>
		/// Identifies the <see cref="DescriptionStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DescriptionStyleProperty = DependencyProperty.Register(
	        nameof(DescriptionStyle),
			typeof(Style),
			typeof(Card)
		);

        /// <summary>
        /// Identifies the <see cref="FooterBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterBackgroundProperty = DependencyProperty.Register(
	        nameof(FooterBackground),
			typeof(Brush),
			typeof(Card),
			new FrameworkPropertyMetadata(null!, OnFooterRelatedPropertyValueChanged)
        );

        /// <summary>
        /// Identifies the <see cref="FooterBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterBorderBrushProperty = DependencyProperty.Register(
	        nameof(FooterBorderBrush),
	        typeof(Brush),
	        typeof(Card)
        );

        /// <summary>
        /// Identifies the <see cref="FooterBorderThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterBorderThicknessProperty = DependencyProperty.Register(
	        nameof(FooterBorderThickness),
			typeof(Thickness),
			typeof(Card),
			new FrameworkPropertyMetadata(new Thickness(), OnFooterRelatedPropertyValueChanged, CoerceFooterBorderThicknessProperty)
		);

        /// <summary>
        /// Identifies the <see cref="FooterForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterForegroundProperty = DependencyProperty.Register(
	        nameof(FooterForeground),
	        typeof(Brush),
	        typeof(Card)
        );

        /// <summary>
        /// Identifies the <see cref="Footer"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterProperty = DependencyProperty.Register(
	        nameof(Footer),
			typeof(object),
			typeof(Card),
			new FrameworkPropertyMetadata(null!, OnFooterRelatedPropertyValueChanged)
        );
        
        /// <summary>
        /// Identifies the <see cref="FooterTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterTemplateProperty = DependencyProperty.Register(
	        nameof(FooterTemplate),
	        typeof(DataTemplate),
	        typeof(Card),
	        new FrameworkPropertyMetadata(null!, OnFooterRelatedPropertyValueChanged));

        /// <summary>
        /// Identifies the <see cref="FooterTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FooterTemplateSelectorProperty = DependencyProperty.Register(
	        nameof(FooterTemplateSelector),
	        typeof(DataTemplateSelector),
	        typeof(Card),
	        new FrameworkPropertyMetadata(null!));

		/// <summary>
		/// Identifies the <see cref="HasFooterSeparation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasFooterSeparationProperty = HasFooterSeparationPropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the <see cref="HasHeaderContent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasHeaderContentProperty = HasHeaderContentPropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the <see cref="HasHeaderSeparation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasHeaderSeparationProperty = HasHeaderSeparationPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="HeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty = DependencyProperty.Register(
	        nameof(HeaderBackground),
			typeof(Brush),
			typeof(Card),
			new FrameworkPropertyMetadata(null!, OnHeaderRelatedPropertyValueChanged)
        );
        
        /// <summary>
        /// Identifies the <see cref="HeaderBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBorderBrushProperty = DependencyProperty.Register(
	        nameof(HeaderBorderBrush),
	        typeof(Brush),
	        typeof(Card)
        );

        /// <summary>
        /// Identifies the <see cref="HeaderBorderThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBorderThicknessProperty = DependencyProperty.Register(
	        nameof(HeaderBorderThickness),
			typeof(Thickness),
			typeof(Card),
			new FrameworkPropertyMetadata(new Thickness(), OnHeaderRelatedPropertyValueChanged)
        );

        /// <summary>
        /// Identifies the <see cref="HeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty = DependencyProperty.Register(
	        nameof(HeaderForeground),
	        typeof(Brush),
	        typeof(Card)
        );
        
        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
	        nameof(Header),
			typeof(object),
			typeof(Card),
			new FrameworkPropertyMetadata(null!, OnHeaderRelatedPropertyValueChanged)
        );

        /// <summary>
        /// Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register(
	        nameof(HeaderTemplate),
	        typeof(DataTemplate),
	        typeof(Card),
	        new FrameworkPropertyMetadata(null!, OnHeaderRelatedPropertyValueChanged));

        /// <summary>
        /// Identifies the <see cref="HeaderTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateSelectorProperty = DependencyProperty.Register(
	        nameof(HeaderTemplateSelector),
	        typeof(DataTemplateSelector),
	        typeof(Card),
	        new FrameworkPropertyMetadata(null!));

        /// <summary>
        /// Identifies the <see cref="IsAnimationEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsAnimationEnabledProperty = Themes.ThemeProperties.IsAnimationEnabledProperty.AddOwner(
	        typeof(Card),
			new FrameworkPropertyMetadata(true, null, CoerceIsAnimationEnabledProperty));
        
        /// <summary>
        /// Identifies the <see cref="IsClickEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsClickEnabledProperty = DependencyProperty.Register(
	        nameof(IsClickEnabled),
			typeof(bool),
			typeof(Card),
			new FrameworkPropertyMetadata(false, null, CoerceIsClickEnabledProperty)
		);

        /// <summary>
        /// Identifies the <see cref="IsCoverVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCoverVisibleProperty = DependencyProperty.Register(
	        nameof(IsCoverVisible),
	        typeof(bool?),
	        typeof(Card),
	        new FrameworkPropertyMetadata(null!, null, CoerceIsCoverVisibleProperty)
        );

        /// <summary>
        /// Identifies the <see cref="IsFooterVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFooterVisibleProperty = DependencyProperty.Register(
	        nameof(IsFooterVisible),
	        typeof(bool?),
	        typeof(Card),
	        new FrameworkPropertyMetadata(null!, null, CoerceIsFooterVisibleProperty)
        );

        /// <summary>
        /// Identifies the <see cref="IsHeaderVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHeaderVisibleProperty = DependencyProperty.Register(
	        nameof(IsHeaderVisible),
	        typeof(bool?),
	        typeof(Card),
	        new FrameworkPropertyMetadata(null!, null, CoerceIsHeaderVisibleProperty)
        );

        /// <summary>
        /// Identifies the <see cref="IsShadowEnabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsShadowEnabledProperty = ShadowChrome.IsShadowEnabledProperty.AddOwner(typeof(Card));

        /// <summary>
        /// Identifies the <see cref="IsThumbnailVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsThumbnailVisibleProperty = DependencyProperty.Register(
	        nameof(IsThumbnailVisible),
	        typeof(bool?),
	        typeof(Card),
	        new FrameworkPropertyMetadata(null!, null, CoerceIsThumbnailVisibleProperty)
        );
        
        /// <summary>
        /// Identifies the <see cref="ShadowOpacity"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShadowOpacityProperty = ShadowChrome.ShadowOpacityProperty.AddOwner(typeof(Card));

        /// <summary>
        /// Identifies the <see cref="Thumbnail"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbnailProperty = DependencyProperty.Register(
	        nameof(Thumbnail),
			typeof(object),
			typeof(Card),
			new FrameworkPropertyMetadata(null!, OnThumbnailRelatedPropertyValueChanged)
		);
        
        /// <summary>
        /// Identifies the <see cref="ThumbnailStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbnailStyleProperty = DependencyProperty.Register(
	        nameof(ThumbnailStyle),
	        typeof(Style),
	        typeof(Card)
        );
        
        /// <summary>
        /// Identifies the <see cref="ThumbnailTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbnailTemplateProperty = DependencyProperty.Register(
	        nameof(ThumbnailTemplate),
	        typeof(DataTemplate),
	        typeof(Card),
	        new FrameworkPropertyMetadata(null!, OnThumbnailRelatedPropertyValueChanged));

        /// <summary>
        /// Identifies the <see cref="ThumbnailTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbnailTemplateSelectorProperty = DependencyProperty.Register(
	        nameof(ThumbnailTemplateSelector),
	        typeof(DataTemplateSelector),
	        typeof(Card),
	        new FrameworkPropertyMetadata(null!));

		/// <summary>
		/// Identifies the <see cref="Title"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
	        nameof(Title),
			typeof(string),
			typeof(Card),
			new FrameworkPropertyMetadata(null!, OnHeaderRelatedPropertyValueChanged)
		);
        
        /// <summary>
        /// Identifies the <see cref="TitleStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleStyleProperty = DependencyProperty.Register(
	        nameof(TitleStyle),
	        typeof(Style),
	        typeof(Card)
        );

        /// <summary>
        /// Template part name for the content.
        /// </summary>
        /// <remarks>Do not change the value of this constant.</remarks>
        private const string ContentPresenterPartName = "PART_ContentPresenter";
        
        /// <summary>
        /// Template part name for the cover.
        /// </summary>
        /// <remarks>Do not change the value of this constant.</remarks>
        private const string CoverPresenterPartName = "PART_CoverPresenter";

        /// <summary>
        /// Template part name for the footer.
        /// </summary>
        /// <remarks>Do not change the value of this constant.</remarks>
        private const string FooterPresenterPartName = "PART_FooterPresenter";

        /// <summary>
        /// Template part name for the header.
        /// </summary>
        /// <remarks>Do not change the value of this constant.</remarks>
        private const string HeaderPresenterPartName = "PART_HeaderPresenter";

        /// <summary>
        /// Template part name for the thumbnail.
        /// </summary>
        /// <remarks>Do not change the value of this constant.</remarks>
        private const string ThumbnailPresenterPartName = "PART_ThumbnailPresenter";

        /// <summary>
        /// Initializes the <see cref="Card"/> class.
        /// </summary>
        static Card()
        {
			// Metadata should be overridden here as needed
			CommandProperty.OverrideMetadata(
	            typeof(Card),
	            new FrameworkPropertyMetadata(null, OnCommandPropertyValueChanged));
	        // A change of Content triggers a recompute of the header/footer state, because
	        // HasContent feeds both the footer thickness coercion and the footer separation.
	        ContentControl.ContentProperty.OverrideMetadata(
		        typeof(Card),
		        new FrameworkPropertyMetadata(OnContentRelatedPropertyValueChanged, CoerceEmptyStringToNull));
            // Cards are not focusable by default.
            UIElement.FocusableProperty.OverrideMetadata(
	            typeof(Card), 
	            new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Card"/> class.
        /// </summary>
        public Card()
		{
			// Ties the control to the default style keyed by the Card type.
			DefaultStyleKey = typeof(Card);
		}

        /// <summary>
        /// Re-runs every coercion, so values derived from other properties or from ThemeManager
        /// match the current state. The footer thickness is coerced last, on its own.
        /// </summary>
        private void CoerceAllProperties()
        {
            CoerceValue(IsAnimationEnabledProperty);
			CoerceValue(IsClickEnabledProperty);
			CoerceValue(IsCoverVisibleProperty);
			CoerceValue(IsFooterVisibleProperty);
			CoerceValue(IsHeaderVisibleProperty);
			CoerceValue(IsThumbnailVisibleProperty);
            
			CoerceValue(FooterBorderThicknessProperty);
        }

        /// <summary>
        /// Where ThemeManager reports that animation is unsupported, the value is forced to false,
        /// whatever it was set to.
        /// </summary>
        private static object CoerceIsAnimationEnabledProperty(DependencyObject obj, object value) =>
	        ThemeManager.IsAnimationSupported ? value : false;

        /// <summary>
        /// With no body content, the footer border is forced to zero. Any value the caller sets is
        /// kept, and comes back once content appears and the value is coerced again.
        /// </summary>
        private static object CoerceFooterBorderThicknessProperty(DependencyObject obj, object value) =>
	        obj is Card control && !control.HasContent ? new Thickness() : value;

        /// <summary>
        /// An empty string is stored as null, so HasContent stays false for "". This keeps "" from
        /// counting as body content in the separation and footer-thickness rules.
        /// </summary>
        private static object CoerceEmptyStringToNull(DependencyObject obj, object value) =>
	        value is string { Length: 0 } ? null : value;

        /// <summary>
        /// Assigning a Command forces clicking on, whatever IsClickEnabled was set to. With no
        /// Command, the set value applies, and the default is false.
        /// </summary>
        private static object CoerceIsClickEnabledProperty(DependencyObject obj, object value) =>
	        obj is Card control && control.Command != null ? true : value;

        /// <summary>
        /// An unset IsCoverVisible follows whether a Cover is assigned, with an empty string
        /// counting as no cover. An explicit value wins.
        /// </summary>
        private static object CoerceIsCoverVisibleProperty(DependencyObject obj, object value) =>
	        obj is Card control && value == null ? IsContentDefined(control.Cover) : value;
        
        /// <summary>
        /// An unset IsFooterVisible follows whether a Footer is assigned. An explicit value wins.
        /// </summary>
        private static object CoerceIsFooterVisibleProperty(DependencyObject obj, object value) =>
	        obj is Card control && value == null ? IsContentDefined(control.Footer) : value;
        
        private static object CoerceIsHeaderVisibleProperty(DependencyObject obj, object value)
        {
	        // Only an unset (null) value is worked out. An explicit true or false from the caller
	        // is kept as it is, even if nothing would be shown.
	        if (obj is Card control && value == null)
	        {
		        // The thumbnail must be coerced before it is read below. Otherwise an unset
		        // IsThumbnailVisible would still be null, and "== true" would treat it as false,
		        // even when a thumbnail is assigned.
		        control.CoerceValue(IsThumbnailVisibleProperty);
		        // An unset header is shown when any header part exists: Header content, a visible
		        // thumbnail, or a non-empty Description or Title. An empty string counts as absent
		        // here.
		        return control.HasHeaderContent || control.IsThumbnailVisible == true || !string.IsNullOrEmpty(control.Description) || !string.IsNullOrEmpty(control.Title);
	        }

	        return value;
        }
        
        /// <summary>
        /// An unset IsThumbnailVisible follows whether a Thumbnail is assigned. An explicit value
        /// wins.
        /// </summary>
        private static object CoerceIsThumbnailVisibleProperty(DependencyObject obj, object value) =>
	        obj is Card control && value == null ? IsContentDefined(control.Thumbnail) : value;

        /// <summary>
        /// Decides whether a value counts as present. Null is always absent. A string is absent
        /// when it is empty, unless allowEmptyContent is true. Any other object counts as present.
        /// </summary>
        private static bool IsContentDefined(object content, bool allowEmptyContent = false) => content switch
        {
	        string str when !allowEmptyContent => !string.IsNullOrEmpty(str),
	        _ => content != null
        };
        
        /// <summary>
        /// Cover visibility depends only on Cover, so only that property needs coercing again.
        /// </summary>
        private void InvalidateCoverProperties() => CoerceValue(IsCoverVisibleProperty);
        
        /// <summary>
        /// Recomputes the header/footer visibility and both separation flags. The order matters:
        /// HasHeaderContent feeds the header coercion, and the coerced visibilities and footer
        /// thickness are read below, so each must be set before it is used.
        /// </summary>
        private void InvalidateHeaderBodyFooterProperties()
        {
	        // Must run before IsHeaderVisible is coerced, because that coercion reads
	        // HasHeaderContent.
	        HasHeaderContent = IsContentDefined(Header);
	        CoerceValue(IsHeaderVisibleProperty);
	        CoerceValue(IsFooterVisibleProperty);
	        // Re-coerced here so FooterBorderThickness drops to zero while there is no content,
	        // before its Top is read below.
	        CoerceValue(FooterBorderThicknessProperty);
            
	        // Only the bottom edge of the header border matters, because that is the edge facing
	        // the body.
	        var hasHeaderBottomThickness = HeaderBorderThickness.Bottom > 0;
	        // The header is marked as separated only when it is shown and has something visible at
	        // its lower edge: either a bottom border or a background.
	        var isHeaderContentDefined = IsHeaderVisible == true && (hasHeaderBottomThickness || HeaderBackground != null);
	        // Only the top edge of the footer border matters, because that is the edge facing the
	        // body or header.
	        var hasFooterTopThickness = FooterBorderThickness.Top > 0;
	        var isFooterContentDefined = IsFooterVisible == true;
            
	        // When a body or a bottom header border sits above the footer, a top footer border or
	        // a footer background is enough to mark it off. Otherwise only a footer background
	        // counts, because a top border would have nothing above it to separate from. For
	        // example, with content, header bottom 0, footer top 1 and no footer background, this
	        // gives true. With no content, header bottom 0 and no footer background, it gives
	        // false. A footer top of 1 makes no difference in that case, since the coercion zeroes
	        // it.
	        if (HasContent || hasHeaderBottomThickness)
		        isFooterContentDefined &= hasFooterTopThickness || FooterBackground != null;
	        else
		        isFooterContentDefined &= (FooterBackground != null);

	        // Read-only flags, set only here, that the template can bind to when drawing borders
	        // between sections.
	        HasHeaderSeparation = isHeaderContentDefined;
	        HasFooterSeparation = isFooterContentDefined;
        }

        /// <summary>
        /// Thumbnail visibility is coerced first. Header visibility and the separation flags, which
        /// also depend on it, are then recomputed from it.
        /// </summary>
        private void InvalidateThumbnailProperties()
        {
	        CoerceValue(IsThumbnailVisibleProperty);
	        InvalidateHeaderBodyFooterProperties();
        }

        /// <summary>
        /// Re-coerces IsClickEnabled so it follows the Command being set or cleared.
        /// </summary>
        private static void OnCommandPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) => obj.CoerceValue(IsClickEnabledProperty);

        private static void OnContentRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) => (obj as Card)?.InvalidateHeaderBodyFooterProperties();
        
        private static void OnCoverRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) => (obj as Card)?.InvalidateCoverProperties();

        /// <summary>
        /// Footer content, template, background and border thickness all go through the full
        /// recompute, because the footer separation depends on the header and body too.
        /// </summary>
        private static void OnFooterRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) => (obj as Card)?.InvalidateHeaderBodyFooterProperties();
        
        /// <summary>
        /// Header, Title, Description, template, background and border thickness all feed header
        /// visibility and separation, so they go through the full recompute.
        /// </summary>
        private static void OnHeaderRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) => (obj as Card)?.InvalidateHeaderBodyFooterProperties();
        
        private static void OnThumbnailRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) => (obj as Card)?.InvalidateThumbnailProperties();
        
		/// <summary>
		/// Gets or sets the badge to display on the card.
		/// </summary>
		/// <returns>
		/// A value that indicates the badge to display on the card.
		/// </returns>
		public Badge Badge
		{
			get => (Badge)GetValue(BadgeProperty);
			set => SetValue(BadgeProperty, value);
		}

        /// <summary>
        /// Gets or sets the horizontal alignment of the card's badge.
        /// </summary>
        /// <returns>A value that indicates the horizontal alignment of the card's badge.</returns>
        public AdornmentHorizontalAlignment BadgeHorizontalAlignment
        {
	        get => (AdornmentHorizontalAlignment)GetValue(BadgeHorizontalAlignmentProperty);
	        set => SetValue(BadgeHorizontalAlignmentProperty, value);
	    }

        /// <summary>
        /// Gets or sets the horizontal offset of the card's badge.
        /// </summary>
        /// <returns>A value that indicates the horizontal offset of the card's badge.</returns>
        public double BadgeHorizontalOffset
        {
	        get => (double)GetValue(BadgeHorizontalOffsetProperty);
	        set => SetValue(BadgeHorizontalOffsetProperty, value);
	    }

        /// <summary>
        /// Gets or sets the vertical alignment of the card's badge.
        /// </summary>
        /// <returns>A value that indicates the vertical alignment of the card's badge.</returns>
        public AdornmentVerticalAlignment BadgeVerticalAlignment
	    {
		    get => (AdornmentVerticalAlignment)GetValue(BadgeVerticalAlignmentProperty);
		    set => SetValue(BadgeVerticalAlignmentProperty, value);
	    }

        /// <summary>
        /// Gets or sets the vertical offset of the card's badge.
        /// </summary>
        /// <returns>A value that indicates the vertical offset of the card's badge.</returns>
        public double BadgeVerticalOffset
	    {
		    get => (double)GetValue(BadgeVerticalOffsetProperty);
		    set => SetValue(BadgeVerticalOffsetProperty, value);
	    }

        /// <summary>
        /// Gets or sets a value that indicates the corner radius of the drop shadow to display behind
        /// the content.
        /// </summary>
        /// <returns>
        /// A <see cref="CornerRadius"/> that indicates the corner radius of the drop shadow to display behind
        /// the content. The default value is (0,0,0,0).
        /// </returns>
        public CornerRadius CornerRadius
        {
	        get => (CornerRadius)GetValue(CornerRadiusProperty);
	        set => SetValue(CornerRadiusProperty, value);
	    }

        /// <summary>
        /// Gets or sets the content to display as a cover above the header.
        /// </summary>
        /// <returns>
        /// An <see cref="object"/> that indicates the content to display as a cover above the header.
        /// </returns>
        public object Cover
        {
	        get => GetValue(CoverProperty);
	        set => SetValue(CoverProperty, value);
	    }

        /// <summary>
        /// Gets or sets a value that indicates which side of the card the cover is docked.
        /// </summary>
        /// <returns>
        /// A <see cref="Dock" /> that indicates which side of the card the cover is docked.
        /// The default value is <see cref="System.Windows.Controls.Dock.Top" />.
        /// </returns>
        public Dock CoverDock
        {
	        get => (Dock)GetValue(CoverDockProperty);
	        set => SetValue(CoverDockProperty, value);
	    }

        /// <summary>
        /// Gets or sets a data template used to display the content of the cover.
        /// </summary>
        /// <returns>
        /// A <see cref="DataTemplate" /> used to display the content of the cover.
        /// </returns>
        public DataTemplate CoverTemplate
        {
	        get => (DataTemplate)GetValue(CoverTemplateProperty);
	        set => SetValue(CoverTemplateProperty, value);
	    }
        
        /// <summary>
        /// Gets or sets the System.Windows.Controls.DataTemplateSelector for the cover.
        /// </summary>
        /// <returns>
        /// The <see cref="DataTemplateSelector"/> for the cover.
        /// </returns>
        public DataTemplateSelector CoverTemplateSelector
        {
	        get => (DataTemplateSelector)GetValue(CoverTemplateSelectorProperty);
	        set => SetValue(CoverTemplateSelectorProperty, value);
	    }

        /// <summary>
        /// Gets or sets the content of the description.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that indicates the content of the description.
        /// </returns>
        public string Description
        {
	        get => (string)GetValue(DescriptionProperty);
	        set => SetValue(DescriptionProperty, value);
	    }

		/// <summary>
		/// Gets or sets the <see cref="Style"/> of the description. This is a dependency property.
		/// </summary>
		/// <returns>
		/// Returns a <see cref="Style"/> object representing the style of the description.
		/// </returns>
		public Style DescriptionStyle
		{
			get => (Style)GetValue(DescriptionStyleProperty);
			set => SetValue(DescriptionStyleProperty, value);
		}

        /// <summary>
        /// Gets or sets the content to display as a footer below the body.
        /// </summary>
        /// <returns>
        /// An <see cref="Object"/> that indicates the content to display as a footer below the body.
        /// </returns>
        public object Footer
        {
	        get => GetValue(FooterProperty);
	        set => SetValue(FooterProperty, value);
	    }

        /// <summary>
        /// Gets or sets a brush that describes the footer area's background.
        /// </summary>
        /// <returns>
        /// A <see cref="Brush" /> that indicates the footer area's background.
        /// </returns>
        public Brush FooterBackground
        {
	        get => (Brush)GetValue(FooterBackgroundProperty);
	        set => SetValue(FooterBackgroundProperty, value);
	    }

        /// <summary>
        /// Gets or sets the brush that defines the footer border style.
        /// </summary>
        /// <returns>
        /// A <see cref="Brush"/> that specifies the style of the footer border.
        /// </returns>
        public Brush FooterBorderBrush
        {
	        get => (Brush)GetValue(FooterBorderBrushProperty);
	        set => SetValue(FooterBorderBrushProperty, value);
	    }

        /// <summary>
        /// Gets or sets a <see cref="Thickness" /> structure which describes the thickness of the footer area's drawn border at
        /// the top, bottom, left, and right.
        /// </summary>
        /// <returns>
        /// A <see cref="Thickness" /> structure indicating the thickness of the footer area's drawn border on each side. The
        /// default value is a zero thickness.
        /// </returns>
        public Thickness FooterBorderThickness
        {
	        get => (Thickness)GetValue(FooterBorderThicknessProperty);
	        set => SetValue(FooterBorderThicknessProperty, value);
	    }

        /// <summary>
        /// Gets or sets the foreground of the footer.
        /// </summary>
        /// <returns>
        /// The foreground of the footer.
        /// </returns>
        public Brush FooterForeground
        {
	        get => (Brush)GetValue(FooterForegroundProperty);
	        set => SetValue(FooterForegroundProperty, value);
	    }

        /// <summary>
        /// Gets or sets a data template used to display the content of the footer.
        /// </summary>
        /// <returns>
        /// A <see cref="DataTemplate"/> used to display the content of the footer.
        /// </returns>
        public DataTemplate FooterTemplate
        {
	        get => (DataTemplate)GetValue(FooterTemplateProperty);
	        set => SetValue(FooterTemplateProperty, value);
	    }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplateSelector"/> for the footer.
        /// </summary>
        /// <returns>
        /// The <see cref="DataTemplateSelector"/> for the footer.
        /// </returns>
        public DataTemplateSelector FooterTemplateSelector
        {
	        get => (DataTemplateSelector)GetValue(FooterTemplateSelectorProperty);
	        set => SetValue(FooterTemplateSelectorProperty, value);
	    }

        /// <summary>
        /// Gets a value indicating whether the header or body has separation from the footer.
        /// </summary>
        /// <returns>
        /// A <see cref="bool"/> value that indicates if the header or body has separation from the footer.
        /// </returns>
        public bool HasFooterSeparation
		{
			get => (bool)GetValue(HasFooterSeparationProperty);
			private set => SetValue(HasFooterSeparationPropertyKey, value);
		}

        /// <summary>
        /// Gets a value indicating whether the header area has content.
        /// </summary>
        /// <returns>
        /// A <see cref="bool" /> value that indicates whether the header area has content.
        /// </returns>
        public bool HasHeaderContent
		{
			get => (bool)GetValue(HasHeaderContentProperty);
			private set => SetValue(HasHeaderContentPropertyKey, value);
		}

		/// <summary>
		/// Gets a value indicating whether the body has separation from the header.
		/// </summary>
		/// <returns>
		/// A <see cref="bool" /> value that indicates whether the body has separation from the header.
		/// </returns>
		public bool HasHeaderSeparation
		{
			get => (bool)GetValue(HasHeaderSeparationProperty);
			private set => SetValue(HasHeaderSeparationPropertyKey, value);
		}

        /// <summary>
        /// Gets or sets the content to display as a header above the body.
        /// </summary>
        /// <returns>
        /// An <see cref="Object"/> that indicates the content to display as a header above the body.
        /// </returns>
        public object Header
        {
	        get => GetValue(HeaderProperty);
	        set => SetValue(HeaderProperty, value);
	    }

        /// <summary>
        /// Gets or sets a data template used to display the content of the header.
        /// </summary>
        /// <returns>
        /// A <see cref="DataTemplate"/> used to display the content of the header.
        /// </returns>
        public DataTemplate HeaderTemplate
        {
	        get => (DataTemplate)GetValue(HeaderTemplateProperty);
	        set => SetValue(HeaderTemplateProperty, value);
	    }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplateSelector"/> for the header.
        /// </summary>
        /// <returns>
        /// The <see cref="DataTemplateSelector"/> for the header.
        /// </returns>
        public DataTemplateSelector HeaderTemplateSelector
        {
	        get => (DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty);
	        set => SetValue(HeaderTemplateSelectorProperty, value);
	    }

        /// <summary>
        /// Gets or sets a brush that describes the header area's background.
        /// </summary>
        /// <returns>
        /// A <see cref="Brush" /> that indicates the header area's background.
        /// </returns>
        public Brush HeaderBackground
        {
	        get => (Brush)GetValue(HeaderBackgroundProperty);
	        set => SetValue(HeaderBackgroundProperty, value);
	    }
		
		/// <summary>
		/// Gets or sets the <see cref="Brush"/> value that describes the header's border style. This is a dependency property.
		/// </summary>
		/// <returns>
		/// Returns <see cref="Brush"/> that specifies the style of the header's border style.
		/// </returns>
		public Brush HeaderBorderBrush
        {
	        get => (Brush)GetValue(HeaderBorderBrushProperty);
	        set => SetValue(HeaderBorderBrushProperty, value);
	    }

        /// <summary>
        /// Gets or sets a <see cref="Thickness" /> structure which describes the thickness of the header area's drawn border at
        /// the top, bottom, left, and right.
        /// </summary>
        /// <returns>
        /// A <see cref="Thickness" /> structure indicating the thickness of the header area's drawn border on each side. The
        /// default value is a zero thickness.
        /// </returns>
        public Thickness HeaderBorderThickness
        {
	        get => (Thickness)GetValue(HeaderBorderThicknessProperty);
	        set => SetValue(HeaderBorderThicknessProperty, value);
	    }

        /// <summary>
        /// Gets or sets the foreground of the header.
        /// </summary>
        /// <returns>
        /// The foreground of the header.
        /// </returns>
        public Brush HeaderForeground
        {
	        get => (Brush)GetValue(HeaderForegroundProperty);
	        set => SetValue(HeaderForegroundProperty, value);
	    }

        /// <summary>
        /// Gets or sets a value indicating whether animations are enabled on the control.
        /// </summary>
        /// <returns>
        /// A <see cref="bool"/> indicating whether to animate the control. The default is <see langword="true"/> unless animations are not supported.
        /// </returns>
        public bool IsAnimationEnabled
		{
			get => ThemeProperties.GetIsAnimationEnabled(this);
			set => ThemeProperties.SetIsAnimationEnabled(this, value);
		}
		
		/// <summary>
		/// Gets or sets a value that indicates whether the control acts as a clickable feature.
		/// The value is always <see langword="true"/> while a <see cref="System.Windows.Controls.Primitives.ButtonBase.Command"/> is assigned.
		/// </summary>
		/// <returns>
		/// A value that indicates whether the control acts as a clickable feature. The default is <see langword="false"/>.
		/// </returns>
		public bool IsClickEnabled
        {
	        get => (bool)GetValue(IsClickEnabledProperty);
	        set => SetValue(IsClickEnabledProperty, value);
	    }

        /// <summary>
        /// Gets or sets a value indicating whether the cover is displayed.
        /// </summary>
        /// <returns>
        /// A <see cref="bool"/> that indicates whether the cover is displayed.
        /// </returns>
        public bool? IsCoverVisible
		{
			get => (bool?)GetValue(IsCoverVisibleProperty);
			set => SetValue(IsCoverVisibleProperty, value);
		}

        /// <summary>
        /// Gets or sets a value indicating whether the footer is displayed.
        /// </summary>
        /// <returns>
        /// A <see cref="bool"/> that indicates whether the footer is displayed.
        /// </returns>
        public bool? IsFooterVisible
		{
			get => (bool?)GetValue(IsFooterVisibleProperty);
			set => SetValue(IsFooterVisibleProperty, value);
		}

        /// <summary>
        /// Gets or sets a value indicating whether the header is displayed.
        /// </summary>
        /// <returns>
        /// A <see cref="bool"/> that indicates whether the header is displayed.
        /// </returns>
        public bool? IsHeaderVisible
		{
			get => (bool?)GetValue(IsHeaderVisibleProperty);
			set => SetValue(IsHeaderVisibleProperty, value);
		}

        /// <summary>
        /// Gets or sets a value indicating whether the style should display shadows.
        /// </summary>
        /// <returns>
        /// A value indicating whether a shadow effect should be displayed behind the content.
        /// </returns>
        public bool IsShadowEnabled
        {
	        get => (bool)GetValue(IsShadowEnabledProperty);
	        set => SetValue(IsShadowEnabledProperty, value);
	    }

        /// <summary>
        /// Gets or sets a value indicating whether the thumbnail is displayed.
        /// </summary>
        /// <returns>
        /// A <see cref="bool"/> that indicates whether the thumbnail is displayed.
        /// </returns>
        public bool? IsThumbnailVisible
		{
			get => (bool?)GetValue(IsThumbnailVisibleProperty);
			set => SetValue(IsThumbnailVisibleProperty, value);
		}

        /// <summary>
        /// Invoked whenever application code or internal processes call <see cref="FrameworkElement.ApplyTemplate" />.
        /// Re-evaluates the coerced state of the control.
        /// </summary>
        public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Coercion runs again after the template is applied, so the derived visibility and
			// click state are current for the new visual tree.
			CoerceAllProperties();
		}

        /// <summary>
        /// Called when the button is clicked; the click is only processed while <see cref="IsClickEnabled"/> is <see langword="true"/>.
        /// </summary>
        protected override void OnClick()
		{
			// Clicks, including the Click event and Command execution done by the base class, are
			// dropped while clicking is disabled. A Command being assigned always turns clicking
			// on through coercion.
			if (IsClickEnabled)
				base.OnClick();
		}

		/// <summary>
		/// Returns class-specific <see cref="AutomationPeer"/> implementations for the WPF automation infrastructure.
		/// </summary>
		/// <returns>
		/// The class-specific <see cref="AutomationPeer"/> subclass that is associated with this <see cref="Card"/> object.
		/// </returns>
		protected override AutomationPeer OnCreateAutomationPeer() => new CardAutomationPeer(this);

		/// <summary>
		/// Gets or sets the shadow opacity of the effect.
		/// </summary>
		/// <returns>
		/// A value that returns the shadow opacity.
		/// </returns>
		public double ShadowOpacity
		{
			get => (double)GetValue(ShadowOpacityProperty);
			set => SetValue(ShadowOpacityProperty, value);
		}

        /// <summary>
        /// Gets or sets the content to display as a thumbnail adorning the header or body.
        /// </summary>
        /// <returns>
        /// An <see cref="Object"/> that indicates the content to display as a thumbnail adorning the header or body.
        /// </returns>
        public object Thumbnail
        {
	        get => GetValue(ThumbnailProperty);
	        set => SetValue(ThumbnailProperty, value);
	    }

        /// <summary>
        /// Gets or sets a series of values that indicate the visual properties of the control's thumbnail section.
        /// </summary>
        /// <returns>
        /// A <see cref="Style" /> object that indicates the visual properties that are set for the control's thumbnail
        /// section.
        /// </returns>
        public Style ThumbnailStyle
        {
	        get => (Style)GetValue(ThumbnailStyleProperty);
	        set => SetValue(ThumbnailStyleProperty, value);
	    }

        /// <summary>
        /// Gets or sets a data template used to display the content of the thumbnail.
        /// </summary>
        /// <returns>
        /// A <see cref="DataTemplate"/> used to display the content of the thumbnail.
        /// </returns>
        public DataTemplate ThumbnailTemplate
        {
	        get => (DataTemplate)GetValue(ThumbnailTemplateProperty);
	        set => SetValue(ThumbnailTemplateProperty, value);
	    }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplateSelector" /> for the thumbnail.
        /// </summary>
        /// <returns>
        /// The <see cref="DataTemplateSelector"/> for the thumbnail.
        /// </returns>
        public DataTemplateSelector ThumbnailTemplateSelector
        {
	        get => (DataTemplateSelector)GetValue(ThumbnailTemplateSelectorProperty);
	        set => SetValue(ThumbnailTemplateSelectorProperty, value);
	    }

        /// <summary>
        /// Gets or sets the content of the title.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that indicates the content of the title.
        /// </returns>
        public string Title
        {
	        get => (string)GetValue(TitleProperty);
	        set => SetValue(TitleProperty, value);
	    }

        /// <summary>
        /// Gets or sets the style to apply to the title.
        /// </summary>
        /// <returns>
        /// A <see cref="Style"/> that specifies the style to apply to the title.
        /// </returns>
        public Style TitleStyle
        {
	        get => (Style)GetValue(TitleStyleProperty);
	        set => SetValue(TitleStyleProperty, value);
	    }

        /// <summary>
        /// Gets a string representation of the object that describes the state of the card control.
        /// </summary>
        /// <returns>
        /// A string that describes the current state of the card control.
        /// </returns>
		public override string ToString() => GetType().FullName + "[Title='" + Title + "']";
    }
}
