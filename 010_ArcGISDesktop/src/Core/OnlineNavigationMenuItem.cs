using System.ComponentModel;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// A menu item that can be added to the initial set of buttons used by the Online Navigation Control
  /// to change the paged content
  /// </summary>
  internal class OnlineNavigationMenuItem : INotifyPropertyChanged
  {
    #region private members

    /// <summary>
    /// Protected so subclasses built through the parameterless constructor can decide navigability
    /// themselves.
    /// </summary>
    protected bool _isNavigable;
    private string _itemTypeID;
    private string _text;
    private bool _isEnabled = true;


    #endregion

    #region ctor

    /// <summary>
    /// Leaves the item type and text null, so a subclass must supply them, typically by overriding
    /// ItemTypeID.
    /// </summary>
    protected OnlineNavigationMenuItem()
    { }

    /// <summary>
    /// Creates a menu item for the given item type
    /// </summary>
    /// <param name="browseItemTypeID">Standard Item Type ID for this menu item</param>
    /// <param name="text">The text that will display on this MenuItem</param>
    /// <param name="isNavigable">Whether this menu item is capable of navigation</param>
    public OnlineNavigationMenuItem(string browseItemTypeID, string text, bool isNavigable = true)
    {
      this._itemTypeID = browseItemTypeID;
      this._text = text;
      this._isNavigable = isNavigable;
    }

    #endregion

    /// <summary>
    /// Gets/Sets the NavViewName that corresponds to this MenuItem
    /// </summary>
    public ViewName NavViewName { get; set; }

    /// <summary>
    /// The text that will display on this MenuItem
    /// </summary>
    public string Text
    {
      // Text is the only display string, because ToString returns it for bindings that fall back
      // to ToString.
      get { return _text; }
      set
      {
        _text = value;
        OnNotifyPropertyChanged(nameof(Text));
      }
    }

    /// <summary>
    /// Whether this menu item is capable of navigation
    /// </summary>
    public bool IsNavigable
    {
      // Navigability is fixed at construction and raises no change notification.
      get { return _isNavigable; }
    }

    /// <summary>
    /// The string representation of ItemType enumeration for this menu item.
    /// Only applies if IsNavigable is true
    /// </summary>
    public virtual string ItemTypeID
    {
      get
      {
        // Meaningful only when IsNavigable is true; a non-navigable item may carry any value here.
        return _itemTypeID;
      }
    }

    /// <summary>
    /// Get/Sets if this menu item is enabled to support navigation
    /// </summary>
    public bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        // The notification fires on every set, even when the value is unchanged.
        _isEnabled = value;
        OnNotifyPropertyChanged(nameof(IsEnabled));
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnNotifyPropertyChanged(string propName)
    {
      // Reads the event once per check; a handler removed on another thread between check and call
      // could still be invoked.
      if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propName));
    }
    public override string ToString()
    {
      return Text;
    }
  }
}
