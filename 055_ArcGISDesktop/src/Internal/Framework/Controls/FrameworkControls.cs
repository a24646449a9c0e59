using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// A data grid that commits the row being edited before its items change or it leaves the
  /// view, so that a pending edit is neither lost nor left open on items that are gone.
  /// </summary>
  public class EditSafeDataGrid : DataGrid
  {
    public EditSafeDataGrid()
    {
      Unloaded += (s, e) => CommitPendingEdit();
    }

    protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
      CommitPendingEdit();
      base.OnItemsSourceChanged(oldValue, newValue);
    }

    /// <summary>Commits the cell and row being edited, if any.</summary>
    public void CommitPendingEdit()
    {
      CommitEdit(DataGridEditingUnit.Cell, true);
      CommitEdit(DataGridEditingUnit.Row, true);
    }

    /// <summary>Marks a cell of the grid as editable now (a cell style sets it while the cell edits).</summary>
    public static readonly DependencyProperty CanEditProperty =
      DependencyProperty.RegisterAttached("CanEdit", typeof(bool), typeof(EditSafeDataGrid), new PropertyMetadata(true));

    public static bool GetCanEdit(DependencyObject element) => (bool)element.GetValue(CanEditProperty);

    public static void SetCanEdit(DependencyObject element, bool value) => element.SetValue(CanEditProperty, value);
  }

  /// <summary>A data grid of the framework's look.</summary>
  public partial class EsriDataGrid : EditSafeDataGrid
  {
  }

  /// <summary>A text box that shows its first validation error as its tooltip while the error lasts.</summary>
  public class ErrorValidationTextBox : TextBox
  {
    static ErrorValidationTextBox()
    {
      EventManager.RegisterClassHandler(typeof(ErrorValidationTextBox), Validation.ErrorEvent, new System.EventHandler<ValidationErrorEventArgs>(OnValidationError));
    }

    private static void OnValidationError(object sender, ValidationErrorEventArgs e)
    {
      var box = (ErrorValidationTextBox)sender;
      var errors = Validation.GetErrors(box);
      box.ToolTip = errors.Count > 0 ? errors[0].ErrorContent : null;
    }
  }

  /// <summary>A button that shows as a link: its command runs on click.</summary>
  public class CommandLink : Button
  {
    public CommandLink()
    {
      Cursor = Cursors.Hand;
    }
  }

  /// <summary>A link that stays pressed until it is clicked again (e.g. a selection mode).</summary>
  public class CommandLinkToggleButton : ToggleButton
  {
    public CommandLinkToggleButton()
    {
      Cursor = Cursors.Hand;
    }
  }

  /// <summary>The menu button ("burger") of a pane's header.</summary>
  public class Button_Burger : Button
  {
    public Button_Burger()
    {
      Content = "\u2261";
    }
  }

  /// <summary>A radio button of the framework's look.</summary>
  public class RadioButton : System.Windows.Controls.RadioButton
  {
  }

  /// <summary>A combo box whose text can be typed and whose list opens on focus when editable.</summary>
  public class ExtendedComboBox : ComboBox
  {
    public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register(nameof(PopupContent), typeof(object), typeof(ExtendedComboBox));

    /// <summary>What the drop-down shows besides the list (a panel of the list and its buttons).</summary>
    public object PopupContent { get => GetValue(PopupContentProperty); set => SetValue(PopupContentProperty, value); }

    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
      base.OnGotKeyboardFocus(e);
      if (IsEditable && !IsDropDownOpen && HasItems)
        IsDropDownOpen = true;
    }
  }

  /// <summary>The tags of an item (keywords), shown side by side.</summary>
  public class TaggingControl : ItemsControl
  {
    public TaggingControl()
    {
      ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
    }

    /// <summary>The template of each tag.</summary>
    public DataTemplate TagTemplate
    {
      get => ItemTemplate;
      set => ItemTemplate = value;
    }
  }

  /// <summary>The items of a pane, laid out as the pane's list.</summary>
  public class ProItemsControl : ItemsControl
  {
  }

  /// <summary>A tree view whose items are joined by lines (the contents of a layout).</summary>
  public class ConnectedTreeView : TreeView
  {
  }

  /// <summary>A thin line between sections of a pane.</summary>
  public class Divider : Separator
  {
  }

  /// <summary>Text that the user can select and copy but not change.</summary>
  public class SelectableTextBlock : TextBox
  {
    public SelectableTextBlock()
    {
      IsReadOnly = true;
      BorderThickness = new Thickness(0);
      Background = Brushes.Transparent;
      TextWrapping = TextWrapping.Wrap;
    }
  }

  /// <summary>
  /// The row of a panel's sub-panels (its list box items, side by side): one is selected at a
  /// time, and selecting an item raises its Selected event, on which the panel shows that view.
  /// </summary>
  public class SubPanelIndicator : ListBox
  {
    public SubPanelIndicator()
    {
      SelectionMode = SelectionMode.Single;
      var row = new FrameworkElementFactory(typeof(StackPanel));
      row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
      ItemsPanel = new ItemsPanelTemplate(row);
    }
  }

  /// <summary>The base of the framework's user controls.</summary>
  public class ExtendedUserControl : UserControl
  {
  }
}
