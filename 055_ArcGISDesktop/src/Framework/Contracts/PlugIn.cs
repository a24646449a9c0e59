using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.StateManagement;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// Base class of the framework's commands and controls (buttons, tools, menus, galleries...).
  /// The framework creates each one from its configuration record, sets its ID, caption and
  /// condition, and refreshes it: <see cref="Update"/> disables it while its condition is false,
  /// else lets <see cref="OnUpdate"/> decide.
  /// </summary>
  public abstract class PlugIn : PropertyChangedBase, IPlugInWrapper
  {
    private string _caption = string.Empty;
    private string _tooltip = string.Empty;
    private string _tooltipHeading = string.Empty;
    private string _disabledTooltip = string.Empty;
    private bool _enabled = true;
    private bool? _isChecked;
    private object _largeImage;
    private object _smallImage;

    /// <summary>The ID given in the configuration.</summary>
    public string ID { get; internal set; }

    /// <summary>The condition (an ID of the configuration's conditions or a state) that enables it.</summary>
    public string Condition { get; internal set; }

    public string Caption { get => _caption; set => SetProperty(ref _caption, value); }
    public string Tooltip { get => _tooltip; set => SetProperty(ref _tooltip, value); }
    public string TooltipHeading { get => _tooltipHeading; set => SetProperty(ref _tooltipHeading, value); }
    public string DisabledTooltip { get => _disabledTooltip; set => SetProperty(ref _disabledTooltip, value); }
    public bool Enabled { get => _enabled; set => SetProperty(ref _enabled, value); }
    public bool? IsChecked { get => _isChecked; set => SetProperty(ref _isChecked, value); }
    public object LargeImage { get => _largeImage; set => SetProperty(ref _largeImage, value); }
    public object SmallImage { get => _smallImage; set => SetProperty(ref _smallImage, value); }

    bool IPlugInWrapper.Checked { get => IsChecked == true; set => IsChecked = value; }

    /// <summary>Called when the framework refreshes its commands; sets Enabled, IsChecked, Caption...</summary>
    protected internal virtual void OnUpdate()
    {
    }

    /// <summary>Called when the application closes.</summary>
    protected internal virtual void Uninitialize()
    {
    }

    /// <summary>
    /// Refreshes the plug-in: while its condition is false it is disabled and OnUpdate is not
    /// called; else it is enabled and OnUpdate may change that.
    /// </summary>
    internal void Update(Func<string, bool> isConditionTrue)
    {
      if (!string.IsNullOrEmpty(Condition) && isConditionTrue != null && !isConditionTrue(Condition))
      {
        Enabled = false;
        return;
      }
      Enabled = true;
      OnUpdate();
    }

    /// <summary>Runs the plug-in's action (a click) when it is enabled.</summary>
    internal virtual void Execute(object parameter)
    {
    }
  }

  /// <summary>A ribbon or menu button; a click calls OnClick.</summary>
  public abstract class Button : PlugIn
  {
    protected internal virtual void OnClick()
    {
    }

    internal override void Execute(object parameter)
    {
      if (Enabled)
        OnClick();
    }
  }

  /// <summary>A check box on the ribbon; a click calls OnClick.</summary>
  public abstract class CheckBox : Button
  {
  }

  /// <summary>
  /// A tool: the framework makes it the current tool (see FrameworkApplication.SetCurrentToolAsync);
  /// OnActivateAsync is called when it becomes or stops being current.
  /// </summary>
  public abstract class Tool : PlugIn
  {
    /// <summary>The cursor shown while the tool is current.</summary>
    public object Cursor { get => _toolCursor; set { _toolCursor = value; UpdateCursor(); } }
    private object _toolCursor;

    /// <summary>Called when the cursor is set, so a tool can follow it.</summary>
    protected virtual void UpdateCursor() { }

    protected internal virtual Task OnActivateAsync(bool active)
    {
      return Task.CompletedTask;
    }

    /// <summary>
    /// Called when another pane is made active while the tool is current (null: no pane is left),
    /// before the change. Null leaves it to the framework, which moves the tool from the pane still
    /// active to the new one (OnPaneActivateAsync false, then true once the new one is active);
    /// true or false: the tool has handled it.
    /// </summary>
    protected internal virtual bool? OnActivePaneChanged(Pane pane)
    {
      return null;
    }

    /// <summary>Called when the tool moves off (false) or onto (true) the active pane; activates it anew by default.</summary>
    protected internal virtual Task OnPaneActivateAsync(bool isActive)
    {
      return OnActivateAsync(isActive);
    }

    /// <summary>A mouse button pressed over the active pane's view while the tool is current.</summary>
    protected internal virtual void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e) { }

    /// <summary>A mouse button released over the active pane's view while the tool is current.</summary>
    protected internal virtual void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e) { }

    /// <summary>The mouse moved over the active pane's view while the tool is current.</summary>
    protected internal virtual void OnMouseMove(System.Windows.Input.MouseEventArgs e) { }

    /// <summary>A key pressed in the active pane's view while the tool is current.</summary>
    protected internal virtual void OnKeyDown(System.Windows.Input.KeyEventArgs k) { }

    /// <summary>A key released in the active pane's view while the tool is current.</summary>
    protected internal virtual void OnKeyUp(System.Windows.Input.KeyEventArgs k) { }
  }

  /// <summary>A control of the add-in's own design on the ribbon.</summary>
  public abstract partial class CustomControl : PlugIn
  {
    protected internal virtual void OnDropDownOpened() { }

    protected internal virtual void OnDropDownClosed() { }

    /// <summary>The control's view when its configuration names no content class; none unless the control makes one.</summary>
    protected internal virtual System.Windows.FrameworkElement OnCreateContent() => null;
  }

  /// <summary>A text box on the ribbon; Enter calls OnEnter, each change OnTextChange.</summary>
  public abstract class EditBox : PlugIn
  {
    private string _text = string.Empty;

    public string Text
    {
      get => _text;
      set
      {
        if (SetProperty(ref _text, value ?? string.Empty))
          OnTextChange(_text);
      }
    }

    protected internal virtual void OnEnter() { }

    protected internal virtual void OnTextChange(string text) { }

    /// <summary>Called when the box loses the keyboard focus.</summary>
    protected internal virtual void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e) { }
  }

  /// <summary>An item of a ribbon combo box.</summary>
  public partial class ComboBoxItem
  {
    /// <summary>An item whose text, icon and tooltip are set afterwards.</summary>
    public ComboBoxItem()
    {
    }

    public ComboBoxItem(string text, object icon = null, string tooltip = null)
    {
      Text = text;
      Icon = icon;
      Tooltip = tooltip;
    }

    public string Text { get; set; }
    public object Icon { get; set; }
    public string Tooltip { get; set; }

    public override string ToString() => Text;
  }

  /// <summary>A combo box on the ribbon; choosing an item calls OnSelectionChange.</summary>
  public abstract partial class ComboBox : PlugIn
  {
    private object _selectedItem;
    private string _text = string.Empty;
    private bool _isEditable;
    private bool _hasFailedToLoadItems;

    public ObservableCollection<object> ItemCollection { get; } = new ObservableCollection<object>();

    public bool IsEditable { get => _isEditable; set => SetProperty(ref _isEditable, value); }

    /// <summary>True when the combo box could not load its items.</summary>
    public bool HasFailedToLoadItems { get => _hasFailedToLoadItems; set => SetProperty(ref _hasFailedToLoadItems, value); }

    public string Text
    {
      get => _text;
      set
      {
        if (SetProperty(ref _text, value ?? string.Empty))
          OnTextChange(_text);
      }
    }

    public object SelectedItem
    {
      get => _selectedItem;
      set
      {
        if (!SetProperty(ref _selectedItem, value))
          return;
        NotifyPropertyChanged(nameof(SelectedIndex));
        Text = value?.ToString() ?? string.Empty;
        OnSelectionChange(value);
      }
    }

    /// <summary>The index of the selected item, -1 for none.</summary>
    public int SelectedIndex
    {
      get => _selectedItem == null ? -1 : ItemCollection.IndexOf(_selectedItem);
      set => SelectedItem = value >= 0 && value < ItemCollection.Count ? ItemCollection[value] : null;
    }

    public void Add(object item) => ItemCollection.Add(item);

    /// <summary>Replaces the combo box's items with the given ones (the collection stays the same).</summary>
    public void CopyFrom(IEnumerable<object> items)
    {
      ItemCollection.Clear();
      foreach (object item in items)
        ItemCollection.Add(item);
    }

    public void Clear()
    {
      ClearSelectedItem();
      ItemCollection.Clear();
    }

    /// <summary>Clears the selection without calling OnSelectionChange.</summary>
    public void ClearSelectedItem()
    {
      _selectedItem = null;
      _text = string.Empty;
      NotifyPropertyChanged(nameof(SelectedItem));
      NotifyPropertyChanged(nameof(SelectedIndex));
      NotifyPropertyChanged(nameof(Text));
    }

    /// <summary>Called when an item is chosen; for a ComboBoxItem it calls OnSelectionChange(ComboBoxItem).</summary>
    protected internal virtual void OnSelectionChange(object item)
    {
      if (item is ComboBoxItem comboBoxItem)
        OnSelectionChange(comboBoxItem);
    }

    protected internal virtual void OnSelectionChange(ComboBoxItem item) { }

    /// <summary>Called when the box's text changes (typed or from a chosen item).</summary>
    protected internal virtual void OnTextChange(string text) { }

    protected internal virtual void OnDropDownOpened() { }

    /// <summary>Called when Enter is pressed in the box.</summary>
    protected internal virtual void OnEnter() { }

    /// <summary>Called when the box loses the keyboard focus.</summary>
    protected internal virtual void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e) { }
  }

  /// <summary>An item that a <see cref="DynamicMenu"/> builds when it opens.</summary>
  public sealed class DynamicMenuItem
  {
    internal DynamicMenuItem(string caption, object image, bool isChecked, bool isEnabled, bool isDefault,
      Delegate onClick, object[] args, string referenceID, bool isSeparator)
    {
      Caption = caption;
      Image = image;
      IsChecked = isChecked;
      IsEnabled = isEnabled;
      IsDefault = isDefault;
      OnClickDelegate = onClick;
      Arguments = args;
      ReferenceID = referenceID;
      IsSeparator = isSeparator;
    }

    public string Caption { get; }
    public object Image { get; }
    public bool IsChecked { get; }
    public bool IsEnabled { get; }
    public bool IsDefault { get; }
    public Delegate OnClickDelegate { get; }
    public object[] Arguments { get; }
    /// <summary>The ID of a configured command shown in its place, or null.</summary>
    public string ReferenceID { get; }
    public bool IsSeparator { get; }
    public string TooltipHeading { get; internal set; }
    public string Tooltip { get; internal set; }
  }

  /// <summary>
  /// A menu whose items are made each time it opens: OnPopup adds them. Choosing an item calls
  /// its delegate with its arguments, else OnClick with its index.
  /// </summary>
  public abstract class DynamicMenu : PlugIn
  {
    private readonly List<DynamicMenuItem> _items = new List<DynamicMenuItem>();

    public IReadOnlyList<DynamicMenuItem> Items => _items;

    public void Add(string caption, object image = null, bool isChecked = false, bool isEnabled = true,
      bool isDefault = false, Delegate onClick = null, params object[] args)
    {
      _items.Add(new DynamicMenuItem(caption, image, isChecked, isEnabled, isDefault, onClick, args, null, false));
    }

    /// <summary>Adds an item with a tooltip (heading and text).</summary>
    public void Add(string caption, object image, string tooltipHeading, string tooltip, object tooltipImage = null, bool isChecked = false,
      bool isCheckEnabled = true, bool isDefault = false, Delegate clickHandler = null, params object[] optionalItemData)
    {
      _items.Add(new DynamicMenuItem(caption, image, isChecked, isCheckEnabled, isDefault, clickHandler, optionalItemData, null, false) { TooltipHeading = tooltipHeading, Tooltip = tooltip });
    }

    /// <summary>Shows the configured command with the given ID as an item.</summary>
    public void AddReference(string damlID)
    {
      _items.Add(new DynamicMenuItem(null, null, false, true, false, null, null, damlID, false));
    }

    /// <summary>Shows the configured command with the given ID as an item, under the caption and image given.</summary>
    public void AddReference(string damlID, string caption, object image)
    {
      _items.Add(new DynamicMenuItem(caption, image, false, true, false, null, null, damlID, false));
    }

    public void AddSeparator()
    {
      _items.Add(new DynamicMenuItem(null, null, false, false, false, null, null, null, true));
    }

    protected internal virtual void OnPopup() { }

    protected internal virtual void OnClick(int index) { }

    /// <summary>Rebuilds the items, as when the menu opens.</summary>
    internal void Popup()
    {
      _items.Clear();
      OnPopup();
    }

    /// <summary>Runs the item at the index: its delegate when it has one, else OnClick.</summary>
    internal void Click(int index)
    {
      DynamicMenuItem item = _items[index];
      if (item.IsSeparator || !item.IsEnabled)
        return;
      if (item.OnClickDelegate != null)
        item.OnClickDelegate.DynamicInvoke(item.OnClickDelegate.Method.GetParameters().Length == 0 ? null : item.Arguments);
      else
        OnClick(index);
    }
  }

  /// <summary>An item of a gallery.</summary>
  public class GalleryItem : PropertyChangedBase, IGalleryItem
  {
    public GalleryItem(string text, object icon = null, string tooltip = null, string groupName = null)
    {
      Text = text;
      Icon = icon;
      Tooltip = tooltip;
      Group = groupName;
    }

    public string Text { get; set; }
    public object Icon { get; set; }
    public string Tooltip { get; set; }
    public string Group { get; set; }

    /// <summary>The larger picture of the item, where the gallery shows one.</summary>
    public System.Windows.Media.ImageSource Thumbnail { get => _thumbnail; set => SetProperty(ref _thumbnail, value); }

    private System.Windows.Media.ImageSource _thumbnail;

    public override string ToString() => Text;
  }

  /// <summary>A gallery of items on the ribbon; choosing one calls OnClick with it.</summary>
  public abstract partial class Gallery<T> : PlugIn
  {
    private T _selectedItem;
    private bool _isInitialized;
    private string _loadingMessage = string.Empty;
    private bool _hasFailedToLoadItems;

    public ObservableCollection<T> ItemCollection { get; } = new ObservableCollection<T>();

    /// <summary>A copy of the gallery's items (a List of T), to read while the gallery's own collection may change.</summary>
    public IEnumerable<T> ItemCollectionCopy => new List<T>(ItemCollection);

    /// <summary>When true OnClick is called even when the chosen item was already selected.</summary>
    public bool AlwaysFireOnClick { get; set; }

    public bool IsInitialized { get => _isInitialized; set => SetProperty(ref _isInitialized, value); }

    public string LoadingMessage { get => _loadingMessage; set => SetProperty(ref _loadingMessage, value); }

    /// <summary>True when the gallery could not load its items (the gallery says so instead of listing them).</summary>
    public bool HasFailedToLoadItems { get => _hasFailedToLoadItems; set => SetProperty(ref _hasFailedToLoadItems, value); }

    public T SelectedItem
    {
      get => _selectedItem;
      set
      {
        bool changed = SetProperty(ref _selectedItem, value);
        if (changed)
          NotifyPropertyChanged(nameof(SelectedIndex));
        if ((changed || AlwaysFireOnClick) && value != null)
          OnClick(value);
      }
    }

    public int SelectedIndex
    {
      get => _selectedItem == null ? -1 : ItemCollection.IndexOf(_selectedItem);
      set => SelectedItem = value >= 0 && value < ItemCollection.Count ? ItemCollection[value] : default(T);
    }

    public void Add(T item) => ItemCollection.Add(item);

    public void Insert(int index, T item) => ItemCollection.Insert(index, item);

    public void Clear() => ItemCollection.Clear();

    public void Remove(T item) => ItemCollection.Remove(item);

    public void RemoveAt(int index) => ItemCollection.RemoveAt(index);

    /// <summary>Sets the gallery's items to the given ones (as CopyFrom).</summary>
    public void SetItemCollection(IEnumerable<T> items) => CopyFrom(items);

    /// <summary>Replaces the gallery's items with the given ones (the collection stays the same).</summary>
    public void CopyFrom(IEnumerable<T> items)
    {
      ItemCollection.Clear();
      foreach (T item in items)
        ItemCollection.Add(item);
    }

    protected internal virtual void OnClick(T item) { }

    protected internal virtual void OnDropDownOpened() { }
  }

  /// <summary>A gallery of any items; choosing a GalleryItem also calls OnClick(GalleryItem).</summary>
  public abstract class Gallery : Gallery<object>
  {
    protected internal override void OnClick(object item)
    {
      if (item is GalleryItem galleryItem)
        OnClick(galleryItem);
    }

    protected internal virtual void OnClick(GalleryItem item) { }
  }
}
