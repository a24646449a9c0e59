using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

using QuaneniaSoftware.Products.Logging;
using QuaneniaSoftware.Products.Shared;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Interop;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls;

/// <summary>
///   Builds instances of <see cref="UserPromptControl" /> and shows them within a closeable <see cref="UserPromptWindow" />.
/// </summary>
public sealed class UserPromptBuilder
{
  #region Private members

  private static readonly Logger? _logger = LoggerFactory.DefaultInstance?.CreateLogger<UserPromptBuilder>();

  private bool _hasOnRespondingCallback;
  private readonly HashSet<Func<Button?>> _buttonFactories = [];


  /// <summary>
  /// Callbacks start as no-op delegates so they can be invoked without null checks. Registering a
  /// callback with += chains it after earlier ones.
  /// </summary>
  private Action<UserPromptBuilder> AfterBuildCallback
  {
    get;
    set;
  } = static _ => { };

  private Action<UserPromptBuilder> AfterInitializeCallback
  {
    get;
    set;
  } = static _ => { };

  private Action<UserPromptWindow> AfterInitializeWindowCallback
  {
    get;
    set;
  } = static _ => { };

  private Action<UserPromptBuilder, UserPromptStandardResult> AfterShowCallback
  {
    get;
    set;
  } = static (_, _) => { };

  private Action<UserPromptBuilder> BeforeShowCallback
  {
    get;
    set;
  } = static _ => { };

  private static Action<UserPromptBuilder> GlobalConfigureCallback
  {
    get;
    set;
  } = static _ => { };

  private Action<UserPromptBuilder, UserPromptResponseEventArgs> OnRespondingCallback
  {
    get;
    set;
  } = static (_, _) => { };

  #endregion

  #region Public properties

  /// <summary>
  ///   Gets or sets the minimum size, in device-independent units (1/96th inch per unit) that is guaranteed to be used when <c>AutoSize</c>
  ///   is used to configure the size of the prompt content; the default is 500.
  /// </summary>
  public double AutoSizeMinimumWidth
  {
    get;
    private set;
  } = 500.0;

  #endregion

  #region Constructors/Initializers

  private UserPromptBuilder()
  {
  }

  #endregion

  #region Operations

  /// <summary>
  ///   Begins configuring a user prompt.
  /// </summary>
  public static UserPromptBuilder Configure()
  {
    UserPromptBuilder builder = new();
    // Global callbacks run before the caller's own fluent calls on the returned builder, so
    // anything the caller sets afterwards overrides the global defaults.
    GlobalConfigureCallback(builder);

    return builder;
  }

  private void Build()
  {
    // A builder is single-use. Instance is set on the first Build, so both Show and
    // BuildWithoutShowing throw on a second call.
    if (Instance != null)
    {
      throw new InvalidOperationException("The same builder cannot be used to create more than one instance, and an instance has already been built.");
    }

    using IDisposable? loggerScope = _logger?.BeginScope();

    Instance = new UserPromptControl();

    // AfterInitialize callbacks run before any builder value is copied onto the control. A value
    // set on the control here is overwritten by a matching builder value below; for example,
    // IsChecked from WithIsChecked(bool?) replaces the value set by the WithIsChecked(getter,
    // setter) overload.
    this.AfterInitializeCallback(this);

    // General

    if (this.ButtonItemsClipboardText != null)
    {
      Instance.ButtonItemsClipboardText = this.ButtonItemsClipboardText;
    }

    if (this.ButtonItemsHorizontalAlignment != null)
    {
      Instance.ButtonItemsHorizontalAlignment = this.ButtonItemsHorizontalAlignment.Value;
    }

    if (this.ContentClipboardText != null)
    {
      Instance.ContentClipboardText = this.ContentClipboardText;
    }

    // Apply StandardButtons before StatusImage as Control-YesNo sets default Imageset
    if (this.StandardButtons != null)
    {
      // StandardButtons must be applied before StandardStatusImage, so that an explicit status
      // image replaces the image set as a side effect of the button choice.
      Instance.StandardButtons = this.StandardButtons.Value;
    }

    if (this.StandardStatusImage != null)
    {
      Instance.StandardStatusImage = this.StandardStatusImage.Value;
    }

    if (this.StatusImage != null)
    {
      Instance.StatusImageSource = this.StatusImage;
    }

    if (this.ButtonStyle != null)
    {
      Instance.ButtonStyle = this.ButtonStyle;
    }

    if (this.HelpCommand != null)
    {
      Instance.HelpCommand = this.HelpCommand;

      if (this.HelpCommandParameter != null)
      {
        Instance.HelpCommandParameter = this.HelpCommandParameter;
      }
    }

    // Ensure AutoSize is truly bool by default (not null) unless otherwise explicitly overridden
    bool? autoSize = this.AutoSize;
    // Content is only resolved when the control has none, and it is required. A null content
    // factory, or one that returns null, throws here.
    if (Instance.Content == null)
    {
      // Resolve content
      object? content = this.ContentFactory?.Invoke(Instance);
      if (content == null)
      {
        throw new InvalidOperationException("No content configured.");
      }

      if (content is string text)
      {
        content = text;

        // By default, set AutoSize to true if the content is simple text
        if (autoSize == null)
        {
          // Plain string content turns auto-size on when the caller left AutoSize null. Other
          // content keeps null, which disables auto-size below, because complex content may not
          // measure well.
          autoSize = true;
        }
      }

      Instance.Content = content;
    }

    // If auto-size is true
    if (autoSize == true)
    {
      // Sizing waits for Loaded because the control must be in the window's visual tree before it
      // can be measured and before its UserPromptWindow ancestor can be found.
      Instance.Loaded += (_, _) =>
      {
        WindowStartupLocation? preferredStartupLocation = this.WindowStartupLocation;
        double? width = this.GetAutoSizeToContentWidth(Instance, preferredStartupLocation, out WindowStartupLocation? resolvedStartupLocation);

        if (width != null)
        {
          Instance.Width = width.Value;
        }

        // The location chosen by the sizing pass wins over the caller's preference. The preference
        // is used only when sizing returned no location.
        WindowStartupLocation? windowStartupLocation = resolvedStartupLocation ?? preferredStartupLocation;
        if (windowStartupLocation != null)
        {
          if (Instance.GetAncestor(typeof(UserPromptWindow)) is UserPromptWindow window)
          {
            window.WindowStartupLocation = windowStartupLocation.Value;
          }
        }
      };
    }

    // ... don't explicitly auto-size if useful defaults in place
    else if (this.WindowStartupLocation != null)
    {
      // Without auto-size, the caller's startup location is applied through the window-initialize
      // hook, since the window does not exist yet.
      this.AfterInitializeWindow(window =>
      {
        window.WindowStartupLocation = this.WindowStartupLocation.Value;
      });
    }

    // Header

    object? headerContent = ResolveContent(this.HeaderContentFactory?.Invoke(Instance));
    if (headerContent != null)
    {
      Instance.Header = headerContent;
    }

    if (this.HeaderClipboardText != null)
    {
      Instance.HeaderClipboardText = this.HeaderClipboardText;
    }

    if (this.HeaderBackground != null)
    {
      Instance.HeaderBackground = this.HeaderBackground;
    }

    if (this.HeaderBorderBrush != null)
    {
      Instance.HeaderBorderBrush = this.HeaderBorderBrush;
    }

    if (this.HeaderBorderThickness != null)
    {
      Instance.HeaderBorderThickness = this.HeaderBorderThickness.Value;
    }

    if (this.HeaderFontSize != null)
    {
      Instance.HeaderFontSize = this.HeaderFontSize.Value;
    }

    if (this.HeaderForeground != null)
    {
      Instance.HeaderForeground = this.HeaderForeground;
    }

    if (this.HeaderTemplate != null)
    {
      Instance.HeaderTemplate = this.HeaderTemplate;
    }

    // Button items

    // Resolve button items

    List<Button> buttonItems = this._buttonFactories
      .Select(factory => (factory == null) ? null : factory())
      .Where(button => button != null)!
      .ToList<Button>();

    // Apply CloseResult if configured

    if (this.CloseResult != null)
    {
      // Handle explicitly overridden close result
      foreach (Button button in buttonItems)
      {
        UserPromptStandardResult buttonResult = UserPromptControl.GetButtonResult(button);
        button.IsCancel = buttonResult == this.CloseResult;
      }

      Instance.CloseResult = this.CloseResult.Value;
    }
    else
    {
      // Handle original close result if possible
      var cancelButton = buttonItems.FirstOrDefault(button => button.IsCancel);
      if (cancelButton != null)
      {
        Instance.CloseResult = UserPromptControl.GetButtonResult(cancelButton);
      }
    }

    // Apply DefaultResult if configured

    if (this.DefaultResult != null)
    {
      // Handle explicitly overridden default result
      foreach (Button button in buttonItems)
      {
        UserPromptStandardResult buttonResult = UserPromptControl.GetButtonResult(button);
        button.IsDefault = buttonResult == this.DefaultResult;
      }

      Instance.DefaultResult = this.DefaultResult.Value;
    }
    else
    {
      var defaultButton = buttonItems.FirstOrDefault(button => button.IsDefault);
      if (defaultButton != null)
      {
        Instance.DefaultResult = UserPromptControl.GetButtonResult(defaultButton);
      }
    }

    // If explicitly specified, add Help button
    if (this.HelpCommand != null)
    {
      // The Help flag is always added to StandardButtons when a help command is set. A separate
      // Help button is only created when custom button items exist and none of them already
      // returns Help.
      Instance.StandardButtons |= UserPromptStandardButtons.Help;

      var helpButton = buttonItems.FirstOrDefault(button => UserPromptControl.GetButtonResult(button) == UserPromptStandardResult.Help);

      if (helpButton == null && buttonItems.Any())
      {
        helpButton = UserPromptButtonBuilder.Configure()
          .WithResult(UserPromptStandardResult.Help)
          .WithCommand(this.HelpCommand, this.HelpCommandParameter)
          .Build(this);

        buttonItems.Add(helpButton);
      }
    }

    // ButtonItems is only assigned when at least one button exists, so an empty list never
    // replaces the control's standard buttons.
    if (buttonItems.Any())
    {
      Instance.ButtonItems = buttonItems;
    }

    // CheckBox

    object? checkBoxContent = ResolveContent(this.CheckBoxContentFactory?.Invoke(Instance), true);
    if (checkBoxContent != null)
    {
      Instance.CheckBoxContent = checkBoxContent;
    }

    if (this.CheckBoxContentClipboardText != null)
    {
      Instance.CheckBoxContentClipboardText = this.CheckBoxContentClipboardText;
    }

    if (this.CheckBoxContentTemplate != null)
    {
      Instance.CheckBoxContentTemplate = this.CheckBoxContentTemplate;
    }

    // Apply IsChecked after CheckBox content for Callback invocations
    if (this.IsChecked != null)
    {
      Instance.IsChecked = this.IsChecked.Value;
    }

    // Expanded information

    object? expandedInformationContent = ResolveContent(this.ExpandedInformationContentFactory?.Invoke(Instance));
    if (expandedInformationContent != null)
    {
      Instance.ExpandedInformationContent = expandedInformationContent;
    }

    if (this.ExpandedInformationCollapsedHeaderText != null)
    {
      Instance.ExpandedInformationCollapsedHeaderText = this.ExpandedInformationCollapsedHeaderText;
    }

    if (this.ExpandedInformationExpandedHeaderText != null)
    {
      Instance.ExpandedInformationExpandedHeaderText = this.ExpandedInformationExpandedHeaderText;
    }

    if (this.ExpandedInformationContentClipboardText != null)
    {
      Instance.ExpandedInformationContentClipboardText = this.ExpandedInformationContentClipboardText;
    }

    if (this.ExpandedInformationContentTemplate != null)
    {
      Instance.ExpandedInformationContentTemplate = this.ExpandedInformationContentTemplate;
    }

    // Apply IsExpanded after expanded information
    if (this.IsExpanded != null)
    {
      Instance.IsExpanded = this.IsExpanded.Value;
    }

    // Footer

    object? footerContent = ResolveContent(this.FooterContentFactory?.Invoke(Instance));
    if (footerContent != null)
    {
      Instance.Footer = footerContent;
    }

    if (this.FooterClipboardText != null)
    {
      Instance.FooterClipboardText = this.FooterClipboardText;
    }

    if (this.FooterTemplate != null)
    {
      Instance.FooterTemplate = this.FooterTemplate;
    }

    if (this.FooterImage != null)
    {
      Instance.FooterImageSource = this.FooterImage;
    }

    // Completion

    if (this._hasOnRespondingCallback)
    {
      Instance.Responding += (_, e) =>
      {
        this.OnRespondingCallback(this, e);
      };
    }

    this.AfterBuildCallback(this);
  }

  private Func<UserPromptControl, object?>? CheckBoxContentFactory
  {
    get;
    set;
  }

  private Func<UserPromptControl, object?>? ContentFactory
  {
    get;
    set;
  }

  private Func<UserPromptControl, object?>? ExpandedInformationContentFactory
  {
    get;
    set;
  }

  private Func<UserPromptControl, object?>? FooterContentFactory
  {
    get;
    set;
  }

  private double? GetAutoSizeToContentWidth(UserPromptControl userPromptControl, WindowStartupLocation? preferredStartupLocation, out WindowStartupLocation? resolvedStartupLocation)
  {
    resolvedStartupLocation = null;

    // With no preferred location, both centering on the owner and centering on the screen are
    // tried. CenterOwner allows only the owner pass; any other location allows only the screen
    // pass.
    bool autoCenterOwnerSupported = (preferredStartupLocation == null || preferredStartupLocation.Value == System.Windows.WindowStartupLocation.CenterOwner);
    bool autoCenterScreenSupported = (preferredStartupLocation == null || preferredStartupLocation.Value != System.Windows.WindowStartupLocation.CenterOwner);

    if (userPromptControl is Control control && (autoCenterOwnerSupported || autoCenterScreenSupported))
    {
      Window? owner = this.ResolveTopLevel();

      Size workArea;
      Point dpiMultiplier;
      if (UserPromptBuilder.TryResolveScreenProperties(owner, out workArea, out dpiMultiplier))
      {
        // The monitor work area is in device pixels and is converted to device-independent units.
        // For example, 2880 wide at a multiplier of 1.5 gives 1920.
        workArea = new Size(workArea.Width / dpiMultiplier.X, workArea.Height / dpiMultiplier.Y);
      }
      else
      {
        autoCenterScreenSupported = false;
        autoCenterOwnerSupported = true;
      }

      // Step 0 sizes against the owner window; step 1 sizes against the screen work area. The
      // owner pass runs only when an owner exists and owner centering is allowed.
      for (int step = 0; step < 2; step++)
      {
        if ((step != 0 || (owner != null && autoCenterOwnerSupported)) && (step != 1 || autoCenterScreenSupported))
        {
          Size availableSize;

          if (step == 0)
          {
            availableSize = new Size(owner!.ActualWidth, owner.ActualHeight);
          }
          else
          {
            availableSize = workArea;
          }

          // The minimum width is capped at the available width. For example, a 400-wide owner with
          // the 500 default gives 400.
          double minPreferredWidth = Math.Min(this.AutoSizeMinimumWidth, availableSize.Width);
          // Content is considered comfortable when it is at most 70% of the available height. For
          // example, 1000 available gives 700.
          double maxPreferredHeight = availableSize.Height * 0.7;

          // Initialize with minimum width possible
          double preferredWidth = minPreferredWidth;

          List<double> stepSizes =
          [
              minPreferredWidth
          ];

          // Candidate widths ascend, starting from the minimum. With 1200 available and a 500
          // minimum, the candidates are 500, 600, 750, 900 and 1050; a fraction that does not
          // exceed the minimum, or that reaches the full width, is skipped.
          foreach (double factor in new[] {.5, .625, .75, .875 })
          {
            double stepSize = ((double)availableSize.Width * factor);

            if (stepSize > minPreferredWidth && stepSize < availableSize.Width)
            {
              stepSizes.Add(stepSize);
            }
          }

          // Find the first step that provides a comfortable height
          preferredWidth = minPreferredWidth;
          // The narrowest width whose measured height is comfortable wins. If none is, the last
          // and widest candidate is kept and the content scrolls or wraps taller.
          foreach (double stepSize in stepSizes)
          {
            preferredWidth = stepSize;

            control.Measure(new Size(stepSize, double.PositiveInfinity));

            // If it can't fit within the current width, use the current step width and let the content wrap
            if (double.IsPositiveInfinity(userPromptControl.DesiredSize.Height))
            {
              // An infinite desired height cannot be improved by widening, so the current width is
              // kept.
              break;
            }

            // ... break if the desired height is within the run-time computed maximum...
            if (userPromptControl.DesiredSize.Height <= maxPreferredHeight)
            {
              break;
            }
          }

          // If we found a usable size for the current bounds then return it along with the resolved startup location
          if (step == 0)
          {
            // The owner result is accepted only if the final measured size fits entirely inside
            // the owner. Otherwise the screen pass runs.
            if (userPromptControl.DesiredSize.Width <= availableSize.Width && userPromptControl.DesiredSize.Height <= availableSize.Height)
            {
              resolvedStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
              return preferredWidth;
            }
          }

          // The screen pass accepts its width unconditionally.
          if (step == 1)
          {
            resolvedStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            return preferredWidth;
          }
        }
      }
    }

    return null;
  }

  private Func<UserPromptControl, object?>? HeaderContentFactory
  {
    get;
    set;
  }

  /// <summary>
  /// Strings become AccessText only where access keys are wanted. All other content, including
  /// null, passes through unchanged.
  /// </summary>
  private static object? ResolveContent(object? content, bool supportsAccessText = false)
  {
    if (content is string text)
    {
      return supportsAccessText
        ? new AccessText
        {
          Text = text,
        }
        : text;
    }

    return content;
  }

  private static string? ResolveStatusImageTitle(UserPromptStandardImage? standardImage)
  {
    if (standardImage == null)
    {
      return null;
    }

    string? result = standardImage switch
    {
      UserPromptStandardImage.Error => SR.GetString(SRName.UIDialogTitleErrorText),
      UserPromptStandardImage.Information => SR.GetString(SRName.UIDialogTitleInformationText),
      UserPromptStandardImage.None => SR.GetString(SRName.UIDialogTitleIndeterminateText),
      UserPromptStandardImage.Question => SR.GetString(SRName.UIDialogTitleQuestionText),
      UserPromptStandardImage.Warning => SR.GetString(SRName.UIDialogTitleWarningText),
      _ => SR.GetString(SRName.UIDialogTitleIndeterminateText),
    };

    // An empty resource string is returned as null so ResolveTitle falls through to its next
    // source.
    return string.IsNullOrEmpty(result) ? null : result;
  }

  /// <summary>
  /// The title falls back in order: the explicit title, the window default, a title derived from
  /// the status image, FallbackTitle, and finally the entry assembly's title. Null and empty values
  /// both count as missing at every step.
  /// </summary>
  internal static string? ResolveTitle(string? explicitTitle, UserPromptStandardImage? standardImage)
  {
    string? title = explicitTitle;

    if (string.IsNullOrEmpty(title))
    {
      title = UserPromptWindow.DefaultTitle;
    }

    if (string.IsNullOrEmpty(title))
    {
      title = ResolveStatusImageTitle(standardImage);
    }

    if (string.IsNullOrEmpty(title))
    {
      title = FallbackTitle;
    }

    if (string.IsNullOrEmpty(title))
    {
      title = System.Reflection.Assembly.GetEntryAssembly()?.GetCustomAttribute<System.Reflection.AssemblyTitleAttribute>()?.Title;
    }

    return title;
  }

  #endregion

  #region Public members

  /// <summary>
  ///   Specifies a callback to be executed after the complete user prompt has been built.
  /// </summary>
  /// <param name="callback">The callback to register.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder AfterBuild(Action<UserPromptBuilder> callback)
  {
    this.AfterBuildCallback += callback;
    return this;
  }

  /// <summary>
  ///   Specifies a callback to be executed after prompt is initialized.
  /// </summary>
  /// <param name="callback">The callback to register.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder AfterInitialize(Action<UserPromptBuilder> callback)
  {
    this.AfterInitializeCallback += callback;
    return this;
  }

  /// <summary>
  ///   Specifies a callback to be executed after the window is initialized.
  /// </summary>
  /// <param name="callback">The callback to register.</param>
  /// <returns>The builder instance.</returns>
  /// <remarks>
  ///   The callback is only applicable if the prompt will be shown within a window, which is the default.
  /// </remarks>
  public UserPromptBuilder AfterInitializeWindow(Action<UserPromptWindow> callback)
  {
    this.AfterInitializeWindowCallback += callback;
    return this;
  }

  /// <summary>
  ///   Specifies a callback to be executed after prompt is shown.
  /// </summary>
  /// <param name="callback">The callback to register.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder AfterShow(Action<UserPromptBuilder, UserPromptStandardResult> callback)
  {
    this.AfterShowCallback += callback;
    return this;
  }

  /// <summary>
  ///   Gets whether auto-size is enabled, in which case the prompt will configure itself, if possible, so that there is no scrolling; the default configuration is to set this to <see langword="true" />,
  ///   which is the same as <see langword="null" />, when only simple text is shown.
  /// </summary>
  /// <remarks>
  ///   The auto-size feature works best when using simple text which can easily be wrapped; however, <see langword="null" /> does not automatically result in <see langword="true" />, since more complex content might not work with the auto-size logic.
  /// </remarks>
  public bool? AutoSize
  {
    get;
    private set;
  }

  /// <summary>
  ///   Specifies a callback to be executed before prompt is shown.
  /// </summary>
  /// <param name="callback">The callback to register.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder BeforeShow(Action<UserPromptBuilder> callback)
  {
    this.BeforeShowCallback += callback;
    return this;
  }

  /// <summary>
  ///   Builds the configured <see cref="UserPromptControl" /> instance without showing it in a separate window.
  /// </summary>
  /// <returns>The resulting <see cref="UserPromptControl" /> instance.</returns>
  public UserPromptControl BuildWithoutShowing()
  {
    this.Build();
    return Instance!;
  }

  /// <summary>
  ///   Gets the text configured to be used to copy button item text to the clipboard.
  /// </summary>
  public string? ButtonItemsClipboardText
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the value configured to be used position <see cref="UserPromptControl.ButtonItems" /> within the user prompt.
  /// </summary>
  public HorizontalAlignment? ButtonItemsHorizontalAlignment
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the text configured to be used to copy CheckBox content text to the clipboard.
  /// </summary>
  public string? CheckBoxContentClipboardText
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the DataTemplate configured to be used to present CheckBox content within the user prompt.
  /// </summary>
  public DataTemplate? CheckBoxContentTemplate
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the value used to override the <see cref="Button.IsCancel" /> state of buttons.
  /// </summary>
  public UserPromptStandardResult? CloseResult
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the text configured to be used to copy content text to the clipboard.
  /// </summary>
  public string? ContentClipboardText
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the value used to override the <see cref="Button.IsDefault" /> state of buttons.
  /// </summary>
  public UserPromptStandardResult? DefaultResult
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the text configured to be used within the button that hides the expanded <see cref="UserPromptControl.ExpandedInformationContent" />; the default is 'More info'.
  /// </summary>
  public string? ExpandedInformationCollapsedHeaderText
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the text configured to be used to copy expanded information content to the clipboard.
  /// </summary>
  public string? ExpandedInformationContentClipboardText
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the DataTemplate configured to be used to present expanded information content within the user prompt.
  /// </summary>
  public DataTemplate? ExpandedInformationContentTemplate
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the text configured to be used within the button that shows the expanded <see cref="UserPromptControl.ExpandedInformationContent" />; the default is 'Less info'.
  /// </summary>
  public string? ExpandedInformationExpandedHeaderText
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets or sets the value to use for the title of the <see cref="UserPromptWindow" />, in cases where a title is not explicitly provided; the default is 'null', which indicates that the value from the default title configured for the <see cref="UserPromptWindow" /> is used.
  /// </summary>
  public static string? FallbackTitle
  {
    get;
    set;
  }

  /// <summary>
  ///   Gets the text configured to be used to copy footer content text to the clipboard.
  /// </summary>
  public string? FooterClipboardText
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the DataTemplate configured to be used to present footer content within the user prompt.
  /// </summary>
  public DataTemplate? FooterTemplate
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the image configured to be used within the prompt footer.
  /// </summary>
  public ImageSource? FooterImage
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the header background brush configured to be used within the user prompt.
  /// </summary>
  public Brush? HeaderBackground
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the header border brush configured to be used within the user prompt.
  /// </summary>
  public Brush? HeaderBorderBrush
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the header border thickness configured to be used within the user prompt.
  /// </summary>
  public Thickness? HeaderBorderThickness
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the text configured to be used to copy header content text to the clipboard.
  /// </summary>
  public string? HeaderClipboardText
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the font size configured to be used within the user prompt.
  /// </summary>
  public double? HeaderFontSize
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the header foreground brush configured to be used within the user prompt.
  /// </summary>
  public Brush? HeaderForeground
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the DataTemplate configured to be used to present header content within the user prompt.
  /// </summary>
  public DataTemplate? HeaderTemplate
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets or the help command configured to be used within the user prompt.
  /// </summary>
  public ICommand? HelpCommand
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets or the command parameter configured to be used within the user prompt.
  /// </summary>
  public object? HelpCommandParameter
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the horizontal ScrollBarVisibility configured to be applied to a <see cref="ScrollViewer" /> wrapping the user prompt content.
  /// </summary>
  public ScrollBarVisibility? HorizontalScrollBarVisibility
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the configured instance.
  /// </summary>
  public UserPromptControl? Instance
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets whether optional check box is checked.
  /// </summary>
  public bool? IsChecked
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets whether optional expanded information is shown.
  /// </summary>
  public bool? IsExpanded
  {
    get;
    private set;
  }

  /// <summary>
  ///   Specifies a callback to be executed when responding, but before responses are evaluated and the prompt may close.
  /// </summary>
  /// <param name="callback">The callback to register.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder OnResponding(Action<UserPromptBuilder, UserPromptResponseEventArgs> callback)
  {
    // The flag only becomes true for a non-null callback and never resets, so OnResponding(null)
    // does not cause a handler to be attached.
    this._hasOnRespondingCallback |= (callback != null);
    this.OnRespondingCallback += callback;
    return this;
  }

  /// <summary>
  ///   Gets the owner configured to be used to center the prompt when <see cref="System.Windows.WindowStartupLocation.CenterOwner" /> is used.
  /// </summary>
  public Window? Owner
  {
    get;
    private set;
  }

  /// <summary>Registers a callback to be invoked when building a user prompt.</summary>
  /// <param name="callback">The callback to register.</param>
  public static void RegisterGlobalConfigureCallback(Action<UserPromptBuilder> callback)
  {
    GlobalConfigureCallback += callback;
  }

  /// <summary>
  ///   Builds the configured <see cref="UserPromptControl" /> instance with all remaining values, shows
  ///   it in a separate window, and waits for the user to respond.
  /// </summary>
  /// <returns>The resulting <see cref="UserPromptStandardResult" />.</returns>
  public UserPromptStandardResult Show()
  {
    this.Build();

    this.BeforeShowCallback(this);

    // This call blocks until the user responds. AfterShow callbacks see the final result and the
    // control state, such as IsChecked.
    UserPromptStandardResult result = this.ShowDialog();

    this.AfterShowCallback(this, result);

    return result;
  }

  /// <summary>
  ///   Gets the standard buttons configured to be used to configured a <see cref="UserPromptControl" /> instance.
  /// </summary>
  public UserPromptStandardButtons? StandardButtons
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the value configured to be used determine the header image.
  /// </summary>
  public UserPromptStandardImage? StandardStatusImage
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the image configured to be used with standard images.
  /// </summary>
  public ImageSource? StatusImage
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the value configured to be used to tag a user prompt.
  /// </summary>
  public object? Tag
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the value configured to be used for the window title.
  /// </summary>
  public string? Title
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the vertical ScrollBarVisibility configured to be applied to a <see cref="ScrollViewer" /> wrapping the user prompt content.
  /// </summary>
  public ScrollBarVisibility? VerticalScrollBarVisibility
  {
    get;
    private set;
  }

  /// <summary>
  ///   Gets the position configured for when the prompt will be shown within a window, which is the default.
  /// </summary>
  public WindowStartupLocation? WindowStartupLocation
  {
    get;
    private set;
  }

  /// <summary>
  ///   Configures the prompt to auto-size (if possible) so it does not need to be scrolled by the user.
  /// </summary>
  /// <param name="autoSize">Indicates whether auto-size is enabled.</param>
  /// <param name="minimumWidth">The minimum size, in device-independent units (1/96th inch per unit), that is guaranteed to be used when <paramref name="autoSize" /> is enabled.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithAutoSize(bool? autoSize, double? minimumWidth = default)
  {
    this.AutoSize = autoSize;

    if (minimumWidth != null)
    {
      this.AutoSizeMinimumWidth = minimumWidth.Value;
    }

    return this;
  }

  /// <summary>
  ///   Configures an additional button as an item in the optional <see cref="UserPromptControl.ButtonItems" />.
  /// </summary>
  /// <param name="configure">The callback to invoke to configure the button.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithButton(Action<UserPromptButtonBuilder> configure)
  {
    if (configure == null)
    {
      throw new ArgumentNullException(nameof(configure));
    }

    this._buttonFactories.Add(() =>
    {
      UserPromptButtonBuilder buttonBuilder = UserPromptButtonBuilder.Configure();
      configure(buttonBuilder);

      return buttonBuilder.Build(this);
    });

    return this;
  }

  /// <summary>
  ///   Configures an additional button as an item in the optional <see cref="UserPromptControl.ButtonItems" />.
  /// </summary>
  /// <param name="buttonBuilder">The callback to invoke to configure the button.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithButton(UserPromptButtonBuilder buttonBuilder)
  {
    if (buttonBuilder == null)
    {
      throw new ArgumentNullException(nameof(buttonBuilder));
    }

    // The same button builder is built again on every Build, using this builder as context.
    this._buttonFactories.Add(() => buttonBuilder.Build(this));

    return this;
  }

  /// <summary>
  ///   Configures an additional button as an item in the optional <see cref="UserPromptControl.ButtonItems" />.
  /// </summary>
  /// <param name="result">The result to be returned by the button.</param>
  /// <param name="command">The command to invoke when the button is pressed.</param>
  /// <param name="commandParameter">The command parameter to pass to the command when invoked.</param>
  /// <param name="label">The label for the button, or <see langword="null" /> to use the default standard label for the result.</param>
  /// <param name="afterInitialize">The optional callback invoked after initialize, but before the button is built.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithButton(UserPromptStandardResult result, ICommand? command = null, object? commandParameter = null, string? label = null, Action<UserPromptButtonBuilder>? afterInitialize = null)
  {
    return this.WithButton(builder =>
    {
      builder
        .WithResult(result)
        .AfterInitialize(afterInitialize);

      if (label != null)
      {
        builder.WithContent(label);
        // The clipboard text drops access-key underscores and keeps doubled ones as a literal
        // underscore. For example, "Save__As_File" becomes "Save_AsFile". The placeholder shields
        // "__" while the single "_" characters are removed.
        builder.WithContentClipboardText(label.Replace("__", "<<ESCAPED>>").Replace("_", string.Empty).Replace("<<ESCAPED>>", "_"));
      }

      if (command != null)
      {
        builder.WithCommand(command, commandParameter);
      }
    });
  }

  /// <summary>
  ///   Copies button item text to the clipboard, if specified.
  /// </summary>
  /// <param name="text">The text to copy to the clipboard.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithButtonItemsClipboardText(string? text)
  {
    this.ButtonItemsClipboardText = text;
    return this;
  }

  /// <summary>
  ///   Configures where horizontally to position <see cref="UserPromptControl.ButtonItems" />.
  /// </summary>
  /// <param name="alignment">The alignment to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithButtonItemsHorizontalAlignment(HorizontalAlignment? alignment)
  {
    this.ButtonItemsHorizontalAlignment = alignment;
    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.CheckBoxContent" />.
  /// </summary>
  /// <param name="content">The optional content.</param>
  /// <param name="isChecked">Indicates whether whether the option is checked by default.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithCheckBox(object? content, bool isChecked = false)
  {
    return this.WithCheckBoxContent(content).WithIsChecked(isChecked);
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.CheckBoxContent" />.
  /// </summary>
  /// <param name="content">The optional content.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithCheckBoxContent(object? content)
  {
    this.CheckBoxContentFactory = _ => content;

    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.CheckBoxContent" />.
  /// </summary>
  /// <param name="contentFactory">A factory to create the content.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithCheckBoxContent(Func<object?>? contentFactory)
  {
    // The parameterless factory is adapted to the control-aware signature. Passing null clears the
    // factory.
    this.CheckBoxContentFactory = contentFactory == null ? null : _ => contentFactory();

    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.CheckBoxContent" />.
  /// </summary>
  /// <param name="contentFactory">A factory to create the content with passed context.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithCheckBoxContent(Func<UserPromptControl, object?>? contentFactory)
  {
    this.CheckBoxContentFactory = contentFactory;

    return this;
  }

  /// <summary>
  ///   Copies check box content text to the clipboard, if specified.
  /// </summary>
  /// <param name="text">The text to copy to the clipboard.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithCheckBoxContentClipboardText(string? text)
  {
    this.CheckBoxContentClipboardText = text;
    return this;
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.CheckBoxContentTemplate" />.
  /// </summary>
  /// <param name="contentTemplate">The optional template to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithCheckBoxContentTemplate(DataTemplate? contentTemplate)
  {
    this.CheckBoxContentTemplate = contentTemplate;
    return this;
  }

  /// <summary>
  ///   Configures the optional value used to override the <see cref="Button.IsCancel" /> state of buttons.
  /// </summary>
  /// <param name="result">The result to use, or <see langword="null" /> to explicitly clear the value.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithCloseResult(UserPromptStandardResult? result)
  {
    this.CloseResult = result;
    return this;
  }

  /// <summary>
  ///   Configures the required <see cref="UserPromptControl.Content" />.
  /// </summary>
  /// <param name="content">The content to always use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithContent(object? content)
  {
    this.ContentFactory = _ => content;

    return this;
  }

  /// <summary>
  ///   Configures the required <see cref="UserPromptControl.Content" />.
  /// </summary>
  /// <param name="contentFactory">A factory to create the content.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithContent(Func<object?>? contentFactory)
  {
    this.ContentFactory = contentFactory == null ? null : _ => contentFactory();

    return this;
  }

  /// <summary>
  ///   Configures the required <see cref="UserPromptControl.Content" />.
  /// </summary>
  /// <param name="contentFactory">A factory to create the content content with passed context.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithContent(Func<UserPromptControl, object?>? contentFactory)
  {
    this.ContentFactory = contentFactory;

    return this;
  }

  /// <summary>
  ///   Copies content text to the clipboard, if specified.
  /// </summary>
  /// <param name="text">The text to copy to the clipboard.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithContentClipboardText(string? text)
  {
    this.ContentClipboardText = text;
    return this;
  }

  /// <summary>
  ///   Configures the optional value used to override the <see cref="Button.IsDefault" /> state of buttons.
  /// </summary>
  /// <param name="result">The result to use, or <see langword="null" /> to explicitly clear the value.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithDefaultResult(UserPromptStandardResult? result)
  {
    this.DefaultResult = result;
    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.ExpandedInformationContent" />.
  /// </summary>
  /// <param name="collapsedHeaderText">The overriden text to be used within the button that hides <see cref="UserPromptControl.ExpandedInformationContent" />.</param>
  /// <param name="expandedHeaderText">The overriden text to be used within the button that shows <see cref="UserPromptControl.ExpandedInformationContent" />.</param>
  /// <param name="expandedContent">The optional expanded information content.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithExpandedInformation(string? collapsedHeaderText, string? expandedHeaderText, object? expandedContent)
  {
    return this.WithExpandedInformationHeaderText(collapsedHeaderText, expandedHeaderText).WithExpandedInformationContent(expandedContent);
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.ExpandedInformationContent" />.
  /// </summary>
  /// <param name="content">The optional expanded information content.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithExpandedInformationContent(object? content)
  {
    this.ExpandedInformationContentFactory = _ => content;

    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.ExpandedInformationContent" />.
  /// </summary>
  /// <param name="contentFactory">A factory to create the expanded information content.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithExpandedInformationContent(Func<object?>? contentFactory)
  {
    this.ExpandedInformationContentFactory = contentFactory == null ? null : _ => contentFactory();

    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.ExpandedInformationContent" />.
  /// </summary>
  /// <param name="contentFactory">A factory to create the expanded information content with passed context.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithExpandedInformationContent(Func<UserPromptControl, object?>? contentFactory)
  {
    this.ExpandedInformationContentFactory = contentFactory;

    return this;
  }

  /// <summary>
  ///   Copies expanded information content text to the clipboard, if specified.
  /// </summary>
  /// <param name="text">The text to copy to the clipboard.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithExpandedInformationContentClipboardText(string? text)
  {
    this.ExpandedInformationContentClipboardText = text;
    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.ExpandedInformationContentTemplate" />.
  /// </summary>
  /// <param name="contentTemplate">The optional template to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithExpandedInformationContentTemplate(DataTemplate? contentTemplate)
  {
    this.ExpandedInformationContentTemplate = contentTemplate;
    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.ExpandedInformationContent" /> headers.
  /// </summary>
  /// <param name="headerText">The overriden text to be used within the buttons that show and hide <see cref="UserPromptControl.ExpandedInformationContent" />.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithExpandedInformationHeaderText(string? headerText)
  {
    this.ExpandedInformationCollapsedHeaderText = headerText;
    this.ExpandedInformationExpandedHeaderText = headerText;
    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.ExpandedInformationContent" /> headers.
  /// </summary>
  /// <param name="collapsedHeaderText">The overriden text to be used within the button that hides <see cref="UserPromptControl.ExpandedInformationContent" />.</param>
  /// <param name="expandedHeaderText">The overriden text to be used within the button that show <see cref="UserPromptControl.ExpandedInformationContent" />.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithExpandedInformationHeaderText(string? collapsedHeaderText, string? expandedHeaderText)
  {
    this.ExpandedInformationCollapsedHeaderText = collapsedHeaderText;
    this.ExpandedInformationExpandedHeaderText = expandedHeaderText;
    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.IsChecked" /> state of the check box (if <see cref="UserPromptControl.CheckBoxContent" /> is specified).
  /// </summary>
  /// <param name="isChecked">Indicates whether whether the option is checked by default.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithIsChecked(bool? isChecked)
  {
    this.IsChecked = isChecked;
    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.IsChecked" /> is determined by a callback.
  /// </summary>
  /// <param name="getter">The callback to retrieve the value of the callback when configuring.</param>
  /// <param name="setter">The callback to update the value of the callback when shown.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithIsChecked(Func<bool> getter, Action<bool> setter)
  {
    if (getter == null)
    {
      throw new ArgumentNullException(nameof(getter));
    }

    if (setter == null)
    {
      throw new ArgumentNullException(nameof(setter));
    }

    // The getter is read when the prompt initializes, and the setter receives the check box state
    // after the dialog closes. Both are required.
    return this.AfterInitialize(_ => this.Instance!.IsChecked = getter()).AfterShow((_, _) => setter(this.Instance!.IsChecked));
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.IsExpanded" /> state of the optional <see cref="UserPromptControl.ExpandedInformationContent" />.
  /// </summary>
  /// <param name="isExpanded">Indicates whether whether the expanded information content is shown by default.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithIsExpanded(bool? isExpanded)
  {
    this.IsExpanded = isExpanded;
    return this;
  }

  /// <summary>
  ///   Copies footer text to the clipboard, if specified.
  /// </summary>
  /// <param name="text">The text to copy to the clipboard.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithFooterClipboardText(string? text)
  {
    this.FooterClipboardText = text;
    return this;
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.Footer" />.
  /// </summary>
  /// <param name="content">The optional footer content.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithFooterContent(object? content)
  {
    this.FooterContentFactory = _ => content;

    return this;
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.Footer" />.
  /// </summary>
  /// <param name="contentFactory">A factory to create the footer content.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithFooterContent(Func<object?>? contentFactory)
  {
    this.FooterContentFactory = contentFactory == null ? null : _ => contentFactory();

    return this;
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.Footer" />.
  /// </summary>
  /// <param name="contentFactory">A factory to create the footer content with passed context.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithFooterContent(Func<UserPromptControl, object?>? contentFactory)
  {
    this.FooterContentFactory = contentFactory;

    return this;
  }

  /// <summary>
  ///   Specifies the <see cref="ImageSource" /> to be used within the footer.
  /// </summary>
  /// <param name="image">The image to use.</param>
  /// <returns>The builder instance.</returns>
  /// <remarks>
  ///   The image will be sized to a maximum of 16x16, with zoom to fit, by default within the prompt.
  /// </remarks>
  public UserPromptBuilder WithFooterImage(ImageSource? image)
  {
    this.FooterImage = image;
    return this;
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.FooterTemplate" />.
  /// </summary>
  /// <param name="contentTemplate">The optional template to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithFooterTemplate(DataTemplate? contentTemplate)
  {
    this.FooterTemplate = contentTemplate;
    return this;
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.HeaderBackground" />.
  /// </summary>
  /// <param name="brush">The optional brush to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderBackground(Brush? brush)
  {
    this.HeaderBackground = brush;
    return this;
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.HeaderBackground" />.
  /// </summary>
  /// <param name="color">The optional color to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderBackground(Color? color)
  {
    SolidColorBrush? brush = color == null ? null : new SolidColorBrush(color.Value);

    return this.WithHeaderBackground(brush);
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.HeaderBorderBrush" />.
  /// </summary>
  /// <param name="brush">The optional brush to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderBorderBrush(Brush? brush)
  {
    this.HeaderBorderBrush = brush;
    return this;
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.HeaderBorderBrush" />.
  /// </summary>
  /// <param name="color">The optional color to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderBorderBrush(Color? color)
  {
    SolidColorBrush? brush = color == null ? null : new SolidColorBrush(color.Value);

    return this.WithHeaderBorderBrush(brush);
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.HeaderBorderThickness" />.
  /// </summary>
  /// <param name="thickness">The optional thickness to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderBorderThickness(Thickness? thickness)
  {
    this.HeaderBorderThickness = thickness;
    return this;
  }

  /// <summary>
  ///   Copies header text to the clipboard, if specified.
  /// </summary>
  /// <param name="text">The text to copy to the clipboard.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderClipboardText(string? text)
  {
    this.HeaderClipboardText = text;
    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.Header" /> content.
  /// </summary>
  /// <param name="content">The optional content.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderContent(object? content)
  {
    this.HeaderContentFactory = _ => content;

    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.Header" /> content.
  /// </summary>
  /// <param name="contentFactory">A factory to create the header content.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderContent(Func<object?>? contentFactory)
  {
    this.HeaderContentFactory = contentFactory == null ? null : _ => contentFactory();

    return this;
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.Header" /> content.
  /// </summary>
  /// <param name="contentFactory">A factory to create the header content with passed context.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderContent(Func<UserPromptControl, object?>? contentFactory)
  {
    this.HeaderContentFactory = contentFactory;

    return this;
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.HeaderFontSize" />.
  /// </summary>
  /// <param name="fontSize">The optional font size to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderFontSize(double? fontSize)
  {
    this.HeaderFontSize = fontSize;
    return this;
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.HeaderForeground" />.
  /// </summary>
  /// <param name="brush">The optional brush to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderForeground(Brush? brush)
  {
    this.HeaderForeground = brush;
    return this;
  }

  /// <summary>
  ///   Configures the <see cref="UserPromptControl.HeaderForeground" />.
  /// </summary>
  /// <param name="color">The optional color to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderForeground(Color? color)
  {
    SolidColorBrush? brush = color == null ? null : new SolidColorBrush(color.Value);

    return this.WithHeaderForeground(brush);
  }

  /// <summary>
  ///   Configures the optional <see cref="UserPromptControl.HeaderTemplate" />.
  /// </summary>
  /// <param name="contentTemplate">The optional template to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHeaderTemplate(DataTemplate? contentTemplate)
  {
    this.HeaderTemplate = contentTemplate;
    return this;
  }

  /// <summary>
  ///   Configures the help command to invoke within the user prompt after adding a button with this command, using <see cref="UserPromptStandardResult.Help" />.
  /// </summary>
  /// <param name="helpAction">The help callback to invoke when the help command is invoked.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHelpCommand(Action? helpAction)
  {
    if (helpAction == null)
    {
      this.HelpCommand = null;
    }
    else
    {
      this.HelpCommand = new DelegateCommand<object>(_ => helpAction());
    }

    // The Action overload always clears any earlier command parameter, since the wrapped action
    // ignores it.
    this.HelpCommandParameter = null;

    return this;
  }

  /// <summary>
  ///   Configures the help command to invoke within the user prompt and the button to add using <see cref="UserPromptStandardResult.Help" />.
  /// </summary>
  /// <param name="helpCommand">The command to invoke.</param>
  /// <param name="helpCommandParameter">The command parameter instance to pass to the command when invoked.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithHelpCommand(ICommand helpCommand, object? helpCommandParameter = null)
  {
    this.HelpCommand = helpCommand;
    this.HelpCommandParameter = helpCommandParameter;

    return this;
  }

  /// <summary>
  ///   Specifies the <see cref="Window" /> to use as an owner for the prompt.
  /// </summary>
  /// <param name="owner">The owning window.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithOwner(Window? owner)
  {
    this.Owner = owner;
    return this;
  }

  /// <summary>
  ///   Configures the horizontal and vertical ScrollBarVisibility applied to a <see cref="ScrollViewer" /> wrapping the user prompt content.
  /// </summary>
  /// <param name="visibility">The visibility to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithScrollBarVisibility(ScrollBarVisibility? visibility)
  {
    this.HorizontalScrollBarVisibility = visibility;
    this.VerticalScrollBarVisibility = visibility;

    return this;
  }

  /// <summary>
  ///   Configures the horizontal and vertical ScrollBarVisibility applied to a <see cref="ScrollViewer" /> wrapping the user prompt content.
  /// </summary>
  /// <param name="horizontal">The horizontal visibility to use.</param>
  /// <param name="vertical">The vertical visibility to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithScrollBarVisibility(ScrollBarVisibility? horizontal, ScrollBarVisibility? vertical)
  {
    this.HorizontalScrollBarVisibility = horizontal;
    this.VerticalScrollBarVisibility = vertical;

    return this;
  }

  /// <summary>
  ///   Configures the standard buttons configured to be used within the user prompt.
  /// </summary>
  /// <param name="standardButtons">The value to configure.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithStandardButtons(UserPromptStandardButtons? standardButtons)
  {
    this.StandardButtons = standardButtons;
    return this;
  }

  /// <summary>
  ///   Specifies the standard <see cref="UserPromptStandardImage" /> to be used within the prompt header.
  /// </summary>
  /// <param name="image">The image to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithStatusImage(UserPromptStandardImage? image)
  {
    this.StandardStatusImage = image;
    return this;
  }

  /// <summary>
  ///   Specifies the <see cref="ImageSource" /> to be used within the prompt header.
  /// </summary>
  /// <param name="image">The image to use.</param>
  /// <returns>The builder instance.</returns>
  /// <remarks>
  ///   The image will be sized to a maximum of 32x32, with zoom to fit, by default within the prompt
  /// </remarks>
  public UserPromptBuilder WithStatusImage(ImageSource? image)
  {
    this.StatusImage = image;
    return this;
  }

  /// <summary>
  ///   Specifies the tag to be specified on a user prompt.
  /// </summary>
  /// <param name="tag">The tag to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithTag(object? tag)
  {
    this.Tag = tag;
    return this;
  }

  /// <summary>
  ///   Specifies the title to use for the window that shows the prompt.
  /// </summary>
  /// <param name="title">The title to use.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithTitle(string? title)
  {
    this.Title = title;
    return this;
  }

  /// <summary>
  ///   Configures the was the user prompt is shown within a window, which is the default.
  /// </summary>
  /// <param name="startupLocation">The value to configure.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithWindowStartupLocation(WindowStartupLocation? startupLocation)
  {
    this.WindowStartupLocation = startupLocation;
    return this;
  }

  private Window ResolveTopLevel()
  {
    // When no owner is configured, the default owner is used, which may itself be null. Callers
    // here must handle a null result.
    return this.Owner ?? UserPromptWindow.GetDefaultOwner(null)!;
  }

  private UserPromptStandardResult ShowDialog()
  {
    if (this.Instance == null)
    {
      throw new InvalidOperationException();
    }

    return UserPromptWindow.ShowDialog
    (
      this.Instance,
      this.Title,
      this.Owner,
      this.AfterInitializeWindowCallback
    );
  }

  private static bool TryResolveScreenProperties(Window? owner, out Size workArea, out Point dpiMultiplier)
  {
    Size? windowSize = null;

    dpiMultiplier = new Point(1.0, 1.0);

    if (owner != null)
    {
      WindowInteropHelper interopHelper = new(owner);

      // Monitor data is only available once the owner has a window handle. Otherwise the primary
      // work area and system DPI are used.
      if (interopHelper.Handle != nint.Zero && NativeMethodsHelper.GetNearestMonitorInfo(interopHelper.Handle, out _, out Rect monitorWorkArea, out Point monitorDpiMultiplier))
      {
        windowSize = new Size(monitorWorkArea.Width * monitorDpiMultiplier.X, monitorWorkArea.Height * monitorDpiMultiplier.Y);
        dpiMultiplier = monitorDpiMultiplier;
      }
    }

    if (windowSize == null)
    {
      dpiMultiplier = NativeMethodsHelper.GetSystemDpiMultiplier();
      windowSize = new Size(SystemParameters.WorkArea.Width * dpiMultiplier.X, SystemParameters.WorkArea.Height * dpiMultiplier.Y);
    }

    workArea = windowSize.Value;

    return true;
  }

  /// <summary>
  /// Gets or sets the default style to use for OK, Cancel, Yes, No, etc. buttons.
  /// </summary>
  public Style? ButtonStyle
  {
    get;
    private set;
  }

  /// <summary>
  ///   Configures the default style used for the buttons within the user prompt.
  /// </summary>
  /// <param name="buttonStyle">The value to configure.</param>
  /// <returns>The builder instance.</returns>
  public UserPromptBuilder WithButtonStyle(Style? buttonStyle)
  {
    this.ButtonStyle = buttonStyle;
    return this;
  }

  #endregion
}
