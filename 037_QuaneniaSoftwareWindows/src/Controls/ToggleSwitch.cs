using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using QuaneniaSoftware.Products.Shared;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Media.Animation;
using QuaneniaSoftware.Windows.Media.Animation.Builders;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls;

/// <summary>
/// Represents a switch that toggles between three possible states.
/// </summary>
/// <remarks>This control derives from ToggleButton. Provide a method to handle the Checked and Unchecked events
/// (which are shared by both controls) instead of the Click event. Users do not tend to think of a switch
/// as something they click on, but rather a drag action is more common.</remarks>
[TemplatePart(Name = SwitchKnobIndeterminatePartName, Type = typeof(ElementChrome))]
[TemplatePart(Name = SwitchKnobOffPartName, Type = typeof(ElementChrome))]
[TemplatePart(Name = SwitchKnobOnPartName, Type = typeof(ElementChrome))]
[TemplatePart(Name = SwitchKnobPartName, Type = typeof(Grid))]
[TemplatePart(Name = SwitchKnobShadowPartName, Type = typeof(ShadowChrome))]
[TemplatePart(Name = SwitchKnobTranslateTransformPartName, Type = typeof(TranslateTransform))]
[TemplatePart(Name = SwitchTrackPartName, Type = typeof(FrameworkElement))]
[TemplatePart(Name = ThumbPartName, Type = typeof(Thumb))]
[ContentProperty]
public class ToggleSwitch : ToggleButton, IOrientedElement
{

	private const string SwitchKnobIndeterminatePartName = "PART_SwitchKnobIndeterminate";
	private const string SwitchKnobOffPartName = "PART_SwitchKnobOff";
	private const string SwitchKnobOnPartName = "PART_SwitchKnobOn";
	private const string SwitchKnobPartName = "PART_SwitchKnob";
	private const string SwitchKnobShadowPartName = "PART_SwitchKnobShadow";
	private const string SwitchKnobTranslateTransformPartName = "PART_KnobTranslateTransform";
	private const string SwitchTrackPartName = "PART_SwitchTrack";
	private const string ThumbPartName = "PART_Thumb";

	private readonly Dictionary<SwitchState, ElementChrome> switchKnobStateElements = new(3);
	private Point dragStartLocation;
	private double lastDragDeltaExtent;
	private Grid? switchKnobElement;
	private ShadowChrome? switchKnobShadowElement;
	private ElementChrome? switchTrackElement;
	private Thumb? thumbElement;
	private bool thumbDragMinimumThresholdReached;

	/// <summary>
	/// Identifies the <see cref="ContentPlacement"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty ContentPlacementProperty =
		DependencyProperty.Register(nameof(ContentPlacement), typeof(ToggleSwitchContentPlacement), typeof(ToggleSwitch), new FrameworkPropertyMetadata(ToggleSwitchContentPlacement.Near));

	/// <summary>
	/// Identifies the <see cref="FarContentMargin"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty FarContentMarginProperty =
		DependencyProperty.Register(nameof(FarContentMargin), typeof(Thickness), typeof(ToggleSwitch), new FrameworkPropertyMetadata(default(Thickness)));

	/// <summary>
	/// Identifies the <see cref="IndeterminateContent"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty IndeterminateContentProperty =
		DependencyProperty.Register(nameof(IndeterminateContent), typeof(object), typeof(ToggleSwitch), new FrameworkPropertyMetadata(SR.GetString(SRName.UIToggleSwitchIndeterminateText)));

	/// <summary>
	/// Identifies the <see cref="IndeterminateContentTemplate"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty IndeterminateContentTemplateProperty =
		DependencyProperty.Register(nameof(IndeterminateContentTemplate), typeof(DataTemplate), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="IndeterminateContentTemplateSelector"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty IndeterminateContentTemplateSelectorProperty =
		DependencyProperty.Register(nameof(IndeterminateContentTemplateSelector), typeof(DataTemplateSelector), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="IndeterminateKnobBackground"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty IndeterminateKnobBackgroundProperty =
		DependencyProperty.Register(nameof(IndeterminateKnobBackground), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="IndeterminateKnobBorderBrush"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty IndeterminateKnobBorderBrushProperty =
		DependencyProperty.Register(nameof(IndeterminateKnobBorderBrush), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="IndeterminateTrackBackground"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty IndeterminateTrackBackgroundProperty =
		DependencyProperty.Register(nameof(IndeterminateTrackBackground), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			null,
			OnIndeterminateTrackBackgroundPropertyValueChanged));

	/// <summary>
	/// Identifies the <see cref="IndeterminateTrackBorderBrush"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty IndeterminateTrackBorderBrushProperty =
		DependencyProperty.Register(nameof(IndeterminateTrackBorderBrush), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			null,
			OnIndeterminateTrackBorderBrushPropertyValueChanged));

	/// <summary>
	/// Identifies the <see cref="IsAnimationEnabled"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty IsAnimationEnabledProperty = ThemeProperties.IsAnimationEnabledProperty.AddOwner(
		typeof(ToggleSwitch),
		new FrameworkPropertyMetadata(true));

	/// <summary>
	/// Identifies the <see cref="IsKnobShadowEnabled"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty IsKnobShadowEnabledProperty =
		DependencyProperty.Register(nameof(IsKnobShadowEnabled), typeof(bool), typeof(ToggleSwitch), new FrameworkPropertyMetadata(false));

	/// <summary>
	/// Identifies the <see cref="KnobAscent"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty KnobAscentProperty =
		DependencyProperty.Register(nameof(KnobAscent), typeof(double), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			(double)12f,
			OnKnobAscentPropertyValueChanged));

	private static readonly DependencyProperty KnobAscentResolvedProperty =
		DependencyProperty.Register(nameof(KnobAscentResolved), typeof(double), typeof(ToggleSwitch), new FrameworkPropertyMetadata((double)12f));

	/// <summary>
	/// Identifies the <see cref="KnobBorderThickness"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty KnobBorderThicknessProperty =
		DependencyProperty.Register(nameof(KnobBorderThickness), typeof(Thickness), typeof(ToggleSwitch), new FrameworkPropertyMetadata(default(Thickness)));

	/// <summary>
	/// Identifies the <see cref="KnobCornerRadius"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty KnobCornerRadiusProperty =
		DependencyProperty.Register(nameof(KnobCornerRadius), typeof(CornerRadius), typeof(ToggleSwitch), new FrameworkPropertyMetadata(default(CornerRadius)));

	/// <summary>
	/// Identifies the <see cref="KnobExtent"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty KnobExtentProperty =
		DependencyProperty.Register(nameof(KnobExtent), typeof(double), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			(double)12f,
			OnKnobExtentPropertyValueChanged));

	private static readonly DependencyProperty KnobExtentResolvedProperty =
		DependencyProperty.Register(nameof(KnobExtentResolved), typeof(double), typeof(ToggleSwitch), new FrameworkPropertyMetadata((double)12f));

	/// <summary>
	/// Identifies the <see cref="KnobMargin"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty KnobMarginProperty =
		DependencyProperty.Register(nameof(KnobMargin), typeof(Thickness), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			default(Thickness),
			OnKnobMarginPropertyValueChanged));

	/// <summary>
	/// Identifies the <see cref="KnobOpacity"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty KnobOpacityProperty =
		DependencyProperty.Register(
		nameof(KnobOpacity),
		typeof(double),
		typeof(ToggleSwitch),
		new FrameworkPropertyMetadata((double)1f),
		ValidationHelper.ValidateDoubleIsPercentage);

	/// <summary>
	/// Identifies the <see cref="KnobShadowDirection"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty KnobShadowDirectionProperty =
		DependencyProperty.Register(nameof(KnobShadowDirection), typeof(double), typeof(ToggleSwitch), new FrameworkPropertyMetadata((double)270f));

	/// <summary>
	/// Identifies the <see cref="KnobShadowElevation"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty KnobShadowElevationProperty =
		DependencyProperty.Register(nameof(KnobShadowElevation), typeof(int), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			0,
			OnKnobShadowElevationPropertyValueChanged));

	private static readonly DependencyProperty KnobShadowElevationResolvedProperty =
		DependencyProperty.Register(nameof(KnobShadowElevationResolved), typeof(int), typeof(ToggleSwitch), new FrameworkPropertyMetadata(0));

	/// <summary>
	/// Identifies the <see cref="KnobShadowOpacity"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty KnobShadowOpacityProperty =
		DependencyProperty.Register(
		nameof(KnobShadowOpacity),
		typeof(double),
		typeof(ToggleSwitch),
		new FrameworkPropertyMetadata(0.3d),
		ValidationHelper.ValidateDoubleIsPercentage);

	/// <summary>
	/// Identifies the <see cref="MaxKnobAscent"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty MaxKnobAscentProperty =
		DependencyProperty.Register(
			nameof(MaxKnobAscent),
			typeof(double),
			typeof(ToggleSwitch),
			new FrameworkPropertyMetadata(
				(double)0f,
				null,
				CoerceMaxKnobAscentPropertyValue));

	/// <summary>
	/// Identifies the <see cref="MaxKnobExtent"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty MaxKnobExtentProperty =
		DependencyProperty.Register(
			nameof(MaxKnobExtent),
			typeof(double),
			typeof(ToggleSwitch),
			new FrameworkPropertyMetadata(
				(double)0f,
				OnMaxKnobExtentPropertyValueChanged,
				CoerceMaxKnobExtentPropertyValue));

	/// <summary>
	/// Identifies the <see cref="NearContentMargin"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty NearContentMarginProperty =
		DependencyProperty.Register(nameof(NearContentMargin), typeof(Thickness), typeof(ToggleSwitch), new FrameworkPropertyMetadata(default(Thickness)));

	/// <summary>
	/// Identifies the <see cref="OffContent"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OffContentProperty =
		DependencyProperty.Register(nameof(OffContent), typeof(object), typeof(ToggleSwitch), new FrameworkPropertyMetadata(SR.GetString(SRName.UIToggleSwitchOffText)));

	/// <summary>
	/// Identifies the <see cref="OffContentTemplate"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OffContentTemplateProperty =
		DependencyProperty.Register(nameof(OffContentTemplate), typeof(DataTemplate), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="OffContentTemplateSelector"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OffContentTemplateSelectorProperty =
		DependencyProperty.Register(nameof(OffContentTemplateSelector), typeof(DataTemplateSelector), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="OffKnobBackground"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OffKnobBackgroundProperty =
		DependencyProperty.Register(nameof(OffKnobBackground), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="OffKnobBorderBrush"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OffKnobBorderBrushProperty =
		DependencyProperty.Register(nameof(OffKnobBorderBrush), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="OffTrackBackground"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OffTrackBackgroundProperty =
		DependencyProperty.Register(nameof(OffTrackBackground), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			null,
			OnOffTrackBackgroundPropertyValueChanged));

	/// <summary>
	/// Identifies the <see cref="OffTrackBorderBrush"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OffTrackBorderBrushProperty =
		DependencyProperty.Register(nameof(OffTrackBorderBrush), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			null,
			OnOffTrackBorderBrushPropertyValueChanged));

	/// <summary>
	/// Identifies the <see cref="OnContent"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OnContentProperty =
		DependencyProperty.Register(nameof(OnContent), typeof(object), typeof(ToggleSwitch), new FrameworkPropertyMetadata(SR.GetString(SRName.UIToggleSwitchOnText)));

	/// <summary>
	/// Identifies the <see cref="OnContentTemplate"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OnContentTemplateProperty =
		DependencyProperty.Register(nameof(OnContentTemplate), typeof(DataTemplate), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="OnContentTemplateSelector"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OnContentTemplateSelectorProperty =
		DependencyProperty.Register(nameof(OnContentTemplateSelector), typeof(DataTemplateSelector), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="OnKnobBackground"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OnKnobBackgroundProperty =
		DependencyProperty.Register(nameof(OnKnobBackground), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="OnKnobBorderBrush"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OnKnobBorderBrushProperty =
		DependencyProperty.Register(nameof(OnKnobBorderBrush), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="OnTrackBackground"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OnTrackBackgroundProperty =
		DependencyProperty.Register(nameof(OnTrackBackground), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			null,
			OnOnTrackBackgroundPropertyValueChanged));

	/// <summary>
	/// Identifies the <see cref="OnTrackBorderBrush"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OnTrackBorderBrushProperty =
		DependencyProperty.Register(nameof(OnTrackBorderBrush), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			null,
			OnOnTrackBorderBrushPropertyValueChanged));

	/// <summary>
	/// Identifies the <see cref="Orientation"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty OrientationProperty =
		DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			System.Windows.Controls.Orientation.Horizontal,
			OnOrientationPropertyValueChanged));

	/// <summary>
	/// Identifies the <see cref="TrackAscent"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty TrackAscentProperty =
		DependencyProperty.Register(nameof(TrackAscent), typeof(double), typeof(ToggleSwitch), new FrameworkPropertyMetadata((double)20f));

	private static readonly DependencyProperty TrackBackgroundResolvedProperty =
		DependencyProperty.Register(nameof(TrackBackgroundResolved), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	private static readonly DependencyProperty TrackBorderBrushResolvedProperty =
		DependencyProperty.Register(nameof(TrackBorderBrushResolved), typeof(Brush), typeof(ToggleSwitch), new FrameworkPropertyMetadata(null));

	/// <summary>
	/// Identifies the <see cref="TrackBorderThickness"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty TrackBorderThicknessProperty =
		DependencyProperty.Register(nameof(TrackBorderThickness), typeof(Thickness), typeof(ToggleSwitch), new FrameworkPropertyMetadata(default(Thickness)));

	/// <summary>
	/// Identifies the <see cref="TrackContentMargin"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty TrackContentMarginProperty =
		DependencyProperty.Register(nameof(TrackContentMargin), typeof(Thickness), typeof(ToggleSwitch), new FrameworkPropertyMetadata(default(Thickness)));

	/// <summary>
	/// Identifies the <see cref="TrackCornerRadius"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty TrackCornerRadiusProperty =
		DependencyProperty.Register(nameof(TrackCornerRadius), typeof(CornerRadius), typeof(ToggleSwitch), new FrameworkPropertyMetadata(default(CornerRadius)));

	/// <summary>
	/// Identifies the <see cref="TrackExtent"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty TrackExtentProperty =
		DependencyProperty.Register(nameof(TrackExtent), typeof(double), typeof(ToggleSwitch), new FrameworkPropertyMetadata(
			(double)40f,
			OnTrackExtentPropertyValueChanged));

	/// <summary>
	/// Identifies the <see cref="TrackOpacity"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty TrackOpacityProperty =
		DependencyProperty.Register(
		nameof(TrackOpacity),
		typeof(double),
		typeof(ToggleSwitch),
		new FrameworkPropertyMetadata((double)1f),
		ValidationHelper.ValidateDoubleIsPercentage);

	/// <summary>
	/// Initializes the <see cref="ToggleSwitch"/> class.
	/// </summary>
	static ToggleSwitch()
	{
		FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleSwitch), new FrameworkPropertyMetadata(typeof(ToggleSwitch)));
	}

	/// <summary>
	/// Converts a drag delta into a knob offset along the switch axis, measured from where the drag
	/// began and clamped to the track. For example, with a maximum offset of 28, a start of 0 and a
	/// delta of 35, the result is 28; a delta of -5 gives 0.
	/// </summary>
	private double CoerceDragChangeExtentToBounds(double dragChangeExtent)
	{
		double value = this.GetLocationExtent(this.dragStartLocation) + dragChangeExtent;
		double maxExtent = this.ResolveSwitchKnobMaxTransformExtent();

		return Math.Min(Math.Max(value, 0d), maxExtent);
	}

	/// <summary>
	/// Keeps MaxKnobAscent at or above KnobAscent. For example, setting 0 while KnobAscent is 12
	/// gives 12. OnKnobAscentPropertyValueChanged re-runs this coercion whenever KnobAscent
	/// changes.
	/// </summary>
	private static object CoerceMaxKnobAscentPropertyValue(DependencyObject obj, object value)
	{
		var knobAscent = (double)obj.GetValue(ToggleSwitch.KnobAscentProperty)!;
		var maxKnobAscent = (double)value;
		return Math.Max(maxKnobAscent, knobAscent);
	}

	/// <summary>
	/// Keeps MaxKnobExtent at or above KnobExtent. Knob travel is computed from MaxKnobExtent, so
	/// this stops a larger knob from running past the track end.
	/// </summary>
	private static object CoerceMaxKnobExtentPropertyValue(DependencyObject obj, object value)
	{
		var knobExtent = (double)obj.GetValue(ToggleSwitch.KnobExtentProperty)!;
		var maxKnobExtent = (double)value;
		return Math.Max(maxKnobExtent, knobExtent);
	}

	private Binding CreateBinding(DependencyProperty property) =>
		new Binding()
		{
			Source = this,
			Path = new PropertyPath(property),
			Mode = BindingMode.OneWay,
		};

	/// <summary>
	/// Every animation here goes through this builder. When the control is disabled or theme
	/// animation is off, the duration becomes None, so state changes jump straight to their end
	/// values.
	/// </summary>
	private StoryboardBuilder CreateDefaultStoryboardBuilder(
		ControlAnimationDurationIdentifier duration = ControlAnimationDurationIdentifier.Faster,
		ControlAnimationEasingMode easingMode = ControlAnimationEasingMode.FastOutSlowIn) =>
		new StoryboardBuilder()
			.WithDefaultDuration(this.IsAnimationSupported ? duration : ControlAnimationDurationIdentifier.None)
			.WithDefaultEasingMode(easingMode);

	/// <summary>
	/// Returns null for a state whose template part is missing or has not been applied yet. Callers
	/// treat null as "skip the visual update".
	/// </summary>
	private ElementChrome? GetKnobStateElement(SwitchState switchState)
	{
		if (this.switchKnobStateElements.TryGetValue(switchState, out var result))
		{
			return result;
		}

		return null;
	}

	/// <summary>
	/// Animations run only when the control is enabled and the theme allows them.
	/// </summary>
	private bool IsAnimationSupported =>
		this.IsEnabled && ThemeManager.GetIsAnimationEnabled(this);

	/// <summary>
	/// A move counts as a drag once either axis reaches the system minimum drag distance. Smaller
	/// movements are treated as a click on completion.
	/// </summary>
	private static bool IsDragMove(DragDeltaEventArgs dragDeltaEventArgs) =>
		Math.Abs(dragDeltaEventArgs.HorizontalChange) >= SystemParameters.MinimumHorizontalDragDistance
		||
		Math.Abs(dragDeltaEventArgs.VerticalChange) >= SystemParameters.MinimumVerticalDragDistance;

	/// <summary>
	/// The animated copy of KnobAscent. Knob parts bind to this value rather than to KnobAscent, so
	/// size changes can be tweened.
	/// </summary>
	private double KnobAscentResolved
	{
		get => (double)this.GetValue(ToggleSwitch.KnobAscentResolvedProperty)!;
		set => this.SetValue(ToggleSwitch.KnobAscentResolvedProperty, value);
	}

	/// <summary>
	/// The animated copy of KnobExtent. Knob parts bind their width or height to it, depending on
	/// Orientation.
	/// </summary>
	private double KnobExtentResolved
	{
		get => (double)this.GetValue(ToggleSwitch.KnobExtentResolvedProperty)!;
		set => this.SetValue(ToggleSwitch.KnobExtentResolvedProperty, value);
	}

	/// <summary>
	/// The animated copy of KnobShadowElevation, bound to the shadow part's Elevation.
	/// </summary>
	private int KnobShadowElevationResolved
	{
		get => (int)this.GetValue(ToggleSwitch.KnobShadowElevationResolvedProperty)!;
		set => this.SetValue(ToggleSwitch.KnobShadowElevationResolvedProperty, value);
	}

	/// <summary>
	/// The track is only refreshed when this brush belongs to the current state. Brushes for other
	/// states are picked up at the next state change.
	/// </summary>
	private static void OnIndeterminateTrackBackgroundPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
	{
		var instance = (ToggleSwitch)obj;
		if (instance.State == SwitchState.Indeterminate)
		{
			instance.RefreshSwitchTrackBackground();
		}
	}

	private static void OnIndeterminateTrackBorderBrushPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
	{
		var instance = (ToggleSwitch)obj;
		if (instance.State == SwitchState.Indeterminate)
		{
			instance.RefreshSwitchTrackBorderBrush();
		}
	}

	/// <summary>
	/// Reacts to every IsChecked change, whether it comes from a click, a drag or code. The new
	/// state's knob part fades in above the others, the old one fades out, and the third is hidden
	/// at once. The knob then moves to the new state's position.
	/// </summary>
	private void OnIsCheckedChanged(DependencyPropertyChangedEventArgs e)
	{
		this.ResolveIsCheckedChangedSwitchStates((bool?)e.OldValue, (bool?)e.NewValue, out var oldSwitchState, out var newSwitchState, out var unusedSwitchState);

		var oldVisualKnobElement = this.GetKnobStateElement(oldSwitchState);
		var newVisualKnobElement = this.GetKnobStateElement(newSwitchState);
		var unusedVisualKnobElement = this.GetKnobStateElement(unusedSwitchState);
		// The knob fade and move run only when all three state parts exist. The track colours are
		// refreshed in every case.
		if ((oldVisualKnobElement is not null) && (newVisualKnobElement is not null) && (unusedVisualKnobElement is not null))
		{
			// The incoming knob part is raised so it draws over the outgoing one while both are
			// partly opaque during the cross-fade.
			this.SetElementZIndex(this.SwitchKnobElement!, newVisualKnobElement, 1);
			this.SetElementZIndex(this.SwitchKnobElement!, oldVisualKnobElement, 0);
			this.SetElementZIndex(this.SwitchKnobElement!, unusedVisualKnobElement, 0);

			this.CreateDefaultStoryboardBuilder()
				.AnimateDoubleProperty(newVisualKnobElement, UIElement.OpacityProperty)
					.To(1d)
				.Build()
				.AnimateDoubleProperty(oldVisualKnobElement, UIElement.OpacityProperty)
					.To(0d)
				.Build()
				.AnimateDoubleProperty(unusedVisualKnobElement, UIElement.OpacityProperty)
					.To(0d)
					.WithoutDuration()
				.Build()
				.BuildAndBeginStoryboard(this);

			var switchState = this.ResolveSwitchStateTransformPoint(newSwitchState);
			this.CreateDefaultStoryboardBuilder()
				.AnimateTranslateTransform(this.SwitchKnobElement!)
					.To(switchState)
				.Build()
				.BuildAndBeginStoryboard(this);
		}

		this.RefreshSwitchTrackBackground();
		this.RefreshSwitchTrackBorderBrush();
	}

	/// <summary>
	/// Animates the resolved ascent toward the new KnobAscent. The bound knob parts follow the
	/// animated value, not the raw property.
	/// </summary>
	private void OnKnobAscentChanged(DependencyPropertyChangedEventArgs e) =>
		this.CreateDefaultStoryboardBuilder()
			.AnimateDoubleProperty(this, ToggleSwitch.KnobAscentResolvedProperty)
				.To((double)e.NewValue!)
			.Build()
			.BuildAndBeginStoryboard(this);

	/// <summary>
	/// MaxKnobAscent must be re-coerced first, because its lower bound is the KnobAscent that just
	/// changed.
	/// </summary>
	private static void OnKnobAscentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
	{
		var instance = (ToggleSwitch)obj;
		instance.CoerceValue(ToggleSwitch.MaxKnobAscentProperty);
		instance.OnKnobAscentChanged(e);
	}

	private void OnKnobExtentChanged(DependencyPropertyChangedEventArgs e) =>
		this.CreateDefaultStoryboardBuilder()
			.AnimateDoubleProperty(this, ToggleSwitch.KnobExtentResolvedProperty)
				.To((double)e.NewValue!)
			.Build()
			.BuildAndBeginStoryboard(this);

	/// <summary>
	/// MaxKnobExtent must be re-coerced first, because knob travel depends on it. A change to
	/// MaxKnobExtent then repositions the knob through its own callback.
	/// </summary>
	private static void OnKnobExtentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
	{
		var instance = (ToggleSwitch)obj;
		instance.CoerceValue(ToggleSwitch.MaxKnobExtentProperty);
		instance.OnKnobExtentChanged(e);
	}

	private static void OnKnobMarginPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
		((ToggleSwitch)obj).RefreshSwitchKnobElementPosition();

	private void OnKnobShadowElevationChanged(DependencyPropertyChangedEventArgs e) =>
		this.CreateDefaultStoryboardBuilder()
			.AnimateInt32Property(this, ToggleSwitch.KnobShadowElevationResolvedProperty)
				.To((int)e.NewValue!)
			.Build()
			.BuildAndBeginStoryboard(this);

	private static void OnKnobShadowElevationPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
		((ToggleSwitch)obj).OnKnobShadowElevationChanged(e);

	private static void OnMaxKnobExtentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
		((ToggleSwitch)obj).RefreshSwitchKnobElementPosition();

	private static void OnOffTrackBackgroundPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
	{
		var instance = (ToggleSwitch)obj;
		if (instance.State == SwitchState.Off)
		{
			instance.RefreshSwitchTrackBackground();
		}
	}

	private static void OnOffTrackBorderBrushPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
	{
		var instance = (ToggleSwitch)obj;
		if (instance.State == SwitchState.Off)
		{
			instance.RefreshSwitchTrackBorderBrush();
		}
	}

	private static void OnOnTrackBackgroundPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
	{
		var instance = (ToggleSwitch)obj;
		if (instance.State == SwitchState.On)
		{
			instance.RefreshSwitchTrackBackground();
		}
	}

	private static void OnOnTrackBorderBrushPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
	{
		var instance = (ToggleSwitch)obj;
		if (instance.State == SwitchState.On)
		{
			instance.RefreshSwitchTrackBorderBrush();
		}
	}

	/// <summary>
	/// Width and height swap roles between orientations, so every knob part is rebound. The knob
	/// then jumps to the position of the current state on the new axis.
	/// </summary>
	private void OnOrientationChanged(DependencyPropertyChangedEventArgs e)
	{
		foreach (var knobStateElement in this.switchKnobStateElements.Values)
		{
			this.UpdateSwitchKnobStateElementBindings(knobStateElement, true);
		}

		this.RefreshSwitchKnobElementPosition();
	}

	private static void OnOrientationPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
		((ToggleSwitch)obj).OnOrientationChanged(e);

	/// <summary>
	/// Decides the final state when a drag ends. A move past the drag threshold picks a state from
	/// how far along the track the knob was released. A press without such a move toggles like a
	/// click. A cancelled drag, or a release that lands on the current state, animates the knob
	/// back to its start.
	/// </summary>
	private void OnThumbDragCompleted(object? sender, DragCompletedEventArgs e)
	{
		var canceled = e.Canceled;
		if (!canceled)
		{
			if (this.thumbDragMinimumThresholdReached)
			{
				var knobMaxTransformExtent = this.ResolveSwitchKnobMaxTransformExtent();
				// The release point as a fraction of the travel. For example, with TrackExtent 40,
				// MaxKnobExtent 12 and no margin, the travel is 28; releasing at 10 gives about
				// 0.36.
				var knobPercentage = this.lastDragDeltaExtent / knobMaxTransformExtent;
				// The state at offset 0 depends on the orientation: Off sits at the left when
				// horizontal and at the bottom when vertical. So the near and far states swap
				// between the two layouts.
				SwitchState oldSwitchState = this.GetOrientedValue(SwitchState.Off, SwitchState.On);
				SwitchState newSwitchState = this.GetOrientedValue(SwitchState.On, SwitchState.Off);
				SwitchState switchState;
				if (this.IsThreeState)
				{
					// In three-state mode the track is split into thirds: the near third keeps the
					// near state, the far third gives the far state, and the middle gives
					// Indeterminate. In the example, 0.36 lands in the middle, so the result is
					// Indeterminate.
					if (knobPercentage <= 0.3333)
					{
						switchState = oldSwitchState;
					}
					else if (knobPercentage >= 0.6666)
					{
						switchState = newSwitchState;
					}
					else
					{
						switchState = SwitchState.Indeterminate;
					}
				}
				else
				{
					// In two-state mode the midpoint decides. Exactly half is treated as the near
					// state.
					switchState = (knobPercentage <= 0.5) ? oldSwitchState : newSwitchState;
				}

				// Setting the same state would not raise IsChecked change handling, so the knob
				// would stay where it was dropped. Marking the drag as cancelled sends it back to
				// the state position instead.
				if (this.State == switchState)
				{
					// Force cancel since we want to overcome the delta to force a change of state, and the state will not change if canceled is false
					canceled = true;
				}
				else
				{
					this.State = switchState;
				}
			}
			else
			{
				// Toggle
				this.OnToggle();
			}
		}

		if (canceled)
		{
			// Revert to drag start position
			this.CreateDefaultStoryboardBuilder()
				.AnimateTranslateTransform(this.SwitchKnobElement!)
					.To(this.dragStartLocation)
				.Build()
				.BuildAndBeginStoryboard(this);
		}

		// Pairs with the IsPressed = true set in OnThumbDragStarted. It runs on every completion,
		// including cancelled ones.
		this.IsPressed = false;
	}

	private void OnThumbDragDelta(object? sender, DragDeltaEventArgs e)
	{
		// Once the threshold is reached it stays reached for the rest of the drag, even if the
		// pointer returns near the start. The release is then still treated as a drag, not a
		// click.
		this.thumbDragMinimumThresholdReached |= IsDragMove(e);

		// The clamped offset is stored so OnThumbDragCompleted can classify the release point
		// without recomputing it.
		this.lastDragDeltaExtent = this.CoerceDragChangeExtentToBounds(this.GetDragChangeExtent(e));
		var newLocation = this.GetPoint(this.lastDragDeltaExtent, 0d);
		// Zero duration, so the knob tracks the pointer directly instead of lagging behind an
		// easing animation.
		this.CreateDefaultStoryboardBuilder(duration: ControlAnimationDurationIdentifier.None)
			.AnimateTranslateTransform(this.SwitchKnobElement!)
				.To(newLocation)
			.Build()
			.BuildAndBeginStoryboard(this);
	}

	/// <summary>
	/// Resets the drag state. The knob is snapped to the current state's position so later deltas
	/// are measured from a known origin, and the threshold flag is cleared so a simple press will
	/// be treated as a click.
	/// </summary>
	private void OnThumbDragStarted(object? sender, DragStartedEventArgs e)
	{
		this.Focus();

		// The drag origin is the state position, not the pointer position. This is the point that
		// cancelled drags animate back to.
		this.dragStartLocation = this.ResolveSwitchStateTransformPoint(this.State);
		this.lastDragDeltaExtent = 0d;
		this.CreateDefaultStoryboardBuilder(duration: ControlAnimationDurationIdentifier.None)
			.AnimateTranslateTransform(this.SwitchKnobElement!)
				.To(dragStartLocation)
			.Build()
			.BuildAndBeginStoryboard(this);
		this.IsPressed = true;
		this.thumbDragMinimumThresholdReached = false;
	}

	private static void OnTrackExtentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) =>
		((ToggleSwitch)obj).RefreshSwitchKnobElementPosition();

	/// <summary>
	/// Snaps the knob, with no animation, to the current state's position. It is used after size,
	/// margin, orientation or template changes, and it does nothing until the knob part exists.
	/// </summary>
	private void RefreshSwitchKnobElementPosition()
	{
		if (this.SwitchKnobElement is not null)
		{
			var switchState = this.ResolveSwitchStateTransformPoint(this.State);
			this.CreateDefaultStoryboardBuilder(duration: ControlAnimationDurationIdentifier.None)
				.AnimateTranslateTransform(this.SwitchKnobElement)
					.To(switchState)
				.Build()
				.BuildAndBeginStoryboard(this);
		}
	}

	/// <summary>
	/// Chooses the track brush for the current state, with Off as the fallback. A colour animation
	/// runs only when both the old and new brushes are solid colours and their colours differ.
	/// Otherwise the brush is replaced outright, for example when the new brush is a gradient or
	/// the colour is the same.
	/// </summary>
	private void RefreshSwitchTrackBackground()
	{
		var newTrackBackground = this.State switch
		{
			SwitchState.Indeterminate => this.IndeterminateTrackBackground,
			SwitchState.On => this.OnTrackBackground,
			_ => this.OffTrackBackground,
		};

		// A null current brush is treated as transparent, so the very first colour can still fade
		// in.
		var oldSolidColorBrush = ToggleSwitch.ResolveSolidColorBrush(this.TrackBackgroundResolved);
		if (oldSolidColorBrush is not null)
		{
			var newSolidColorBrush = ToggleSwitch.ResolveSolidColorBrush(newTrackBackground);
			if ((newSolidColorBrush is not null) && (oldSolidColorBrush.Color != newSolidColorBrush.Color))
			{
				this.CreateDefaultStoryboardBuilder()
					.AnimateSolidColorBrushProperty(this, ToggleSwitch.TrackBackgroundResolvedProperty)
						.To(newSolidColorBrush.Color)
					.Build()
					.BuildAndBeginStoryboard(this);

				return;
			}
		}

		this.TrackBackgroundResolved = newTrackBackground;
	}

	/// <summary>
	/// Uses the same rules as RefreshSwitchTrackBackground, applied to the track border.
	/// </summary>
	private void RefreshSwitchTrackBorderBrush()
	{
		var newTrackBorderBrush = this.State switch
		{
			SwitchState.Indeterminate => this.IndeterminateTrackBorderBrush,
			SwitchState.On => this.OnTrackBorderBrush,
			_ => this.OffTrackBorderBrush,
		};

		var oldSolidColorBrush = ToggleSwitch.ResolveSolidColorBrush(this.TrackBorderBrushResolved);
		if (oldSolidColorBrush is not null)
		{
			var newSolidColorBrush = ToggleSwitch.ResolveSolidColorBrush(newTrackBorderBrush);
			if ((newSolidColorBrush is not null) && (oldSolidColorBrush.Color != newSolidColorBrush.Color))
			{
				this.CreateDefaultStoryboardBuilder()
					.AnimateSolidColorBrushProperty(this, ToggleSwitch.TrackBorderBrushResolvedProperty)
						.To(newSolidColorBrush.Color)
					.Build()
					.BuildAndBeginStoryboard(this);

				return;
			}
		}

		this.TrackBorderBrushResolved = newTrackBorderBrush;
	}

	private SwitchState ResolveIsCheckedAsSwitchState(bool? isChecked) =>
		isChecked == true
			? SwitchState.On
			: isChecked == null
				? SwitchState.Indeterminate
				: SwitchState.Off;

	/// <summary>
	/// Along with the old and new states, works out the third state (the one that is neither).
	/// OnIsCheckedChanged hides that state's knob part.
	/// </summary>
	private void ResolveIsCheckedChangedSwitchStates(bool? oldValue, bool? newValue, out SwitchState oldSwitchState, out SwitchState newSwitchState, out SwitchState unusedSwitchState)
	{
		oldSwitchState = this.ResolveIsCheckedAsSwitchState(oldValue);
		newSwitchState = this.ResolveIsCheckedAsSwitchState(newValue);

		if ((oldSwitchState != SwitchState.On) && (newSwitchState != SwitchState.On))
		{
			unusedSwitchState = SwitchState.On;
		}
		else if ((oldSwitchState != SwitchState.Indeterminate) && (newSwitchState != SwitchState.Indeterminate))
		{
			unusedSwitchState = SwitchState.Indeterminate;
		}
		else
		{
			unusedSwitchState = SwitchState.Off;
		}
	}

	/// <summary>
	/// Returns the brush if it is a SolidColorBrush. When coerceNullValues is set, null becomes a
	/// new transparent brush. Any other brush type gives null, which tells callers not to animate.
	/// </summary>
	private static SolidColorBrush? ResolveSolidColorBrush(object? value, bool coerceNullValues = true)
	{
		if (value is SolidColorBrush result)
		{
			return result;
		}

		if ((value is null) && coerceNullValues)
		{
			return new SolidColorBrush(Colors.Transparent);
		}

		return null;
	}

	/// <summary>
	/// The farthest the knob can travel: TrackExtent minus MaxKnobExtent and the knob margin at
	/// both ends of the axis. For example, 40 - 12 - 2 - 2 = 24. Using MaxKnobExtent rather than
	/// KnobExtent keeps the state positions fixed while the knob extent animates.
	/// </summary>
	private double ResolveSwitchKnobMaxTransformExtent()
	{
		var knobExtent = this.MaxKnobExtent;
		return this.TrackExtent
			- knobExtent
			- this.GetThicknessNearExtent(this.KnobMargin)
			- this.GetThicknessFarExtent(this.KnobMargin);
	}

	/// <summary>
	/// Maps a state to the knob translation. When horizontal, Off is at 0, On is at the full travel
	/// and Indeterminate is at half. When vertical the axis is inverted, with On at 0 and Off at
	/// the full travel.
	/// </summary>
	private Point ResolveSwitchStateTransformPoint(SwitchState switchState)
	{
		var knobMaxTransformExtent = this.ResolveSwitchKnobMaxTransformExtent();
		var knobMaxTransformCenterExtent = knobMaxTransformExtent / 2d;
		if (this.Orientation == Orientation.Horizontal)
		{
			return switchState switch
			{
				SwitchState.Indeterminate => new Point(knobMaxTransformCenterExtent, 0d),
				SwitchState.On => new Point(knobMaxTransformExtent, 0d),
				_ => new Point(0d, 0d),
			};
		}
		else
		{
			return switchState switch
			{
				SwitchState.Off => new Point(0d, knobMaxTransformExtent),
				SwitchState.Indeterminate => new Point(0d, knobMaxTransformCenterExtent),
				_ => new Point(0d, 0d),
			};
		}
	}

	/// <summary>
	/// Walks up from the descendant until it reaches the ancestor that is a direct child of the
	/// container, and sets the ZIndex there, because ZIndex only affects a panel's direct children.
	/// If the container is never reached, nothing is set.
	/// </summary>
	private void SetElementZIndex(Panel containerPanel, UIElement descendent, int value)
	{
		if (containerPanel is null)
		{
			throw new ArgumentNullException(nameof(containerPanel));
		}

		if (descendent is null)
		{
			throw new ArgumentNullException(nameof(descendent));
		}

		if (VisualTreeHelper.GetParent(descendent) is UIElement parent)
		{
			if (parent == containerPanel)
			{
				Panel.SetZIndex(descendent, value);
			}
			else
			{
				this.SetElementZIndex(containerPanel, parent, value);
			}
		}
	}

	/// <summary>
	/// Clears the bindings on any previous part for this state before storing and binding the new
	/// one, so a replaced template does not stay bound. Only the part for the current state starts
	/// visible.
	/// </summary>
	private void SetSwitchKnobStateElement(SwitchState switchState, ElementChrome? switchKnobStateElement)
	{
		if (this.switchKnobStateElements.TryGetValue(switchState, out var oldElement))
		{
			this.UpdateSwitchKnobStateElementBindings(oldElement, false);
		}

		// A null part is stored too; GetKnobStateElement returns it as null, which
		// OnIsCheckedChanged checks for.
		this.switchKnobStateElements[switchState] = switchKnobStateElement!;
		this.UpdateSwitchKnobStateElementBindings(this.switchKnobStateElements[switchState], true);
		if (switchKnobStateElement is not null)
		{
			switchKnobStateElement.Opacity = ((switchState == this.State) ? 1d : 0d);
		}
	}

	/// <summary>
	/// A view of IsChecked as a SwitchState: true is On, null is Indeterminate and false is Off.
	/// Setting it raises the usual IsChecked change handling.
	/// </summary>
	private SwitchState State
	{
		get
		{
			return ResolveIsCheckedAsSwitchState(this.IsChecked);
		}
		set
		{
			this.IsChecked =
				value == SwitchState.On
					? true
					: value == SwitchState.Indeterminate
						? null
						: false;
		}
	}

	private Grid? SwitchKnobElement
	{
		get => this.switchKnobElement;
		// Assigning the knob part snaps it straight to the current state, so a new template starts
		// in the right place.
		set
		{
			this.switchKnobElement = value;

			this.RefreshSwitchKnobElementPosition();
		}
	}

	private ShadowChrome? SwitchKnobShadowElement
	{
		get => this.switchKnobShadowElement;
		// Bindings move from the old shadow part to the new one. Assigning the same part again is
		// ignored.
		set
		{
			if (value == this.switchKnobShadowElement)
			{
				return;
			}

			this.UpdateSwitchKnobShadowElementBindings(this.switchKnobShadowElement, false);
			this.switchKnobShadowElement = value;
			this.UpdateSwitchKnobShadowElementBindings(this.switchKnobShadowElement, true);
		}
	}

	private ElementChrome? SwitchTrackElement
	{
		get => this.switchTrackElement;
		set
		{
			if (value == this.switchTrackElement)
			{
				return;
			}

			this.UpdateSwitchTrackElementBindings(this.switchTrackElement, false);
			this.switchTrackElement = value;
			this.UpdateSwitchTrackElementBindings(this.switchTrackElement, true);
		}
	}

	private Thumb? ThumbElement
	{
		get => this.thumbElement;
		// Handlers are detached from the previous thumb before attaching to the new one. Otherwise
		// repeated template applications would leave stale or duplicate drag subscriptions.
		set
		{
			if (this.thumbElement == value)
			{
				return;
			}

			if (this.thumbElement is not null)
			{
				this.thumbElement.DragStarted -= this.OnThumbDragStarted;
				this.thumbElement.DragDelta -= this.OnThumbDragDelta;
				this.thumbElement.DragCompleted -= this.OnThumbDragCompleted;
			}

			this.thumbElement = value;

			if (this.thumbElement is not null)
			{
				this.thumbElement.DragStarted += this.OnThumbDragStarted;
				this.thumbElement.DragDelta += this.OnThumbDragDelta;
				this.thumbElement.DragCompleted += this.OnThumbDragCompleted;
			}
		}
	}

	private Brush? TrackBackgroundResolved
	{
		get => (Brush?)this.GetValue(ToggleSwitch.TrackBackgroundResolvedProperty)!;
		set => this.SetValue(ToggleSwitch.TrackBackgroundResolvedProperty, value);
	}

	private Brush? TrackBorderBrushResolved
	{
		get => (Brush?)this.GetValue(ToggleSwitch.TrackBorderBrushResolvedProperty)!;
		set => this.SetValue(ToggleSwitch.TrackBorderBrushResolvedProperty, value);
	}

	private void UpdateSwitchKnobShadowElementBindings(ShadowChrome? switchKnobShadowElement, bool addBindings)
	{
		if (switchKnobShadowElement is null)
		{
			return;
		}

		if (addBindings)
		{
			switchKnobShadowElement.SetBinding(ShadowChrome.ElevationProperty, this.CreateBinding(ToggleSwitch.KnobShadowElevationResolvedProperty));
		}
		else
		{
			BindingOperations.ClearBinding(switchKnobShadowElement, ShadowChrome.ElevationProperty);
		}
	}

	/// <summary>
	/// Extent follows the switch axis. It drives width when horizontal and height when vertical,
	/// with ascent taking the other dimension.
	/// </summary>
	private void UpdateSwitchKnobStateElementBindings(ElementChrome? switchKnobStateElement, bool addBindings)
	{
		if (switchKnobStateElement is null)
		{
			return;
		}

		if (addBindings)
		{
			var extentBinding = this.CreateBinding(ToggleSwitch.KnobExtentResolvedProperty);
			var ascentBinding = this.CreateBinding(ToggleSwitch.KnobAscentResolvedProperty);

			if (this.Orientation == Orientation.Horizontal)
			{
				switchKnobStateElement.SetBinding(FrameworkElement.WidthProperty, extentBinding);
				switchKnobStateElement.SetBinding(FrameworkElement.HeightProperty, ascentBinding);
			}
			else
			{
				switchKnobStateElement.SetBinding(FrameworkElement.WidthProperty, ascentBinding);
				switchKnobStateElement.SetBinding(FrameworkElement.HeightProperty, extentBinding);
			}
		}
		else
		{
			BindingOperations.ClearBinding(switchKnobStateElement, FrameworkElement.WidthProperty);
			BindingOperations.ClearBinding(switchKnobStateElement, FrameworkElement.HeightProperty);
		}
	}

	private void UpdateSwitchTrackElementBindings(ElementChrome? switchTrackElement, bool addBindings)
	{
		if (switchTrackElement is null)
		{
			return;
		}

		if (addBindings)
		{
			switchTrackElement.SetBinding(ElementChrome.BackgroundProperty, this.CreateBinding(ToggleSwitch.TrackBackgroundResolvedProperty));
			switchTrackElement.SetBinding(ElementChrome.BorderBrushProperty, this.CreateBinding(ToggleSwitch.TrackBorderBrushResolvedProperty));
		}
		else
		{
			BindingOperations.ClearBinding(switchTrackElement, ElementChrome.BackgroundProperty);
			BindingOperations.ClearBinding(switchTrackElement, ElementChrome.BorderBrushProperty);
		}
	}

	/// <summary>
	/// Gets or sets the content location relative to the switch.
	/// </summary>
	/// <value>The content location relative to the switch.</value>
	public ToggleSwitchContentPlacement ContentPlacement
	{
		get => (ToggleSwitchContentPlacement)this.GetValue(ToggleSwitch.ContentPlacementProperty)!;
		set => this.SetValue(ToggleSwitch.ContentPlacementProperty, value);
	}

	/// <summary>
	/// Gets or sets the margin to place between the switch chrome and the far content.
	/// </summary>
	public Thickness FarContentMargin
	{
		get => (Thickness)this.GetValue(ToggleSwitch.FarContentMarginProperty)!;
		set => this.SetValue(ToggleSwitch.FarContentMarginProperty, value);
	}

	/// <summary>
	/// Gets or sets the content to display when <see cref="ToggleButton.IsChecked"/> is <b>null</b>.
	/// </summary>
	/// <value>The content to display when <see cref="ToggleButton.IsChecked"/> is <b>null</b>.</value>
	public object? IndeterminateContent
	{
		get => this.GetValue(ToggleSwitch.IndeterminateContentProperty);
		set => this.SetValue(ToggleSwitch.IndeterminateContentProperty, value);
	}

	/// <summary>
	/// Gets or sets the <see cref="DataTemplate"/> to display when <see cref="ToggleButton.IsChecked"/> is <b>null</b>.
	/// </summary>
	public DataTemplate? IndeterminateContentTemplate
	{
		get => (DataTemplate?)this.GetValue(ToggleSwitch.IndeterminateContentTemplateProperty);
		set => this.SetValue(ToggleSwitch.IndeterminateContentTemplateProperty, value);
	}

	/// <summary>
	/// Gets or sets the <see cref="DataTemplateSelector"/> to display when <see cref="ToggleButton.IsChecked"/> is <b>null</b>
	/// </summary>
	public DataTemplateSelector? IndeterminateContentTemplateSelector
	{
		get => (DataTemplateSelector?)this.GetValue(ToggleSwitch.IndeterminateContentTemplateSelectorProperty);
		set => this.SetValue(ToggleSwitch.IndeterminateContentTemplateSelectorProperty, value);
	}

	/// <summary>
	/// Gets or sets the brush that colors the <see cref="ToggleSwitch"/> when its state is indeterminate.
	/// </summary>
	/// <value>The brush that colors the <see cref="ToggleSwitch"/> when its state is indeterminate.</value>
	public Brush? IndeterminateKnobBorderBrush
	{
		get => (Brush?)this.GetValue(ToggleSwitch.IndeterminateKnobBorderBrushProperty);
		set => this.SetValue(ToggleSwitch.IndeterminateKnobBorderBrushProperty, value);
	}

	/// <summary>
	/// Gets or sets the brush that colors the <see cref="ToggleSwitch"/> knob background when its state is indeterminate.
	/// </summary>
	/// <value>The brush that colors the <see cref="ToggleSwitch"/> knob background when its state is indeterminate.</value>
	public Brush? IndeterminateKnobBackground
	{
		get => (Brush?)this.GetValue(ToggleSwitch.IndeterminateKnobBackgroundProperty);
		set => this.SetValue(ToggleSwitch.IndeterminateKnobBackgroundProperty, value);
	}

	/// <summary>
	/// Gets or sets the brush that colors the <see cref="ToggleSwitch"/> track background when its state is indeterminate.
	/// </summary>
	/// <value>The brush that colors the <see cref="ToggleSwitch"/> track background when its state is indeterminate.</value>
	public Brush? IndeterminateTrackBackground
	{
		get => (Brush?)this.GetValue(ToggleSwitch.IndeterminateTrackBackgroundProperty);
		set => this.SetValue(ToggleSwitch.IndeterminateTrackBackgroundProperty, value);
	}

	/// <summary>
	/// Gets or sets the brush that outlines the <see cref="ToggleSwitch"/> track when its state is indeterminate.
	/// </summary>
	/// <value>The brush that outlines the <see cref="ToggleSwitch"/> track when its state is indeterminate.</value>
	public Brush? IndeterminateTrackBorderBrush
	{
		get => (Brush?)this.GetValue(ToggleSwitch.IndeterminateTrackBorderBrushProperty);
		set => this.SetValue(ToggleSwitch.IndeterminateTrackBorderBrushProperty, value);
	}

	/// <summary>
	/// Gets or sets a value indicating whether animation should be used when toggling.
	/// </summary>
	/// <value>
	/// <b>true</b> if animation should be used when toggling; otherwise, <b>false</b>.
	/// </value>
	public bool IsAnimationEnabled
	{
		get => ThemeProperties.GetIsAnimationEnabled(this);
		set => ThemeProperties.SetIsAnimationEnabled(this, value);
	}

	/// <summary>
	/// Gets or sets a value indicating whether a shadow is enabled on the knob.
	/// </summary>
	/// <value>
	/// <b>true</b> if enabled; otherwise, <b>false</b>.
	/// </value>
	public bool IsKnobShadowEnabled
	{
		get => (bool)this.GetValue(ToggleSwitch.IsKnobShadowEnabledProperty)!;
		set => this.SetValue(ToggleSwitch.IsKnobShadowEnabledProperty, value);
	}

	/// <summary>
	/// Gets or sets the ascent of the <see cref="ToggleSwitch"/> knob.
	/// </summary>
	/// <value>The ascent of the <see cref="ToggleSwitch"/> knob.</value>
	public double KnobAscent
	{
		get => (double)this.GetValue(ToggleSwitch.KnobAscentProperty)!;
		set => this.SetValue(ToggleSwitch.KnobAscentProperty, value);
	}

	/// <summary>
	/// Gets or sets the thickness of the knob border.
	/// </summary>
	/// <value>The thickness of the knob border.</value>
	public Thickness KnobBorderThickness
	{
		get => (Thickness)this.GetValue(ToggleSwitch.KnobBorderThicknessProperty)!;
		set => this.SetValue(ToggleSwitch.KnobBorderThicknessProperty, value);
	}

	/// <summary>
	/// Gets or sets the knob corner radius.
	/// </summary>
	/// <value>The knob corner radius.</value>
	public CornerRadius KnobCornerRadius
	{
		get => (CornerRadius)this.GetValue(ToggleSwitch.KnobCornerRadiusProperty)!;
		set => this.SetValue(ToggleSwitch.KnobCornerRadiusProperty, value);
	}

	/// <summary>
	/// Gets or sets the extent of the <see cref="ToggleSwitch"/> knob.
	/// </summary>
	/// <value>The extent of the <see cref="ToggleSwitch"/> knob.</value>
	public double KnobExtent
	{
		get => (double)this.GetValue(ToggleSwitch.KnobExtentProperty)!;
		set => this.SetValue(ToggleSwitch.KnobExtentProperty, value);
	}

	/// <summary>
	/// Gets or sets the margin around the knob.
	/// </summary>
	/// <value>The margin around the knob.</value>
	public Thickness KnobMargin
	{
		get => (Thickness)this.GetValue(ToggleSwitch.KnobMarginProperty)!;
		set => this.SetValue(ToggleSwitch.KnobMarginProperty, value);
	}

	/// <summary>
	/// Gets or sets the knob opacity.
	/// </summary>
	/// <value>The knob opacity.</value>
	public double KnobOpacity
	{
		get => (double)this.GetValue(ToggleSwitch.KnobOpacityProperty)!;
		set => this.SetValue(ToggleSwitch.KnobOpacityProperty, value);
	}

	/// <summary>
	/// Gets or sets the direction of the knob shadow, in degrees.
	/// </summary>
	/// <value>The direction of the knob shadow, in degrees.</value>
	/// <remarks>Direction starts at the 3 o'clock position and moves counter-clockwise.</remarks>
	/// <example><see cref="KnobShadowDirection"/> equaling 0 is to the right, 90 is at the top, 180 is to the left, and 270 is at the bottom.</example>
	/// <seealso cref="KnobShadowElevation"/>
	public double KnobShadowDirection
	{
		get => (double)this.GetValue(ToggleSwitch.KnobShadowDirectionProperty)!;
		set => this.SetValue(ToggleSwitch.KnobShadowDirectionProperty, value);
	}

	/// <summary>
	/// Gets or sets the elevation of the knob shadow.
	/// </summary>
	/// <value>The elevation of the knob shadow.</value>
	/// <seealso cref="KnobShadowDirection"/>
	public int KnobShadowElevation
	{
		get => (int)this.GetValue(ToggleSwitch.KnobShadowElevationProperty)!;
		set => this.SetValue(ToggleSwitch.KnobShadowElevationProperty, value);
	}

	/// <summary>
	/// Gets or sets the opacity of the shadow.
	/// </summary>
	/// <value>The opacity of the shadow.</value>
	public double KnobShadowOpacity
	{
		get => (double)this.GetValue(ToggleSwitch.KnobShadowOpacityProperty)!;
		set => this.SetValue(ToggleSwitch.KnobShadowOpacityProperty, value);
	}

	/// <summary>
	/// Gets or sets the maximum ascent that the <see cref="ToggleSwitch"/> knob can achieve.
	/// </summary>
	/// <value>The maximum ascent that the <see cref="ToggleSwitch"/> knob can achieve.</value>
	/// <remarks>This value is coerced such that it can never be lower than <see cref="KnobAscent"/>.</remarks>
	public double MaxKnobAscent
	{
		get => (double)this.GetValue(ToggleSwitch.MaxKnobAscentProperty)!;
		set => this.SetValue(ToggleSwitch.MaxKnobAscentProperty, value);
	}

	/// <summary>
	/// Gets or sets the maximum extent that the <see cref="ToggleSwitch"/> knob can achieve.
	/// </summary>
	/// <value>The maximum extent that the <see cref="ToggleSwitch"/> knob can achieve.</value>
	/// <remarks>This value is coerced such that it can never be lower than <see cref="KnobExtent"/>.</remarks>
	public double MaxKnobExtent
	{
		get => (double)this.GetValue(ToggleSwitch.MaxKnobExtentProperty)!;
		set => this.SetValue(ToggleSwitch.MaxKnobExtentProperty, value);
	}

	/// <summary>
	/// Gets or sets the margin to place between the switch chrome and the near content.
	/// </summary>
	public Thickness NearContentMargin
	{
		get => (Thickness)this.GetValue(ToggleSwitch.NearContentMarginProperty)!;
		set => this.SetValue(ToggleSwitch.NearContentMarginProperty, value);
	}

	/// <summary>
	/// Gets or sets the content to display when <see cref="ToggleButton.IsChecked"/> is <b>false</b>.
	/// </summary>
	/// <value>The content to display when <see cref="ToggleButton.IsChecked"/> is <b>false</b>.</value>
	public object? OffContent
	{
		get => this.GetValue(ToggleSwitch.OffContentProperty);
		set => this.SetValue(ToggleSwitch.OffContentProperty, value);
	}

	/// <summary>
	/// Gets or sets the <see cref="DataTemplate"/> to display when <see cref="ToggleButton.IsChecked"/> is <b>false</b>.
	/// </summary>
	public DataTemplate? OffContentTemplate
	{
		get => (DataTemplate?)this.GetValue(ToggleSwitch.OffContentTemplateProperty);
		set => this.SetValue(ToggleSwitch.OffContentTemplateProperty, value);
	}

	/// <summary>
	/// Gets or sets the <see cref="DataTemplateSelector"/> to display when <see cref="ToggleButton.IsChecked"/> is <b>false</b>
	/// </summary>
	public DataTemplateSelector? OffContentTemplateSelector
	{
		get => (DataTemplateSelector?)this.GetValue(ToggleSwitch.OffContentTemplateSelectorProperty);
		set => this.SetValue(ToggleSwitch.OffContentTemplateSelectorProperty, value);
	}

	/// <summary>
	/// Gets or sets the brush that colors the <see cref="ToggleSwitch"/> knob background when its state is off.
	/// </summary>
	/// <value>The brush that colors the <see cref="ToggleSwitch"/> knob background when its state is off.</value>
	public Brush? OffKnobBackground
	{
		get => (Brush?)this.GetValue(ToggleSwitch.OffKnobBackgroundProperty);
		set => this.SetValue(ToggleSwitch.OffKnobBackgroundProperty, value);
	}

	/// <summary>
	/// Gets or sets the brush that colors the <see cref="ToggleSwitch"/> knob when its state is off.
	/// </summary>
	/// <value>The brush that colors the <see cref="ToggleSwitch"/> knob when its state is off.</value>
	public Brush? OffKnobBorderBrush
	{
		get => (Brush?)this.GetValue(ToggleSwitch.OffKnobBorderBrushProperty);
		set => this.SetValue(ToggleSwitch.OffKnobBorderBrushProperty, value);
	}

	/// <summary>
	/// Gets or sets the brush that colors the <see cref="ToggleSwitch"/> track background when its state is off.
	/// </summary>
	/// <value>The brush that colors the <see cref="ToggleSwitch"/> track background when its state is off.</value>
	public Brush? OffTrackBackground
	{
		get => (Brush?)this.GetValue(ToggleSwitch.OffTrackBackgroundProperty);
		set => this.SetValue(ToggleSwitch.OffTrackBackgroundProperty, value);
	}

	/// <summary>
	/// Gets or sets the brush that outlines the <see cref="ToggleSwitch"/> track when its state is off.
	/// </summary>
	/// <value>The brush that outlines the <see cref="ToggleSwitch"/> track when its state is off.</value>
	public Brush? OffTrackBorderBrush
	{
		get => (Brush?)this.GetValue(ToggleSwitch.OffTrackBorderBrushProperty);
		set => this.SetValue(ToggleSwitch.OffTrackBorderBrushProperty, value);
	}

	/// <summary>
	/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" /> and a template is available.
	/// </summary>
	public override void OnApplyTemplate()
	{
		base.OnApplyTemplate();

		// The thumb, track, knob and shadow parts are assigned before the state parts. The
		// per-state parts are then bound and shown according to the current state.
		this.ThumbElement = base.GetTemplateChild(ToggleSwitch.ThumbPartName) as Thumb;
		this.SwitchTrackElement = base.GetTemplateChild(ToggleSwitch.SwitchTrackPartName) as ElementChrome;
		this.SwitchKnobElement = base.GetTemplateChild(ToggleSwitch.SwitchKnobPartName) as Grid;
		this.SwitchKnobShadowElement = base.GetTemplateChild(ToggleSwitch.SwitchKnobShadowPartName) as ShadowChrome;

		this.SetSwitchKnobStateElement(SwitchState.Off, base.GetTemplateChild(ToggleSwitch.SwitchKnobOffPartName) as ElementChrome);
		this.SetSwitchKnobStateElement(SwitchState.Indeterminate, base.GetTemplateChild(ToggleSwitch.SwitchKnobIndeterminatePartName) as ElementChrome);
		this.SetSwitchKnobStateElement(SwitchState.On, base.GetTemplateChild(ToggleSwitch.SwitchKnobOnPartName) as ElementChrome);

		// Re-coerced once the template is applied so the maxima respect the current knob sizes.
		base.CoerceValue(ToggleSwitch.MaxKnobAscentProperty);
		base.CoerceValue(ToggleSwitch.MaxKnobExtentProperty);
	}

	/// <summary>
	/// Gets or sets the content to display when <see cref="ToggleButton.IsChecked"/> is <b>true</b>.
	/// </summary>
	/// <value>The content to display when <see cref="ToggleButton.IsChecked"/> is <b>true</b>.</value>
	public object? OnContent
	{
		get => this.GetValue(ToggleSwitch.OnContentProperty);
		set => this.SetValue(ToggleSwitch.OnContentProperty, value);
	}

	/// <summary>
	/// Gets or sets the <see cref="DataTemplate"/> to display when <see cref="ToggleButton.IsChecked"/> is <b>true</b>.
	/// </summary>
	public DataTemplate? OnContentTemplate
	{
		get => (DataTemplate?)this.GetValue(ToggleSwitch.OnContentTemplateProperty);
		set => this.SetValue(ToggleSwitch.OnContentTemplateProperty, value);
	}

	/// <summary>
	/// Gets or sets the <see cref="DataTemplateSelector"/> to display when <see cref="ToggleButton.IsChecked"/> is <b>true</b>
	/// </summary>
	public DataTemplateSelector? OnContentTemplateSelector
	{
		get => (DataTemplateSelector?)this.GetValue(ToggleSwitch.OnContentTemplateSelectorProperty);
		set => this.SetValue(ToggleSwitch.OnContentTemplateSelectorProperty, value);
	}

	/// <summary>
	/// Invoked whenever the effective value of any dependency property on this element has changed.
	/// </summary>
	protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
	{
		base.OnPropertyChanged(e);

		// IsChecked changes are handled here instead of in a registered callback, because
		// IsCheckedProperty belongs to ToggleButton.
		if (e.Property == ToggleButton.IsCheckedProperty)
		{
			this.OnIsCheckedChanged(e);
		}
	}

	/// <summary>
	/// Gets or sets the brush that colors the <see cref="ToggleSwitch"/> knob background when its state is on.
	/// </summary>
	/// <value>The brush that colors the <see cref="ToggleSwitch"/> knob background when its state is on.</value>
	public Brush? OnKnobBackground
	{
		get => (Brush?)this.GetValue(ToggleSwitch.OnKnobBackgroundProperty);
		set => this.SetValue(ToggleSwitch.OnKnobBackgroundProperty, value);
	}

	/// <summary>
	/// Gets or sets the brush that colors the <see cref="ToggleSwitch"/> knob when its state is on.
	/// </summary>
	/// <value>The brush that colors the <see cref="ToggleSwitch"/> knob when its state is on.</value>
	public Brush? OnKnobBorderBrush
	{
		get => (Brush?)this.GetValue(ToggleSwitch.OnKnobBorderBrushProperty);
		set => this.SetValue(ToggleSwitch.OnKnobBorderBrushProperty, value);
	}

	/// <summary>
	/// Gets or sets the brush that colors the <see cref="ToggleSwitch"/> track background when its state is on.
	/// </summary>
	/// <value>The brush that colors the <see cref="ToggleSwitch"/> track background when its state is on.</value>
	public Brush? OnTrackBackground
	{
		get => (Brush?)this.GetValue(ToggleSwitch.OnTrackBackgroundProperty);
		set => this.SetValue(ToggleSwitch.OnTrackBackgroundProperty, value);
	}

	/// <summary>
	/// Gets or sets the brush that outlines the <see cref="ToggleSwitch"/> track when its state is on.
	/// </summary>
	/// <value>The brush that outlines the <see cref="ToggleSwitch"/> track when its state is on.</value>
	public Brush? OnTrackBorderBrush
	{
		get => (Brush?)this.GetValue(ToggleSwitch.OnTrackBorderBrushProperty);
		set => this.SetValue(ToggleSwitch.OnTrackBorderBrushProperty, value);
	}

	/// <summary>
	/// Gets or sets orientation, horizontal or vertical, in which the switch/knob moves when toggled.
	/// </summary>
	public Orientation Orientation
	{
		get => (Orientation)this.GetValue(ToggleSwitch.OrientationProperty)!;
		set => this.SetValue(ToggleSwitch.OrientationProperty, value);
	}

	/// <summary>
	/// Gets or sets the ascent of the <see cref="ToggleSwitch"/> track.
	/// </summary>
	/// <value>The ascent of the <see cref="ToggleSwitch"/> track.</value>
	public double TrackAscent
	{
		get => (double)this.GetValue(ToggleSwitch.TrackAscentProperty)!;
		set => this.SetValue(ToggleSwitch.TrackAscentProperty, value);
	}

	/// <summary>
	/// Gets or sets the thickness of the track border.
	/// </summary>
	/// <value>The thickness of the track border.</value>
	public Thickness TrackBorderThickness
	{
		get => (Thickness)this.GetValue(ToggleSwitch.TrackBorderThicknessProperty)!;
		set => this.SetValue(ToggleSwitch.TrackBorderThicknessProperty, value);
	}

	/// <summary>
	/// Gets or sets the margin around the content displayed in the track.
	/// </summary>
	/// <value>The margin around the content displayed in the track.</value>
	public Thickness TrackContentMargin
	{
		get => (Thickness)this.GetValue(ToggleSwitch.TrackContentMarginProperty)!;
		set => this.SetValue(ToggleSwitch.TrackContentMarginProperty, value);
	}

	/// <summary>
	/// Gets or sets the track corner radius.
	/// </summary>
	/// <value>The track corner radius.</value>
	public CornerRadius TrackCornerRadius
	{
		get => (CornerRadius)this.GetValue(ToggleSwitch.TrackCornerRadiusProperty)!;
		set => this.SetValue(ToggleSwitch.TrackCornerRadiusProperty, value);
	}

	/// <summary>
	/// Gets or sets the extent of the <see cref="ToggleSwitch"/> track.
	/// </summary>
	/// <value>The extent of the <see cref="ToggleSwitch"/> track.</value>
	public double TrackExtent
	{
		get => (double)this.GetValue(ToggleSwitch.TrackExtentProperty)!;
		set => this.SetValue(ToggleSwitch.TrackExtentProperty, value);
	}

	/// <summary>
	/// Gets or sets the track opacity.
	/// </summary>
	/// <value>The track opacity.</value>
	public double TrackOpacity
	{
		get => (double)this.GetValue(ToggleSwitch.TrackOpacityProperty)!;
		set => this.SetValue(ToggleSwitch.TrackOpacityProperty, value);
	}

	/// <summary>
	/// The order Off, Indeterminate, On matches the knob's travel from start to end when
	/// horizontal.
	/// </summary>
	private enum SwitchState
	{
		Off,

		Indeterminate,

		On
	}

}
