/*
 * A WPF status bar control that shows selection and total counts as one formatted text and lets
 * the user set a numeric query limit in an editable combo box. Every count, mode or counting-flag
 * change runs updateStatusText, which rebuilds the private StatusText from the current values. The
 * query-limit handlers accept only digits that still parse as an Int32, then write the typed value
 * into QueryLimit and into queryLimitTxtB. Choosing selector index 1 instead sets QueryLimit to
 * -1. Loaded seeds the box from the parent DataContext and attaches the handlers, and Unloaded
 * detaches the same set.
 */
using System;
using ArcGIS.Desktop.Mapping;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Generic Status Bar Control
  /// </summary>
  internal partial class KnowledgeGraphStatusBar : UserControl
  {
    #region Constructors

    /// <summary>
    /// InitializeComponent has to run first, because StatusBarMainGrid is null until the markup is
    /// loaded. Only the inner grid gets this control as its DataContext. The control's own
    /// DataContext stays inherited from its parent, and queryLimitComboBox_Loaded reads that
    /// inherited value as an IQueryLimitHelper.
    /// </summary>
    public KnowledgeGraphStatusBar()
    {
      InitializeComponent();

      // Set the data context so the binding can work
      StatusBarMainGrid.DataContext = this;
    }
    #endregion

    #region Dependency Properties & Related Code

    #region StatusBarTextMode Property

    /// <summary>
    /// StatusBarText Mode - Indicates which mode the Text section is in.
    ///   NamedObjectMode:    Shows the total number of features/records and selected features/records
    ///   DetailsObjectMode:  Shows whatever is assigned to the StatusText.
    /// </summary>
    public StatusBarTextMode StatusBarTextMode
    {
      get { return (StatusBarTextMode)GetValue(StatusBarTextModeProperty); }
      set { SetValue(StatusBarTextModeProperty, value); }
    }

    /// <summary>
    /// Defaults to NamedObjectMode. WPF does not run a change callback for a default value, so
    /// StatusText stays null until the mode or one of the counts is actually set.
    /// </summary>
    public static readonly DependencyProperty StatusBarTextModeProperty =
        DependencyProperty.Register("StatusBarTextMode", typeof(StatusBarTextMode), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(StatusBarTextMode.NamedObjectMode, new PropertyChangedCallback(OnStatusBarTextModeChanged)));

    /// <summary>
    /// Any mode switch rebuilds the text at once, so the displayed format always matches the
    /// current mode.
    /// </summary>
    private static void OnStatusBarTextModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is KnowledgeGraphStatusBar sb)
      {
        sb.updateStatusText();
      }
    }

    #endregion
    #region StatusVisible Property

    /// <summary>
    /// StatusVisible - Indicates whether the Status section is visible.
    /// </summary>
    public bool StatusVisible
    {
      get { return (bool)GetValue(StatusVisibleProperty); }
      set { SetValue(StatusVisibleProperty, value); }
    }

    /// <summary>
    /// Visible by default; nothing in this class reads it, so it only affects whatever binds to it.
    /// </summary>
    public static readonly DependencyProperty StatusVisibleProperty =
        DependencyProperty.Register("StatusVisible", typeof(bool), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(true));

    #endregion
    #region ViewModeVisible Property

    /// <summary>
    /// ViewModeVisible - Indicates whether the ViewMode section is visible.
    /// </summary>
    public bool ViewModeVisible
    {
      get { return (bool)GetValue(ViewModeVisibleProperty); }
      set { SetValue(ViewModeVisibleProperty, value); }
    }

    public static readonly DependencyProperty ViewModeVisibleProperty =
        DependencyProperty.Register("ViewModeVisible", typeof(bool), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(true));

    #endregion
    #region ViewMode Property

    /// <summary>
    /// ViewMode - Currently active view mode (Fields or Attributes or Calculations).
    /// </summary>
    public TableViewMode ViewMode
    {
      get { return (TableViewMode)GetValue(ViewModeProperty); }
      set { SetValue(ViewModeProperty, value); }
    }

    public static readonly DependencyProperty ViewModeProperty =
        DependencyProperty.Register("ViewMode", typeof(TableViewMode), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(new PropertyChangedCallback(OnViewModeChanged)));

    private static void OnViewModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    #endregion
    #region StatusText Property

    // Only used in StatusBarTextMode = DetailsObjectMode

    /// <summary>
    /// StatusText - Currently active status text.
    /// </summary>
    private string StatusText
    {
      get { return (string)GetValue(StatusTextProperty); }
      set { SetValue(StatusTextProperty, value); }
    }

    /// <summary>
    /// The field is private, so outside code cannot set StatusText through this identifier. Within
    /// this class it is written only by updateStatusText.
    /// </summary>
    private static readonly DependencyProperty StatusTextProperty =
        DependencyProperty.Register("StatusText", typeof(string), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(new PropertyChangedCallback(OnStatusTextChanged)));

    private static void OnStatusTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Rebuilds StatusText from the counts, IsCounting and StatusBarTextMode. Example:
    /// SelectedItemsCount 1234, TotalItemsCount 5000, SelectedRowsCount 3, TotalRowsCount 12000 and
    /// IsCounting true give the arguments "1,234", "5,000", "3" and "*12,000". N0 uses the current
    /// culture's group separator and no decimals. The leading "*" marks the total row count as
    /// still in progress.
    /// </summary>
    private void updateStatusText()
    {
      switch (StatusBarTextMode)
      {
        case StatusBarTextMode.NamedObjectMode:
          // The arguments go to the resource format in a fixed order: selected items, total items,
          // selected rows, then total rows. The resource string decides how they are laid out.
          StatusText = string.Format(ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.KGSB_StatusFormat,
                                      SelectedItemsCount.ToString("N0"),
                                      TotalItemsCount.ToString("N0"),
                                      SelectedRowsCount.ToString("N0"),
                                      $"{(IsCounting ? "*" : "")}{TotalRowsCount.ToString("N0")}"
                                      );
          break;

        // Details mode blanks the text instead of formatting counts, so any earlier count text
        // disappears on the switch.
        case StatusBarTextMode.DetailsObjectMode:
          // Should be user supplied
          StatusText = string.Empty;
          break;

        // This mode uses only the selected item count and the total row count (not
        // TotalItemsCount), again with "*" while counting.
        case StatusBarTextMode.SelectableObjectMode:
          StatusText = string.Format(ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.KGSB_SelectableObjectFormat,
                                     SelectedItemsCount.ToString("N0"),
                                     $"{(IsCounting ? "*" : "")}{TotalRowsCount.ToString("N0")}"
                                    );
          break;

        // Any other mode value leaves StatusText as it was rather than clearing it.
        default:
          return;
      }
    }


    #endregion

    #region SelectedItemsCount Property

    /// <summary>
    /// SelectedItemsCount - Currently number of selected features/records.
    ///    AKA Feature/Record
    /// </summary>
    public int SelectedItemsCount
    {
      get { return (int)GetValue(SelectedItemsCountProperty); }
      set { SetValue(SelectedItemsCountProperty, value); }
    }

    /// <summary>
    /// Starts at 0. Each of the four count properties has a callback that calls updateStatusText,
    /// so setting them one after another reformats the text after every single assignment.
    /// </summary>
    public static readonly DependencyProperty SelectedItemsCountProperty =
        DependencyProperty.Register("SelectedItemsCount", typeof(int), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(0, new PropertyChangedCallback(SelectedItemsCount_Changed)));

    private static void SelectedItemsCount_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is KnowledgeGraphStatusBar sb)
      {
        sb.updateStatusText();
      }
    }

    #endregion
    #region TotalItemsCount Property

    /// <summary>
    /// TotalItemsCount - Currently number of total features/records.
    ///    AKA Feature/Record
    /// </summary>
    public int TotalItemsCount
    {
      get { return (int)GetValue(TotalItemsCountProperty); }
      set { SetValue(TotalItemsCountProperty, value); }
    }

    /// <summary>
    /// Used only by NamedObjectMode, but any change still triggers a rebuild in every mode.
    /// </summary>
    public static readonly DependencyProperty TotalItemsCountProperty =
        DependencyProperty.Register("TotalItemsCount", typeof(int), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(0, new PropertyChangedCallback(TotalItemsCount_Changed)));

    private static void TotalItemsCount_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is KnowledgeGraphStatusBar sb)
      {
        sb.updateStatusText();
      }
    }

    #endregion

    #region SelectedRowsCount Property

    /// <summary>
    /// SelectedRowsCount - Currently number of selected rows.
    /// </summary>
    public int SelectedRowsCount
    {
      get { return (int)GetValue(SelectedRowsCountProperty); }
      set { SetValue(SelectedRowsCountProperty, value); }
    }

    public static readonly DependencyProperty SelectedRowsCountProperty =
        DependencyProperty.Register("SelectedRowsCount", typeof(int), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(0, new PropertyChangedCallback(SelectedRowsCount_Changed)));

    private static void SelectedRowsCount_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is KnowledgeGraphStatusBar sb)
      {
        sb.updateStatusText();
      }
    }

    #endregion
    #region TotalRowsCount Property

    /// <summary>
    /// TotalRowsCount - Currently number of total rows.
    /// </summary>
    public int TotalRowsCount
    {
      get { return (int)GetValue(TotalRowsCountProperty); }
      set { SetValue(TotalRowsCountProperty, value); }
    }

    /// <summary>
    /// Feeds both count modes, and is the value that receives the "*" prefix while IsCounting is
    /// true.
    /// </summary>
    public static readonly DependencyProperty TotalRowsCountProperty =
        DependencyProperty.Register("TotalRowsCount", typeof(int), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(0, new PropertyChangedCallback(TotalRowsCount_Changed)));

    private static void TotalRowsCount_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is KnowledgeGraphStatusBar sb)
      {
        sb.updateStatusText();
      }
    }

    #endregion

    #region IsCounting Property

    /// <summary>
    /// IsCounting
    /// </summary>
    public bool IsCounting
    {
      get { return (bool)GetValue(IsCountingProperty); }
      set { SetValue(IsCountingProperty, value); }
    }

    /// <summary>
    /// Toggling this adds or drops the "*" before the total row count on the next rebuild.
    /// </summary>
    public static readonly DependencyProperty IsCountingProperty =
        DependencyProperty.Register("IsCounting", typeof(bool), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(false, new PropertyChangedCallback(IsCounting_Changed)));

    private static void IsCounting_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is KnowledgeGraphStatusBar sb)
      {
        sb.updateStatusText();
      }
    }

    #endregion

    #region IsBusy Property

    /// <summary>
    /// IsBusy
    /// </summary>
    public bool IsBusy
    {
      get { return (bool)GetValue(IsBusyProperty); }
      set { SetValue(IsBusyProperty, value); }
    }

    /// <summary>
    /// A change also rebuilds the text, though the text itself depends only on the counts,
    /// IsCounting and the mode.
    /// </summary>
    public static readonly DependencyProperty IsBusyProperty =
        DependencyProperty.Register("IsBusy", typeof(bool), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(false, new PropertyChangedCallback(IsBusy_Changed)));

    private static void IsBusy_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is KnowledgeGraphStatusBar sb)
      {
        sb.updateStatusText();
      }
    }
    #endregion

    #region RefreshCmd Property

    /// <summary>
    /// RefreshCmd - Command to refresh the data.
    /// </summary>
    public ICommand RefreshCmd
    {
      get { return (ICommand)GetValue(RefreshCmdProperty); }
      set { SetValue(RefreshCmdProperty, value); }
    }

    /// <summary>
    /// Null by default. Both refresh triggers in this class check for null before calling Execute,
    /// so the combo box works without a command bound.
    /// </summary>
    public static readonly DependencyProperty RefreshCmdProperty =
        DependencyProperty.Register("RefreshCmd", typeof(ICommand), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(null));

    #endregion

    #region RefreshCmdTip Property

    /// <summary>
    /// RefreshCmdTip - Tooltip for RefreshCmd.
    /// </summary>
    public string RefreshCmdTip
    {
      get { return (string)GetValue(RefreshCmdTipProperty); }
      set { SetValue(RefreshCmdTipProperty, value); }
    }

    public static readonly DependencyProperty RefreshCmdTipProperty =
        DependencyProperty.Register("RefreshCmdTip", typeof(string), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(null));

    #endregion

    #region CancelCmd Property

    /// <summary>
    /// CancelCmd - Command for when idle, but counting is in progress.
    /// </summary>
    public ICommand CancelCmd
    {
      get { return (ICommand)GetValue(CancelCmdProperty); }
      set { SetValue(CancelCmdProperty, value); }
    }

    public static readonly DependencyProperty CancelCmdProperty =
        DependencyProperty.Register("CancelCmd", typeof(ICommand), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(null));

    #endregion

    #region CancelCmdTip Property

    /// <summary>
    /// CancelCmdTip - Tooltip for CancelCmd.
    /// </summary>
    public string CancelCmdTip
    {
      get { return (string)GetValue(CancelCmdTipProperty); }
      set { SetValue(CancelCmdTipProperty, value); }
    }

    public static readonly DependencyProperty CancelCmdTipProperty =
        DependencyProperty.Register("CancelCmdTip", typeof(string), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(""));

    #endregion

    #region QueryLimitVisible Property

    /// <summary>
    /// QueryLimitVisible - Indicates whether the QueryLimit section is visible.
    /// </summary>
    public bool QueryLimitVisible
    {
      get { return (bool)GetValue(QueryLimitVisibleProperty); }
      set { SetValue(QueryLimitVisibleProperty, value); }
    }

    public static readonly DependencyProperty QueryLimitVisibleProperty =
        DependencyProperty.Register("QueryLimitVisible", typeof(bool), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(true));

    #endregion

    #region QueryLimit Property

    /// <summary>
    /// QueryLimit - Currently value to use when querying for data.
    /// </summary>
    public int QueryLimit
    {
      get { return (int)GetValue(QueryLimitProperty); }
      set { SetValue(QueryLimitProperty, value); }
    }

    /// <summary>
    /// Starts at 1000. Afterwards it holds -1 when selector index 1 is chosen, 0 when the edit text
    /// is blank, or the last typed value that parsed as an Int32.
    /// </summary>
    public static readonly DependencyProperty QueryLimitProperty =
        DependencyProperty.Register("QueryLimit", typeof(int), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(1000));

    #endregion

    #region GetAllCommand Property

    /// <summary>
    /// GetAllCommand - Command for when user selects Get All for QueryLimit
    /// </summary>
    public ICommand GetAllCommand
    {
      get { return (ICommand)GetValue(GetAllCommandProperty); }
      set { SetValue(GetAllCommandProperty, value); }
    }

    public static readonly DependencyProperty GetAllCommandProperty =
        DependencyProperty.Register("GetAllCommand", typeof(ICommand), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(null));

    #endregion

    #region QueryLimitSelector Property

    /// <summary>
    /// QueryLimitSelector - index of the QueryLimit Selector
    ///   0-based index, 0 = limit by N, 1 = unlimited, aka value of QueryLimit = -1 (Opposite of QueryLimit)
    /// </summary>
    public int QueryLimitSelector
    {
      get { return (int)GetValue(QueryLimitSelectorProperty); }
      set { SetValue(QueryLimitSelectorProperty, value); }
    }

    /// <summary>
    /// Starts at index 0, the editable limit-by-N state; changes are applied by
    /// QueryLimitSelectorChanged.
    /// </summary>
    public static readonly DependencyProperty QueryLimitSelectorProperty =
        DependencyProperty.Register("QueryLimitSelector", typeof(int), typeof(KnowledgeGraphStatusBar),
        new PropertyMetadata(0, new PropertyChangedCallback(QueryLimitSelectorChanged)));

    /// <summary>
    /// Index 1 makes the box read-only and sets QueryLimit to -1. Any other index makes it editable
    /// again and restores the limit from queryLimitTxtB, which keeps the last valid typed text.
    /// Example: switching back from unlimited with queryLimitTxtB "250" gives QueryLimit 250, and
    /// blank text gives 0. Text that fails to parse leaves QueryLimit unchanged, so it would stay
    /// -1.
    /// </summary>
    private static void QueryLimitSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is KnowledgeGraphStatusBar sb)
      {
        if (sb.QueryLimitSelector == 1)
        {
          sb.queryLimitComboBox.IsEditable = false;
          sb.QueryLimit = -1;
        }
        else
        {
          sb.queryLimitComboBox.IsEditable = true;
          if (string.IsNullOrWhiteSpace(sb.queryLimitTxtB.Text))
          {
            sb.QueryLimit = 0;
          }
          else
          {
            if (int.TryParse(sb.queryLimitTxtB.Text, out int n))
            {
              sb.QueryLimit = n;
            }
          }
        }
      }
    }

    #endregion
    #endregion

    #region QueryLimitSelector ComboBox Event Handlers

    /// <summary>
    /// Rejects input in two stages. The regex first drops any chunk containing a non-digit, such as
    /// "-" or "a". Then the text the box would hold after this input is built and must still parse
    /// as an Int32. For example, typing "0" after "2147483647" overflows, so that input is refused.
    /// The editable text box is found by its template part name; if it is not found, only the digit
    /// check applies.
    /// </summary>
    private void queryLimit_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      Regex regex = new Regex("[^0-9]+");
      if (regex.IsMatch(e.Text))
      {
        e.Handled = true;
        return;
      }

      if (sender is ComboBox cb)
      {
        if (cb.Template.FindName("PART_EditableTextBox", cb) is TextBox tb)
        {
          e.Handled = !ValidIntegerText(tb, e.Text);
        }
      }
    }

    /// <summary>
    /// Predicts the text after the input: the selected range is replaced if there is one, otherwise
    /// the input is inserted at the caret. Example: text "1500" with SelectionStart 1 and
    /// SelectionLength 2 becomes "10" after Remove, then "120" after inserting "2". Returns whether
    /// that result parses as an Int32.
    /// </summary>
    private bool ValidIntegerText(TextBox tb, string inputText)
    {
      string strFuturePlainText;
      if (tb.SelectionLength > 0)
      {
        strFuturePlainText = tb.Text.Remove(tb.SelectionStart, tb.SelectionLength).Insert(tb.SelectionStart, inputText);
      }
      else
      {
        strFuturePlainText = tb.Text.Insert(tb.CaretIndex, inputText);
      }

      return Int32.TryParse(strFuturePlainText, out int _);
    }

    /// <summary>
    /// Registered on the combo box through AddHandler, so it receives TextChanged bubbling up from
    /// the inner text box. OriginalSource gives that text box. Blank text sets QueryLimit to 0 but
    /// leaves queryLimitTxtB unchanged. Text that fails to parse changes neither.
    /// </summary>
    private void queryLimitComboBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (e.OriginalSource is TextBox tb)
      {
        if (string.IsNullOrWhiteSpace(tb.Text))
        {
          QueryLimit = 0;
        }
        else
        {
          if (Int32.TryParse(tb.Text, out int n))
          {
            // Keep for when it loses the focus
            queryLimitTxtB.Text = tb.Text;
            QueryLimit = n;
          }
        }
      }
    }

    /// <summary>
    /// Space is swallowed at the key level, so no space can enter the number.
    /// </summary>
    private void queryLimitComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      e.Handled = e.Key == Key.Space;
    }

    /// <summary>
    /// Applies the same checks as typed input to pasted text. The clipboard string must contain
    /// only digits and parse as an Int32, and the combined result must parse too. Example: pasting
    /// "12a" is cancelled, and pasting "99999" into "99999" would give 9999999999, above
    /// Int32.MaxValue, so it is cancelled. Pastes without string data are not touched.
    /// </summary>
    private void queryLimitComboBox_Pasting(object sender, DataObjectPastingEventArgs e)
    {
      if (e.DataObject.GetDataPresent(typeof(String)))
      {
        String text = (String)e.DataObject.GetData(typeof(String));
        if (Regex.IsMatch(text, "[^0-9]") || !Int32.TryParse(text, out int _))
        {
          e.CancelCommand();
          return;
        }

        if (sender is ComboBox cb)
        {
          if (cb.Template.FindName("PART_EditableTextBox", cb) is TextBox tb)
          {
            if (!ValidIntegerText(tb, text))
            {
              e.CancelCommand();
            }
          }
        }
      }
    }

    /// <summary>
    /// Every selection change, including a switch between limit and unlimited, runs the refresh
    /// command.
    /// </summary>
    private void queryLimitComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (RefreshCmd != null)
      {
        RefreshCmd.Execute(null);
      }
    }

    /// <summary>
    /// The cast cannot produce null here, because this handler is only attached to a ComboBox in
    /// queryLimitComboBox_Loaded.
    /// </summary>
    private void queryLimitComboBox_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Enter)
      {
        // Close the dropdown and run the refresh
        (sender as ComboBox).IsDropDownOpen = false;
        if (RefreshCmd != null)
        {
          RefreshCmd.Execute(null);
        }
      }
    }

    /// <summary>
    /// The order of steps matters. The TextChanged handler is attached before seeding, so writing
    /// tb.Text below also flows into QueryLimit and queryLimitTxtB. The selection and key handlers
    /// are attached only after seeding, so setting SelectedIndex to 1 does not trigger a refresh.
    /// The ancestor status bar is found through the visual tree, and it is that ancestor's
    /// DataContext, not the grid's, that is checked for an IQueryLimitHelper.
    /// </summary>
    private void queryLimitComboBox_Loaded(object sender, RoutedEventArgs e)
    {
      if (sender is ComboBox cb)
      {
        // Get notified of the Text Changed
        cb.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(queryLimitComboBox_TextChanged));

        if (cb.Template.FindName("PART_EditableTextBox", cb) is TextBox tb)
        {
          // Get the KGSB
          KnowledgeGraphStatusBar KGSB = Utilities.VisualLogicalTreeHelper.FindVisualParent<KnowledgeGraphStatusBar>(cb);
          if (KGSB != null)
          {
            // Get the QueryLimit helper
            if (KGSB.DataContext is IQueryLimitHelper qh)
            {
              // -1 from the helper means unlimited, matching the value QueryLimitSelectorChanged
              // writes for index 1.
              if (qh.QueryLimit == -1)
              {
                // Unlimited so don't want other side effects
                cb.SelectedIndex = 1;
              }
              else
              {
                // Writing the helper's limit into both boxes keeps the visible text and the stored
                // fallback in step. The TextChanged handler then sets QueryLimit to the same
                // number.
                tb.Text = qh.QueryLimit.ToString();
                queryLimitTxtB.Text = qh.QueryLimit.ToString();
              }
            }
          }
        }

        // These subscriptions happen whether or not the template text box or the helper was found.
        cb.PreviewTextInput += queryLimit_PreviewTextInput;
        cb.PreviewKeyDown += queryLimitComboBox_PreviewKeyDown;
        cb.KeyDown += queryLimitComboBox_KeyDown;
        cb.SelectionChanged += queryLimitComboBox_SelectionChanged;
        DataObject.AddPastingHandler(cb, queryLimitComboBox_Pasting);
      }
    }

    /// <summary>
    /// Removes exactly the handlers Loaded added. This keeps a later Loaded from stacking a second
    /// set, and a new TextChangedEventHandler is enough for RemoveHandler because delegates with
    /// the same target and method compare equal.
    /// </summary>
    private void queryLimitComboBox_Unloaded(object sender, RoutedEventArgs e)
    {
      if (sender is ComboBox cb)
      {
        cb.RemoveHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(queryLimitComboBox_TextChanged));
        cb.PreviewTextInput -= queryLimit_PreviewTextInput;
        cb.PreviewKeyDown -= queryLimitComboBox_PreviewKeyDown;
        cb.KeyDown -= queryLimitComboBox_KeyDown;
        cb.SelectionChanged -= queryLimitComboBox_SelectionChanged;
        DataObject.RemovePastingHandler(cb, queryLimitComboBox_Pasting);
      }
    }
    #endregion
  }
}
