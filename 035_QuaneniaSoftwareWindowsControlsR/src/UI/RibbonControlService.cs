using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI {

	/// <summary>
	/// Holds the properties and events that all ribbon controls share, and hooks each control to its command.
	/// </summary>
	public static class RibbonControlService {

		/// <summary>Identifies the ActiveItemChanged routed event.</summary>
		public static readonly RoutedEvent ActiveItemChangedEvent = EventManager.RegisterRoutedEvent("ActiveItemChanged", RoutingStrategy.Bubble, typeof(EventHandler<ObjectPropertyChangedRoutedEventArgs>), typeof(RibbonControlService));

		/// <summary>Identifies the Click routed event.</summary>
		public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(EventHandler<ExecuteRoutedEventArgs>), typeof(RibbonControlService));

		/// <summary>Identifies the ItemClick routed event.</summary>
		public static readonly RoutedEvent ItemClickEvent = EventManager.RegisterRoutedEvent("ItemClick", RoutingStrategy.Bubble, typeof(EventHandler<ObjectItemRoutedEventArgs>), typeof(RibbonControlService));

		/// <summary>Identifies the PreviewClick routed event.</summary>
		public static readonly RoutedEvent PreviewClickEvent = EventManager.RegisterRoutedEvent("PreviewClick", RoutingStrategy.Tunnel, typeof(EventHandler<ExecuteRoutedEventArgs>), typeof(RibbonControlService));

		/// <summary>Identifies the Command attached property.</summary>
		public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(RibbonControlService), new FrameworkPropertyMetadata(null, OnCommandPropertyValueChanged));

		/// <summary>Identifies the CommandParameter attached property.</summary>
		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(RibbonControlService), new FrameworkPropertyMetadata(null, null, CoerceCommandParameterPropertyValue));

		/// <summary>Identifies the CommandTarget attached property.</summary>
		public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.RegisterAttached("CommandTarget", typeof(IInputElement), typeof(RibbonControlService), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the Context attached property, the place a control stands in (a tab group, a menu, the Quick Access Toolbar).</summary>
		public static readonly DependencyProperty ContextProperty = DependencyProperty.RegisterAttached("Context", typeof(ControlContext), typeof(RibbonControlService), new FrameworkPropertyMetadata(ControlContext.None, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the HasImage attached property.</summary>
		public static readonly DependencyProperty HasImageProperty = DependencyProperty.RegisterAttached("HasImage", typeof(bool), typeof(RibbonControlService), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the HasLabel attached property.</summary>
		public static readonly DependencyProperty HasLabelProperty = DependencyProperty.RegisterAttached("HasLabel", typeof(bool), typeof(RibbonControlService), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the Id attached property.</summary>
		public static readonly DependencyProperty IdProperty = DependencyProperty.RegisterAttached("Id", typeof(string), typeof(RibbonControlService), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the ImageSourceLarge attached property.</summary>
		public static readonly DependencyProperty ImageSourceLargeProperty = DependencyProperty.RegisterAttached("ImageSourceLarge", typeof(ImageSource), typeof(RibbonControlService), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the ImageSourceSmall attached property.</summary>
		public static readonly DependencyProperty ImageSourceSmallProperty = DependencyProperty.RegisterAttached("ImageSourceSmall", typeof(ImageSource), typeof(RibbonControlService), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the IsExternalContentSupported attached property: the label and image are drawn by the containing panel, beside the control.</summary>
		public static readonly DependencyProperty IsExternalContentSupportedProperty = DependencyProperty.RegisterAttached("IsExternalContentSupported", typeof(bool), typeof(RibbonControlService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the IsHighlighted attached property.</summary>
		public static readonly DependencyProperty IsHighlightedProperty = DependencyProperty.RegisterAttached("IsHighlighted", typeof(bool), typeof(RibbonControlService), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>Identifies the Label attached property.</summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached("Label", typeof(string), typeof(RibbonControlService), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the MenuItemDescription attached property.</summary>
		public static readonly DependencyProperty MenuItemDescriptionProperty = DependencyProperty.RegisterAttached("MenuItemDescription", typeof(string), typeof(RibbonControlService), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the VariantSize attached property.</summary>
		public static readonly DependencyProperty VariantSizeProperty = DependencyProperty.RegisterAttached("VariantSize", typeof(VariantSize), typeof(RibbonControlService), new FrameworkPropertyMetadata(VariantSize.Large, FrameworkPropertyMetadataOptions.AffectsMeasure));

		private const double ExternalLabelImageSpacing = 3.0;
		private const double ExternalImageSize = 16.0;

		/// <summary>Gets the id of the element.</summary>
		public static string GetId(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			return (string)obj.GetValue(IdProperty);
		}

		/// <summary>Sets the id of the element.</summary>
		public static void SetId(DependencyObject obj, string value) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			obj.SetValue(IdProperty, value);
		}

		/// <summary>Gets the label of the element.</summary>
		public static string GetLabel(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			return (string)obj.GetValue(LabelProperty);
		}

		/// <summary>Sets the label of the element.</summary>
		public static void SetLabel(DependencyObject obj, string value) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			obj.SetValue(LabelProperty, value);
		}

		/// <summary>Gets the small image of the element.</summary>
		public static ImageSource GetImageSourceSmall(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			return (ImageSource)obj.GetValue(ImageSourceSmallProperty);
		}

		/// <summary>Gets the context of the element.</summary>
		public static ControlContext GetContext(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			return (ControlContext)obj.GetValue(ContextProperty);
		}

		/// <summary>Sets the context of the element.</summary>
		public static void SetContext(DependencyObject obj, ControlContext value) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			obj.SetValue(ContextProperty, value);
		}

		/// <summary>Gets the variant size of the element.</summary>
		public static VariantSize GetVariantSize(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			return (VariantSize)obj.GetValue(VariantSizeProperty);
		}

		/// <summary>Sets the variant size of the element.</summary>
		public static void SetVariantSize(DependencyObject obj, VariantSize value) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			obj.SetValue(VariantSizeProperty, value);
		}

		/// <summary>Gets whether the element lets its panel draw its label and image.</summary>
		public static bool GetIsExternalContentSupported(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			return (bool)obj.GetValue(IsExternalContentSupportedProperty);
		}

		/// <summary>Returns whether the element shows a label or an image.</summary>
		public static bool HasLabelOrImage(DependencyObject obj) {
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			bool hasLabel = (bool)obj.GetValue(HasLabelProperty) && !string.IsNullOrEmpty(GetLabel(obj));
			bool hasImage = (bool)obj.GetValue(HasImageProperty) && (GetImageSourceSmall(obj) != null);
			return hasLabel || hasImage;
		}

		/// <summary>Returns the ribbon that holds the element, or <c>null</c>.</summary>
		public static QuaneniaSoftware.Windows.Controls.Ribbon.Ribbon GetContainingRibbon(DependencyObject obj) {
			for (DependencyObject current = obj; current != null; current = LogicalTreeHelper.GetParent(current) ?? ((current is Visual || current is System.Windows.Media.Media3D.Visual3D) ? VisualTreeHelper.GetParent(current) : null)) {
				if (current is QuaneniaSoftware.Windows.Controls.Ribbon.Ribbon ribbon)
					return ribbon;
			}
			return null;
		}

		/// <summary>Returns the size the label and image that a panel draws beside an element take.</summary>
		public static Size GetExternalLabelImageDesiredSize(UIElement element) {
			if ((element == null) || !GetIsExternalContentSupported(element) || !HasLabelOrImage(element))
				return new Size();
			FormattedText text = CreateLabelText(element, Brushes.Black, 1.0);
			bool hasImage = (bool)element.GetValue(HasImageProperty) && (GetImageSourceSmall(element) != null);
			double width = (text != null ? text.WidthIncludingTrailingWhitespace : 0) + (hasImage ? ExternalImageSize + ExternalLabelImageSpacing : 0);
			double height = Math.Max(text != null ? text.Height : 0, hasImage ? ExternalImageSize : 0);
			return new Size(Math.Ceiling(width), Math.Ceiling(height));
		}

		/// <summary>Draws the label and image of an element in the given bounds, for panels that show them beside the element.</summary>
		public static void DrawExternalLabelImage(DrawingContext drawingContext, UIElement element, Rect bounds, Brush foreground, string theme, double? scale) {
			if ((drawingContext == null) || (element == null) || !GetIsExternalContentSupported(element) || !HasLabelOrImage(element))
				return;
			double x = bounds.Left;
			ImageSource image = (bool)element.GetValue(HasImageProperty) ? GetImageSourceSmall(element) : null;
			if (image != null) {
				drawingContext.DrawImage(image, new Rect(x, bounds.Top + Math.Max(0, (bounds.Height - ExternalImageSize) / 2), ExternalImageSize, ExternalImageSize));
				x += ExternalImageSize + ExternalLabelImageSpacing;
			}
			FormattedText text = CreateLabelText(element, foreground ?? Brushes.Black, scale ?? 1.0);
			if (text != null)
				DrawText(drawingContext, element is FrameworkElement fe ? fe.FlowDirection : FlowDirection.LeftToRight, text, new Point(x, bounds.Top + Math.Max(0, (bounds.Height - text.Height) / 2)));
		}

		/// <summary>Draws text at a location, mirrored for right-to-left layout so that it reads the right way.</summary>
		public static void DrawText(DrawingContext drawingContext, FlowDirection flowDirection, FormattedText formattedText, Point location) {
			if ((drawingContext == null) || (formattedText == null))
				return;
			if (flowDirection == FlowDirection.RightToLeft) {
				drawingContext.PushTransform(new ScaleTransform(-1, 1, location.X + formattedText.WidthIncludingTrailingWhitespace / 2, 0));
				drawingContext.DrawText(formattedText, location);
				drawingContext.Pop();
			}
			else
				drawingContext.DrawText(formattedText, location);
		}

		private static FormattedText CreateLabelText(UIElement element, Brush foreground, double pixelsPerDip) {
			string label = (bool)element.GetValue(HasLabelProperty) ? GetLabel(element) : null;
			if (string.IsNullOrEmpty(label))
				return null;
			var typeface = new Typeface(TextElement.GetFontFamily(element), TextElement.GetFontStyle(element), TextElement.GetFontWeight(element), TextElement.GetFontStretch(element));
			return new FormattedText(label, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, TextElement.GetFontSize(element), foreground, pixelsPerDip);
		}

		/// <summary>Detaches the can-execute handler from the old command and attaches it to the new one; a hidden control
		/// that can't update while hidden stays detached until it is shown.</summary>
		internal static void HookCommands(IRibbonControl control, ICommand oldCommand, ICommand newCommand) {
			if (control == null) throw new ArgumentNullException(nameof(control));

			if ((oldCommand != null) && (control.CommandCanExecuteHandler != null)) {
				oldCommand.CanExecuteChanged -= control.CommandCanExecuteHandler;
				control.CommandCanExecuteHandler = null;
			}
			if (oldCommand is IRibbonCommandUIProvider oldProvider)
				oldProvider.PropertyChanged -= control.OnCommandUIProviderPropertyChanged;

			if (newCommand != null) {
				if (control.IsVisible || control.CanUpdateCanExecuteWhenHidden) {
					control.CommandCanExecuteHandler = new EventHandler(control.OnCanExecuteChanged);
					newCommand.CanExecuteChanged += control.CommandCanExecuteHandler;
				}
				if (newCommand is IRibbonCommandUIProvider newProvider) {
					newProvider.PropertyChanged -= control.OnCommandUIProviderPropertyChanged;
					newProvider.PropertyChanged += control.OnCommandUIProviderPropertyChanged;
				}
			}
			control.UpdateCanExecute();
		}

		/// <summary>Copies the label, images and screen tip of a command that provides them onto the control.</summary>
		internal static void UpdateUIFromCommand(IRibbonControl control) {
			if (control == null) throw new ArgumentNullException(nameof(control));
			if (!(control.Command is IRibbonCommandUIProvider provider))
				return;
			control.Label = provider.Label;
			control.ImageSourceLarge = provider.ImageSourceLarge;
			control.ImageSourceSmall = provider.ImageSourceSmall;
			control.ScreenTipHeader = provider.ScreenTipHeader;
			control.ScreenTipDescription = provider.ScreenTipDescription;
			control.ScreenTipFooter = provider.ScreenTipFooter;
			control.ScreenTipHelpUri = provider.ScreenTipHelpUri;
			control.ScreenTipImageSource = provider.ScreenTipImageSource;
			if ((control is DependencyObject obj) && (provider.KeyTipAccessText != null))
				KeyTipService.SetKeyTipAccessText(obj, provider.KeyTipAccessText);
		}

		/// <summary>Class handler of the access key pressed event: the control itself is the scope of its access key.</summary>
		internal static void OnAccessKeyPressed(object sender, AccessKeyPressedEventArgs e) {
			if ((e == null) || e.Handled || (e.Scope != null) || (e.Target != null))
				return;
			if (sender is UIElement element && (e.OriginalSource != element)) {
				e.Scope = element;
				e.Handled = true;
			}
		}

		/// <summary>Class handler of the context menu opening event: the ribbon's own context menu is shown for controls that
		/// have none of their own and stand in a ribbon.</summary>
		internal static void OnContextMenuOpeningEvent(object sender, ContextMenuEventArgs e) {
			if ((e == null) || e.Handled || !(sender is FrameworkElement element) || (element.ContextMenu != null))
				return;
			var ribbon = GetContainingRibbon(element);
			if ((ribbon != null) && (ribbon.ContextMenu != null) && (e.Source == element)) {
				ribbon.ContextMenu.PlacementTarget = element;
				ribbon.ContextMenu.IsOpen = true;
				e.Handled = true;
			}
		}

		private static object CoerceCommandParameterPropertyValue(DependencyObject obj, object value) {
			return (obj is IRibbonControl control) ? control.CoerceCommandParameter(obj, value) : value;
		}

		private static void OnCommandPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			if (!(obj is IRibbonControl control))
				return;
			ICommand oldCommand = (ICommand)e.OldValue;
			ICommand newCommand = (ICommand)e.NewValue;
			HookCommands(control, oldCommand, newCommand);
			control.CoerceValue(CommandParameterProperty);
			UpdateUIFromCommand(control);
			control.OnCommandChanged(oldCommand, newCommand);
		}

		/// <summary>
		/// Holds the state flags the service keeps for one control.
		/// </summary>
		internal class RibbonControlFlagManager {
		}
	}
}
