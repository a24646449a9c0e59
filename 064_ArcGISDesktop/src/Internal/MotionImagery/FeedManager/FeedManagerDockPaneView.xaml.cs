/*
 * Code-behind for the feed list that handles in-place renaming. A single click on the text of the
 * item that is already the only selection starts a timer of 1.2 times the system double-click
 * time, and when it ticks the item enters edit mode with its text selected; a left double-click
 * first cancels that pending handler. F2 also starts editing, Enter ends it, and Escape restores
 * the text saved when editing began. When the edit TextBox loses focus, a rename operation is
 * queued on the dock pane view model's OperationManager.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.MotionImagery.FeedManager {
  internal partial class FeedManagerDockPaneView : UserControl {
    private readonly DispatcherTimer _mouseClickTimer;
    private System.EventHandler _pendingClickHandler;
    string _originalText;
    public FeedManagerDockPaneView() {
      InitializeComponent();
      // Example: with a 500 ms system double-click time the interval is 600 ms, so a real
      // double-click can cancel the pending edit before it ticks.
      _mouseClickTimer = new DispatcherTimer() {
        Interval = System.TimeSpan.FromMilliseconds(GetDoubleClickTime() * 1.2)
      };
    }
    [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
    private static extern int GetDoubleClickTime();

    private static ListBoxItem VisualUpwardSearch(DependencyObject source) {
      while (source is not null && source is not ListBoxItem) {
        source = VisualTreeHelper.GetParent(source);
      }
      return source as ListBoxItem;
    }
    /// <summary>
    /// Depth-first search that returns the first descendant of the requested type, or null when
    /// none exists.
    /// </summary>
    private static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject {
      for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++) {
        var child = VisualTreeHelper.GetChild(obj, i);
        if (child is not null && child is childItem result) {
          return result;
        }
        var childOfChild = FindVisualChild<childItem>(child);
        if (childOfChild is not null) {
          return childOfChild;
        }
      }
      return default;
    }
    private void MakeEditable(FeedViewModel feedVM) {
      if (feedVM is null) {
        return;
      }
      if (feedVM.IsInEditMode) {
        return;
      }
      feedVM.IsInEditMode = true;
      if (GetTextBox(feedVM) is TextBox tb) {
        _ = tb.Focus();
        tb.SelectAll();
        // One shared field holds the text from before editing, so only one item can be restored by
        // Escape at a time.
        _originalText = tb.Text;
      }
    }

    private TextBox GetTextBox(FeedViewModel feedVM) {
      // ContainerFromItem gives null when the item has no generated container, and then no TextBox
      // is found; edit mode is still set but nothing gets focus.
      var lbi = Feeds.ItemContainerGenerator.ContainerFromItem(feedVM) as ListBoxItem;
      if (lbi is not null) {
        return FindVisualChild<TextBox>(lbi);
      }
      return null;
    }

    /// <summary>
    /// For left clicks, hitting a ToggleButton or CheckBox anywhere in the ancestor chain returns
    /// null so those controls never start a rename. Any exception during the walk also yields null.
    /// </summary>
    private static FeedViewModel GetFeedViewModel(object o, bool isLeftClick = false) {
      try {
        var d = o as DependencyObject;
        while (d is not null) {
          var fe = d as FrameworkElement;
          if (isLeftClick) {
            if (fe is ToggleButton or System.Windows.Controls.CheckBox) {
              return null;
            }
          }
          if (d is ListBoxItem lbi) {
            return lbi.DataContext as FeedViewModel;
          }
          d = VisualTreeHelper.GetParent(d);
        }
      }
      catch {}
      return null;
    }
    private void Feeds_KeyDown(object sender, KeyEventArgs e) {
      var list = Feeds.SelectedItems.Cast<FeedViewModel>().ToList();
      // Keys act only when exactly one feed is selected.
      if (list.Count != 1 || ((list[0]) is not FeedViewModel feedVM)) {
        return;
      }

      if (e.Key is Key.F2) {
        MakeEditable(feedVM);
        e.Handled = true;
      }
      if (e.Key is Key.Enter) {
        if (!feedVM.IsInEditMode) {
          return;
        }
        feedVM.IsInEditMode = false;
        e.Handled = true;
      }
      if (e.Key is Key.Escape && feedVM.IsInEditMode) {
        if (GetTextBox(feedVM) is TextBox tb) {
          tb.Text = _originalText;
        }
        feedVM.IsInEditMode = false;
        e.Handled = true;
      }
    }

    private void Feeds_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {

      var fe = Feeds.InputHitTest(e.GetPosition(sender as IInputElement)) as FrameworkElement;

      var feeds = Feeds.SelectedItems.Cast<FeedViewModel>().ToList();

      // A click outside any item, or on a toggle or check box, ends editing on every selected
      // feed.
      if ((GetFeedViewModel(fe, isLeftClick: true) is not FeedViewModel feedVM)) {
        feeds.ForEach(s => s.IsInEditMode = false);
        return;
      }

      // A click inside an item that is being edited but outside its TextBox ends editing without
      // starting a new timer.
      if (feedVM.IsInEditMode && FrameworkApplication.FindAncestor<TextBox>(fe) is null) {
        feedVM.IsInEditMode = false;
        return;
      }

      // The handler removes itself from Tick after it runs, so each armed click fires at most
      // once.
      System.EventHandler handler = null;
      handler = (object tickSender, System.EventArgs tickEventArgs) => {
        MakeEditable(feedVM);
        _mouseClickTimer.Stop();
        _mouseClickTimer.Tick -= handler;
      };
      // Requiring the clicked item to already be the only selection keeps a click that selects an
      // item from also starting a rename. Removing the previous handler first leaves at most one
      // pending edit.
      if (fe is TextBlock && feeds.Count == 1 && feeds.Contains(feedVM) && !feedVM.IsInEditMode && Keyboard.Modifiers is ModifierKeys.None) {
        _mouseClickTimer.Tick -= _pendingClickHandler;
        _mouseClickTimer.Tick += handler;
        _pendingClickHandler = handler;
        _mouseClickTimer.Start();
      }
    }

    /// <summary>
    /// Only a left double-click cancels the pending edit; right and middle double-clicks leave the
    /// timer running.
    /// </summary>
    private void Feeds_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e) {
      if (e.ChangedButton != MouseButton.Left) {
        return;
      }
      _mouseClickTimer.Stop();
      _mouseClickTimer.Tick -= _pendingClickHandler;
      _pendingClickHandler = null;
    }
    /// <summary>
    /// The rename is queued with the TextBox's current text whether or not it changed, and only
    /// when the item and the dock pane view model can both be found.
    /// </summary>
    private async void EditableText_LostFocus(object sender, KeyboardFocusChangedEventArgs e) {
      if (sender is TextBox te && VisualUpwardSearch(sender as DependencyObject) is ListBoxItem lbi
        && lbi.DataContext is FeedViewModel feedVM
        && DataContext is FeedManagerDockPaneViewModel vm) {
        await vm.OperationManager.DoAsync(new Operations.RenameFeedOperation(feedVM, te.Text));
      }
    }
  }
}
