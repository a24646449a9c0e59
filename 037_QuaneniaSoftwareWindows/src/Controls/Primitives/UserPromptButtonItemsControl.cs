using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Interop;
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Primitives;

/// <summary>
/// Represents a user prompt button items control, which is used to host standard buttons in a <see cref="UserPromptControl"/>.
/// </summary>
[global::System.ComponentModel.ToolboxItemAttribute(false)]
public class UserPromptButtonItemsControl : ItemsControl
{
	/// <summary>
	/// When implemented in a derived class, undoes the effects of the
	/// <see cref="System.Windows.Controls.ItemsControl.PrepareContainerForItemOverride(DependencyObject,Object)"/> method.
	/// </summary>
	/// <param name="container">The container element used to display the specified item.</param>
	/// <param name="item">The specified item.</param>
	private void ClearContainerForItemOverrideCore(DependencyObject container, object? item)
	{
		if (container is Button button)
		{
			// Command items get their binding removed. Other buttons lose their command only when
			// it is this prompt's own result command, so a command a consumer set on a Button item
			// is left alone.
			if (item is ICommand)
				// When the item is a command, the binding must be cleared out so the local value which is set by the user persists
				BindingOperations.ClearBinding(button, ButtonBase.CommandProperty);
			else if ((TemplatedParent is UserPromptControl prompt) && (ReferenceEquals(button.Command, prompt.SetResultCommand)))
			{
				// When result commands are bound in XAML
				button.Command = null;
				// The parameter is cleared only when it parses to the same result as the button's
				// own result, which is the value the prepare step would have assigned. Parsing the
				// text form matches the parameter whether it was set as the enum or as a string in
				// XAML. Any other value the consumer set stays in place.
				if ((Enum.TryParse(button.CommandParameter?.ToString(), out UserPromptStandardResult commandParameterResult)) && (commandParameterResult == UserPromptControl.GetButtonResult(button)))
					button.CommandParameter = null;
			}
		}
	}

	/// <summary>
	/// Creates a new container to display overflow buttons.
	/// </summary>
	/// <returns>A new <see cref="Button"/>.</returns>
	private static DependencyObject CreateContainerForItemOverrideCore()
	{
		return new Button();
	}

	/// <summary>
	/// Called when the container for the specified item is created to prepare the container.
	/// </summary>
	/// <param name="container">The container element used to display the specified item.</param>
	/// <param name="item">The specified item.</param>
	private void PrepareContainerForItemOverrideCore(DependencyObject container, object? item)
	{
		if (container is Button button)
		{
			// For an item that is not its own container, the button's data context is the item, so
			// this binding passes the item's command straight through.
			if (item is ICommand)
				// Items which are commands are bound as the button's command
				button.BindToProperty(ButtonBase.CommandProperty, button, FrameworkElement.DataContextProperty, BindingMode.OneWay, null, null);
			else if ((TemplatedParent is UserPromptControl prompt)
				&& (button.Command is null))
			{
				// When item is not a command and our Command is not already set
				if (button.CommandParameter is null)
					// Set CommandParameter to the UserPromptStandardResult so consumer can easily determine the result based on which button was clicked
					button.CommandParameter = UserPromptControl.GetButtonResult(button);

				// Set command last for better performance
				button.Command = prompt.SetResultCommand;
			}
		}
	}

	/// <summary>
	/// When implemented in a derived class, undoes the effects of the
	/// <see cref="System.Windows.Controls.ItemsControl.PrepareContainerForItemOverride(DependencyObject,Object)"/> method.
	/// </summary>
	/// <param name="container">The container element used to display the specified item.</param>
	/// <param name="item">The specified item.</param>
	protected override void ClearContainerForItemOverride(DependencyObject container, object item)
	{
		ClearContainerForItemOverrideCore(container, item);
		base.ClearContainerForItemOverride(container, item);
	}

	/// <summary>
	/// When implemented in a derived class, returns an object that is used as a container for an item.
	/// </summary>
	/// <returns>An object that can be used as a container for an item.</returns>
	protected override DependencyObject GetContainerForItemOverride()
	{
		return CreateContainerForItemOverrideCore();
	}

	/// <summary>
	/// When implemented in a derived class, gets a value that determines whether an item is its own container.
	/// </summary>
	/// <param name="item">The specified item.</param>
	/// <returns>
	/// <c>true</c> if an item is its own container; otherwise, <c>false</c>.
	/// </returns>
	protected override bool IsItemItsOwnContainerOverride(object item)
	{
		// Button items are used directly and still go through prepare and clear. Prepare only
		// fills in a command when the button has none, so a Button item's own command is kept.
		return item is Button;
	}

	/// <summary>
	/// Creates a new <see cref="AutomationPeer"/> instance.
	/// </summary>
	/// <returns>A new <see cref="AutomationPeer"/> instance.</returns>
	protected override AutomationPeer OnCreateAutomationPeer()
	{
		return new UserPromptButtonItemsControlAutomationPeer(this);
	}

	/// <summary>
	/// When implemented in a derived class, is invoked for each container element before it is used to display an item.
	/// </summary>
	/// <param name="container">The container element used to display the specified item.</param>
	/// <param name="item">The specified item.</param>
	protected override void PrepareContainerForItemOverride(DependencyObject container, object item)
	{
		// This control's setup runs before the base preparation, mirroring the clear order above.
		PrepareContainerForItemOverrideCore(container, item);
		base.PrepareContainerForItemOverride(container, item);
	}

}
