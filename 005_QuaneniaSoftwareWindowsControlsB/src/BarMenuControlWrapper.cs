namespace QuaneniaSoftware.Windows.Controls.Bars;

using global::System.Collections;
using global::System.Collections.Specialized;
using global::System.ComponentModel;
using global::System.Windows;
using global::System.Windows.Automation.Peers;
using global::System.Windows.Controls;
using global::System.Windows.Input;
using global::System.Windows.Markup;
using global::System.Xaml;

/// <summary>
/// Represents a wrapper control within a main menu that contains a menu item host.
/// </summary>
[ToolboxItem(false)]
[ContentProperty("Header")]
public class BarMenuControlWrapper : MenuItem {

	/// <summary>
	/// Initializes static members of the <see cref="BarMenuControlWrapper"/> class.
	/// </summary>
	static BarMenuControlWrapper() {
		// The wrapper marks itself as a menu control, so it is never wrapped again and a parent
		// menu uses it directly as its own container.
		BarControlService.IsMenuControlProperty.OverrideMetadata(
			typeof(BarMenuControlWrapper),
			new FrameworkPropertyMetadata(BooleanBoxes.TrueBox));
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="BarMenuControlWrapper"/> class.
	/// </summary>
	public BarMenuControlWrapper() {
		this.DefaultStyleKey = typeof(BarMenuControlWrapper);
	}

	/// <summary>
	/// Wraps the specified container.
	/// </summary>
	/// <param name="container">The container of the menu control wrapper is to wrap.</param>
	/// <returns>A <see cref="BarMenuControlWrapper"/> if the container should be wrapped; otherwise, the original container is returned.</returns>
	internal static DependencyObject? WrapContainer(DependencyObject? container) {
		// Menu controls and null pass through unchanged; any other container becomes the wrapper's
		// Header.
		if ((container != null) &&
			!BarControlService.GetIsMenuControl(container))
			return new BarMenuControlWrapper { Header = container };
		return container;
	}

	/// <summary>
	/// Wraps the specified item.
	/// </summary>
	/// <param name="item">The item of the menu control wrapper is to wrap.</param>
	/// <returns>A <see cref="BarMenuControlWrapper"/> if the item should be wrapped; otherwise, <c>null</c>.</returns>
	internal static DependencyObject? WrapItem(object? item) {
		// The header stays unset here and is filled in later from the item during normal container
		// preparation.
		if ((item is UIElement uiElement) &&
			!BarControlService.GetIsMenuControl(uiElement))
			return new BarMenuControlWrapper();
		return null;
	}

	/// <summary>
	/// Returns a <see cref="AutomationPeer"/> for use by the automation infrastructure.
	/// </summary>
	/// <returns>
	/// The class-specific subclass of <see cref="AutomationPeer"/> that is associated with this <see cref="BarMenuControlWrapper"/>.
	/// </returns>
	protected override AutomationPeer OnCreateAutomationPeer() {
		return new QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers.BarMenuControlWrapperAutomationPeer(this);
	}

	/// <summary>
	/// Returns a <see cref="string"/> that represents the current object.
	/// </summary>
	/// <returns>A <see cref="string"/> that represents the current object.</returns>
	public override string ToString() {
		// The type name and header text make wrappers easy to tell apart in diagnostic output.
		return $"{this.GetType().FullName}[Header='{this.Header}']";
	}
}
