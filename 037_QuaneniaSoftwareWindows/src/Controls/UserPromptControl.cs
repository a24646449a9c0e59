namespace QuaneniaSoftware.Windows.Controls
{
	#region Using Directives

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Windows;
	using System.Windows.Automation;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using QuaneniaSoftware.Products.Logging;
	using QuaneniaSoftware.Windows.Controls.Automation.Peers;
	using QuaneniaSoftware.Windows.Controls.Primitives;
	using QuaneniaSoftware.Windows.Extensions;
	using QuaneniaSoftware.Windows.Input;
	using QuaneniaSoftware.Windows.Media;
	using QuaneniaSoftware.Windows.Themes;
	using System.Media;

	#endregion

	/// <summary>
	/// Represents a control that is displayed to the user in order to get input.
	/// </summary>
	[TemplatePart(Name = ButtonItemsControlPartName, Type = typeof(UserPromptButtonItemsControl))]
	public class UserPromptControl : HeaderedContentControl
	{
        private static readonly Logger _logger = LoggerFactory.DefaultInstance.CreateLogger<UserPromptControl>();

		private bool _hasSetInitialFocus;
        private ICommand _setResultCommand;

		private const string ButtonItemsControlPartName = "PART_ButtonItemsControl";

		private static readonly DependencyPropertyKey CanExpandPropertyKey;
		private static readonly DependencyPropertyKey HasExpandedInformationContentPropertyKey;
		private static readonly DependencyPropertyKey HasFooterImagePropertyKey;
		private static readonly DependencyPropertyKey HasFooterPropertyKey;
		private static readonly DependencyPropertyKey HasAlignedHeaderPropertyKey;
		private static readonly DependencyPropertyKey HasCheckBoxContentPropertyKey;
		private static readonly DependencyPropertyKey HasStatusImagePropertyKey;

		#region ButtonClipboardTextProperty

		/// <summary>
		/// Identifies the <c>ButtonClipboardText</c> attached property.
		/// </summary>
		public static readonly DependencyProperty ButtonClipboardTextProperty =
			DependencyProperty.RegisterAttached("ButtonClipboardText", typeof(string), typeof(UserPromptControl));

		/// <summary>
		/// Gets the value of the <c>ButtonClipboardText</c> attached property for the specified button item control.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> from which the property value is read.</param>
		/// <returns>
		/// The <see cref="string"/> representing the copy to clipboard for the button item control.
		/// </returns>
		[AttachedPropertyBrowsableForChildren(IncludeDescendants=true)]
		public static string GetButtonClipboardText(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			return (string)obj.GetValue(ButtonClipboardTextProperty);
		}

		/// <summary>
		/// Sets the value of the <c>ButtonClipboardText</c> attached property for the specified button item control.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> to set the property value on.</param>
		/// <param name="value">The <see cref="string"/> representing the copy to clipboard for the button item control.</param>
		public static void SetButtonClipboardText(DependencyObject obj, string value) {
			if (obj	== null)
				throw new ArgumentNullException("obj");
			obj.SetValue(ButtonClipboardTextProperty, value);
		}

        #endregion

		#region ButtonItemsClipboardTextProperty

		/// <summary>
		/// Identifies the <c>ButtonItemsClipboardText</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ButtonItemsClipboardTextProperty =
			DependencyProperty.Register("ButtonItemsClipboardText", typeof(string), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, null, CoerceButtonItemsClipboardTextProperty));

		#endregion

		#region ButtonItemsHorizontalAlignmentProperty

		/// <summary>
		/// Identifies the <c>ButtonItemsHorizontalAlignment</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ButtonItemsHorizontalAlignmentProperty =
			DependencyProperty.Register("ButtonItemsHorizontalAlignment", typeof(HorizontalAlignment), typeof(UserPromptControl), new FrameworkPropertyMetadata(HorizontalAlignment.Center));

		#endregion

		#region ButtonItemsProperty

		/// <summary>
		/// Identifies the <c>ButtonItems</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ButtonItemsProperty =
			DependencyProperty.Register("ButtonItems", typeof(IEnumerable), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, OnButtonItemsPropertyValueChanged, CoerceButtonItemsProperty));

		#endregion

		#region ButtonResultProperty

		/// <summary>
		/// Identifies the <c>ButtonResult</c> attached property.
		/// </summary>
		public static readonly DependencyProperty ButtonResultProperty =
			DependencyProperty.RegisterAttached("ButtonResult", typeof(UserPromptStandardResult), typeof(UserPromptControl), new FrameworkPropertyMetadata(UserPromptStandardResult.None));

		/// <summary>
		/// Gets the value of the <c>ButtonResult</c> attached property for the specified button item control.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> from which the property value is read.</param>
		/// <returns>
		/// The <see cref="UserPromptStandardResult"/> that represents the result for the button item control.
		/// </returns>
		[AttachedPropertyBrowsableForChildren(IncludeDescendants=true)]
		public static UserPromptStandardResult GetButtonResult(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			return (UserPromptStandardResult)obj.GetValue(ButtonResultProperty);
		}

		/// <summary>
		/// Sets the value of the <c>ButtonResult</c> attached property for the specified button item control.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> to set the property value on.</param>
		/// <param name="value">The <see cref="UserPromptStandardResult"/> that represents the result for the button item control.</param>
		public static void SetButtonResult(DependencyObject obj, UserPromptStandardResult value) {
			if (obj	== null)
				throw new ArgumentNullException("obj");
			obj.SetValue(ButtonResultProperty, value);
		}

		#endregion

		#region ButtonStyleProperty

		/// <summary>
		/// Identifies the <c>ButtonStyle</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ButtonStyleProperty =
			DependencyProperty.Register("ButtonStyle", typeof(Style), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, null, null));

		#endregion

		#region CanExpandProperty

		/// <summary>
		/// Identifies the <c>CanExpand</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanExpandProperty;

		#endregion

		#region CheckBoxContentClipboardTextProperty

		/// <summary>
		/// Identifies the <c>CheckBoxContentClipboardText</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty CheckBoxContentClipboardTextProperty =
			DependencyProperty.Register("CheckBoxContentClipboardText", typeof(string), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, null, CoerceCheckBoxContentClipboardTextProperty));

		#endregion

		#region CheckBoxContentProperty

		/// <summary>
		/// Identifies the <c>CheckBoxContent</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty CheckBoxContentProperty =
			DependencyProperty.Register("CheckBoxContent", typeof(object), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, OnCheckBoxContentPropertyValueChanged, CoerceEmptyStringToNull));

		#endregion

		#region CheckBoxContentStringFormatProperty

		/// <summary>
		/// Identifies the <c>CheckBoxContentStringFormat</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty CheckBoxContentStringFormatProperty =
			DependencyProperty.Register("CheckBoxContentStringFormat", typeof(string), typeof(UserPromptControl), new FrameworkPropertyMetadata(null));

		#endregion

		#region CheckBoxContentTemplateProperty

		/// <summary>
		/// Identifies the <c>CheckBoxContentTemplate</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty CheckBoxContentTemplateProperty =
			DependencyProperty.Register("CheckBoxContentTemplate", typeof(DataTemplate), typeof(UserPromptControl), new FrameworkPropertyMetadata(null));

		#endregion

		#region CheckBoxContentTemplateSelectorProperty

		/// <summary>
		/// Identifies the <c>CheckBoxContentTemplateSelector</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty CheckBoxContentTemplateSelectorProperty =
			DependencyProperty.Register("CheckBoxContentTemplateSelector", typeof(DataTemplateSelector), typeof(UserPromptControl), new FrameworkPropertyMetadata(null));

		#endregion

		#region CloseResultProperty

		/// <summary>
		/// Identifies the <c>CloseResult</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty CloseResultProperty =
			DependencyProperty.Register("CloseResult", typeof(UserPromptStandardResult?), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, null, CoerceCloseResultProperty));

		#endregion

		#region ContentClipboardTextProperty

		/// <summary>
		/// Identifies the <c>ContentClipboardText</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentClipboardTextProperty =
			DependencyProperty.Register("ContentClipboardText", typeof(string), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, null, CoerceContentClipboardTextProperty));

		#endregion

		#region ContentMaxHeightProperty

		/// <summary>
		/// Identifies the <c>ContentMaxHeight</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentMaxHeightProperty =
			DependencyProperty.Register("ContentMaxHeight", typeof(double), typeof(UserPromptControl), new FrameworkPropertyMetadata(double.PositiveInfinity));

		#endregion

		#region ContentMaxWidthProperty

		/// <summary>
		/// Identifies the <c>ContentMaxWidth</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentMaxWidthProperty =
			DependencyProperty.Register("ContentMaxWidth", typeof(double), typeof(UserPromptControl), new FrameworkPropertyMetadata(double.PositiveInfinity));

		#endregion

		#region CornerRadiusProperty

		/// <summary>
		/// Identifies the <c>CornerRadius</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty =
			DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(UserPromptControl), new FrameworkPropertyMetadata(new CornerRadius(0)));

		#endregion

		#region DefaultResultProperty

		/// <summary>
		/// Identifies the <c>DefaultResult</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty DefaultResultProperty =
			DependencyProperty.Register("DefaultResult", typeof(UserPromptStandardResult), typeof(UserPromptControl), new FrameworkPropertyMetadata(UserPromptStandardResult.None));

		#endregion

		#region ExpandedInformationCollapsedHeaderTextProperty

		/// <summary>
		/// Identifies the <c>ExpandedInformationCollapsedHeaderText</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandedInformationCollapsedHeaderTextProperty =
			DependencyProperty.Register("ExpandedInformationCollapsedHeaderText", typeof(string), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, OnExpansionRelatedPropertyValueChanged, CoerceEmptyStringToNull));

		#endregion

		#region ExpandedInformationContentClipboardTextProperty

		/// <summary>
		/// Identifies the <c>ExpandedInformationContentClipboardText</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandedInformationContentClipboardTextProperty =
			DependencyProperty.Register("ExpandedInformationContentClipboardText", typeof(string), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, null, CoerceExpandedInformationContentClipboardTextProperty));

		#endregion

		#region ExpandedInformationContentProperty

		/// <summary>
		/// Identifies the <c>ExpandedInformationContent</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandedInformationContentProperty =
			DependencyProperty.Register("ExpandedInformationContent", typeof(object), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, OnExpandedInformationContentPropertyValueChanged, CoerceEmptyStringToNull));

		#endregion

		#region ExpandedInformationContentStringFormatProperty

		/// <summary>
		/// Identifies the <c>ExpandedInformationContentStringFormat</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandedInformationContentStringFormatProperty =
			DependencyProperty.Register("ExpandedInformationContentStringFormat", typeof(string), typeof(UserPromptControl), new FrameworkPropertyMetadata(null));

		#endregion

		#region ExpandedInformationContentTemplateProperty

		/// <summary>
		/// Identifies the <c>ExpandedInformationContentTemplate</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandedInformationContentTemplateProperty =
			DependencyProperty.Register("ExpandedInformationContentTemplate", typeof(DataTemplate), typeof(UserPromptControl), new FrameworkPropertyMetadata(null));

		#endregion

		#region ExpandedInformationContentTemplateSelectorProperty

		/// <summary>
		/// Identifies the <c>ExpandedInformationContentTemplateSelector</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandedInformationContentTemplateSelectorProperty =
			DependencyProperty.Register("ExpandedInformationContentTemplateSelector", typeof(DataTemplateSelector), typeof(UserPromptControl), new FrameworkPropertyMetadata(null));

		#endregion

		#region ExpandedInformationExpandedHeaderTextProperty

		/// <summary>
		/// Identifies the <c>ExpandedInformationExpandedHeaderText</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandedInformationExpandedHeaderTextProperty =
			DependencyProperty.Register("ExpandedInformationExpandedHeaderText", typeof(string), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, OnExpansionRelatedPropertyValueChanged, CoerceEmptyStringToNull));

		#endregion

		#region FooterClipboardTextProperty

		/// <summary>
		/// Identifies the <c>FooterClipboardText</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterClipboardTextProperty =
			DependencyProperty.Register("FooterClipboardText", typeof(string), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, null, CoerceFooterClipboardTextProperty));

		#endregion

		#region FooterImageSourceProperty

		/// <summary>
		/// Identifies the <c>FooterImageSource</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterImageSourceProperty =
			DependencyProperty.Register("FooterImageSource", typeof(ImageSource), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, OnFooterImageSourcePropertyValueChanged));

		#endregion

		#region FooterProperty

		/// <summary>
		/// Identifies the <c>Footer</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterProperty =
			DependencyProperty.Register("Footer", typeof(object), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, OnFooterPropertyValueChanged, CoerceEmptyStringToNull));

		#endregion

		#region FooterStringFormatProperty

		/// <summary>
		/// Identifies the <c>FooterStringFormat</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterStringFormatProperty =
			DependencyProperty.Register("FooterStringFormat", typeof(string), typeof(UserPromptControl), new FrameworkPropertyMetadata(null));

		#endregion

		#region FooterTemplateProperty

		/// <summary>
		/// Identifies the <c>FooterTemplate</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterTemplateProperty =
			DependencyProperty.Register("FooterTemplate", typeof(DataTemplate), typeof(UserPromptControl), new FrameworkPropertyMetadata(null));

		#endregion

		#region FooterTemplateSelectorProperty

		/// <summary>
		/// Identifies the <c>FooterTemplateSelector</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterTemplateSelectorProperty =
			DependencyProperty.Register("FooterTemplateSelector", typeof(DataTemplateSelector), typeof(UserPromptControl), new FrameworkPropertyMetadata(null));

		#endregion

		#region HasAlignedHeaderProperty

		/// <summary>
		/// Identifies the <c>HasAlignedHeader</c> dependency property key.
		/// </summary>
		public static readonly DependencyProperty HasAlignedHeaderProperty;

		#endregion

		#region HasCheckBoxContentProperty

		/// <summary>
		/// Identifies the <c>HasCheckBoxContent</c> dependency property key.
		/// </summary>
		public static readonly DependencyProperty HasCheckBoxContentProperty;

		#endregion

		#region HasExpandedInformationContentProperty

		/// <summary>
		/// Identifies the <c>HasExpandedInformationContent</c> dependency property key.
		/// </summary>
		public static readonly DependencyProperty HasExpandedInformationContentProperty;

		#endregion

		#region HasFooterImageProperty

		/// <summary>
		/// Identifies the <c>HasFooterImage</c> dependency property key.
		/// </summary>
		public static readonly DependencyProperty HasFooterImageProperty;

		#endregion

		#region HasFooterProperty

		/// <summary>
		/// Identifies the <c>HasFooter</c> dependency property key.
		/// </summary>
		public static readonly DependencyProperty HasFooterProperty;

		#endregion

		#region HasStatusImageProperty

		/// <summary>
		/// Identifies the <c>HasStatusImage</c> dependency property key.
		/// </summary>
		public static readonly DependencyProperty HasStatusImageProperty;

		#endregion

		#region HeaderBackgroundProperty

		/// <summary>
		/// Identifies the <c>HeaderBackground</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderBackgroundProperty =
			DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, OnHeaderAlignmentRelatedPropertyValueChanged));

		#endregion

		#region HeaderBorderBrushProperty

		/// <summary>
		/// Identifies the <c>HeaderBorderBrush</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderBorderBrushProperty =
			DependencyProperty.Register("HeaderBorderBrush", typeof(Brush), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, OnHeaderAlignmentRelatedPropertyValueChanged));

		#endregion

		#region HeaderBorderThicknessProperty

		/// <summary>
		/// Identifies the <c>HeaderBorderThickness</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderBorderThicknessProperty =
			DependencyProperty.Register("HeaderBorderThickness", typeof(Thickness), typeof(UserPromptControl), new FrameworkPropertyMetadata(new Thickness(0)));

		#endregion

		#region HeaderClipboardTextProperty

		/// <summary>
		/// Identifies the <c>HeaderClipboardText</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderClipboardTextProperty =
			DependencyProperty.Register("HeaderClipboardText", typeof(string), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, null, CoerceHeaderClipboardTextProperty));

		#endregion

		#region HeaderFontSizeProperty

		/// <summary>
		/// Identifies the <c>HeaderFontSize</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderFontSizeProperty =
			DependencyProperty.Register("HeaderFontSize", typeof(double), typeof(UserPromptControl), new FrameworkPropertyMetadata(16d));

		#endregion

		#region HeaderForegroundProperty

		/// <summary>
		/// Identifies the <c>HeaderForeground</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderForegroundProperty =
			DependencyProperty.Register("HeaderForeground", typeof(Brush), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, null));

		#endregion

		#region HelpCommandParameterProperty

		/// <summary>
		/// Identifies the <c>HelpCommandParameter</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty HelpCommandParameterProperty =
			DependencyProperty.Register("HelpCommandParameter", typeof(object), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, OnHelpCommandPropertyValueChanged));

		#endregion

		#region HelpCommandProperty

		/// <summary>
		/// Identifies the <c>HelpCommand</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty HelpCommandProperty =
			DependencyProperty.Register("HelpCommand", typeof(ICommand), typeof(UserPromptControl), new FrameworkPropertyMetadata(ApplicationCommands.Help, OnHelpCommandPropertyValueChanged));

		#endregion

		#region HorizontalScrollBarVisibilityProperty

		/// <summary>
		/// Identifies the <c>HorizontalScrollBarVisibility</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
			ScrollViewer.HorizontalScrollBarVisibilityProperty.AddOwner(typeof(UserPromptControl), new FrameworkPropertyMetadata(ScrollBarVisibility.Disabled));

		#endregion

		#region IsAnimationEnabledProperty

		/// <summary>
		/// Identifies the <c>IsAnimationEnabled</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsAnimationEnabledProperty =
			ThemeProperties.IsAnimationEnabledProperty.AddOwner(typeof(UserPromptControl), new FrameworkPropertyMetadata(true));

		#endregion

		#region IsCheckedProperty

		/// <summary>
		/// Identifies the <c>IsChecked</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsCheckedProperty =
			DependencyProperty.Register("IsChecked", typeof(bool), typeof(UserPromptControl), new FrameworkPropertyMetadata(false));

		#endregion

		#region IsExpandedProperty

		/// <summary>
		/// Identifies the <c>IsExpanded</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty =
			DependencyProperty.Register("IsExpanded", typeof(bool), typeof(UserPromptControl), new FrameworkPropertyMetadata(false));

		#endregion

		#region ResultProperty

		/// <summary>
		/// Identifies the <c>Result</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ResultProperty =
			DependencyProperty.Register("Result", typeof(object), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, null, CoerceResultProperty));

		#endregion

		#region StandardButtonsProperty

		/// <summary>
		/// Identifies the <c>StandardButtons</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty StandardButtonsProperty =
			DependencyProperty.Register("StandardButtons", typeof(UserPromptStandardButtons), typeof(UserPromptControl), new FrameworkPropertyMetadata(UserPromptStandardButtons.OK, OnStandardButtonsPropertyValueChanged));

		#endregion

		#region StandardStatusImageProperty

		/// <summary>
		/// Identifies the <c>StandardStatusImage</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty StandardStatusImageProperty =
			DependencyProperty.Register("StandardStatusImage", typeof(UserPromptStandardImage), typeof(UserPromptControl), new FrameworkPropertyMetadata(UserPromptStandardImage.None, OnStandardStatusImagePropertyValueChanged));

		#endregion

		#region StatusImageSourceProperty

		/// <summary>
		/// Identifies the <c>StatusImageSource</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty StatusImageSourceProperty =
			DependencyProperty.Register("StatusImageSource", typeof(ImageSource), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, OnStatusImageSourcePropertyValueChanged, CoerceStatusImageSourceProperty));

		#endregion

		#region SystemSoundProperty

		/// <summary>
		/// Identifies the <c>SystemSound</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty SystemSoundProperty =
			DependencyProperty.Register("SystemSound", typeof(SystemSound), typeof(UserPromptControl), new FrameworkPropertyMetadata(null, null, CoerceSystemSoundProperty));

		#endregion

		#region TrayBackgroundProperty

		/// <summary>
		/// Identifies the <c>TrayBackground</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty TrayBackgroundProperty =
			DependencyProperty.Register("TrayBackground", typeof(Brush), typeof(UserPromptControl), new FrameworkPropertyMetadata(null));

		#endregion

		#region TrayForegroundProperty

		/// <summary>
		/// Identifies the <c>TrayForeground</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty TrayForegroundProperty =
			DependencyProperty.Register("TrayForeground", typeof(Brush), typeof(UserPromptControl), new FrameworkPropertyMetadata(null));

		#endregion

		#region VerticalScrollBarVisibilityProperty

		/// <summary>
		/// Identifies the <c>VerticalScrollBarVisibility</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
			ScrollViewer.VerticalScrollBarVisibilityProperty.AddOwner(typeof(UserPromptControl), new FrameworkPropertyMetadata(ScrollBarVisibility.Auto));

        #endregion

        /// <summary>
		/// Occurs when the user is responding to a prompt.
		/// </summary>
		public event EventHandler<UserPromptResponseEventArgs> Responding;

		#region Static Constructor

		/// <summary>
		/// Performs class level static initialization.
		/// </summary>
		static UserPromptControl() {
			// Changes to CanExpand and HasCheckBoxContent invalidate the automation peer, because
			// the peer's exposed children depend on them.
			CanExpandPropertyKey = DependencyProperty.RegisterReadOnly("CanExpand", typeof(bool), typeof(UserPromptControl), new FrameworkPropertyMetadata(false, UserPromptControl.OnAutomationPeerRelatedPropertyValueChanged));

			HasExpandedInformationContentPropertyKey = DependencyProperty.RegisterReadOnly("HasExpandedInformationContent", typeof(bool), typeof(UserPromptControl), new FrameworkPropertyMetadata(false));

			HasFooterImagePropertyKey = DependencyProperty.RegisterReadOnly("HasFooterImage", typeof(bool), typeof(UserPromptControl), new FrameworkPropertyMetadata(false));

			HasFooterPropertyKey = DependencyProperty.RegisterReadOnly("HasFooter", typeof(bool), typeof(UserPromptControl), new FrameworkPropertyMetadata(false));

			HasAlignedHeaderPropertyKey = DependencyProperty.RegisterReadOnly("HasAlignedHeader", typeof(bool), typeof(UserPromptControl), new FrameworkPropertyMetadata(false, null, UserPromptControl.CoerceHasAlignedHeaderProperty));

			HasCheckBoxContentPropertyKey = DependencyProperty.RegisterReadOnly("HasCheckBoxContent", typeof(bool), typeof(UserPromptControl), new FrameworkPropertyMetadata(false, UserPromptControl.OnAutomationPeerRelatedPropertyValueChanged));
			
			HasStatusImagePropertyKey = DependencyProperty.RegisterReadOnly("HasStatusImage", typeof(bool), typeof(UserPromptControl), new FrameworkPropertyMetadata(false));

			// The public identifiers are read from the keys after registration, so these
			// assignments must stay after the RegisterReadOnly calls.
			CanExpandProperty = UserPromptControl.CanExpandPropertyKey.DependencyProperty;
			HasAlignedHeaderProperty = UserPromptControl.HasAlignedHeaderPropertyKey.DependencyProperty;
			HasExpandedInformationContentProperty = UserPromptControl.HasExpandedInformationContentPropertyKey.DependencyProperty;
			HasFooterImageProperty = UserPromptControl.HasFooterImagePropertyKey.DependencyProperty;
			HasFooterProperty = UserPromptControl.HasFooterPropertyKey.DependencyProperty;
			HasStatusImageProperty = UserPromptControl.HasStatusImagePropertyKey.DependencyProperty;
			HasCheckBoxContentProperty = UserPromptControl.HasCheckBoxContentPropertyKey.DependencyProperty;

			// The default style key makes the theme look up this type's own style.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(UserPromptControl), new FrameworkPropertyMetadata(typeof(UserPromptControl)));
			// The header is given the same empty-string coercion as the other content so that
			// HasHeader and the alignment coercion treat "" as no header.
			HeaderProperty.OverrideMetadata(typeof(UserPromptControl), new FrameworkPropertyMetadata(null, UserPromptControl.OnHeaderAlignmentRelatedPropertyValueChanged, UserPromptControl.CoerceEmptyStringToNull));
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <c>UserPromptControl</c> class.
		/// </summary>
		public UserPromptControl() : base() {
			base.GotFocus += new RoutedEventHandler(OnGotFocus);

			// Coercion is run once here so that derived values such as generated buttons and
			// clipboard text exist before any local value is set.
			this.CoerceAllProperties();
		}

		#endregion

		#region Private Properties

		private UserPromptButtonItemsControl ButtonItemsControl { get; set; }

		#endregion

		#region Private Members

		/// <summary>
		/// Coerces all user prompt properties.
		/// </summary>
		private void CoerceAllProperties() {
			// Clipboard text is coerced before ButtonItems, so on this pass it may reflect items
			// from before that coercion.
			base.CoerceValue(UserPromptControl.ButtonItemsClipboardTextProperty);
			base.CoerceValue(UserPromptControl.ButtonItemsProperty);
			base.CoerceValue(UserPromptControl.CloseResultProperty);
            base.CoerceValue(UserPromptControl.ContentClipboardTextProperty);
            base.CoerceValue(UserPromptControl.ExpandedInformationContentClipboardTextProperty);
            base.CoerceValue(UserPromptControl.ExpandedInformationContentProperty);
            base.CoerceValue(UserPromptControl.FooterClipboardTextProperty);
            base.CoerceValue(UserPromptControl.FooterProperty);
            base.CoerceValue(UserPromptControl.HeaderClipboardTextProperty);
            base.CoerceValue(UserPromptControl.HeaderProperty);
			base.CoerceValue(UserPromptControl.CheckBoxContentClipboardTextProperty);
			base.CoerceValue(UserPromptControl.CheckBoxContentProperty);
            base.CoerceValue(UserPromptControl.StatusImageSourceProperty);
			base.CoerceValue(UserPromptControl.HasAlignedHeaderProperty);
			base.CoerceValue(UserPromptControl.SystemSoundProperty);
		}
		private static string CoerceButtonItemsClipboardTextProperty(DependencyObject obj, string value) {
			if (value == null) {
				UserPromptControl userPrompt = (obj as UserPromptControl);
				if (userPrompt != null) {
					if (userPrompt.ButtonItems != null) {
						// Two or more buttons are joined by three spaces, so buttons "OK" and
						// "Cancel" give "OK   Cancel". An item with no text adds an empty segment,
						// which leaves six spaces between its neighbors.
						return String.Join("   ", userPrompt.ButtonItems.OfType<object>().Select(button => UserPromptControl.CoerceObjectToClipboardText(button) ?? String.Empty));
					}
				}
			}
			return value;
		}
		private static IEnumerable CoerceButtonItemsProperty(DependencyObject obj, IEnumerable value) {
			if (value == null) {
				UserPromptControl userPrompt = (obj as UserPromptControl);
				if (userPrompt != null) {
					// When ButtonItems is not set, buttons are generated from StandardButtons. The
					// list is rebuilt on each coercion, so earlier generated buttons are replaced.
					List<UserPromptStandardResult> results = userPrompt.StandardButtons.ToResults().ToList();
					int buttonIndex = -1;
					return results.Select(result => {
						Button button = new Button();
						UserPromptControl.SetButtonResult(button, result);
						// Only the Help button gets a command. This is why a change to HelpCommand
						// or its parameter coerces ButtonItems again.
						if (result == UserPromptStandardResult.Help) {
							button.Command = userPrompt.HelpCommand;
							button.CommandParameter = userPrompt.HelpCommandParameter;
						}
						// The automation id is the result name, for example "OK".
						AutomationProperties.SetAutomationId(button, result.ToString());
						buttonIndex++;
						return button;
					}).ToList();
				}
			}
			return value;
		}
		private static string CoerceCheckBoxContentClipboardTextProperty(DependencyObject obj, string value) {
			if (value == null) {
				UserPromptControl userPrompt = (obj as UserPromptControl);
				if (userPrompt != null)
					return UserPromptControl.CoerceObjectToClipboardText(userPrompt.CheckBoxContent);
			}
			return value;
		}
		private static UserPromptStandardResult? CoerceCloseResultProperty(DependencyObject obj, UserPromptStandardResult? value) {
			if (value == null) {
				UserPromptControl userPrompt = (obj as UserPromptControl);
				if (userPrompt != null) {
					// Help buttons are left out of the count, so a lone OK with Help still counts
					// as one button and gives OK as the close result. Items that are not Buttons
					// are ignored.
					UserPromptStandardResult[] buttonResults = (userPrompt.ButtonItems?.OfType<Button>()
						?? Enumerable.Empty<Button>()
					)
						.Where(button => button != null)
						.Select(button => UserPromptControl.GetButtonResult(button))
						.Where(result => result != UserPromptStandardResult.Help)
						.ToArray();

					// When no rule matches, for example with Yes and No only, the value stays null
					// and no close result is defined.
					if (buttonResults.Length == 1) {
						// There is only 1 button, so the user does not have a choice; thus, its button result is the close result. Without this, it would result in null since we don't want to default to the first button when multiple options are available for the user.
						return buttonResults[0];
					}
					else {
						// With several buttons, a "Cancel" or "Close" button triggers a close
						foreach (UserPromptStandardResult result in buttonResults) {
							// Buttons are checked in order, so the first Cancel or Close wins. The
							// Ignore case applies only to exactly Abort, Retry and Ignore in any
							// order, after Help buttons are removed.
							if (result == UserPromptStandardResult.Cancel || result == UserPromptStandardResult.Close)
								return result;
							else if (result == UserPromptStandardResult.Ignore && buttonResults.Length == 3 && buttonResults.Contains(UserPromptStandardResult.Abort) && buttonResults.Contains(UserPromptStandardResult.Retry))
								// Support "Abort / Retry / Ignore" button combination
								return result;
						}
					}
				}
			}
			return value;
		}
		private static string CoerceContentClipboardTextProperty(DependencyObject obj, string value) {
			if (value == null) {
				UserPromptControl userPrompt = (obj as UserPromptControl);
				if (userPrompt != null)
					return UserPromptControl.CoerceObjectToClipboardText(userPrompt.Content);
			}
			return value;
		}
		/// <summary>
		/// Empty strings become null so that the Has* flags, which test for null, treat them as
		/// absent.
		/// </summary>
		private static string CoerceEmptyStringToNull(DependencyObject obj, string value) {
			if (String.IsNullOrEmpty(value))
				return null;
			return value;
		}
		private static object CoerceEmptyStringToNull(DependencyObject obj, object value) {
			string stringContent = (value as string);
			if (stringContent != null)
				return UserPromptControl.CoerceEmptyStringToNull(obj, stringContent);
			return value;
		}
		private static string CoerceExpandedInformationContentClipboardTextProperty(DependencyObject obj, string value) {
			if (value == null) {
				UserPromptControl userPrompt = (obj as UserPromptControl);
				if (userPrompt != null)
					return UserPromptControl.CoerceObjectToClipboardText(userPrompt.ExpandedInformationContent);
			}
			return value;
		}
		private static string CoerceFooterClipboardTextProperty(DependencyObject obj, string value) {
			if (value == null) {
				UserPromptControl userPrompt = (obj as UserPromptControl);
				if (userPrompt != null)
					return UserPromptControl.CoerceObjectToClipboardText(userPrompt.Footer);
			}
			return value;
		}
		private static bool CoerceHasAlignedHeaderProperty(DependencyObject obj, bool value) {
			UserPromptControl userPrompt = (obj as UserPromptControl);
			// With a header, the aligned state depends only on the header brushes; without one,
			// the given value is kept.
			if ((userPrompt != null) && userPrompt.HasHeader)
				return ((userPrompt.HeaderBackground != null) || (userPrompt.HeaderBorderBrush != null));
			return value;
		}

		private static string CoerceHeaderClipboardTextProperty(DependencyObject obj, string value) {
			if (value == null) {
				UserPromptControl userPrompt = (obj as UserPromptControl);
				if (userPrompt != null)
					return UserPromptControl.CoerceObjectToClipboardText(userPrompt.Header);
			}
			return value;
		}
		private static string CoerceObjectToClipboardText(object obj) {
			var val = obj switch {
				string stringContent => stringContent,
				AccessText accessText => UserPromptControl.UserPromptControl_ReplaceEscapedAccessKeyPrefixes(accessText.Text),
				Button buttonContent => ((UserPromptControl.GetButtonClipboardText(buttonContent)
					?? UserPromptControl.CoerceObjectToClipboardText(buttonContent.Content))
						?? UserPromptControl.UserPromptControl_ReplaceEscapedAccessKeyPrefixes(UserPromptControl.GetButtonResult(buttonContent)
							.ToUIButtonText())
						?? UserPromptControl.UserPromptControl_GetRoutedCommandText(buttonContent.Command as RoutedUICommand)),
				RoutedUICommand command => UserPromptControl.UserPromptControl_GetRoutedCommandText(command),
				TextBlock textBlockContent => textBlockContent.Text,
				_ => obj?.ToString(),
			};
			return val;
		}
		private static object CoerceResultProperty(DependencyObject obj, object value) {
			// Null is never passed to Responding, so clearing Result raises no event.
			if (value != null) {
				UserPromptControl userPrompt = (obj as UserPromptControl);
				if (userPrompt != null) {
					bool cancel;
					// Handlers of Responding run inside coercion and may replace the value. When a
					// handler cancels, UnsetValue keeps the previous effective value of Result.
					userPrompt.OnResponding(ref value, out cancel);
					if (cancel)
						return DependencyProperty.UnsetValue;
				}
			}
			return value;
		}
		private static ImageSource CoerceStatusImageProperty(DependencyObject obj, ImageSource value) {
			if (value == null) {
				UserPromptControl userPrompt = (obj as UserPromptControl);
				if (userPrompt != null) {
					UserPromptStandardImage standardImage = userPrompt.StandardStatusImage;
					// These strings are used as lookup keys passed to the image provider. If no
					// provider is set, the result is null and no status image is shown.
					string standardImageKey = standardImage switch {
						UserPromptStandardImage.Error => "SharedImageSourceKeys.Error",
						UserPromptStandardImage.Information => "SharedImageSourceKeys.Information",
						UserPromptStandardImage.Question => "SharedImageSourceKeys.Question",
						UserPromptStandardImage.Warning => "SharedImageSourceKeys.Warning",
						_ => null,
					};
					if (standardImageKey != null)
						return ImageProvider.Default?.GetImageSource(standardImageKey);
					return null;
				}
			}
			return value;
		}

		/// <summary>
		/// Copies the content of the user prompt to the clipboard.
		/// </summary>
		internal void CopyToClipboard(string title) {
			// Each section is separated by a line of 27 dashes. The title, content and buttons are
			// always written; the other sections are written only when present.
			string divider = new string('-', 27);

			StringBuilder builder = (new StringBuilder())
				.AppendLine(divider)
				.AppendLine(title);

			if (this.HasHeader) {
				builder
					.AppendLine(divider)
					.AppendLine(this.HeaderClipboardText);
			}

			builder
				.AppendLine(divider)
				.AppendLine(this.ContentClipboardText)
				.AppendLine(divider)
				.AppendLine(this.ButtonItemsClipboardText);

			if (this.HasCheckBoxContent) {
				builder
					.AppendLine(divider)
					.Append($"[{(this.IsChecked ? "X" : " ")}]  ")
					.AppendLine(this.CheckBoxContentClipboardText);
			}

			if (this.HasFooter) {
				builder
					.AppendLine(divider)
					.AppendLine(this.FooterClipboardText);
			}

			if (this.HasExpandedInformationContent) {
				builder
					.AppendLine(divider)
					.AppendLine(this.ExpandedInformationContentClipboardText);
			}

			// Copy to the clipboard and play a confirmation sound
			try {
				// Clipboard access can fail when another process holds the clipboard. A failure is
				// logged and the Hand sound is played in place of the confirmation sound.
				Clipboard.SetText(builder.ToString());
				SystemSounds.Asterisk.Play();
			}
			catch (Exception e) {
				_logger?.LogError(e, "Error copying text to the clipboard.");
				SystemSounds.Hand.Play();
			}
		}
		/// <summary>
		/// Detects the default button and gives it focus, or focuses an appropriate button if no default is set.
		/// </summary>
		internal void DetectAndFocusDefaultButton() {
			int defaultButtonIndex = -1;

			// First check if the user specifically specified a button to use as the default
			IEnumerable<Button> buttons = (this.ButtonItems?.OfType<Button>()
				?? Enumerable.Empty<Button>()
			)
				.Where(button => button != null);
			// A button marked IsDefault takes precedence over DefaultResult.
			Button defaultButton = buttons.FirstOrDefault(x => x.IsDefault);
			if (defaultButton == null && this.DefaultResult != UserPromptStandardResult.None)
				// Next, check if the user specified a default button result
				defaultButton = buttons.FirstOrDefault(x => UserPromptControl.GetButtonResult(x) == this.DefaultResult);

			// The index is taken from all items, not just Buttons, because container indexes count
			// every item.
			if (defaultButton != null && this.ButtonItems != null)
				defaultButtonIndex = this.ButtonItems
					.OfType<object>()
					.ToList()
					.IndexOf(defaultButton);

			// Focus is deferred so that button containers are generated before they are looked up
			// by index.
			this.Dispatcher.BeginInvoke(new Action(() => {
				this.FocusDefaultButton(defaultButtonIndex,
					strict: defaultButtonIndex != -1
				);
			}));
		}
		/// <summary>
		/// Focuses the default button.
		/// </summary>
		private void FocusDefaultButton(int buttonIndex = 0, bool strict = false) {
			bool TryFocusButton(int index) {
				var result = false;
				// A container exists only after the items control has generated it. This is why
				// the focus call is posted through the dispatcher instead of made at once.
				if ((ButtonItemsControl?.ItemContainerGenerator.ContainerFromIndex(index) is FrameworkElement buttonElement)
					&& buttonElement.Focusable) {
					result = buttonElement.Focus();
				}
				return result;
			}

			using (_logger?.BeginScope()) {
				int buttonCount = ButtonItemsControl?.Items?.Count ?? 0;

				bool focused = false;

				if (buttonCount > 0) {
					// Try the standard counting direction
					int start = strict ? buttonIndex : Math.Min(Math.Max(0, buttonIndex), buttonCount - 1);
					if (0 <= start && start < buttonCount) {
						for (int index = start; index < buttonCount; index++) {
							focused = TryFocusButton(index);
							// In strict mode only the requested button is tried; if it cannot take
							// focus, no other button is focused.
							if (focused || strict)
								break;
						}

						// Then the reverse counting direction
						if (!focused && !strict) {
							// This pass tries the buttons before the start index, from the first
							// one, so every button gets one try.
							for (int index = 0; index < start; index++) {
								focused = TryFocusButton(index);
								if (focused)
									break;
							}
						}
					}
				}
			}
		}
		private static bool IsContentDefined(object content, bool allowEmptyContent = false) {
			string stringContent = (content as string);
			// An empty string counts as undefined unless allowEmptyContent is true; any other
			// non-null value counts as defined.
			if ((stringContent != null) && (!allowEmptyContent))
				return (!String.IsNullOrEmpty(stringContent));
			else
				return (content != null);
		}

		private static void OnButtonItemsPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Close result is coerced again because it is derived from the current buttons.
			obj.CoerceValue(UserPromptControl.CloseResultProperty);
		}
		private static void OnCheckBoxContentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			UserPromptControl userPrompt = (obj as UserPromptControl);
			if (userPrompt != null)
				userPrompt.HasCheckBoxContent = (e.NewValue != null);
		}
		private static void OnExpandedInformationContentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			UserPromptControl userPrompt = (obj as UserPromptControl);
			if (userPrompt != null)
				userPrompt.HasExpandedInformationContent = (e.NewValue != null);
			UserPromptControl.OnExpansionRelatedPropertyValueChanged(obj, e);
		}
		private static void OnExpansionRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			UserPromptControl userPrompt = (obj as UserPromptControl);
			// Expansion is possible with detail content or with either header text. Empty header
			// strings were already coerced to null and do not count.
			if (userPrompt != null)
				userPrompt.CanExpand = (userPrompt.HasExpandedInformationContent || (userPrompt.ExpandedInformationCollapsedHeaderText != null) || (userPrompt.ExpandedInformationExpandedHeaderText != null));

		}

		private static void OnFooterImageSourcePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			UserPromptControl userPrompt = (obj as UserPromptControl);
			if (userPrompt != null)
				userPrompt.HasFooterImage = (e.NewValue != null);
		}
		private static void OnFooterPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			UserPromptControl userPrompt = (obj as UserPromptControl);
			if (userPrompt != null)
				userPrompt.HasFooter = (e.NewValue != null);
		}
		private void OnGotFocus(object sender, RoutedEventArgs e) {
			// Initial focus is handled only once per control instance.
			if (_hasSetInitialFocus)
				return;

			_hasSetInitialFocus = true;

			// Detach so that when the user adds a control to the content, it doesn't lose any focus
			base.GotFocus -= new RoutedEventHandler(OnGotFocus);

			IInputElement inputElement = (e.OriginalSource as IInputElement);
			// If focus went to a focusable element such as an input in the content, it is kept
			// there and no default button is focused.
			if ((inputElement != null) && (inputElement.Focusable))
				return;

			this.DetectAndFocusDefaultButton();
		}
		private static void OnHelpCommandPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			obj.CoerceValue(UserPromptControl.ButtonItemsProperty);
		}
		private void OnResponding(ref object result, out bool cancel) {
			cancel = false;

			EventHandler<UserPromptResponseEventArgs> eventHandler = this.Responding;
			if (eventHandler != null) {
				// The handler receives the proposed value and may replace Response. The
				// replacement is used only when the handler does not cancel.
				UserPromptResponseEventArgs args = new UserPromptResponseEventArgs() {
					Response = result,
				};
				eventHandler(this, args);

				cancel = args.Cancel;
				if (!args.Cancel)
					result = args.Response;
			}
		}

		private static void OnStandardButtonsPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// ButtonItems is coerced before CloseResult, because the close result is worked out
			// from the buttons.
			obj.CoerceValue(UserPromptControl.ButtonItemsProperty);
			obj.CoerceValue(UserPromptControl.CloseResultProperty);
		}
		private static void OnStatusImageSourcePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			UserPromptControl userPrompt = (obj as UserPromptControl);
			if (userPrompt != null)
				userPrompt.HasStatusImage = (e.NewValue != null);
		}

		/// <summary>
		/// Gets the resolved result from the result property.
		/// </summary>
		/// <returns>The resolved result.</returns>
		internal UserPromptStandardResult? ResultResolved {
			get {
				if (this.Result == null)
					return null;

				switch (this.Result) {
					case UserPromptStandardResult result:
						return result;
					case int i:
						// Integers are cast directly, so a number that is not a defined value
						// still produces an enum value.
						return (UserPromptStandardResult)i;
					default:
						// Any other value is matched by its ToString text against the enum names.
						// Text that matches no name gives None rather than null.
						if (Enum.TryParse(this.Result.ToString(), out UserPromptStandardResult resultFromEnum))
							return resultFromEnum;
						return UserPromptStandardResult.None;
				}
			}
		}

		/// <summary>
		/// Gets a command that can be used to set the <see cref="UserPromptControl.Result"/> property.
		/// </summary>
		internal ICommand SetResultCommand {
			get {
				// The command is created once on first use. It is disabled for a null parameter,
				// so it can never set Result to null.
				return this._setResultCommand ??= new DelegateCommand<object>(param => { this.Result = param; }, param => (param != null));
			}
		}
		/// <summary>
		/// Gets a value indicating if the prompt can be closed by the user.
		/// </summary>
		internal bool IsCloseAllowed {
			get {
				// A close result of null or None counts as undefined. Closing is then allowed only
				// when ButtonItems is non-null and empty; null ButtonItems compares as null, so
				// the result is false.
				bool hasDefineCloseResult = (this.CloseResult.GetValueOrDefault() != UserPromptStandardResult.None);
				if (!hasDefineCloseResult)
					return (this.ButtonItems?.OfType<object>().Count() == 0);
				return true;
			}
		}

		#endregion

        #region Automation Peer Support

        /// <summary>
        /// When implemented in a derived class, returns class-specific <see cref="T:QuaneniaSoftware.Windows.Controls.Automation.Peers.UserPromptControlAutomationPeer"/> subclass instances for this instance.</summary>
        /// <returns>The class-specific <see cref="T:QuaneniaSoftware.Windows.Controls.Automation.Peers.UserPromptControlAutomationPeer"/> subclass instances.</returns>
        protected override AutomationPeer OnCreateAutomationPeer() {
            return new UserPromptControlAutomationPeer(this);
        }

        #endregion

#pragma warning disable CS1634, CS1635
        private static object CoerceButtonItemsClipboardTextProperty(DependencyObject obj, object value) {
			// These object overloads adapt the typed coercion methods to the CoerceValueCallback
			// signature. A value of the wrong type is passed on as null and is then recomputed.
			return UserPromptControl.CoerceButtonItemsClipboardTextProperty(obj, value as string);
		}
		private static object CoerceButtonItemsProperty(DependencyObject obj, object value) {
			return UserPromptControl.CoerceButtonItemsProperty(obj, value as IEnumerable);
		}
		private static object CoerceCheckBoxContentClipboardTextProperty(DependencyObject obj, object value) {
			return UserPromptControl.CoerceCheckBoxContentClipboardTextProperty(obj, value as string);
		}
		private static object CoerceCloseResultProperty(DependencyObject obj, object value) {
			return UserPromptControl.CoerceCloseResultProperty(obj, value as UserPromptStandardResult?);
		}
		private static object CoerceContentClipboardTextProperty(DependencyObject obj, object value) {
			return UserPromptControl.CoerceContentClipboardTextProperty(obj, value as string);
		}
		private static object CoerceExpandedInformationContentClipboardTextProperty(DependencyObject obj, object value) {
			return UserPromptControl.CoerceExpandedInformationContentClipboardTextProperty(obj, value as string);
		}
		private static object CoerceFooterClipboardTextProperty(DependencyObject obj, object value) {
			return UserPromptControl.CoerceFooterClipboardTextProperty(obj, value as string);
		}
		private static object CoerceHasAlignedHeaderProperty(DependencyObject obj, object value) {
			// The unboxing cast assumes the value is always a bool, which the registered type of
			// this property ensures.
			return UserPromptControl.CoerceHasAlignedHeaderProperty(obj, (bool)value);
		}

		private static object CoerceHeaderClipboardTextProperty(DependencyObject obj, object value) {
			return UserPromptControl.CoerceHeaderClipboardTextProperty(obj, value as string);
		}
		private static object CoerceStatusImageSourceProperty(DependencyObject obj, object value) {
			return UserPromptControl.CoerceStatusImageProperty(obj, value as ImageSource);
		}
		private static object CoerceSystemSoundProperty(DependencyObject obj, object value) {
			if (value == null) {
				UserPromptControl userPrompt = (obj as UserPromptControl);
				if (userPrompt != null) {
					var standardImage = userPrompt.StandardStatusImage;
					// A sound is chosen from the standard image only when none is set; None gives
					// no sound.
					SystemSound systemSound = standardImage switch {
						UserPromptStandardImage.Error => SystemSounds.Hand,
						UserPromptStandardImage.Information => SystemSounds.Asterisk,
						UserPromptStandardImage.Question => SystemSounds.Question,
						UserPromptStandardImage.Warning => SystemSounds.Exclamation,
						_ => null,
					};
					return systemSound;
				}
			}
			return value;
		}
        private static void OnAutomationPeerRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            UserPromptControl userPrompt = (obj as UserPromptControl);
            if (userPrompt != null) {
                // The peer exists only after automation has asked for it, so a null peer is
                // skipped.
                UserPromptControlAutomationPeer peer = (UIElementAutomationPeer.FromElement(userPrompt) as UserPromptControlAutomationPeer);
                if (peer != null)
                    peer.InvalidatePeer();
            }
        }
        private static void OnHeaderAlignmentRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			obj.CoerceValue(UserPromptControl.HasAlignedHeaderProperty);
		}
		private static void OnStandardStatusImagePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// The image source and the sound both derive from StandardStatusImage, so both are
			// coerced again when it changes.
			obj.CoerceValue(UserPromptControl.StatusImageSourceProperty);
			obj.CoerceValue(UserPromptControl.SystemSoundProperty);
		}
#pragma warning restore CS1634, CS1635

        #region ButtonItems

        /// <summary>Gets the collection used to generate the content of the button bar. This is a dependency property.</summary>
        public IEnumerable ButtonItems {
            get { return (IEnumerable)GetValue(UserPromptControl.ButtonItemsProperty); }
            set { SetValue(UserPromptControl.ButtonItemsProperty, value); }
        }

        #endregion

        #region ButtonItemsClipboardText

        /// <summary>Gets or sets the content of the <see cref="UserPromptControl.ButtonItems"/> property as plain text for use with the clipboard. This is a dependency property.</summary>
        public string ButtonItemsClipboardText {
            get { return (string)GetValue(UserPromptControl.ButtonItemsClipboardTextProperty); }
            set { SetValue(UserPromptControl.ButtonItemsClipboardTextProperty, value); }
        }

        #endregion

        #region ButtonItemsHorizontalAlignment

        /// <summary>Gets or sets the horizontal alignment of the buttons. This is a dependency property.</summary>
        /// <value>The horizontal alignment of the buttons. The default is <see cref="F:System.Windows.HorizontalAlignment.Center"/>.</value>
        public HorizontalAlignment ButtonItemsHorizontalAlignment {
            get { return (HorizontalAlignment)GetValue(UserPromptControl.ButtonItemsHorizontalAlignmentProperty); }
            set { SetValue(UserPromptControl.ButtonItemsHorizontalAlignmentProperty, value); }
        }

        #endregion

        #region ButtonStyle

        /// <summary>Gets or sets the style to apply to buttons within the control. This is a dependency property.</summary>
        /// <value>The style to apply to buttons within the control. The default is <see langword="null"/>.</value>
        public Style ButtonStyle {
            get { return (Style)GetValue(UserPromptControl.ButtonStyleProperty); }
            set { SetValue(UserPromptControl.ButtonStyleProperty, value); }
        }

        #endregion

        #region CanExpand

        /// <summary>Gets a value indicating if the control can be expanded. This is a dependency property.</summary>
        /// <value>A value indicating if the control can be expanded. The default is <see langword="false"/>.</value>
        public bool CanExpand {
            get { return (bool)GetValue(UserPromptControl.CanExpandProperty); }
            private set { SetValue(UserPromptControl.CanExpandPropertyKey, value); }
        }

        #endregion

        #region CheckBoxContent

        /// <summary>Gets or sets content displayed next to the check box. This is a dependency property.</summary>
        /// <value>the content displayed next to the check box. The default is <see langword="null"/>.</value>
        public object CheckBoxContent {
            get { return GetValue(UserPromptControl.CheckBoxContentProperty); }
            set { SetValue(UserPromptControl.CheckBoxContentProperty, value); }
        }

        #endregion

        #region CheckBoxContentClipboardText

        /// <summary>Gets or sets the content of the <see cref="UserPromptControl.CheckBoxContent"/> property as plain text for use with the clipboard. This is a dependency property.</summary>
        public string CheckBoxContentClipboardText {
            get { return (string)GetValue(UserPromptControl.CheckBoxContentClipboardTextProperty); }
            set { SetValue(UserPromptControl.CheckBoxContentClipboardTextProperty, value); }
        }

        #endregion

        #region CheckBoxContentStringFormat

        /// <summary>Gets or sets the string format to use when converting the content of the <see cref="UserPromptControl.CheckBoxContent"/> property to text. This is a dependency property.</summary>
        /// <value>The string format to use when converting the content of the <see cref="UserPromptControl.CheckBoxContent"/> property to text. The default is <see langword="null"/>.</value>
        public string CheckBoxContentStringFormat {
            get { return (string)GetValue(UserPromptControl.CheckBoxContentStringFormatProperty); }
            set { SetValue(UserPromptControl.CheckBoxContentStringFormatProperty, value); }
        }

        #endregion

        #region CheckBoxContentTemplate

        /// <summary>Gets or sets the template used to display the content. This is a dependency property.</summary>
        /// <value>Template used to display the content. The default is <see langword="null"/>.</value>
        public DataTemplate CheckBoxContentTemplate {
            get { return (DataTemplate)GetValue(UserPromptControl.CheckBoxContentTemplateProperty); }
            set { SetValue(UserPromptControl.CheckBoxContentTemplateProperty, value); }
        }

        #endregion

        #region CheckBoxContentTemplateSelector

        /// <summary>Gets or sets the template selector that is used to select the template with which to display the content. This is a dependency property.</summary>
        /// <value>The template data selector used to select the template with which to display the content. The default is <see langword="null"/>.</value>
        public DataTemplateSelector CheckBoxContentTemplateSelector {
            get { return (DataTemplateSelector)GetValue(UserPromptControl.CheckBoxContentTemplateSelectorProperty); }
            set { SetValue(UserPromptControl.CheckBoxContentTemplateSelectorProperty, value); }
        }

        #endregion

        #region CloseResult

        /// <summary>Gets or sets the result that is triggered when closed via the <c>Esc</c> key or <c>Close</c> command. This is a dependency property.</summary>
        /// <value>The result triggered when closed via the <c>Esc</c> key or <c>Close</c> command. The default is <see langword="null"/>.</value>
        public UserPromptStandardResult? CloseResult {
            get { return (UserPromptStandardResult?)GetValue(UserPromptControl.CloseResultProperty); }
            set { SetValue(UserPromptControl.CloseResultProperty, value); }
        }

        #endregion

        #region ContentClipboardText

        /// <summary>Gets or sets the content of the <see cref="ContentControl.Content"/> property as plain text for use with the clipboard. This is a dependency property.</summary>
        public string ContentClipboardText {
            get { return (string)GetValue(UserPromptControl.ContentClipboardTextProperty); }
            set { SetValue(UserPromptControl.ContentClipboardTextProperty, value); }
        }

        #endregion

        #region ContentMaxHeight

        /// <summary>Gets or sets the maximum allowed height of the content area. This is a dependency property.</summary>
        /// <value>The maximum allowed height of the content area. The default is <see cref="F:System.Double.PositiveInfinity"/>.</value>
        [System.ComponentModel.TypeConverterAttribute(typeof(LengthConverter))]
        public double ContentMaxHeight {
            get { return (double)GetValue(UserPromptControl.ContentMaxHeightProperty); }
            set { SetValue(UserPromptControl.ContentMaxHeightProperty, value); }
        }

        #endregion

        #region ContentMaxWidth

        /// <summary>Gets or sets the maximum allowed width of the content area. This is a dependency property.</summary>
        /// <value>The maximum allowed width of the content area. The default is <see cref="F:System.Double.PositiveInfinity"/>.</value>
        [System.ComponentModel.TypeConverterAttribute(typeof(LengthConverter))]
        public double ContentMaxWidth {
            get { return (double)GetValue(UserPromptControl.ContentMaxWidthProperty); }
            set { SetValue(UserPromptControl.ContentMaxWidthProperty, value); }
        }

        #endregion

        #region CornerRadius

        /// <summary>Gets or sets the radius for the corners of the control. This is a dependency property.</summary>
        /// <value>The radius for the corners of the control. The default is <c>new CornerRadius(0)</c>.</value>
        public CornerRadius CornerRadius {
            get { return (CornerRadius)GetValue(UserPromptControl.CornerRadiusProperty); }
            set { SetValue(UserPromptControl.CornerRadiusProperty, value); }
        }

        #endregion

        #region DefaultResult

        /// <summary>Gets or sets the default button result. This is a dependency property.</summary>
        /// <value>The default button result. The default is <see cref="F:QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.None"/>.</value>
        public UserPromptStandardResult DefaultResult {
            get { return (UserPromptStandardResult)GetValue(UserPromptControl.DefaultResultProperty); }
            set { SetValue(UserPromptControl.DefaultResultProperty, value); }
        }

        #endregion

        #region ExpandedInformationCollapsedHeaderText

        /// <summary>Gets or sets the information content collapsed header text. This is a dependency property.</summary>
        /// <value>The information content collapsed header text. The default is <see langword="null"/>.</value>
        /// <remarks>These settings control the optional information expansion expander header text.</remarks>
        public string ExpandedInformationCollapsedHeaderText {
            get { return (string)GetValue(UserPromptControl.ExpandedInformationCollapsedHeaderTextProperty); }
            set { SetValue(UserPromptControl.ExpandedInformationCollapsedHeaderTextProperty, value); }
        }

        #endregion

        #region ExpandedInformationContent

        /// <summary>Gets or sets content related to <see cref="UserPromptControl.Content"/> that is hidden until the user expands the expander. This is a dependency property.</summary>
        /// <value>The content related to <see cref="UserPromptControl.Content"/> that is hidden until the user expands the expander. The default is <see langword="null"/>.</value>
        /// <remarks>Related content can be hidden until the user expands the expander by setting this content.</remarks>
        public object ExpandedInformationContent {
            get { return GetValue(UserPromptControl.ExpandedInformationContentProperty); }
            set { SetValue(UserPromptControl.ExpandedInformationContentProperty, value); }
        }

        #endregion

        #region ExpandedInformationContentClipboardText

        /// <summary>Gets or sets the content of the <see cref="UserPromptControl.ExpandedInformationContent"/> property as plain text for use with the clipboard. This is a dependency property.</summary>
        public string ExpandedInformationContentClipboardText {
            get { return (string)GetValue(UserPromptControl.ExpandedInformationContentClipboardTextProperty); }
            set { SetValue(UserPromptControl.ExpandedInformationContentClipboardTextProperty, value); }
        }

        #endregion

        #region ExpandedInformationContentStringFormat

        /// <summary>Gets or sets the string format to use when converting the content of the <see cref="UserPromptControl.ExpandedInformationContentProperty"/> property to text. This is a dependency property.</summary>
        /// <value>The string format to use when converting the content of the <see cref="UserPromptControl.ExpandedInformationContentProperty"/> property to text. The default is <see langword="null"/>.</value>
        /// <remarks>This value is available as a binding source to users of the class but is not used by the class to perform any text formatting.</remarks>
        public string ExpandedInformationContentStringFormat {
            get { return (string)GetValue(UserPromptControl.ExpandedInformationContentStringFormatProperty); }
            set { SetValue(UserPromptControl.ExpandedInformationContentStringFormatProperty, value); }
        }

        #endregion

        #region ExpandedInformationContentTemplate

        /// <summary>Gets or sets the template used to display the expanded information content. This is a dependency property.</summary>
        /// <value>The template used to display the expanded information content. The default is <see langword="null"/>.</value>
        public DataTemplate ExpandedInformationContentTemplate {
            get { return (DataTemplate)GetValue(UserPromptControl.ExpandedInformationContentTemplateProperty); }
            set { SetValue(UserPromptControl.ExpandedInformationContentTemplateProperty, value); }
        }

        #endregion

        #region ExpandedInformationContentTemplateSelector

        /// <summary>Gets or sets the template selector that is used to select the template with which to display the expanded information content. This is a dependency property.</summary>
        /// <value>The template data selector used to select the template with which to display the expanded information content. The default is <see langword="null"/>.</value>
        public DataTemplateSelector ExpandedInformationContentTemplateSelector {
            get { return (DataTemplateSelector)GetValue(UserPromptControl.ExpandedInformationContentTemplateSelectorProperty); }
            set { SetValue(UserPromptControl.ExpandedInformationContentTemplateSelectorProperty, value); }
        }

        #endregion

        #region ExpandedInformationExpandedHeaderText

        /// <summary>Gets or sets the information content expanded header text. This is a dependency property.</summary>
        /// <value>The information content expanded header text. The default is <see langword="null"/>.</value>
        /// <remarks>These settings control the optional information expansion expander header text.</remarks>
        public string ExpandedInformationExpandedHeaderText {
            get { return (string)GetValue(UserPromptControl.ExpandedInformationExpandedHeaderTextProperty); }
            set { SetValue(UserPromptControl.ExpandedInformationExpandedHeaderTextProperty, value); }
        }

        #endregion

        #region Footer

        /// <summary>Gets or sets miscellaneous bottom content. This is a dependency property.</summary>
        /// <value>Miscellaneous bottom content. The default is <see langword="null"/>.</value>
        public object Footer {
            get { return GetValue(UserPromptControl.FooterProperty); }
            set { SetValue(UserPromptControl.FooterProperty, value); }
        }

        #endregion

        #region FooterClipboardText

        /// <summary>Gets or sets the content of the <see cref="UserPromptControl.Footer"/> property as plain text for use with the clipboard. This is a dependency property.</summary>
        public string FooterClipboardText {
            get { return (string)GetValue(UserPromptControl.FooterClipboardTextProperty); }
            set { SetValue(UserPromptControl.FooterClipboardTextProperty, value); }
        }

        #endregion

        #region FooterStringFormat

        /// <summary>Gets or sets the string format to use when converting the content of the <see cref="UserPromptControl.FooterProperty"/> property to text. This is a dependency property.</summary>
        /// <value>The string format to use when converting the content of the <see cref="UserPromptControl.FooterProperty"/> property to text. The default is <see langword="null"/>.</value>
        /// <remarks>This value is available as a binding source to users of the class but is not used by the class to perform any text formatting.</remarks>
        public string FooterStringFormat {
            get { return (string)GetValue(UserPromptControl.FooterStringFormatProperty); }
            set { SetValue(UserPromptControl.FooterStringFormatProperty, value); }
        }

        #endregion

        #region FooterTemplate

        /// <summary>Gets or sets the template used to display the footer. This is a dependency property.</summary>
        /// <value>The template used to display the footer. The default is <see langword="null"/>.</value>
        public DataTemplate FooterTemplate {
            get { return (DataTemplate)GetValue(UserPromptControl.FooterTemplateProperty); }
            set { SetValue(UserPromptControl.FooterTemplateProperty, value); }
        }

        #endregion

        #region FooterTemplateSelector

        /// <summary>Gets or sets the template selector that is used to select the template with which to display the footer. This is a dependency property.</summary>
        /// <value>The template data selector used to select the template with which to display the footer. The default is <see langword="null"/>.</value>
        public DataTemplateSelector FooterTemplateSelector {
            get { return (DataTemplateSelector)GetValue(UserPromptControl.FooterTemplateSelectorProperty); }
            set { SetValue(UserPromptControl.FooterTemplateSelectorProperty, value); }
        }

        #endregion

        #region FooterImageSource

        /// <summary>Gets or sets the image source to display in the footer area. This is a dependency property.</summary>
        /// <value>The image source to display in the footer area. The default is <see langword="null"/>.</value>
        public ImageSource FooterImageSource {
            get { return (ImageSource)GetValue(UserPromptControl.FooterImageSourceProperty); }
            set { SetValue(UserPromptControl.FooterImageSourceProperty, value); }
        }

        #endregion

        #region HasAlignedHeader

        /// <summary>Gets a value indicating if the control has an aligned header. This is a dependency property.</summary>
        /// <value>A value indicating if the control has an aligned header. The default is <see langword="false"/>.</value>
        public bool HasAlignedHeader {
            get { return (bool)GetValue(UserPromptControl.HasAlignedHeaderProperty); }
            private set { SetValue(UserPromptControl.HasAlignedHeaderPropertyKey, value); }
        }

        #endregion

        #region HasCheckBoxContent

        /// <summary>Gets a value indicating if the control contains check box content. This is a dependency property.</summary>
        /// <value>A value indicating if the control contains check box content. The default is <see langword="false"/>.</value>
        public bool HasCheckBoxContent {
            get { return (bool)GetValue(UserPromptControl.HasCheckBoxContentProperty); }
            private set { SetValue(UserPromptControl.HasCheckBoxContentPropertyKey, value); }
        }

        #endregion

        #region HasExpandedInformationContent

        /// <summary>Gets a value indicating if the control contains expanded information content. This is a dependency property.</summary>
        /// <value>A value indicating if the control contains expanded information content. The default is <see langword="false"/>.</value>
        public bool HasExpandedInformationContent {
            get { return (bool)GetValue(UserPromptControl.HasExpandedInformationContentProperty); }
            private set { SetValue(UserPromptControl.HasExpandedInformationContentPropertyKey, value); }
        }

        #endregion

        #region HasFooter

        /// <summary>Gets a value indicating if the control has a footer. This is a dependency property.</summary>
        /// <value>A value indicating if the control has a footer. The default is <see langword="false"/>.</value>
        public bool HasFooter {
            get { return (bool)GetValue(UserPromptControl.HasFooterProperty); }
            private set { SetValue(UserPromptControl.HasFooterPropertyKey, value); }
        }

        #endregion

        #region HasFooterImage

        /// <summary>Gets a value indicating if the control has a footer image. This is a dependency property.</summary>
        /// <value>A value indicating if the control has a footer image. The default is <see langword="false"/>.</value>
        public bool HasFooterImage {
            get { return (bool)GetValue(UserPromptControl.HasFooterImageProperty); }
            private set { SetValue(UserPromptControl.HasFooterImagePropertyKey, value); }
        }

        #endregion

        #region HasStatusImage

        /// <summary>Gets a value indicating if the control has a status image. This is a dependency property.</summary>
        /// <value>A value indicating if the control has a status image. The default is <see langword="false"/>.</value>
        public bool HasStatusImage {
            get { return (bool)GetValue(UserPromptControl.HasStatusImageProperty); }
            private set { SetValue(UserPromptControl.HasStatusImagePropertyKey, value); }
        }

        #endregion

        #region HeaderBackground

        /// <summary>Gets or sets the brush to apply to the background of the header. This is a dependency property.</summary>
        /// <value>The brush that is applied to the background. The default is <see langword="null"/>.</value>
        public Brush HeaderBackground {
            get { return (Brush)GetValue(UserPromptControl.HeaderBackgroundProperty); }
            set { SetValue(UserPromptControl.HeaderBackgroundProperty, value); }
        }

        #endregion

        #region HeaderBorderBrush

        /// <summary>Gets or sets the brush to apply to the underline border of the header. This is a dependency property.</summary>
        /// <value>The brush that is applied to the underline border. The default is <see langword="null"/>.</value>
        public Brush HeaderBorderBrush {
            get { return (Brush)GetValue(UserPromptControl.HeaderBorderBrushProperty); }
            set { SetValue(UserPromptControl.HeaderBorderBrushProperty, value); }
        }

        #endregion

        #region HeaderBorderThickness

        /// <summary>Gets or sets the underline border thickness of the header. This is a dependency property.</summary>
        /// <value>The underline border thickness of the header. The default is <c>new Thickness(0)</c>.</value>
        public Thickness HeaderBorderThickness {
            get { return (Thickness)GetValue(UserPromptControl.HeaderBorderThicknessProperty); }
            set { SetValue(UserPromptControl.HeaderBorderThicknessProperty, value); }
        }

        #endregion

        #region HeaderClipboardText

        /// <summary>Gets or sets the content of the <see cref="HeaderedContentControl.Header"/> property as plain text for use with the clipboard. This is a dependency property.</summary>
        public string HeaderClipboardText {
            get { return (string)GetValue(UserPromptControl.HeaderClipboardTextProperty); }
            set { SetValue(UserPromptControl.HeaderClipboardTextProperty, value); }
        }

        #endregion

        #region HeaderFontSize

        /// <summary>Gets or sets the font size to use for the header. This is a dependency property.</summary>
        /// <value>The font size to use for the header. The default is <c>16</c>.</value>
        public double HeaderFontSize {
            get { return (double)GetValue(UserPromptControl.HeaderFontSizeProperty); }
            set { SetValue(UserPromptControl.HeaderFontSizeProperty, value); }
        }

        #endregion

        #region HeaderForeground

        /// <summary>Gets or sets the foreground of the header. This is a dependency property.</summary>
        /// <value>The foreground of the header. The default is <see langword="null"/>.</value>
        public Brush HeaderForeground {
            get { return (Brush)GetValue(UserPromptControl.HeaderForegroundProperty); }
            set { SetValue(UserPromptControl.HeaderForegroundProperty, value); }
        }

        #endregion

        #region HelpCommand

        /// <summary>Gets or sets the command to invoke when clicking on the help button. This is a dependency property.</summary>
        /// <value>The command to invoke when clicking on the help button. The default is <see cref="P:System.Windows.Input.ApplicationCommands.Help"/>.</value>
        public ICommand HelpCommand {
            get { return (ICommand)GetValue(UserPromptControl.HelpCommandProperty); }
            set { SetValue(UserPromptControl.HelpCommandProperty, value); }
        }

        #endregion

        #region HelpCommandParameter

        /// <summary>Gets or sets the command parameter to provide to the <see cref="UserPromptControl.HelpCommand"/> property. This is a dependency property.</summary>
        /// <value>The command parameter to provide to the <see cref="UserPromptControl.HelpCommand"/> property. The default is <see langword="null"/>.</value>
        public object HelpCommandParameter {
            get { return GetValue(UserPromptControl.HelpCommandParameterProperty); }
            set { SetValue(UserPromptControl.HelpCommandParameterProperty, value); }
        }

        #endregion

        #region HorizontalScrollBarVisibility

        /// <summary>Gets or sets the visibility of the horizontal scroll bar. This is a dependency property.</summary>
        /// <value>The visibility of the horizontal scroll bar. The default is <see cref="F:System.Windows.Controls.ScrollBarVisibility.Disabled"/>.</value>
        public ScrollBarVisibility HorizontalScrollBarVisibility {
            get { return (ScrollBarVisibility)GetValue(UserPromptControl.HorizontalScrollBarVisibilityProperty); }
            set { SetValue(UserPromptControl.HorizontalScrollBarVisibilityProperty, value); }
        }

        #endregion

        #region IsAnimationEnabled

        /// <summary>Gets or sets a value indicating if animations are enabled on the control. This is a dependency property.</summary>
        /// <value>A value indicating if animations are enabled on the control. The default is <see langword="true"/>.</value>
        public bool IsAnimationEnabled {
            get { return ThemeProperties.GetIsAnimationEnabled(this); }
            set { ThemeProperties.SetIsAnimationEnabled(this, value); }
        }

        #endregion

        #region IsChecked

        /// <summary>Gets or sets the check state of the control. This is a dependency property.</summary>
        /// <value>The check state of the control. The default is <see langword="false"/>.</value>
        public bool IsChecked {
            get { return (bool)GetValue(UserPromptControl.IsCheckedProperty); }
            set { SetValue(UserPromptControl.IsCheckedProperty, value); }
        }

        #endregion

        #region IsExpanded

        /// <summary>Gets or sets the expanded state of the control. This is a dependency property.</summary>
        /// <value>The expanded state of the control. The default is <see langword="false"/>.</value>
        public bool IsExpanded {
            get { return (bool)GetValue(UserPromptControl.IsExpandedProperty); }
            set { SetValue(UserPromptControl.IsExpandedProperty, value); }
        }

        #endregion

        #region OnApplyTemplate

        /// <summary>When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application.</summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            this.ButtonItemsControl = (this.GetTemplateChild(UserPromptControl.ButtonItemsControlPartName) as UserPromptButtonItemsControl);

            // Force a recoercion of some values
            this.CoerceAllProperties();
        }

        #endregion

        #region Result

        /// <summary>Gets or sets the result of the latest response. This is a dependency property.</summary>
        /// <value>The result of the latest response. The default is <see langword="null"/>.</value>
        public object Result {
            get { return GetValue(UserPromptControl.ResultProperty); }
            set { SetValue(UserPromptControl.ResultProperty, value); }
        }

        #endregion

        #region StandardButtons

        /// <summary>Gets or sets the standard buttons to show in the button bar. This is a dependency property.</summary>
        /// <value>The standard buttons to show in the button bar. The default is <see cref="F:QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.OK"/>.</value>
        public UserPromptStandardButtons StandardButtons {
            get { return (UserPromptStandardButtons)GetValue(UserPromptControl.StandardButtonsProperty); }
            set { SetValue(UserPromptControl.StandardButtonsProperty, value); }
        }

        #endregion

        #region StandardStatusImage

        /// <summary>Gets or sets a value indicating which standard image to display in the status area indicating the importance of the message. This is a dependency property.</summary>
        /// <value>A value indicating which standard image to display in the status area indicating the importance of the message. The default is <see cref="F:QuaneniaSoftware.Windows.Controls.UserPromptStandardImage.None"/>.</value>
        public UserPromptStandardImage StandardStatusImage {
            get { return (UserPromptStandardImage)GetValue(UserPromptControl.StandardStatusImageProperty); }
            set { SetValue(UserPromptControl.StandardStatusImageProperty, value); }
        }

        #endregion

        #region StatusImageSource

        /// <summary>Gets or sets the image source to display in the status area indicating the importance of the message. This is a dependency property.</summary>
        /// <value>The image source to display in the status area indicating the importance of the message. The default is <see langword="null"/>.</value>
        public ImageSource StatusImageSource {
            get { return (ImageSource)GetValue(UserPromptControl.StatusImageSourceProperty); }
            set { SetValue(UserPromptControl.StatusImageSourceProperty, value); }
        }

        #endregion

        #region SystemSound

        /// <summary>Gets or sets the system sound to play when the user prompt is shown. This is a dependency property.</summary>
        /// <value>The system sound to play when the user prompt is shown. The default is <see langword="null"/>.</value>
        public SystemSound SystemSound {
            get { return (SystemSound)GetValue(UserPromptControl.SystemSoundProperty); }
            set { SetValue(UserPromptControl.SystemSoundProperty, value); }
        }

        #endregion

        #region TrayBackground

        /// <summary>Gets or sets the brush to apply to the background of the tray area. This is a dependency property.</summary>
        /// <value>The brush that is applied to the background. The default is <see langword="null"/>.</value>
        public Brush TrayBackground {
            get { return (Brush)GetValue(UserPromptControl.TrayBackgroundProperty); }
            set { SetValue(UserPromptControl.TrayBackgroundProperty, value); }
        }

        #endregion

        #region TrayForeground

        /// <summary>Gets or sets the foreground of the tray area. This is a dependency property.</summary>
        /// <value>The foreground of the tray area. The default is <see langword="null"/>.</value>
        public Brush TrayForeground {
            get { return (Brush)GetValue(UserPromptControl.TrayForegroundProperty); }
            set { SetValue(UserPromptControl.TrayForegroundProperty, value); }
        }

        #endregion

        #region VerticalScrollBarVisibility

        /// <summary>Gets or sets the visibility of the vertical scroll bar. This is a dependency property.</summary>
        /// <value>The visibility of the vertical scroll bar. The default is <see cref="F:System.Windows.Controls.ScrollBarVisibility.Auto"/>.</value>
        public ScrollBarVisibility VerticalScrollBarVisibility {
            get { return (ScrollBarVisibility)GetValue(UserPromptControl.VerticalScrollBarVisibilityProperty); }
            set { SetValue(UserPromptControl.VerticalScrollBarVisibilityProperty, value); }
        }

        #endregion

        internal static string UserPromptControl_GetRoutedCommandText(RoutedUICommand routedUICommand) {
            return UserPromptControl.UserPromptControl_ReplaceEscapedAccessKeyPrefixes(routedUICommand?.Text);
        }
        internal static string UserPromptControl_ReplaceEscapedAccessKeyPrefixes(string text) {
            // A doubled underscore is swapped for a marker, then every single underscore is
            // removed, then the marker becomes one underscore. For example "Save __as _now" gives
            // "Save _as now". Text that already holds the marker text is changed by the last step
            // as well.
            return (text?.Replace("__", "<<ESCAPED>>")
                .Replace("_", String.Empty)
                .Replace("<<ESCAPED>>", "_"));
        }


        private bool UserPromptControl_FocusByIndex(int index) {
            bool focused = false;
            if (ButtonItemsControl?.ItemContainerGenerator.ContainerFromIndex(index) is FrameworkElement buttonElement && buttonElement.Focusable) {
                focused = buttonElement.Focus();
            }
            return focused;
        }
    }
}
