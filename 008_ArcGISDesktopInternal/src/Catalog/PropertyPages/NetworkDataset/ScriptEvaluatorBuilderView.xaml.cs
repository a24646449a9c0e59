/*
 * Code-behind for a WPF dialog window. It takes its help topic from a lookup keyed by the view
 * model type, and adds keyboard and scrolling behavior to its list boxes. Two type-ahead handlers
 * join keystrokes typed within a second of each other into a prefix, then select the next matching
 * queryable item or code inserter in the view model, wrapping around the list. Up/Down move the
 * selection and clamp it at the ends. The mouse wheel scrolls by the raw wheel delta.
 * Bring-into-view requests raised while a mouse button is down are replaced by a manual scroll
 * that runs through a debouncing invoker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows;
using Utilities = ArcGIS.Desktop.Internal.Mapping.Utilities;
using Controls = ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Interaction logic for ScriptEvaluatorBuilderView.xaml
  /// </summary>
  internal partial class ScriptEvaluatorBuilderView : MetroWindow
  {
    /// <summary>
    /// Milliseconds allowed between keystrokes; a longer gap discards the typed prefix and starts a
    /// new search.
    /// </summary>
    private const int _searchTextTimeSpan = 1000; // 1000 msec = 1 sec

    private string _helpContextID = string.Empty;

    public ScriptEvaluatorBuilderView()
    {
      InitializeComponent();

      _helpContextID = string.Empty;
      // If no URI is registered for the view model type, or it is null, the help context stays
      // empty.
      if (NetworkDatasetPropertySheetHelpTopicsManager.HelpUrisByType.TryGetValue(typeof(ScriptEvaluatorBuilderViewModel), out Uri helpUri))
        _helpContextID = helpUri?.OriginalString ?? string.Empty;
    }

    protected override string HelpContextID => _helpContextID;

    /// <summary>
    /// Clicks raise bring-into-view requests, so only those are intercepted; without a button down,
    /// keyboard-driven requests keep the default scrolling.
    /// </summary>
    private void ListBox_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
      // only respond when the mouse button is down
      if (Mouse.LeftButton != MouseButtonState.Pressed && Mouse.RightButton != MouseButtonState.Pressed)
        return;

      var objListBoxItem = e.TargetObject as ListBoxItem;
      if (objListBoxItem == null)
        return;

      // suppress the default behavior because the default behavior wants to keep the item scrolled to the top and, 
      // more importantly, can interfere with setting the selection (weird things happen)
      e.Handled = true;

      // The scroll runs through the debouncing invoker, so only the last request in a burst is
      // acted on, once 350 ms pass with no newer one.
      _invokerBringIntoView.Invoke(() =>
      {
        ListBox objListBox = objListBoxItem.GetAncestor<ListBox>();
        ScrollViewer objScrollViewer = objListBox.GetAllDescendants<ScrollViewer>().FirstOrDefault();

        // guard
        if (objScrollViewer == null)
          return;

        // figure out how much the item is scrolled out of view (+ means it is below the top edge, - means it is above the top edge)
        double verticalItemOffsetFromVisibleArea = objListBoxItem.TransformToVisual(objListBox).Transform(new Point()).Y;
        // Example: an item whose top sits 20 above the list box top gives -20, so the offset drops
        // by 20 and the top edge becomes visible.
        if (verticalItemOffsetFromVisibleArea < 0)
          objScrollViewer.ScrollToVerticalOffset(objScrollViewer.VerticalOffset + verticalItemOffsetFromVisibleArea);

        // +ve means the item's bottom end edge of the item is above the listbox's bottom edge
        // -ve means it's below the listbox's bottom edge.
        double bottomOffsetFromItem = objListBox.ActualHeight - (objListBoxItem.ActualHeight + verticalItemOffsetFromVisibleArea);
        // Example: list box height 200, item height 30 at offset 180 gives 200 - 210 = -10, so the
        // view scrolls down 10 to show the item's bottom edge.
        if (bottomOffsetFromItem < 0)
          objScrollViewer.ScrollToVerticalOffset(objScrollViewer.VerticalOffset - bottomOffsetFromItem);
      });
    }

    private int _qiActiveIndexAtSearchStart = -1;       // the active item index when we started typing.
    private int _qiSearchTextInputTicks = int.MinValue;
    private string _qiSearchTextInput = string.Empty;

    private void QueryableItemsListBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      e.Handled = true;
      // On the very first keystroke the prefix is empty, so it counts as a first letter whatever
      // the tick comparison gives.
      bool firstLetter = string.IsNullOrEmpty(_qiSearchTextInput);
      var nowTicks = Environment.TickCount;
      if (nowTicks - _qiSearchTextInputTicks > _searchTextTimeSpan)
      {
        _qiSearchTextInput = string.Empty;
        _qiActiveIndexAtSearchStart = -1;
        firstLetter = true;
      }
      _qiSearchTextInputTicks = nowTicks;
      _qiSearchTextInput += e.Text;
      if (DataContext is ScriptEvaluatorBuilderViewModel viewModel)
      {
        List<ScriptEvaluatorQueryableItem> queryableItems = viewModel.QueryableItems;
        // The start index is captured once per prefix, so extending the prefix searches again from
        // the same point instead of moving past the current match.
        if (firstLetter)
          _qiActiveIndexAtSearchStart = queryableItems.IndexOf(viewModel.ActiveQueryableItem);
        int pos = _qiActiveIndexAtSearchStart;
        int index = -1;
        Predicate<ScriptEvaluatorQueryableItem> predicate = (qi) => qi.Name.StartsWith(_qiSearchTextInput, true, CultureInfo.InvariantCulture);
        // Example: items Alpha, Beta, Bravo with Beta active. Typing "b" searches from index 2 and
        // finds Bravo. A later separate "b" starts at Bravo, finds nothing after it, and the wrap
        // search finds Beta. If the active item is not in the list, pos is -1, the search covers
        // the whole list and there is no wrap.
        index = queryableItems.FindIndex(pos + 1, predicate);
        // The wrap range covers indexes 0 through pos inclusive, so the starting item itself
        // matches as a last resort.
        if (index < 0 && pos >= 0)
          index = queryableItems.FindIndex(0, pos + 1, predicate);

        if (index >= 0)
        {
          ScriptEvaluatorQueryableItem activeQueryableItem = queryableItems[index];
          viewModel.ActiveQueryableItem = activeQueryableItem;
          // The container may not exist for a virtualized item; then the selection still changes
          // but focus does not move.
          if (QueryableItemsListBox.ItemContainerGenerator.ContainerFromItem(activeQueryableItem) is ListBoxItem listBoxItem)
            listBoxItem.Focus();
        }
      }
    }

    /// <summary>
    /// Separate state from the queryable-items search, so typing in one list does not extend the
    /// other list's prefix.
    /// </summary>
    private int _codeinserterActiveIndexAtSearchStart = -1;       // the active item index when we started typing.
    private int _codeinserterSearchTextInputTicks = int.MinValue;
    private string _codeinserterSearchTextInput = string.Empty;

    private void CodeInsertersListBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      e.Handled = true;
      bool firstLetter = string.IsNullOrEmpty(_codeinserterSearchTextInput);
      var nowTicks = Environment.TickCount;
      if (nowTicks - _codeinserterSearchTextInputTicks > _searchTextTimeSpan)
      {
        _codeinserterSearchTextInput = string.Empty;
        _codeinserterActiveIndexAtSearchStart = -1;
        firstLetter = true;
      }
      _codeinserterSearchTextInputTicks = nowTicks;
      _codeinserterSearchTextInput += e.Text;

      if (DataContext is ScriptEvaluatorBuilderViewModel viewModel)
      {
        List<ScriptEvaluatorCodeInserter> codeInserters = viewModel.CodeInserters;
        if (firstLetter)
          _codeinserterActiveIndexAtSearchStart = codeInserters.IndexOf(viewModel.ActiveCodeInserter);
        int pos = _codeinserterActiveIndexAtSearchStart;
        int index = -1;
        Predicate<ScriptEvaluatorCodeInserter> predicate =
          (codeInserter) => codeInserter.Name.StartsWith(_codeinserterSearchTextInput, true, CultureInfo.InvariantCulture);
        index = codeInserters.FindIndex(pos + 1, predicate);

        if (index < 0 && pos >= 0)
          index = codeInserters.FindIndex(0, pos + 1, predicate);

        if (index >= 0)
        {
          ScriptEvaluatorCodeInserter activeCodeInserter = codeInserters[index];
          viewModel.ActiveCodeInserter = activeCodeInserter;
          if (CodeInsertersListBox.ItemContainerGenerator.ContainerFromItem(activeCodeInserter) is ListBoxItem listBoxItem)
            listBoxItem.Focus();
        }
      }
    }

    private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (sender is ListBox listBox)
      {
        var selectedItem = listBox.SelectedItem;
      }
    }

    private void ListBox_Loaded(object sender, EventArgs e)
    {
      var listBox = sender as ListBox;
      // Selects the first item on load. If its container is not generated yet, focus goes to the
      // list box itself.
      listBox.SelectedIndex = 0;
      var item = (ListBoxItem)listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem);
      if (item != null)
        Keyboard.Focus(item);
      else
        Keyboard.Focus(listBox);

      var scrollViewer = Utilities.FindVisualParent<ScrollViewer>(listBox);
      if (scrollViewer != null)
        scrollViewer.ScrollToVerticalOffset(0);
    }

    private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      if (sender is ScrollViewer scrollViewer)
      {
        // Wheel up gives a positive delta, for example 120, which lowers the offset by 120.
        // Marking it handled stops the event from reaching outer scroll viewers.
        scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
        e.Handled = true;
      }
    }

    private void ListBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (!(sender is ListBox listBox))
        return;
      if (e.Key == Key.Up)
      {
        int newIndex = listBox.SelectedIndex - 1;
        // Clamped so Up on the first item stays on index 0.
        if (newIndex < 0)
          newIndex = 0;
        listBox.SelectedIndex = newIndex;
        var item = listBox.ItemContainerGenerator.ContainerFromIndex(listBox.SelectedIndex) as ListBoxItem;
        item?.Focus();
        e.Handled = true;
        return;
      }
      if (e.Key == Key.Down)
      {
        int newIndex = listBox.SelectedIndex + 1;
        // Clamped so Down on the last item stays on the last index.
        if (newIndex >= listBox.Items.Count)
          newIndex = listBox.Items.Count - 1;
        listBox.SelectedIndex = newIndex;
        var item = listBox.ItemContainerGenerator.ContainerFromIndex(listBox.SelectedIndex) as ListBoxItem;
        item?.Focus();
        e.Handled = true;
      }
    }

    // Add another timer to avoid a potential double eventhandler invocation on the MouseButton.
    private class AltDelayedInvoker
    {
      /// <summary>
      /// _waiting is true while a delay is pending, and _lastValue counts calls. The loop keeps
      /// waiting until a full delay passes with no new call.
      /// </summary>
      private bool _waiting;
      private long _lastValue;
      private Action _lastAction;
      private int _delay;

      public AltDelayedInvoker(int delay = 350)
      {
        _delay = delay;
        _lastValue = 0;
        _lastAction = null;
      }

      public async Task Invoke(Action action)
      {
        // In test mode the action runs at once, with no delay.
        if (FrameworkApplication.TestMode)
        {
          action.Invoke();
          return;
        }
        // Later calls replace the stored action, so the action run is the newest one.
        _lastAction = action;
        long now;
        do
        {
          // Trace: call A bumps the counter to 1 and waits. Call B during the wait bumps it to 2
          // and returns. After the delay 1 != 2, so the loop bumps to 3 and waits again. Then 3 ==
          // 3 and B runs.
          now = ++_lastValue;
          if (_waiting)
            return;
          _waiting = true;
          await Task.Delay(_delay);
          _waiting = false;
        } while (now != _lastValue);

        _lastAction.Invoke();
      }
    }

    /// <summary>
    /// One instance serves every list box wired to the bring-into-view handler, so a newer request
    /// from any of them supersedes a pending one.
    /// </summary>
    private readonly AltDelayedInvoker _invokerBringIntoView = new AltDelayedInvoker(350);

  }
}
