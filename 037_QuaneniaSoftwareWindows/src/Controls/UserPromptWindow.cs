using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls;

/// <summary>
/// Represents a user prompt editor window.
/// </summary>
/// <remarks><para>This window shouldn't be shown directly by applications.  Instead, applications should show
/// this window using the methods in the <see cref="UserPromptControl"/> class.</para></remarks>
[ToolboxItem(false)]
public class UserPromptWindow : Window
{
	private bool _isOpen, _hasFirstActivation;
	/// <summary>
	/// The logger may be null, so every use is null-conditional.
	/// </summary>
	private static readonly QuaneniaSoftware.Products.Logging.Logger? _logger = QuaneniaSoftware.Products.Logging.LoggerFactory.DefaultInstance.CreateLogger<UserPromptWindow>();

	/// <summary>
	/// This property is no longer used and will be removed in a future release.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Obsolete("Use 'UserPromptBuilder.FallbackTitle' instead.  This method will be removed in a future release.")]
	public static string? DefaultTitle { get; set; }

	/// <summary>
	/// Initializes a new instance of the <see cref="UserPromptWindow"/> class.
	/// </summary>
	/// <param name="userPromptControl">The <see cref="UserPromptControl"/> to be presented within the window.</param>
	/// <exception cref="ArgumentNullException"><paramref name="userPromptControl"/> is <c>null</c>.</exception>
	internal UserPromptWindow(UserPromptControl userPromptControl)
	{
		UserPromptElement = userPromptControl ?? throw new ArgumentNullException(nameof(userPromptControl));
		// The window fits the prompt content and cannot be resized by the user.
		SizeToContent = SizeToContent.WidthAndHeight;
		ResizeMode = ResizeMode.NoResize;
		ShowInTaskbar = false;
		UseLayoutRounding = true;
		WindowStartupLocation = WindowStartupLocation.CenterScreen;

		// Configure binding
		this.BindToProperty(Control.BackgroundProperty, UserPromptElement, Control.BackgroundProperty, BindingMode.OneWay, null, null);

		ConfigureCommandAndInputBindings();
		// Must run after UserPromptElement is assigned, because the close button's visibility
		// reads IsCloseAllowed from it.
		ConfigureContentAndTitleBar();

		// Set the user prompt element as the focused element
		this.SetValue(FocusManager.FocusedElementProperty, UserPromptElement);
	}

	/// <summary>
	/// Copies the message to the system clipboard.
	/// </summary>
	private void CopyToClipboard()
		=> UserPromptElement!.CopyToClipboard(Title);

	/// <summary>
	/// Called when this window has closed.
	/// </summary>
	private void OnClosed()
	{
		_isOpen = false;

		// Unwire event handlers
		SetUserPromptControlEventHandlers(UserPromptElement!, false);
	}

	/// <summary>
	/// Called when this window has opened.
	/// </summary>
	private void OnOpened()
	{
		_isOpen = true;

		// Wire event handlers
		SetUserPromptControlEventHandlers(UserPromptElement!, true);

		// Play sound
		TryPlaySystemSound();
	}

	/// <summary>
	/// Returns an <see cref="AutomationPeer"/> for use by the UI Automation infrastructure.
	/// </summary>
	/// <returns>A <see cref="UserPromptWindowAutomationPeer"/> object for this <see cref="UserPromptWindow"/>.</returns>
	protected override AutomationPeer OnCreateAutomationPeer()
		=> new UserPromptWindowAutomationPeer(this);

	/// <summary>
	/// Closes the window, return a standard result for the user prompt.
	/// </summary>
	/// <param name="dialogResult">Indicates the value to be returned from user prompt show methods.</param>
	private void Close(bool? dialogResult)
	{
		// A null result becomes false.
		DialogResult = dialogResult.GetValueOrDefault();
		Close();
	}

	/// <summary>
	/// Configure command and input bindings.
	/// </summary>
	private void ConfigureCommandAndInputBindings()
	{
		// Add command bindings
		CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, OnCopyCommandExecuted));

		// Add input bindings
		InputBindings.Add(new InputBinding(WindowChrome.CloseCommand, new KeyGesture(Key.Escape)));
		// F1 passes the control's HelpCommandParameter and falls back to the gesture parameter.
		// With no HelpCommand, CanExecute is false and F1 does nothing.
		InputBindings.Add(new InputBinding(new DelegateCommand<object?>(p => { UserPromptElement?.HelpCommand?.Execute(UserPromptElement?.HelpCommandParameter ?? p); },
			p => UserPromptElement?.HelpCommand?.CanExecute(UserPromptElement?.HelpCommandParameter ?? p) == true), new KeyGesture(Key.F1)));
	}

	/// <summary>
	/// Configures the content and title bar chrome.
	/// </summary>
	private void ConfigureContentAndTitleBar()
	{
		Content = UserPromptElement;

		// The close button is shown only when the control allows closing. Maximize and minimize
		// are always hidden.
		var windowChrome = new WindowChrome()
		{
			HasTitleBar = true,
			HasMaximizeButton = false,
			HasMinimizeButton = false,
			HasCloseButton = UserPromptElement!.IsCloseAllowed,
			TitleBarMergeKind = WindowChromeTitleBarMergeKind.BackgroundOnly
		};
		WindowChrome.SetChrome(this, windowChrome);
		WindowChrome.SetUseAlternateTitleBarStyle(this, true);
	}

	/// <summary>
	/// Gets the default owner for child windows.
	/// </summary>
	internal static Window? GetDefaultOwner(Window target)
	{
		// Get main window from active window
		Window? result = null;
		// Any failure here is logged and yields no owner, so the prompt still opens.
		try
		{
			// Prefer another active window and fall back to MainWindow. The target itself is never
			// returned, since MainWindow may be the prompt itself.
			result = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && !ReferenceEquals(w, target))
				?? Application.Current.MainWindow;
			if (ReferenceEquals(result, target))
				result = null;
		}
		catch (Exception ex)
		{
			_logger?.LogError(ex, "Exception getting default owner window.");
		}

		// Return result
		return result;
	}

	/// <summary>
	/// Handles the <see cref="ApplicationCommands.Copy"/> command executed event.
	/// </summary>
	/// <param name="sender">Source of the event.</param>
	/// <param name="e">Event arguments.</param>
	private void OnCopyCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		=> CopyToClipboard();

	/// <summary>
	/// Called when a response is about to be returned from the user prompt.
	/// </summary>
	/// <param name="sender">Source of the event.</param>
	/// <param name="e">Event arguments.</param>
	private void OnUserPromptResponding(object? sender, UserPromptResponseEventArgs e)
	{
		// Responses are ignored outside the span from first activation to close.
		if (!_isOpen)
		return;

		// Only an uncancelled, non-null response closes the window. Close(true) makes ShowDialog
		// return the control's resolved result. Escape, the close button or Close(false) instead
		// return the control's CloseResult.
		if (!e.Cancel && e.Response != null)
			Close(true);
	}

	/// <summary>
	/// Called when this window is activated.
	/// </summary>
	/// <param name="e">Event arguments.</param>
	protected override void OnActivated(EventArgs e)
	{
		// Activated fires every time the window regains focus. Handlers are wired and the sound is
		// played only on the first activation, so they are not added twice.
		if (!_hasFirstActivation)
		{
			_hasFirstActivation = true;
			OnOpened();
		}

		base.OnActivated(e);
	}

	/// <summary>
	/// Called when this window is closed.
	/// </summary>
	/// <param name="e">Event arguments.</param>
	protected override void OnClosed(EventArgs e)
	{
		OnClosed();
		// Reset so that a later activation runs OnOpened again and rewires the handler removed
		// just above.
		_hasFirstActivation = false;

		base.OnClosed(e);
	}

	/// <summary>
	/// Sets or unsets the event handlers on the user prompt control.
	/// </summary>
	/// <param name="userPromptControl">The user prompt that contains events to set or unset.</param>
	/// <param name="addHandlers">Indicates whether handlers are being added.  <c>false</c> indicates handlers are being removed.</param>
	private void SetUserPromptControlEventHandlers(UserPromptControl userPromptControl, bool addHandlers)
	{
		// No handlers are touched when no control is given.
		if (userPromptControl == null)
		return;

		if (addHandlers)
			UserPromptElement!.Responding += OnUserPromptResponding;
		else
			UserPromptElement!.Responding -= OnUserPromptResponding;
	}

	/// <summary>
	/// Attempts to play the system sound.
	/// </summary>
	private void TryPlaySystemSound()
	{
		try
		{
			// Sound failures are logged and never stop the prompt from showing.
			UserPromptElement?.SystemSound?.Play();
		}
		catch (Exception ex)
		{
			_logger?.LogError(ex, "Exception playing system sound.");
		}
	}

	/// <summary>
	/// Gets the <see cref="UserPromptControl"/> for this <see cref="UserPromptWindow"/>.
	/// </summary>
	/// <value>A <see cref="UserPromptControl"/> object.</value>
	private UserPromptControl? UserPromptElement { get; set; }

	/// <summary>
	/// Gets the standard result value for the user prompt.
	/// </summary>
	/// <value>A <see cref="UserPromptStandardResult"/> value.</value>
	/// <remarks>This property is set when the <see cref="UserPromptControl.Responding"/> event is raised.</remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal UserPromptStandardResult? UserPromptResult
		=> UserPromptElement!.ResultResolved;

	/// <summary>
	/// Shows a modal dialog for a user prompt editor window.
	/// </summary>
	/// <param name="userPromptControl">The <see cref="UserPromptControl"/> to be presented within the window.</param>
	/// <returns>A standard dialog result value that describes how the user prompt editor window was closed.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="userPromptControl"/> is <c>null</c>.</exception>
	/// <remarks>The owner window is set to the current active window in the application.</remarks>
	public static UserPromptStandardResult ShowDialog([NotNull] UserPromptControl userPromptControl)
		=> ShowDialog(userPromptControl, null, null);

	/// <summary>
	/// Shows a modal dialog for a user prompt editor window.
	/// </summary>
	/// <param name="userPromptControl">The <see cref="UserPromptControl"/> to be presented within the window.</param>
	/// <param name="title">The title for the window.</param>
	/// <returns>A standard dialog result value that describes how the user prompt editor window was closed.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="userPromptControl"/> is <c>null</c>.</exception>
	/// <remarks>The owner window is set to the current active window in the application.</remarks>
	public static UserPromptStandardResult ShowDialog([NotNull] UserPromptControl userPromptControl, string? title)
		=> ShowDialog(userPromptControl, title, null);

	/// <summary>
	/// Shows a modal dialog for a user prompt editor window.
	/// </summary>
	/// <param name="userPromptControl">The <see cref="UserPromptControl"/> to be presented within the window.</param>
	/// <param name="title">The title for the window.</param>
	/// <param name="owner">The current <see cref="Window"/>, to be used as the owner window of the current instance.</param>
	/// <returns>A standard dialog result value that describes how the user prompt editor window was closed.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="userPromptControl"/> is <c>null</c>.</exception>
	public static UserPromptStandardResult ShowDialog([NotNull] UserPromptControl userPromptControl, string? title, Window? owner)
		=> ShowDialog(userPromptControl, title, owner, null);

	/// <summary>
	/// Shows a modal dialog for a user prompt editor window.
	/// </summary>
	/// <param name="userPromptControl">The <see cref="UserPromptControl"/> to be presented within the window.</param>
	/// <param name="title">The title for the window.</param>
	/// <param name="owner">The current <see cref="Window"/>, to be used as the owner window of the current instance.</param>
	/// <param name="initializeAction">An optional action to execute before the dialog is shown.</param>
	/// <returns>A standard dialog result value that describes how the user prompt editor window was closed.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="userPromptControl"/> is <c>null</c>.</exception>
	public static UserPromptStandardResult ShowDialog([NotNull] UserPromptControl userPromptControl, string? title, Window? owner, Action<UserPromptWindow>? initializeAction)
		=> ShowDialogCore(userPromptControl, title, owner, initializeAction);

	/// <summary>
	/// Shows a modal dialog for a user prompt editor window.
	/// </summary>
	/// <param name="userPromptControl">The <see cref="UserPromptControl"/> to be presented within the window.</param>
	/// <param name="title">The title for the window.</param>
	/// <param name="owner">The current <see cref="Window"/>, to be used as the owner window of the current instance.</param>
	/// <param name="initializeAction">An optional action to execute before the dialog is shown.</param>
	/// <returns>A standard dialog result value that describes how the user prompt editor window was closed.</returns>
	/// <exception cref="ArgumentNullException"><paramref name="userPromptControl"/> is <c>null</c>.</exception>
	private static UserPromptStandardResult ShowDialogCore(UserPromptControl userPromptControl, string? title, Window? owner, Action<UserPromptWindow>? initializeAction)
	{
		// Create a new prompt window
		var prompt = new UserPromptWindow(userPromptControl)
		{
			Title = UserPromptBuilder.ResolveTitle(title, userPromptControl.StandardStatusImage)
		};

		// Set owner
		bool ownerSetByProperty = false;
		if (owner == null)
		{
			owner = GetDefaultOwner(prompt);
			// This is true only when the owner came from GetDefaultOwner rather than from the
			// caller.
			ownerSetByProperty = owner != null;
		}

		// Set owner
		if (!ReferenceEquals(owner, prompt) && owner != null)
		{
			// A caller-supplied owner that cannot be assigned rethrows. An owner found by
			// GetDefaultOwner is dropped instead, and the prompt shows unowned.
			try
			{
				prompt.Owner = owner;
			}
			catch (InvalidOperationException)
			{
				// Must not be on the same dispatcher, so clear the owner if it was set as a property value versus supplied as an argument
				if (!ownerSetByProperty)
					throw;
				else
					owner = null;
			}
		}

		// Set the closed result to 'None'
		userPromptControl.Result = null;

		// Run the initialize action
		initializeAction?.Invoke(prompt);

		// Prompt the user
		if (prompt.ShowDialog() == true)
			return prompt.UserPromptResult ?? UserPromptStandardResult.None;
		else
			return userPromptControl.CloseResult.GetValueOrDefault();
	}
}
