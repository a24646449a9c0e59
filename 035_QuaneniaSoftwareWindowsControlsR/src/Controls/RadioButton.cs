using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

/// <summary>
/// Represents a control that allows the user to toggle between two states.
/// </summary>
#pragma warning disable PC001
public class RadioButton : QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase
{
    private object defaultCommandParameter;


    /// <summary>Identifies the <see cref="IsThreeState"/> dependency property.</summary>
    public static readonly DependencyProperty IsThreeStateProperty = DependencyProperty.Register(nameof(IsThreeState), typeof(bool), typeof(RadioButton), new FrameworkPropertyMetadata(false));

    /// <summary>
    /// Initializes static members of the RadioButton class.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    static RadioButton()
    {
        // Override default style key property
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RadioButton), new FrameworkPropertyMetadata(typeof(RadioButton)));
        // Lets instances of this button be cloned into the Quick Access Toolbar.
        CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(RadioButton), new FrameworkPropertyMetadata(true));

        // Return is not consumed by this control, so it can reach other handlers.
        System.Windows.Input.KeyboardNavigation.AcceptsReturnProperty.OverrideMetadata(typeof(RadioButton), new FrameworkPropertyMetadata(false));
    }

    /// <summary>
    /// Initializes a new instance of the RadioButton class.
    /// </summary>
    public RadioButton()
        : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the RadioButton class.
    /// </summary>
    /// <param name="command">The routed command to associate with the control.</param>
    public RadioButton(ICommand command) : this()
    {
        this.Command = command;
    }

    /// <summary>
    /// Coerces the default command parameter.
    /// </summary>
    /// <param name="obj">The <see cref="DependencyObject">object</see> containing the dependency.</param>
    /// <param name="value">The value to coerce.</param>
    /// <returns>The coerced value.</returns>
    protected override object CoerceCommandParameter(DependencyObject obj, object value)
    {
        // An explicit parameter always wins; the default applies only when a command is set.
        if (value != null) return value;

        if (this.Command == null) return value;

        // The default parameter is created once per button and reused on later coercions.
        if (this.defaultCommandParameter == null) this.defaultCommandParameter = new CheckableCommandParameter();
        return this.defaultCommandParameter;
    }

    /// <summary>
    /// Gets or sets whether the button can cycle through three button states (true, false, <see langword="null"/>).
    /// </summary>
    /// <value>
    /// <c>true</c> if the button can cycle through three button states (true, false, <see langword="null"/>); otherwise, <c>false</c>. The default value is <c>false</c>.
    /// </value>
    public bool IsThreeState
    {
        get
        {
            return (bool)this.GetValue(IsThreeStateProperty);
        }
        set
        {
            this.SetValue(IsThreeStateProperty, value);
        }
    }

    /// <summary>
    /// Occurs when the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives.ButtonBase.Click"/> event should be raised.
    /// </summary>
    /// <param name="e">A <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Input.ExecuteRoutedEventArgs"/> containing the event data.</param>
    protected override void OnClick(ExecuteRoutedEventArgs e)
    {
        // The state is toggled before the click is raised, so click handlers and commands see the
        // new IsChecked value.
        this.OnToggle();
        base.OnClick(e);
    }

    /// <summary>
    /// Called when the <see cref="ControlContext"/> value changes such that an update might be needed.
    /// </summary>
    /// <param name="oldContext">A <see cref="ControlContext"/> that represents the old value.</param>
    /// <param name="newContext">A <see cref="ControlContext"/> that represents the new value.</param>
    protected override void OnContextChanged(ControlContext oldContext, ControlContext newContext)
    {
        base.OnContextChanged(oldContext, newContext);

        this.UpdateStyleForVisualStudioBug();
    }

    /// <summary>
    /// Occurs when the key tip for this element is accessed through a <see cref="System.Windows.Input.Key"/> sequence.
    /// </summary>
    /// <param name="keyTipAccessText">The key sequence.</param>
    /// <returns><c>true</c> if the key tip is handled.</returns>
    protected override bool OnKeyTipAccessed(string keyTipAccessText)
    {
        // A key tip acts like a click, toggling the state and running the command.
        this.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.KeyTip));
        return true;
    }

    /// <summary>
    /// Toggles the <see cref="IsChecked"/> state.
    /// </summary>
    protected internal virtual void OnToggle()
    {
        // Checked moves to null when three-state, else false; null moves to false and false moves
        // to true. Example with three states: true → null → false → true.
        if (this.IsChecked == true)
        {
            this.IsChecked = this.IsThreeState ? (bool?)null : false;
        }
        else this.IsChecked = (this.IsChecked.HasValue);
    }

    /// <summary>
    /// Occurs when the <see cref="ControlBase.VariantSize"/> value changes.
    /// </summary>
    /// <param name="oldVariantSize">A <see cref="ControlBase.VariantSize"/> that represents the old value.</param>
    /// <param name="newVariantSize">A <see cref="ControlBase.VariantSize"/> that represents the new value.</param>
    protected override void OnVariantSizeChanged(VariantSize oldVariantSize, VariantSize newVariantSize)
    {
        base.OnVariantSizeChanged(oldVariantSize, newVariantSize);

        this.UpdateStyleForVisualStudioBug();
    }
}
#pragma warning restore PC001
