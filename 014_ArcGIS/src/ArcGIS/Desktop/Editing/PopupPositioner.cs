/*
 * Keeps a WPF popup attached to a target element inside a table grid. The constructor sets up
 * custom placement and hooks the target. Once the target is loaded, the popup gets a minimum width
 * from the target and opens while the target is visible. When the popup itself loads, it finds its
 * parent grid and scroll viewer, closes when the grid scrolls, and passes Enter, Tab and Up/Down
 * keys from a named edit box back to the grid. Unloading the target detaches these handlers and
 * removes the positioner through TablePopupUtilities.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Editing
{
  internal sealed class PopupPositioner
  {
    private Popup _popup;
    private FrameworkElement _target;
    private TableDataGrid _tableGrid;
    private ScrollViewer _tableScrollVIewer;
    private TextBox _editElement;

    /// <summary>
    /// StaysOpen false lets WPF close the popup on an outside click, and Custom placement routes
    /// positioning through OnPlacePopup. If the target is already loaded, setup runs now; otherwise
    /// it waits for the target's Loaded event.
    /// </summary>
    public PopupPositioner(Popup popup, FrameworkElement target)
    {
      _popup = popup;
      _popup.StaysOpen = false;
      _popup.Placement = PlacementMode.Custom;
      _popup.CustomPopupPlacementCallback =
        new CustomPopupPlacementCallback(OnPlacePopup);
      _popup.Loaded += OnPopupLoaded;

      _target = target;
      _target.MouseUp += OnTargetMouseUp;
      _target.Unloaded += OnTargetUnloaded;

      if (target.IsLoaded)
        InitializePosition();
      else
        _target.Loaded += OnTargetLoaded;
    }

    private void OnPopupLoaded(object sender, RoutedEventArgs e)
    {
      _tableGrid = TableGridHelper.FindVisualParent<TableDataGrid>(_popup);
      _tableScrollVIewer = _tableGrid?.FindScrollViewer();
      if (_tableScrollVIewer != null)
      {
        // Removing before adding keeps exactly one subscription when the popup loads more than
        // once.
        _tableScrollVIewer.ScrollChanged -= OnScrollChanged;
        _tableScrollVIewer.ScrollChanged += OnScrollChanged;
      }

      string editElementName =
        TablePopupUtilities.GetTargetEditElementName(_popup);
      if (!string.IsNullOrWhiteSpace(editElementName))
      {
        // The edit box is looked up by the name attached to the popup; when no name is set or no
        // TextBox matches, key routing is skipped.
        var editElement =
          TableGridHelper.FindVisualChild<TextBox>(
            _popup.Child, editElementName);
        if (editElement != null)
        {
          editElement.PreviewKeyDown -= OnTargetTextBoxPreviewKeyDown;
          editElement.PreviewKeyDown += OnTargetTextBoxPreviewKeyDown;
          _editElement = editElement;
        }
      }

      // Invoked directly with empty event args so the popup's open state matches the target's
      // current visibility.
      OnTargetIsVisibleChanged(_target,
                               new DependencyPropertyChangedEventArgs());
    }

    private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      // ScrollChanged also fires for extent or viewport changes with zero offset change; only a
      // real scroll closes the popup.
      if (Math.Abs(e.HorizontalChange) > 0 ||
        Math.Abs(e.VerticalChange) > 0)
      {
        if (_popup != null && _popup.IsOpen)
          _popup.IsOpen = false;
      }
    }

    private void OnTargetTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
    {
      EditUtil.BlindCatchHandler(() =>
      {

        var textBox = sender as TextBox;
        var closePopup = false;

        if (e.Key == Key.Return ||
            e.Key == Key.Return)
        {
          // Plain Enter is marked handled and forwarded to the grid, so the grid handles it
          // instead of the text box.
          if (!EditUtil.IsShiftDown())
          {
            e.Handled = true;
            _tableGrid.SendKeyDown(e);
          }
          // do nothing about shift+enter, it allows typing multi-line text.
        }
        else if (e.Key == Key.Tab)
          closePopup = true;
        else if (textBox != null && e.Key == Key.Up)
          closePopup =
            textBox.GetLineIndexFromCharacterIndex(textBox.CaretIndex) == 0 &&
            _tableGrid.CanNavigateToNextRow(false);
        else if (textBox != null && e.Key == Key.Down)
          closePopup = textBox.GetLineIndexFromCharacterIndex(
                        textBox.CaretIndex) ==
                       textBox.LineCount - 1 &&
                       _tableGrid.CanNavigateToNextRow(true);

        // Closing hands focus back to the current cell before forwarding the key, so the grid acts
        // on the navigation key.
        if (closePopup)
        {
          _popup.IsOpen = false;
          _tableGrid.FocusCurrentCell();
          _tableGrid.SendKeyDown(e);
          e.Handled = true;
        }

      });
    }

    private void OnTargetMouseUp(object sender, MouseButtonEventArgs e)
    {
      // Opens only for clicks on the popup's own placement target.
      if (_popup != null && _popup.PlacementTarget == sender)
        ShowPopup(true);
    }

    private void ShowPopup(bool show)
    {
      // The state is checked again inside the queued call, because it may change between queuing
      // and running.
      if (_popup.IsOpen == show)
        return;

      //Invoke on the dispatcher to allow other events to properly
      //   complete before performing focus target.
      EditUtil.NonAwaitCall(
        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
          if (_popup.IsOpen == show)
            return;
          _popup.IsOpen = show;
        })), null);
    }

    private void OnTargetUnloaded(object sender, RoutedEventArgs e)
    {
      // Detaches target, edit box and scroll handlers so the positioner can be released once the target
      // leaves the tree; a later popup load hooks the edit box and scroll handlers again.
      _target.Unloaded -= OnTargetUnloaded;
      if (_editElement != null)
        _editElement.PreviewKeyDown -= OnTargetTextBoxPreviewKeyDown;
      _target.IsVisibleChanged -= OnTargetIsVisibleChanged;

      if (_tableScrollVIewer != null)
        _tableScrollVIewer.ScrollChanged -= OnScrollChanged;

      TablePopupUtilities.RemovePositioner(this);
    }

    private void InitializePosition()
    {
      //remove loaded event
      _target.Loaded -= OnTargetLoaded;

      _target.IsVisibleChanged += OnTargetIsVisibleChanged;

      // Recalculate the minimum width of the popup to match its target
      Size popupSize = new Size(0.0, 0.0);
      // MinWidth is the target width minus any non-NaN left and right margins; e.g. ActualWidth
      // 200 with margins 4 and 6 gives MinWidth 190, and a result of 0 or less leaves MinWidth
      // unchanged.
      var width = _target.ActualWidth;
      var margin = _popup.Margin;
      if (!double.IsNaN(margin.Top))
        popupSize.Height = margin.Top;
      if (!double.IsNaN(margin.Left))
        width -= margin.Left;
      if (!double.IsNaN(margin.Right))
      {
        width -= margin.Right;
        popupSize.Width += margin.Right;
      }
      popupSize.Width += width;

      if (width > 0)
        _popup.MinWidth = width;

      // Set directly here, unlike the dispatcher-queued ShowPopup.
      _popup.IsOpen = _target.Visibility == Visibility.Visible;
    }

    private void OnTargetIsVisibleChanged(object sender,
                                          DependencyPropertyChangedEventArgs e)
    {
      if (_target != null)
        ShowPopup(_target.Visibility == Visibility.Visible);
    }

    private void OnTargetLoaded(object sender, RoutedEventArgs e)
    {
      InitializePosition();
    }

    /// <summary>
    /// Returns one horizontal-primary placement at the target's origin; in right-to-left flow it
    /// shifts left by the popup's width, e.g. a 150-wide popup goes to (-150, 0).
    /// </summary>
    private static CustomPopupPlacement[] OnPlacePopup(Size popupSize,
                                                       Size targetSize,
                                                       Point offset)
    {
      double offsetX = FrameworkApplication.FlowDirection == FlowDirection.RightToLeft ? -popupSize.Width : 0;
      return new[] { new CustomPopupPlacement(new Point(offsetX, 0), PopupPrimaryAxis.Horizontal) };
    }
  }
}
