using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Holds the attached properties that every bar control shares (label, images, key, variant size, the root bar
	/// control it belongs to, the menu and Quick Access ToolBar context it is shown in) and the rules that derive one from another.
	/// </summary>
	public class BarControlService {

		/// <summary>Identifies the AllowContextMenu attached property: whether the root bar control may open its context menu for the element.</summary>
		public static readonly DependencyProperty AllowContextMenuProperty = DependencyProperty.RegisterAttached("AllowContextMenu", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>Identifies the CanCloneToRibbonQuickAccessToolBar attached property.</summary>
		public static readonly DependencyProperty CanCloneToRibbonQuickAccessToolBarProperty = DependencyProperty.RegisterAttached("CanCloneToRibbonQuickAccessToolBar", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(true));

		/// <summary>Identifies the CloneToRibbonQuickAccessToolBarStrategy attached property: whether the element itself or its parent is cloned.</summary>
		public static readonly DependencyProperty CloneToRibbonQuickAccessToolBarStrategyProperty = DependencyProperty.RegisterAttached("CloneToRibbonQuickAccessToolBarStrategy", typeof(CloneToRibbonQuickAccessToolBarStrategy), typeof(BarControlService), new FrameworkPropertyMetadata(CloneToRibbonQuickAccessToolBarStrategy.Self));

		/// <summary>Identifies the HasExternalHeader attached property: whether the element shows its label in a header beside it.</summary>
		public static readonly DependencyProperty HasExternalHeaderProperty = DependencyProperty.RegisterAttached("HasExternalHeader", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the InputGestureText attached property: the gesture text shown for the element in place of its command's.</summary>
		public static readonly DependencyProperty InputGestureTextProperty = DependencyProperty.RegisterAttached("InputGestureText", typeof(string), typeof(BarControlService), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the InvocationFocusBehavior attached property.</summary>
		public static readonly DependencyProperty InvocationFocusBehaviorProperty = DependencyProperty.RegisterAttached("InvocationFocusBehavior", typeof(InvocationFocusBehavior), typeof(BarControlService), new FrameworkPropertyMetadata(InvocationFocusBehavior.Self, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>Identifies the IsChecked attached property of the toggle controls.</summary>
		public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.RegisterAttached("IsChecked", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>Identifies the IsInPopupButton attached property: set by a bar popup button and inherited by its items.</summary>
		public static readonly DependencyProperty IsInPopupButtonProperty = DependencyProperty.RegisterAttached("IsInPopupButton", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>Identifies the IsInRibbonQuickAccessToolBar attached property.</summary>
		public static readonly DependencyProperty IsInRibbonQuickAccessToolBarProperty = DependencyProperty.RegisterAttached("IsInRibbonQuickAccessToolBar", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the IsInWindowTitleBar attached property.</summary>
		public static readonly DependencyProperty IsInWindowTitleBarProperty = DependencyProperty.RegisterAttached("IsInWindowTitleBar", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the IsInputGestureTextVisible attached property: whether the gesture text is added to the element's screen tip header.</summary>
		public static readonly DependencyProperty IsInputGestureTextVisibleProperty = DependencyProperty.RegisterAttached("IsInputGestureTextVisible", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(true));

		/// <summary>Identifies the IsLabelVisible attached property: whether the element shows its label.</summary>
		public static readonly DependencyProperty IsLabelVisibleProperty = DependencyProperty.RegisterAttached("IsLabelVisible", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the IsMenuControl attached property: whether the element is shown as-is in a menu, not wrapped in a menu item.</summary>
		public static readonly DependencyProperty IsMenuControlProperty = DependencyProperty.RegisterAttached("IsMenuControl", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the IsMenuItemHost attached property: whether the element hosts menu items.</summary>
		public static readonly DependencyProperty IsMenuItemHostProperty = DependencyProperty.RegisterAttached("IsMenuItemHost", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the IsOverflowMenuItemHost attached property: whether the element hosts the overflowed items of a bar.</summary>
		public static readonly DependencyProperty IsOverflowMenuItemHostProperty = DependencyProperty.RegisterAttached("IsOverflowMenuItemHost", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(false));

		/// <summary>Identifies the IsVerticalLayoutOrientationSupported attached property.</summary>
		public static readonly DependencyProperty IsVerticalLayoutOrientationSupportedProperty = DependencyProperty.RegisterAttached("IsVerticalLayoutOrientationSupported", typeof(bool), typeof(BarControlService), new FrameworkPropertyMetadata(true));

		/// <summary>Identifies the ItemContainerTemplateSelector attached property.</summary>
		public static readonly DependencyProperty ItemContainerTemplateSelectorProperty = DependencyProperty.RegisterAttached("ItemContainerTemplateSelector", typeof(ItemContainerTemplateSelector), typeof(BarControlService), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the ItemLayoutOrientation attached property: the orientation of the bar the element is laid out in.</summary>
		public static readonly DependencyProperty ItemLayoutOrientationProperty = DependencyProperty.RegisterAttached("ItemLayoutOrientation", typeof(Orientation), typeof(BarControlService), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>Identifies the Key attached property: the unique key of a control, by which variants, serializers and the Quick Access ToolBar name it.</summary>
		public static readonly DependencyProperty KeyProperty = DependencyProperty.RegisterAttached("Key", typeof(string), typeof(BarControlService), new FrameworkPropertyMetadata(null, OnKeyPropertyValueChanged));

		/// <summary>Identifies the Label attached property.</summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.RegisterAttached("Label", typeof(string), typeof(BarControlService), new FrameworkPropertyMetadata(null, OnLabelPropertyValueChanged, CoerceLabelPropertyValue));

		/// <summary>Identifies the LargeImageSource attached property.</summary>
		public static readonly DependencyProperty LargeImageSourceProperty = DependencyProperty.RegisterAttached("LargeImageSource", typeof(ImageSource), typeof(BarControlService), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the RootBarControl attached property: the ribbon, toolbar host or menu the element belongs to.</summary>
		public static readonly DependencyProperty RootBarControlProperty = DependencyProperty.RegisterAttached("RootBarControl", typeof(IRootBarControl), typeof(BarControlService), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>Identifies the SmallImageSource attached property.</summary>
		public static readonly DependencyProperty SmallImageSourceProperty = DependencyProperty.RegisterAttached("SmallImageSource", typeof(ImageSource), typeof(BarControlService), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the Title attached property: the text that names the element in screen tips, in place of its label.</summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached("Title", typeof(string), typeof(BarControlService), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the VariantSize attached property.</summary>
		public static readonly DependencyProperty VariantSizeProperty = DependencyProperty.RegisterAttached("VariantSize", typeof(VariantSize), typeof(BarControlService), new FrameworkPropertyMetadata(VariantSize.Large, FrameworkPropertyMetadataOptions.AffectsMeasure));

		private IInputGestureDisplayStringProvider inputGestureDisplayStringProvider = new InputGestureDisplayStringProvider();

		/// <summary>Gets the service of the application.</summary>
		public static BarControlService Current { get; } = new BarControlService();

		/// <summary>Gets or sets the generator of key tip texts for controls that have none.</summary>
		public static IKeyTipTextGenerator KeyTipTextGenerator { get; set; } = new KeyTipTextGenerator();

		/// <summary>Gets or sets the generator of labels for controls that have none.</summary>
		public static ILabelGenerator LabelGenerator { get; set; } = new LabelGenerator();

		/// <summary>Gets or sets the provider of the gesture texts shown in screen tips and menus.</summary>
		public IInputGestureDisplayStringProvider InputGestureDisplayStringProvider {
			get => this.inputGestureDisplayStringProvider;
			set => this.inputGestureDisplayStringProvider = value ?? throw new ArgumentNullException(nameof(value));
		}

		/// <summary>
		/// Coerces a label: a label that is set stays; an element that supports label coercion and has none gets one
		/// from its command, else from its key.
		/// </summary>
		public static object CoerceLabelPropertyValue(DependencyObject obj, object value) {
			if (!string.IsNullOrEmpty(value as string) || !(obj is ISupportsCoerceLabel))
				return value;

			var generator = LabelGenerator;
			string label = null;
			if (generator != null) {
				if (obj is ICommandSource commandSource && commandSource.Command != null)
					label = generator.FromCommand(commandSource.Command);
				if (string.IsNullOrEmpty(label))
					label = generator.FromKey(GetKey(obj));
			}
			return string.IsNullOrEmpty(label) ? value : label;
		}

		/// <summary>Returns the text that names the element: its title, else its label without access key markers; <see langword="null"/> if neither is set.</summary>
		public static string CoerceTitleFromLabel(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));

			var title = GetTitle(obj);
			if (!string.IsNullOrWhiteSpace(title))
				return title;

			var label = GetLabel(obj);
			if (string.IsNullOrEmpty(label))
				return null;

			// A single underscore marks the access key and is dropped; a doubled one stands for an underscore.
			var builder = new System.Text.StringBuilder(label.Length);
			for (int index = 0; index < label.Length; index++) {
				if (label[index] == '_') {
					if ((index + 1 < label.Length) && (label[index + 1] == '_'))
						builder.Append('_');
					else
						continue;
					index++;
				}
				else
					builder.Append(label[index]);
			}
			return builder.ToString();
		}

		/// <summary>Asks the element to coerce its label again.</summary>
		public static void RequestCoerceLabelPropertyValue(DependencyObject obj) {
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			obj.CoerceValue(LabelProperty);
		}

		private static void OnKeyPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// A label made from the key follows a new key.
			if (obj is ISupportsCoerceLabel)
				obj.CoerceValue(LabelProperty);
		}

		private static void OnLabelPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// A key tip made from the label follows a new label.
			if (obj is ISupportsCoerceKeyTipText)
				KeyTipService.RequestCoerceKeyTipTextPropertyValue(obj);
		}

		private static void Set(DependencyObject obj, DependencyProperty property, object value) {
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			obj.SetValue(property, value);
		}

		private static T Get<T>(DependencyObject obj, DependencyProperty property) {
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			return (T)obj.GetValue(property);
		}

		/// <summary>Gets whether the root bar control may open its context menu for the element.</summary>
		public static bool GetAllowContextMenu(DependencyObject obj) => Get<bool>(obj, AllowContextMenuProperty);
		/// <summary>Sets whether the root bar control may open its context menu for the element.</summary>
		public static void SetAllowContextMenu(DependencyObject obj, bool value) => Set(obj, AllowContextMenuProperty, value);
		/// <summary>Gets whether the element can be cloned into the Quick Access ToolBar.</summary>
		public static bool GetCanCloneToRibbonQuickAccessToolBar(DependencyObject obj) => Get<bool>(obj, CanCloneToRibbonQuickAccessToolBarProperty);
		/// <summary>Sets whether the element can be cloned into the Quick Access ToolBar.</summary>
		public static void SetCanCloneToRibbonQuickAccessToolBar(DependencyObject obj, bool value) => Set(obj, CanCloneToRibbonQuickAccessToolBarProperty, value);
		/// <summary>Gets what is cloned when the element is added to the Quick Access ToolBar.</summary>
		public static CloneToRibbonQuickAccessToolBarStrategy GetCloneToRibbonQuickAccessToolBarStrategy(DependencyObject obj) => Get<CloneToRibbonQuickAccessToolBarStrategy>(obj, CloneToRibbonQuickAccessToolBarStrategyProperty);
		/// <summary>Sets what is cloned when the element is added to the Quick Access ToolBar.</summary>
		public static void SetCloneToRibbonQuickAccessToolBarStrategy(DependencyObject obj, CloneToRibbonQuickAccessToolBarStrategy value) => Set(obj, CloneToRibbonQuickAccessToolBarStrategyProperty, value);
		/// <summary>Gets whether the element shows its label in a header beside it.</summary>
		public static bool GetHasExternalHeader(DependencyObject obj) => Get<bool>(obj, HasExternalHeaderProperty);
		/// <summary>Sets whether the element shows its label in a header beside it.</summary>
		public static void SetHasExternalHeader(DependencyObject obj, bool value) => Set(obj, HasExternalHeaderProperty, value);
		/// <summary>Gets the gesture text of the element.</summary>
		public static string GetInputGestureText(DependencyObject obj) => Get<string>(obj, InputGestureTextProperty);
		/// <summary>Sets the gesture text of the element.</summary>
		public static void SetInputGestureText(DependencyObject obj, string value) => Set(obj, InputGestureTextProperty, value);
		/// <summary>Gets how focus moves when the element is invoked.</summary>
		public static InvocationFocusBehavior GetInvocationFocusBehavior(DependencyObject obj) => Get<InvocationFocusBehavior>(obj, InvocationFocusBehaviorProperty);
		/// <summary>Sets how focus moves when the element is invoked.</summary>
		public static void SetInvocationFocusBehavior(DependencyObject obj, InvocationFocusBehavior value) => Set(obj, InvocationFocusBehaviorProperty, value);
		/// <summary>Gets whether the element is checked.</summary>
		public static bool GetIsChecked(DependencyObject obj) => Get<bool>(obj, IsCheckedProperty);
		/// <summary>Sets whether the element is checked.</summary>
		public static void SetIsChecked(DependencyObject obj, bool value) => Set(obj, IsCheckedProperty, value);
		/// <summary>Gets whether the element is inside a bar popup button.</summary>
		public static bool GetIsInPopupButton(DependencyObject obj) => Get<bool>(obj, IsInPopupButtonProperty);
		/// <summary>Sets whether the element is inside a bar popup button.</summary>
		public static void SetIsInPopupButton(DependencyObject obj, bool value) => Set(obj, IsInPopupButtonProperty, value);
		/// <summary>Gets whether the element is in a Quick Access ToolBar.</summary>
		public static bool GetIsInRibbonQuickAccessToolBar(DependencyObject obj) => Get<bool>(obj, IsInRibbonQuickAccessToolBarProperty);
		/// <summary>Sets whether the element is in a Quick Access ToolBar.</summary>
		public static void SetIsInRibbonQuickAccessToolBar(DependencyObject obj, bool value) => Set(obj, IsInRibbonQuickAccessToolBarProperty, value);
		/// <summary>Gets whether the element is in the window's title bar.</summary>
		public static bool GetIsInWindowTitleBar(DependencyObject obj) => Get<bool>(obj, IsInWindowTitleBarProperty);
		/// <summary>Sets whether the element is in the window's title bar.</summary>
		public static void SetIsInWindowTitleBar(DependencyObject obj, bool value) => Set(obj, IsInWindowTitleBarProperty, value);
		/// <summary>Gets whether the gesture text is added to the element's screen tip header.</summary>
		public static bool GetIsInputGestureTextVisible(DependencyObject obj) => Get<bool>(obj, IsInputGestureTextVisibleProperty);
		/// <summary>Sets whether the gesture text is added to the element's screen tip header.</summary>
		public static void SetIsInputGestureTextVisible(DependencyObject obj, bool value) => Set(obj, IsInputGestureTextVisibleProperty, value);
		/// <summary>Gets whether the element shows its label.</summary>
		public static bool GetIsLabelVisible(DependencyObject obj) => Get<bool>(obj, IsLabelVisibleProperty);
		/// <summary>Sets whether the element shows its label.</summary>
		public static void SetIsLabelVisible(DependencyObject obj, bool value) => Set(obj, IsLabelVisibleProperty, value);
		/// <summary>Gets whether the element is shown as-is in a menu.</summary>
		public static bool GetIsMenuControl(DependencyObject obj) => Get<bool>(obj, IsMenuControlProperty);
		/// <summary>Sets whether the element is shown as-is in a menu.</summary>
		public static void SetIsMenuControl(DependencyObject obj, bool value) => Set(obj, IsMenuControlProperty, value);
		/// <summary>Gets whether the element hosts menu items.</summary>
		public static bool GetIsMenuItemHost(DependencyObject obj) => Get<bool>(obj, IsMenuItemHostProperty);
		/// <summary>Gets whether the element hosts the overflowed items of a bar.</summary>
		public static bool GetIsOverflowMenuItemHost(DependencyObject obj) => Get<bool>(obj, IsOverflowMenuItemHostProperty);
		/// <summary>Gets whether the element can be laid out in a vertical bar.</summary>
		public static bool GetIsVerticalLayoutOrientationSupported(DependencyObject obj) => Get<bool>(obj, IsVerticalLayoutOrientationSupportedProperty);
		/// <summary>Sets whether the element can be laid out in a vertical bar.</summary>
		public static void SetIsVerticalLayoutOrientationSupported(DependencyObject obj, bool value) => Set(obj, IsVerticalLayoutOrientationSupportedProperty, value);
		/// <summary>Gets the selector of the containers made for the element's items.</summary>
		public static ItemContainerTemplateSelector GetItemContainerTemplateSelector(DependencyObject obj) => Get<ItemContainerTemplateSelector>(obj, ItemContainerTemplateSelectorProperty);
		/// <summary>Sets the selector of the containers made for the element's items.</summary>
		public static void SetItemContainerTemplateSelector(DependencyObject obj, ItemContainerTemplateSelector value) => Set(obj, ItemContainerTemplateSelectorProperty, value);
		/// <summary>Gets the orientation of the bar the element is laid out in.</summary>
		public static Orientation GetItemLayoutOrientation(DependencyObject obj) => Get<Orientation>(obj, ItemLayoutOrientationProperty);
		/// <summary>Sets the orientation of the bar the element is laid out in.</summary>
		public static void SetItemLayoutOrientation(DependencyObject obj, Orientation value) => Set(obj, ItemLayoutOrientationProperty, value);
		/// <summary>Gets the key of the element.</summary>
		public static string GetKey(DependencyObject obj) => Get<string>(obj, KeyProperty);
		/// <summary>Sets the key of the element.</summary>
		public static void SetKey(DependencyObject obj, string value) => Set(obj, KeyProperty, value);
		/// <summary>Gets the label of the element.</summary>
		public static string GetLabel(DependencyObject obj) => Get<string>(obj, LabelProperty);
		/// <summary>Sets the label of the element.</summary>
		public static void SetLabel(DependencyObject obj, string value) => Set(obj, LabelProperty, value);
		/// <summary>Gets the large image of the element.</summary>
		public static ImageSource GetLargeImageSource(DependencyObject obj) => Get<ImageSource>(obj, LargeImageSourceProperty);
		/// <summary>Sets the large image of the element.</summary>
		public static void SetLargeImageSource(DependencyObject obj, ImageSource value) => Set(obj, LargeImageSourceProperty, value);
		/// <summary>Gets the root bar control of the element.</summary>
		public static IRootBarControl GetRootBarControl(DependencyObject obj) => Get<IRootBarControl>(obj, RootBarControlProperty);
		/// <summary>Sets the root bar control of the element.</summary>
		public static void SetRootBarControl(DependencyObject obj, IRootBarControl value) => Set(obj, RootBarControlProperty, value);
		/// <summary>Gets the small image of the element.</summary>
		public static ImageSource GetSmallImageSource(DependencyObject obj) => Get<ImageSource>(obj, SmallImageSourceProperty);
		/// <summary>Sets the small image of the element.</summary>
		public static void SetSmallImageSource(DependencyObject obj, ImageSource value) => Set(obj, SmallImageSourceProperty, value);
		/// <summary>Gets the title of the element.</summary>
		public static string GetTitle(DependencyObject obj) => Get<string>(obj, TitleProperty);
		/// <summary>Sets the title of the element.</summary>
		public static void SetTitle(DependencyObject obj, string value) => Set(obj, TitleProperty, value);
		/// <summary>Gets the variant size of the element.</summary>
		public static VariantSize GetVariantSize(DependencyObject obj) => Get<VariantSize>(obj, VariantSizeProperty);
		/// <summary>Sets the variant size of the element.</summary>
		public static void SetVariantSize(DependencyObject obj, VariantSize value) => Set(obj, VariantSizeProperty, value);
	}
}
