/*
 * A user control with a button that opens a context menu of popup fields. Each instance takes a
 * sequential id from a static counter. The menu, raster flag, label and selected field are
 * dependency properties, and the selected field binds two-way by default. When the button's popup
 * opens, a context menu resource is fetched, filled from FieldsMenu, and assigned to the button.
 */
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  internal class FieldsPopupButton : PopupButton
  {
    public FieldsPopupButton()
    {

    }
  }

  /// <summary>
  /// Interaction logic for PopupFieldsControl.xaml
  /// </summary>
  internal partial class PopupFieldsControl : UserControl
  {
    private static long _nextId = 1;
    private long _id;

    public PopupFieldsControl()
    {
      // Post-increment: the first control gets 1, the next 2, and so on.
      this._id = _nextId++;
      InitializeComponent();
    }

    #region FieldsMenu

    public PopupHierarchicalFieldMenuItem FieldsMenu
    {
      get
      {
        return (PopupHierarchicalFieldMenuItem)this.GetValue(FieldsMenuProperty);
      }
      set
      {
        this.SetValue(FieldsMenuProperty, value);
      }
    }
    /// <summary>
    /// This default instance is created once at registration and shared by every control that does
    /// not set its own menu.
    /// </summary>
    public static readonly DependencyProperty FieldsMenuProperty =
     DependencyProperty.Register("FieldsMenu",
     typeof(PopupHierarchicalFieldMenuItem),
     typeof(PopupFieldsControl),
                 new PropertyMetadata(new PopupHierarchicalFieldMenuItem()));

    #endregion FieldsMenu

    #region AllowRasterFields

    public bool AllowRasterFields
    {
      get
      {
        return (bool)this.GetValue(AllowRasterFieldsProperty);
      }
      set
      {
        this.SetValue(AllowRasterFieldsProperty, value);
      }
    }
    /// <summary>
    /// No metadata is given, so the default is false.
    /// </summary>
    public static readonly DependencyProperty AllowRasterFieldsProperty =
     DependencyProperty.Register("AllowRasterFields",
     typeof(bool),
     typeof(PopupFieldsControl));

    #endregion AllowRasterFields

    #region Label

    public string Label
    {
      get
      {
        return (string)this.GetValue(LabelProperty);
      }
      set
      {
        this.SetValue(LabelProperty, value);
      }
    }
    /// <summary>
    /// Defaults to a localized instruction text.
    /// </summary>
    public static readonly DependencyProperty LabelProperty =
     DependencyProperty.Register("Label",
     typeof(string),
     typeof(PopupFieldsControl),
     new PropertyMetadata(LocalResources.PopupsDockPaneRes.ToolbarFieldInstruction));

    #endregion Label

    #region SelectedItem

    public PopupHierarchicalFieldMenuItem SelectedItem
    {
      get
      {
        return (PopupHierarchicalFieldMenuItem)this.GetValue(SelectedItemProperty);
      }
      set
      {
        this.SetValue(SelectedItemProperty, value);
      }
    }

    /// <summary>
    /// A XAML binding without an explicit Mode writes the selection back to its source.
    /// </summary>
    public static readonly DependencyProperty SelectedItemProperty =
     DependencyProperty.Register("SelectedItem",
     typeof(PopupHierarchicalFieldMenuItem),
     typeof(PopupFieldsControl),
     new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    #endregion SelectedItem

    private void FieldsPopupButton_PopupOpening(object sender, CancelRoutedEventArgs e)
    {
      // With no menu items the method returns and the button keeps whatever menu it had.
      if (this.FieldsMenu?.MenuItems == null)
        return;

      // FindResource throws if the key cannot be resolved. The fetched menu's items are then
      // replaced on every opening.
      var contextMenu = (ContextMenu)base.FindResource("FieldsContextMenuRes");
      contextMenu.ItemsSource = this.FieldsMenu.MenuItems;

      this._fieldsPopupButton.PopupMenu = contextMenu;

    }
  }
}
