using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls {

		/// <summary>
		/// Represents an <see cref="Avatar"/> that represents a user or entity in an application.
		/// </summary>
		public class Avatar : Button {

				#region Private Members

				/// <summary>
				/// Characters that separate the words whose first letters become initials.
				/// </summary>
				private static readonly char[] InitialSeparatorChars = new char[] { ' ', '.', ',' };
				/// <summary>
				/// The key is private, so IsEmpty can only be written by this class.
				/// </summary>
				private static readonly DependencyPropertyKey IsEmptyPropertyKey = DependencyProperty.RegisterReadOnly("IsEmpty", typeof(bool), typeof(Avatar), new FrameworkPropertyMetadata());

				#endregion

				#region Dependency Properties

				/// <summary>Identifies the <see cref="CornerRadius"/> dependency property.</summary>
				public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(Avatar));
				/// <summary>Identifies the <see cref="Description"/> dependency property.</summary>
				public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(Avatar), new FrameworkPropertyMetadata(OnDescriptionPropertyValueChanged));
				/// <summary>Identifies the <see cref="EmptyContentTemplate"/> dependency property.</summary>
				public static readonly DependencyProperty EmptyContentTemplateProperty = DependencyProperty.Register("EmptyContentTemplate", typeof(DataTemplate), typeof(Avatar));
				/// <summary>Identifies the <see cref="IsEmpty"/> dependency property.</summary>
				public static readonly DependencyProperty IsEmptyProperty = IsEmptyPropertyKey.DependencyProperty;
				/// <summary>Identifies the <see cref="TextAppearanceKind"/> dependency property.</summary>
				public static readonly DependencyProperty TextAppearanceKindProperty = DependencyProperty.Register("TextAppearanceKind", typeof(AvatarTextAppearanceKind), typeof(Avatar), new FrameworkPropertyMetadata(AvatarTextAppearanceKind.AutomaticSolid, OnTextAppearanceKindPropertyValueChanged));

				/// <summary>
				/// Initializes static members of the <see cref="Avatar"/> class.
				/// </summary>
				static Avatar() {
						DefaultStyleKeyProperty.OverrideMetadata(typeof(Avatar), new FrameworkPropertyMetadata(typeof(Avatar)));
						BackgroundProperty.OverrideMetadata(typeof(Avatar), new FrameworkPropertyMetadata(null, CoerceBackgroundProperty));
						ContentProperty.OverrideMetadata(typeof(Avatar), new FrameworkPropertyMetadata(OnContentPropertyValueChanged, CoerceContentProperty));
						// The avatar does not take keyboard focus by default.
						FocusableProperty.OverrideMetadata(typeof(Avatar), new FrameworkPropertyMetadata(false));
						ForegroundProperty.OverrideMetadata(typeof(Avatar), new FrameworkPropertyMetadata(null, CoerceForegroundProperty));
				}

				/// <summary>
				/// Initializes a new instance of the <see cref="Avatar"/> class.
				/// </summary>
				public Avatar() {
						// The content change callback does not run for the default null, so
						// IsEmpty has to be set here once.
						UpdateIsEmpty();
				}

				/// <summary>
				/// Coerces the <see cref="BackgroundProperty"/> value.
				/// </summary>
				/// <param name="obj">The dependency object to coerce.</param>
				/// <param name="value">The current value.</param>
				private static object CoerceBackgroundProperty(DependencyObject obj, object value) {
						if (obj is Avatar avatar) {
								var textAppearanceKind = avatar.TextAppearanceKind;
								// In Manual mode, and whenever no colours can be computed, the
								// value set by the caller is kept.
								if ((textAppearanceKind != AvatarTextAppearanceKind.Manual) && avatar.GetColorsFromTextContent(textAppearanceKind, out var backgroundColor, out var _))
										return new SolidColorBrush(backgroundColor.Value);
						}
						return value;
				}

				/// <summary>
				/// Coerces the <see cref="ContentControl.ContentProperty"/> value.
				/// </summary>
				/// <param name="obj">The dependency object to coerce.</param>
				/// <param name="value">The current value.</param>
				private static object CoerceContentProperty(DependencyObject obj, object value) {
						if (obj is Avatar avatar) {
								// Only a null Content is replaced by initials. An explicit empty
								// string is kept and still counts as empty.
								if (value == null) {
										var initials = GetInitials(avatar.Description);
										if (!string.IsNullOrEmpty(initials)) {
												avatar.IsContentCoercedFromDescription = true;
												return initials;
										}
								}
								avatar.IsContentCoercedFromDescription = false;
						}
						return value;
				}

				/// <summary>
				/// Coerces the <see cref="ForegroundProperty"/> value.
				/// </summary>
				/// <param name="obj">The dependency object to coerce.</param>
				/// <param name="value">The current value.</param>
				private static object CoerceForegroundProperty(DependencyObject obj, object value) {
						if (obj is Avatar avatar) {
								var textAppearanceKind = avatar.TextAppearanceKind;
								if ((textAppearanceKind != AvatarTextAppearanceKind.Manual) && avatar.GetColorsFromTextContent(textAppearanceKind, out _, out var foregroundColor))
										return new SolidColorBrush(foregroundColor.Value);
						}
						return value;
				}

				/// <summary>
				/// Gets the computed <see cref="AvatarTextAppearanceKind.Automatic"/> colors based on the text content.
				/// </summary>
				/// <param name="kind">The value of the <see cref="AvatarTextAppearanceKind"/> to return colors for.</param>
				/// <param name="backgroundColor">The background <see cref="Color"/>.</param>
				/// <param name="foregroundColor">The foreground <see cref="Color"/>.</param>
				/// <returns><see langword="true"/> if the colors were determined; otherwise, <see langword="false"/>.</returns>
				private bool GetColorsFromTextContent(AvatarTextAppearanceKind kind, out Color? backgroundColor, out Color? foregroundColor) {
						// Only string content gets automatic colours. Other content falls back to
						// the locally set brushes.
						if (Content is string initials && !string.IsNullOrEmpty(initials)) {
								// The hue comes from the initials alone, so equal initials always
								// get the same colours.
								var hue = UIColor.GetHueFromString(initials);

								UIColor backgroundWorkingColor, foregroundWorkingColor;
								// The theme is read at coercion time, so only the next coercion
								// picks up a theme change.
								var isDarkTheme = ThemeManager.IsDarkTheme(ThemeManager.CurrentTheme);
								if (kind == AvatarTextAppearanceKind.AutomaticSolid) {
										if (isDarkTheme) {
												// Tweak background color
												backgroundWorkingColor = UIColor.FromOklch(0.6, 0.085, hue);
												// This darkens the background for dark themes. For
												// example, a lightness of 0.6 becomes 0.33.
												backgroundWorkingColor.HlsLightness *= 0.55;

												// Tweak foreground color
												foregroundWorkingColor = UIColor.FromOklch(0.8, 0.1, hue);
										} else {
												// Tweak background color
												backgroundWorkingColor = UIColor.FromOklch(0.8, 0.085, hue);
												// This moves the lightness 40% of the way towards
												// white. For example, a lightness of 0.7 gains 0.12
												// and becomes 0.82.
												var lightnessToAdd = (0.4 * (1 - backgroundWorkingColor.HlsLightness));
												backgroundWorkingColor.HlsLightness += lightnessToAdd;

												// Tweak foreground color
												foregroundWorkingColor = UIColor.FromOklch(0.6, 0.1, hue);
												// This darkens the text so it stands out against the
												// lightened background.
												foregroundWorkingColor.HlsLightness *= 0.6;
										}
								} else {
										if (isDarkTheme) {
												// Tweak background color
												backgroundWorkingColor = UIColor.FromOklch(0.6, 0.1, hue);

												// Tweak foreground color
												foregroundWorkingColor = UIColor.FromColor(Colors.White);
										} else {
												// Tweak background color
												backgroundWorkingColor = UIColor.FromOklch(0.6, 0.1, hue);
												// This darkens the background slightly so white text
												// keeps contrast.
												backgroundWorkingColor.HlsLightness *= 0.9;

												// Tweak foreground color
												foregroundWorkingColor = UIColor.FromColor(Colors.White);
										}
								}

								backgroundColor = backgroundWorkingColor.ToColor();
								foregroundColor = foregroundWorkingColor.ToColor();
								return true;
						}

						backgroundColor = null;
						foregroundColor = null;
						return false;
				}

				/// <summary>
				/// Gets the initials for a specified description.
				/// </summary>
				/// <param name="description">The description.</param>
				/// <returns>The initials for a specified description.</returns>
				private static string GetInitials(string description) {
						// A null or whitespace-only description yields null, which leaves Content
						// null and the avatar empty.
						var trimmedDescription = description?.Trim();
						if (!string.IsNullOrEmpty(trimmedDescription)) {
								// Remove email domain info
								var emailSeparatorIndex = trimmedDescription.IndexOf('@');
								// The domain is cut only when '@' is not the first character, so
								// "@team" keeps its full text.
								if (emailSeparatorIndex > 0)
										trimmedDescription = trimmedDescription.Substring(0, emailSeparatorIndex);

								// Locate first initial
								var firstInitial = trimmedDescription.FirstOrDefault(ch => char.IsLetterOrDigit(ch));
								if (firstInitial != default) {
										// Any earlier copy of this character would itself be a
										// letter or digit, so this is exactly the position found
										// above.
										int firstInitialIndex = trimmedDescription.IndexOf(firstInitial);
										int lastSeparatorIndex = trimmedDescription.LastIndexOfAny(InitialSeparatorChars);
										// Loop while a separator still lies after the first
										// initial, walking back one separator at a time until one
										// is followed by a letter or digit. For example, "Ann
										// Lee," skips the trailing comma and gives "AL", and
										// "john.smith" gives "JS".
										while (firstInitialIndex < lastSeparatorIndex) {
												var secondInitial = trimmedDescription.Substring(lastSeparatorIndex + 1).FirstOrDefault(ch => char.IsLetterOrDigit(ch));
												if (secondInitial != default)
														return $"{firstInitial}{secondInitial}".ToUpperInvariant();
												// lastSeparatorIndex is at least 1 here because of
												// the loop condition, so the start index is never
												// negative. When no earlier separator exists, -1
												// ends the loop.
												lastSeparatorIndex = trimmedDescription.LastIndexOfAny(InitialSeparatorChars, lastSeparatorIndex - 1);
										}

										return firstInitial.ToString().ToUpperInvariant();
								}

								// With no letter or digit anywhere, the first character is used as
								// is. For example, "--" gives "-".
								return trimmedDescription.First().ToString().ToUpperInvariant();
						}
						return null;
				}

				/// <summary>
				/// Gets a value indicating if the <see cref="ContentControl.Content"/> has been coerced from the <see cref="Description"/>.
				/// </summary>
				internal bool IsContentCoercedFromDescription { get; private set; }

				/// <summary>
				/// Called when the <see cref="ContentControl.ContentProperty"/> value is changed.
				/// </summary>
				/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
				/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
				private static void OnContentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
						// The colours follow the initials text, so any content change re-runs both
						// colour coercions.
						obj.CoerceValue(BackgroundProperty);
						obj.CoerceValue(ForegroundProperty);
						(obj as Avatar)?.UpdateIsEmpty();
				}

				/// <summary>
				/// Called when the <see cref="DescriptionProperty"/> value is changed.
				/// </summary>
				/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
				/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
				private static void OnDescriptionPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
						// Content is coerced first because the colour coercions below read the
						// coerced initials from Content.
						obj.CoerceValue(ContentProperty);
						obj.CoerceValue(BackgroundProperty);
						obj.CoerceValue(ForegroundProperty);
				}

				/// <summary>
				/// Called when the <see cref="TextAppearanceKindProperty"/> value is changed.
				/// </summary>
				/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
				/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
				private static void OnTextAppearanceKindPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
						obj.CoerceValue(BackgroundProperty);
						obj.CoerceValue(ForegroundProperty);
				}

				/// <summary>
				/// Updates the <see cref="IsEmpty"/> value.
				/// </summary>
				private void UpdateIsEmpty() {
						// Initials coerced from Description count as content, so the avatar is not
						// empty when a description yields initials.
						IsEmpty = (Content == null) || string.Empty.Equals(Content);
				}

				#endregion

				#region Overridden Methods

				/// <summary>Called when the <see cref="Button" /> is re-rendered.</summary>
				/// <param name="arrangeBounds">The computed size.</param>
				/// <returns>The size of the element, based on the specified available space.</returns>
				protected override Size ArrangeOverride(Size arrangeBounds) {
						// The control is arranged as a square using the smaller of the two sides.
						// For example, 40 by 60 is arranged as 40 by 40.
						var size = Math.Min(arrangeBounds.Width, arrangeBounds.Height);
						var arrangeSize = new Size(size, size);
						return base.ArrangeOverride(arrangeSize);
				}

				/// <summary>
				/// Measures the element.
				/// </summary>
				/// <param name="constraint">The size available to this element to return.</param>
				/// <returns>The desired size of this element.</returns>
				protected override Size MeasureOverride(Size constraint) {
						var result = base.MeasureOverride(constraint);

						var borderThickness = BorderThickness;
						var padding = Padding;
						// Both dimensions must be no larger than border plus padding. That means
						// the content adds no size, so the control falls back to a square size.
						if ((result.Width <= borderThickness.Left + padding.Left + padding.Right + borderThickness.Right) && (result.Height <= borderThickness.Top + padding.Top + padding.Bottom + borderThickness.Bottom)) {
								var size = Math.Min(constraint.Width, constraint.Height);
								// Under an unbounded constraint, the default item length of
								// AvatarGroup is used so the avatar never measures as infinite.
								if (double.IsPositiveInfinity(size)) {
										var defaultSize = (double)AvatarGroup.ItemLengthProperty.GetMetadata(typeof(AvatarGroup)).DefaultValue;
										result = new Size(defaultSize, defaultSize);
								} else {
										result = new Size(size, size);
								}
						}

						return result;
				}

				/// <summary>
				/// Creates the automation peer for this control.
				/// </summary>
				/// <returns>An automation peer for this control; or <c>null</c> if automation peers have not been implemented.</returns>
				protected override AutomationPeer OnCreateAutomationPeer() 
						=> new AvatarAutomationPeer(this);

				#endregion

				#region Public Properties

				/// <summary>
				/// Gets or sets the <see cref="CornerRadius"/>.
				/// </summary>
				public CornerRadius CornerRadius {
						get => (CornerRadius)GetValue(CornerRadiusProperty);
						set => SetValue(CornerRadiusProperty, value);
				}

				/// <summary>
				/// Gets or sets the description.
				/// </summary>
				public string Description {
						get => (string)GetValue(DescriptionProperty);
						set => SetValue(DescriptionProperty, value);
				}

				/// <summary>
				/// Gets or sets the <see cref="DataTemplate"/> that is used when the <see cref="IsEmpty"/> is <see langword="true"/>.
				/// </summary>
				public DataTemplate EmptyContentTemplate {
						get => (DataTemplate)GetValue(EmptyContentTemplateProperty);
						set => SetValue(EmptyContentTemplateProperty, value);
				}

				/// <summary>
				/// Gets a value indicating whether the <see cref="ContentControl.Content"/> is empty.
				/// </summary>
				public bool IsEmpty {
						get => (bool)GetValue(IsEmptyProperty);
						private set => SetValue(IsEmptyPropertyKey, value);
				}

				/// <summary>
				/// Gets or sets the <see cref="TextAppearanceKind"/>.
				/// </summary>
				public AvatarTextAppearanceKind TextAppearanceKind {
						get => (AvatarTextAppearanceKind)GetValue(TextAppearanceKindProperty);
						set => SetValue(TextAppearanceKindProperty, value);
				}

				#endregion

				#region Methods

				/// <summary>
				/// Returns a <see cref="string" /> that represents this instance.
				/// </summary>
				/// <returns>A <see cref="string" /> that represents this instance.</returns>
				public override string ToString() 
						=> GetType().FullName + "[Description='" + Description + "']";

				#endregion

		}
}
