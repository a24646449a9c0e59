using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;

#nullable disable
namespace QuaneniaSoftware.Windows.Controls.Bars
{
  /// <summary>
  /// Represents a <see cref="T:QuaneniaSoftware.Windows.Controls.Bars.TaskTabControl" /> item within an ItemsControl.
  /// </summary>
  [ToolboxItem(false)]
  public class TaskTabItem : TabItem
  {
    /// <summary>
    /// Identifies the <see cref="P:QuaneniaSoftware.Windows.Controls.Bars.TaskTabItem.Key" /> dependency property.
    /// </summary>
    /// <value>The identifier for the <see cref="P:QuaneniaSoftware.Windows.Controls.Bars.TaskTabItem.Key" /> dependency property.</value>
    public static readonly DependencyProperty KeyProperty = BarControlService.KeyProperty.AddOwner(typeof (TaskTabItem));

    /// <summary>
    /// Identifies the <see cref="P:QuaneniaSoftware.Windows.Controls.Bars.TaskTabItem.KeyTipText" /> dependency property.
    /// </summary>
    /// <value>The identifier for the <see cref="P:QuaneniaSoftware.Windows.Controls.Bars.TaskTabItem.KeyTipText" /> dependency property.</value>
    public static readonly DependencyProperty KeyTipTextProperty = KeyTipService.KeyTipTextProperty.AddOwner(typeof (TaskTabItem));

    /// <summary>
    /// Identifies the <see cref="P:QuaneniaSoftware.Windows.Controls.Bars.TaskTabItem.Label" /> dependency property.
    /// </summary>
    /// <value>The identifier for the <see cref="P:QuaneniaSoftware.Windows.Controls.Bars.TaskTabItem.Label" /> dependency property.</value>
    public static readonly DependencyProperty LabelProperty = BarControlService.LabelProperty.AddOwner(typeof (TaskTabItem), (PropertyMetadata) new FrameworkPropertyMetadata((PropertyChangedCallback) null, new CoerceValueCallback(TaskTabItem.CoerceLabelPropertyValue)));

    /// <summary>
    /// Identifies the <see cref="P:QuaneniaSoftware.Windows.Controls.Bars.TaskTabItem.LargeImageSource" /> dependency property.
    /// </summary>
    /// <value>The identifier for the <see cref="P:QuaneniaSoftware.Windows.Controls.Bars.TaskTabItem.LargeImageSource" /> dependency property.</value>
    public static readonly DependencyProperty LargeImageSourceProperty = BarControlService.LargeImageSourceProperty.AddOwner(typeof (TaskTabItem));

    /// <summary>Initializes the <see cref="T:QuaneniaSoftware.Windows.Controls.Bars.TaskTabItem" /> class.</summary>
    static TaskTabItem()
    {
      // Class handlers are registered once per type and run for every instance before instance
      // handlers.
      EventManager.RegisterClassHandler(typeof (TaskTabItem), KeyTipService.KeyTipInvokedEvent, (Delegate) new EventHandler<KeyTipInvokedEventArgs>(TaskTabItem.OnKeyTipInvokedEvent));
      EventManager.RegisterClassHandler(typeof (TaskTabItem), KeyTipService.KeyTipOpeningEvent, (Delegate) new EventHandler<KeyTipOpeningEventArgs>(TaskTabItem.OnKeyTipOpeningEvent));
    }

    /// <summary>Initializes a new instance of the TaskTabItem class.</summary>
    public TaskTabItem()
    {
      // This points theme lookup at the TaskTabItem style instead of the inherited TabItem style.
      this.DefaultStyleKey = (object) typeof (TaskTabItem);
      // Coercing at construction applies any coercion on the shared Key metadata to the default
      // value, even if Key is never set.
      this.CoerceValue(TaskTabItem.KeyProperty);
    }

    /// <summary>
    /// Coerces the <see cref="P:QuaneniaSoftware.Windows.Controls.Bars.TaskTabItem.Label" /> property value.
    /// </summary>
    /// <param name="obj">The object that contains the property value.</param>
    /// <param name="value">The property value.</param>
    /// <returns>The coerced property value.</returns>
    private static object CoerceLabelPropertyValue(DependencyObject obj, object value)
    {
      // A non-empty string label is kept as given. Only a null, empty or non-string value falls
      // back to the header text.
      if (!string.IsNullOrEmpty(value as string))
        return value;
      object header = null;
      TaskTabItem tabItem = obj as TaskTabItem;
      if (tabItem != null)
        header = tabItem.Header?.ToString();
      if (header == null)
        header = BarControlService.CoerceLabelPropertyValue(obj, value);
      // If no fallback produces non-empty text, the original value is returned unchanged, so Label
      // stays null or empty rather than being forced to a string.
      return !string.IsNullOrEmpty(header as string) ? header : value;
    }

    /// <summary>
    /// Occurs when the <see cref="E:QuaneniaSoftware.Windows.Controls.KeyTipService.KeyTipInvokedEvent" /> event is invoked.
    /// </summary>
    /// <param name="sender">The object where the event handler is attached.</param>
    /// <param name="e">The event data.</param>
    private static void OnKeyTipInvokedEvent(object sender, KeyTipInvokedEventArgs e) => ((TaskTabItem) sender).OnKeyTipInvoked(e);

    /// <summary>
    /// Occurs when the <see cref="E:QuaneniaSoftware.Windows.Controls.KeyTipService.KeyTipOpeningEvent" /> event is invoked.
    /// </summary>
    /// <param name="sender">The object where the event handler is attached.</param>
    /// <param name="e">The event data.</param>
    private static void OnKeyTipOpeningEvent(object sender, KeyTipOpeningEventArgs e) => ((TaskTabItem) sender).OnKeyTipOpening(e);

    /// <summary>
    /// Gets or sets an identifier that can be used to identify a control for key tip logic.
    /// </summary>
    /// <value>A system or user elected identifier for a control used for key tip logic.</value>
    [Localizability(LocalizationCategory.NeverLocalize)]
    public string Key
    {
      get => (string) this.GetValue(TaskTabItem.KeyProperty);
      set => this.SetValue(TaskTabItem.KeyProperty, (object) value);
    }

    /// <summary>
    /// Gets or sets the user-defined value of the key tip, or <see langword="null" /> if no value has been specified by the user.
    /// </summary>
    /// <value>The user-defined value of the key tip, or <see langword="null" /> if no value has been specified by the user.</value>
    /// <remarks>
    /// Note that the key tip text is case-sensitive.  In addition, if a derived control's key tip key sequence contains the specified
    /// key tip text as a prefix and consists of more than one key press, a user would have to type the additional keys in the key
    /// sequence.
    /// </remarks>
    [Localizability(LocalizationCategory.Label)]
    public string KeyTipText
    {
      get => (string) this.GetValue(TaskTabItem.KeyTipTextProperty);
      set => this.SetValue(TaskTabItem.KeyTipTextProperty, (object) value);
    }

    /// <summary>Gets or sets the text label.</summary>
    /// <value>The text label.</value>
    [Localizability(LocalizationCategory.Label)]
    public string Label
    {
      get => (string) this.GetValue(TaskTabItem.LabelProperty);
      set => this.SetValue(TaskTabItem.LabelProperty, (object) value);
    }

    /// <summary>
    /// Gets or sets the large image source.
    /// </summary>
    /// <value>The large image source.</value>
    public ImageSource LargeImageSource
    {
      get => (ImageSource) this.GetValue(TaskTabItem.LargeImageSourceProperty);
      set => this.SetValue(TaskTabItem.LargeImageSourceProperty, (object) value);
    }

    /// <summary>
    /// Returns class-specific <see cref="T:System.Windows.Automation.Peers.AutomationPeer" /> implementations for the automation infrastructure.
    /// </summary>
    /// <returns>The class-specific subclass of <see cref="T:System.Windows.Automation.Peers.AutomationPeer" />.</returns>
    protected override AutomationPeer OnCreateAutomationPeer() => (AutomationPeer) new TaskTabItemAutomationPeer(this);

    /// <summary>Called when a key tip is invoked on this item.</summary>
    /// <param name="e">The event data.</param>
    protected virtual void OnKeyTipInvoked(KeyTipInvokedEventArgs e)
    {
      // Key tip events are routed, so invocations from elements nested in this tab also arrive
      // here. Only the item's own key tip selects it.
      if (e.OriginalSource != this)
        return;
      // Selection must come before the presenter is read, so that SelectedContentPresenter already
      // shows this tab's content when it becomes the next key tip scope.
      this.IsSelected = true;
      TaskTabControl itemsControl = ItemsControl.ItemsControlFromItemContainer((DependencyObject) this) as TaskTabControl;
      // Marking the event handled keeps ancestors from acting on the same invocation.
      e.Handled = true;
      // TargetScope is null when the item is not hosted in a TaskTabControl, since the as-cast
      // then yields null.
      e.TargetScope = (FrameworkElement) itemsControl?.SelectedContentPresenter;
    }

    /// <summary>Called when a key tip is opening on this item.</summary>
    /// <param name="e">The event data.</param>
    protected virtual void OnKeyTipOpening(KeyTipOpeningEventArgs e)
    {
      // This applies the same own-item filter as invocation, so nested elements keep their own key
      // tip placement.
      if (e.OriginalSource != this)
        return;
      // Anchors the key tip's top-left to the tab's top-left, then shifts it 40 units right and 2
      // units up, in device-independent units.
      e.HorizontalAlignment = KeyTipHorizontalAlignment.KeyTipLeftAtTargetLeft;
      e.HorizontalOffset = 40.0;
      e.VerticalAlignment = KeyTipVerticalAlignment.KeyTipTopAtTargetTop;
      e.VerticalOffset = -2.0;
    }
  }
}
