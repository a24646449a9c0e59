using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

using QuaneniaSoftware.Products.Logging;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls;

/// <summary>
/// Builds a user prompt button.
/// </summary>
public sealed class UserPromptButtonBuilder {

  #region Fields

  private static readonly Logger _logger = LoggerFactory.DefaultInstance?.CreateLogger<UserPromptButtonBuilder>();
  private Func<Button> _buttonFactory;

  #endregion

  #region Properties

  /// <summary>
  /// Starts as an empty delegate so the callbacks can be invoked without a null check.
  /// </summary>
  private Action<UserPromptButtonBuilder> AfterBuildCallback { get; set; } = _ => { };
  private Action<UserPromptButtonBuilder> AfterInitializeCallback { get; set; } = _ => { };

  /// <summary>
  /// Gets the command.
  /// </summary>
  public ICommand Command {
    get;
    private set;
  }

  /// <summary>
  /// Gets the command parameter.
  /// </summary>
  public object CommandParameter {
    get;
    private set;
  }

  /// <summary>
  /// Gets the content clipboard text.
  /// </summary>
  public string ContentClipboardText {
    get;
    private set;
  }

  private Func<Button, object> ContentFactory {
    get;
    set;
  }

  /// <summary>
  /// Gets whether the button should be used as a close result.
  /// </summary>
  public bool? IsCancel {
    get;
    private set;
  }

  /// <summary>
  /// Gets whether the button is used as a default result.
  /// </summary>
  public bool? IsDefault {
    get;
    private set;
  }

  /// <summary>
  /// Gets the underlying instance.
  /// </summary>
  public Button Instance {
    get;
    private set;
  }

  /// <summary>
  /// Gets the result.
  /// </summary>
  public UserPromptStandardResult Result {
    get;
    private set;
  }

  #endregion

  #region Constructors

  private UserPromptButtonBuilder() { }

  #endregion

  #region Methods

  /// <summary>
  /// Creates a button builder for an instance of <see cref="Button"/>.
  /// </summary>
  public static UserPromptButtonBuilder Configure() => Configure<Button>();

  /// <summary>
  /// Creates a button builder for an instance of <typeparamref name="TButton"/> using <see cref="Activator.CreateInstance"/>.
  /// </summary>
  public static UserPromptButtonBuilder Configure<TButton>()
    where TButton : Button, new() {

    var builder = new UserPromptButtonBuilder {
      _buttonFactory = () => new TButton()
    };

    return builder;
  }

  /// <summary>
  /// Creates a button builder for an instance of <typeparamref name="TButton"/> using the specified factory delegate.
  /// </summary>
  public static UserPromptButtonBuilder Configure<TButton>(Func<TButton> buttonFactory)
    where TButton : Button {

    var builder = new UserPromptButtonBuilder {
      _buttonFactory = buttonFactory ?? throw new ArgumentNullException(nameof(buttonFactory)),
    };

    return builder;
  }

  /// <summary>
  /// Registers a callback to execute after the button has been built.
  /// </summary>
  public UserPromptButtonBuilder AfterBuild(Action<UserPromptButtonBuilder> callback) {
    // Callbacks add up and run in the order they were registered.
    AfterBuildCallback += callback;
    return this;
  }

  /// <summary>
  /// Registers a callback to execute after the button has been initialized but before all properties are applied.
  /// </summary>
  public UserPromptButtonBuilder AfterInitialize(Action<UserPromptButtonBuilder> callback) {
    AfterInitializeCallback += callback;
    return this;
  }

  /// <summary>
  /// Builds the button.
  /// </summary>
  public Button Build(UserPromptBuilder parent) {

    // Define a local function that checks for a bound style on the button type and use that as the start of a style;
    //   otherwise, derives a new style from the built-in theme and ensure the caller's value is always used
    Style coercedStyle = null;
    // Adds a setter only when the style has none for that property, so a setter already in the
    // style is kept.
    void SetCoercedPropertyValue(DependencyProperty targetProperty, object value) {
      // The style is created at most once per build and is reused for the content and clipboard
      // text setters.
      if (coercedStyle == null)
        coercedStyle = Instance.Resources[Instance.GetType()] as Style ?? new Style(typeof(Button));
      if (!coercedStyle.Setters.OfType<Setter>().Any(x => x?.Property == targetProperty))
        coercedStyle.Setters.Add(new Setter(targetProperty, value));
    }

    using var loggingScope = _logger?.BeginScope();

    // This check runs before the button factory, so no button is created for a null parent.
    if (parent == null)
      throw new ArgumentNullException(nameof(parent));

    // Every call creates a new button and replaces Instance, so callbacks always see the button
    // from the current build.
    Instance = _buttonFactory();

    // Invoke the registered "after initialize" callback
    this.AfterInitializeCallback(this);

    // Evaluate the button content factory
    object content = this.ContentFactory?.Invoke(Instance);

    string contentClipboardText = this.ContentClipboardText;
    bool coerceContent = false, coerceContentClipboardText = false;

    // If build request requested a string-based content but does not have any other content, configure the result type's canned string
    if ((content == null) && (Instance.Content == null)) {
      coerceContent = true;
      content = Result.ToUIButtonText();
    }

    // Wrap strings built (or built by request) in a special AccessText so that underscores are processed
    if (content is string stringContent) {
      content = new AccessText { Text = stringContent };
      if (contentClipboardText == null) {
        coerceContentClipboardText = true;
        // Single underscores mark access keys and are dropped, while doubled ones stand for a
        // literal underscore. For example, "Save __as _file" becomes "Save _as file".
        contentClipboardText = stringContent
          .Replace("__", "<<ESCAPED>>") // mask escaped underscores
          .Replace("_", string.Empty) // remove accelerator underscores
          .Replace("<<ESCAPED>>", "_")  // restore escaped underscores
          ;
      }
    }

    // Clears the style so the first coerced setter reads the button's resources as they stand now,
    // after the callbacks and factory have run.
    coercedStyle = null; // Reset to configure again if needed

    // Set the button's content if defined
    if (content != null) {
      // Canned content goes in as a style setter rather than a local value, so it never overwrites
      // a value the style already sets.
      if (coerceContent)
        SetCoercedPropertyValue(ContentControl.ContentProperty, content);
      else
        Instance.Content = content;
    }

    // Set the button's content clipboard text if defined
    if (contentClipboardText != null) {
      // Clipboard text derived from canned or string content is coerced the same way, and text
      // passed to WithContentClipboardText is set directly.
      if (coerceContentClipboardText)
        SetCoercedPropertyValue(UserPromptControl.ButtonClipboardTextProperty, contentClipboardText);
      else
        UserPromptControl.SetButtonClipboardText(Instance, contentClipboardText);
    }

    // Apply the coerced style if defined
    if (coercedStyle != null && !Instance.Resources.Contains(Instance.GetType()))
      Instance.Resources.Add(Instance.GetType(), coercedStyle);

    // Null leaves the button's own IsCancel value, and a true value lets the Escape key trigger
    // the button.
    if (IsCancel.HasValue)
      Instance.IsCancel = IsCancel.Value;

    if (IsDefault.HasValue)
      Instance.IsDefault = IsDefault.Value;

    if (Command != null) {
      Instance.Command = Command;
      // The parameter is applied only together with a command, and a null parameter leaves the
      // button's own value untouched.
      if (CommandParameter != null)
        Instance.CommandParameter = CommandParameter;
    }

    // The result is always attached, even when WithResult was never called, in which case it is
    // the enum's default value.
    UserPromptControl.SetButtonResult(Instance, Result);

    // Invoke the registered "after build" callback
    this.AfterBuildCallback(this);

    return Instance;
  }

  /// <summary>
  /// Registers the button as a close result.
  /// </summary>
  public UserPromptButtonBuilder UseAsCloseResult() {
    IsCancel = true;
    return this;
  }

  /// <summary>
  /// Registers the button as a default result.
  /// </summary>
  public UserPromptButtonBuilder UseAsDefaultResult() {
    IsDefault = true;
    return this;
  }

  /// <summary>
  /// Registers a command to execute.
  /// </summary>
  public UserPromptButtonBuilder WithCommand(ICommand command, object commandParameter = null) {
    this.Command = command;
    this.CommandParameter = commandParameter;
    return this;
  }

  /// <summary>
  /// Registers the content.
  /// </summary>
  public UserPromptButtonBuilder WithContent(object content) {
    // Passing null clears any earlier content factory, so the canned result text is used again.
    ContentFactory = content == null ? null : _ => content;
    return this;
  }

  /// <summary>
  /// Registers a factory delegate to build the content when the button is built.
  /// </summary>
  public UserPromptButtonBuilder WithContent(Func<object> contentFactory) {
    ContentFactory = contentFactory == null ? null : _ => contentFactory();
    return this;
  }

  /// <summary>
  /// Registers a factory delegate to build the content when the button is built.
  /// </summary>
  public UserPromptButtonBuilder WithContent(Func<Button, object> contentFactory) {
    ContentFactory = contentFactory;
    return this;
  }

  /// <summary>
  /// Sets text to use when copying contained content.
  /// </summary>
  public UserPromptButtonBuilder WithContentClipboardText(string text) {
    this.ContentClipboardText = text;
    return this;
  }

  /// <summary>
  /// Registers the result enumerator.
  /// </summary>
  public UserPromptButtonBuilder WithResult(UserPromptStandardResult result) {
    Result = result;
    return this;
  }

  #endregion
}
