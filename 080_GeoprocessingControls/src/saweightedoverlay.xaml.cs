/*
 * Connects the controls of a weighted-overlay editor to a host object and tracks the UI state
 * between their events. Loaded handlers cache each control as it appears, and loading the overlay
 * grid takes the host from that grid's DataContext, so every host-dependent handler does nothing
 * until then. Edits to the remap list are marked pending and sent to the host when focus or the
 * mouse moves elsewhere. Two flags coordinate keyboard entry in the evaluation-scale box and Tab
 * focus into the field list. A thumb drag moves the boundary between the overlay and remap panels
 * by shifting the margins of ten cached elements together.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Geoprocessing.Controls
{
  internal class WOVEventHandler : ResourceDictionary
  {
    /// <summary>
    /// Holds the last text typed into the evaluation-scale box; on lost focus, an empty value means
    /// revert and anything else is sent for validation.
    /// </summary>
    private string _newScaleEntry = string.Empty;
    private Thumb _thumb;
    private Border _bdProps;
    private TextBlock _lblField;
    private TextBox _txtSumInflu;
    private DataGrid _dgOverlay;
    private Label _lblScales;
    private Label _lblSumInflu;
    private DataGrid _dgRemap;
    private saWeightedOverlay _host;
    private Button _btnSetEQInf;
    private ComboBox _cboFieldList;
    private ComboBox _cboEvalScale;
    /// <summary>
    /// Set by EvalScale_KeyDown for accepted keys so that EvalScale_SelectionChanged ignores
    /// selection changes caused by typing.
    /// </summary>
    private bool _enteringText;
    /// <summary>
    /// Set after a remap-list change; UpdateRemapDirty clears it once the host has recomputed its
    /// values.
    /// </summary>
    private bool _remapDirty;
    /// <summary>
    /// Set when Tab leaves the second overlay column, so that the next focus entering the remap
    /// grid is sent back to the field list.
    /// </summary>
    private bool _cbFieldFocus;

    /// <summary>
    /// Commits pending remap edits at most once per change; called when the overlay grid is clicked
    /// or focused, the remap grid loses focus, or the scale box gains focus.
    /// </summary>
    private void UpdateRemapDirty()
    {
      if (_host != null && _remapDirty)
      {
        _host.UpdateValues();
        _remapDirty = false;
      }
    }

    private void OverlayTable_Loaded(object sender, RoutedEventArgs e)
    {
      _dgOverlay = sender as DataGrid;
      if (_dgOverlay != null)
        _host = _dgOverlay.DataContext as saWeightedOverlay;
    }

    private void OverlayTable_SelectionChanged(object sender, SelectionChangedEventArgs args)
    {
      DataGrid dataGrid = sender as DataGrid;
      if (dataGrid != null && _host != null)
        _host._selectedRows = dataGrid.SelectedItems;
    }

    /// <summary>
    /// Swallows decimal-point keys so grid cells cannot take a fractional entry. Delete refreshes
    /// the host's selection from the grid before deleting, in case the selection changed without a
    /// SelectionChanged reaching the host. Tab moves focus to the field list only from the column
    /// at display index 1.
    /// </summary>
    private void OverlayTable_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      DataGridColumn dataGridColumn = null;
      if (e.Key == System.Windows.Input.Key.Decimal || e.Key == System.Windows.Input.Key.OemPeriod)
      {
        e.Handled = true;
      }
      else
      {
        if (e.Key == System.Windows.Input.Key.Delete && _host != null)
        {
          DataGrid grid = sender as DataGrid;
          if (grid != null)
            _host._selectedRows = grid.SelectedItems;
          _host.DeleteOverlayTableRows();
        }
        else
        {
          if (e.Key != System.Windows.Input.Key.Tab)
            return;
          DataGrid dataGrid = sender as DataGrid;
          if (dataGrid != null)
            dataGridColumn = dataGrid.CurrentCell.Column;
          if (dataGridColumn == null || dataGridColumn.DisplayIndex != 1)
            return;
          _cbFieldFocus = true;
          _cboFieldList.Focus();
        }
      }
    }

    private void OverlayTable_DeleteRows(object sender, RoutedEventArgs e)
    {
      if (_host == null)
        return;
      _host.DeleteOverlayTableRows();
    }

    private void OverlayTable_AddRasterDatasetsKbd(object sender, System.Windows.Input.KeyEventArgs e)
    {
      if (e.Key != System.Windows.Input.Key.Space || _host == null)
        return;
      _host.AddDatasetsToOverlayTable();
      // Moving focus to the set-equal button after adding keeps keyboard users in the sequence;
      // the button must already have loaded.
      _btnSetEQInf.Focus();
    }

    private void OverlayTable_AddRasterDatasetsClick(
      object sender,
      System.Windows.Input.MouseButtonEventArgs e)
    {
      if (_host == null)
        return;
      _host.AddDatasetsToOverlayTable();
    }

    private void OverlayTable_SetEqualInfluencesKbd(
      object sender,
      System.Windows.Input.KeyEventArgs e)
    {
      if (e.Key != System.Windows.Input.Key.Space || _host == null)
        return;
      _host.SetEqualInfluenceValues();
    }

    private void OverlayTable_SetEqualInfluencesClick(
      object sender,
      System.Windows.Input.MouseButtonEventArgs e)
    {
      if (_host == null)
        return;
      _host.SetEqualInfluenceValues();
    }

    private void OverlayTable_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      UpdateRemapDirty();
    }

    private void OverlayTable_LoadFromTableClick(object sender, RoutedEventArgs e)
    {
      if (_host == null)
        return;
      _host.LoadFromTable();
    }

    private void OverlayTable_SaveToTableClick(object sender, RoutedEventArgs e)
    {
      if (_host == null)
        return;
      _host.SaveToTable();
    }

    private void RemapTable_ReverseScaleValuesClick(
      object sender,
      System.Windows.Input.MouseButtonEventArgs e)
    {
      if (_host == null)
        return;
      _host.ReverseScaleValues();
    }

    /// <summary>
    /// Redirects focus only once per Tab, because the flag is cleared before focusing the field
    /// list.
    /// </summary>
    private void RemapTable_GotFocus(object sender, RoutedEventArgs e)
    {
      if (!_cbFieldFocus)
        return;
      _cbFieldFocus = false;
      _cboFieldList.Focus();
    }

    private void RemapTable_LostFocus(object sender, RoutedEventArgs e)
    {
      UpdateRemapDirty();
    }

    private void OverlayTable_GotFocus(object sender, RoutedEventArgs e)
    {
      UpdateRemapDirty();
    }

    private void SetEqual_Loaded(object sender, RoutedEventArgs e)
    {
      _btnSetEQInf = sender as Button;
    }

    private void RemapTable_Loaded(object sender, RoutedEventArgs e)
    {
      _dgRemap = sender as DataGrid;
    }

    private void Border_PropsLoaded(object sender, RoutedEventArgs e)
    {
      _bdProps = sender as Border;
    }

    /// <summary>
    /// Turns the influence total red unless it parses to exactly 100, for example 60 plus 30 gives
    /// 90 and shows red; at 100 it uses the application's black brush resource.
    /// </summary>
    private void SumInflu_Changed(object sender, RoutedEventArgs args)
    {
      TextBox textBox = sender as TextBox;
      if (textBox == null)
        return;
      if (Convert.ToInt32(textBox.Text) != 100)
        textBox.Foreground = Brushes.Red;
      else
        textBox.Foreground = (Application.Current.FindResource("Esri_Black_Brush") as SolidColorBrush);
    }

    private void SumInflu_LabelLoaded(object sender, RoutedEventArgs e)
    {
      _lblSumInflu = sender as Label;
    }

    private void SumInflu_ValueLoaded(object sender, RoutedEventArgs e)
    {
      _txtSumInflu = sender as TextBox;
    }

    private void EvalScale_Loaded(object sender, RoutedEventArgs e)
    {
      _cboEvalScale = sender as ComboBox;
    }

    private void EvalScale_GotFocus(object sender, RoutedEventArgs e)
    {
      UpdateRemapDirty();
    }

    /// <summary>
    /// Ignored while _enteringText is set, so changes made by typing don't rescale values. The
    /// box's Text goes first and the selected item's string second to TransformScaleValues.
    /// </summary>
    private void EvalScale_SelectionChanged(object sender, SelectionChangedEventArgs args)
    {
      ComboBox cboBox = sender as ComboBox;
      if (cboBox == null || _host == null || cboBox.SelectedItem == null || _enteringText)
        return;
      string newScale = cboBox.Text;
      string oldScale = cboBox.SelectedItem.ToString();
      _host.TransformScaleValues(newScale, oldScale);
      _enteringText = false;
    }

    private void EvalScale_TextChanged(object sender, TextChangedEventArgs args)
    {
      ComboBox cboBox = sender as ComboBox;
      if (cboBox == null || _host == null)
        return;
      _newScaleEntry = cboBox.Text;
    }

    /// <summary>
    /// Clears _enteringText, then either restores the previous scale when nothing was typed or has
    /// the host check the typed entry against the displayed selection. Either way the box text is
    /// reset to the host's current scale item.
    /// </summary>
    private void EvalScale_LostFocus(object sender, RoutedEventArgs args)
    {
      _enteringText = false;
      ComboBox cboBox = sender as ComboBox;
      if (cboBox == null || _host == null)
        return;
      if (string.IsNullOrEmpty(_newScaleEntry))
      {
        _host.RevertScaleEntry();
        _newScaleEntry = string.Empty;
        cboBox.Text = _host.GetScaleItem(null);
      }
      else
      {
        string oldScale = cboBox.SelectionBoxItem.ToString();
        _host.ValidateScaleEntry(oldScale, _newScaleEntry);
        cboBox.Text = _host.GetScaleItem(null);
      }
    }

    /// <summary>
    /// Accepts only main-row or keypad digits, minus (OemMinus or Subtract), Space, Backspace,
    /// Delete and Tab; it marks any other key handled so it never reaches the box. For example, "A"
    /// is blocked and leaves _enteringText false, while "5" sets it true.
    /// </summary>
    private void EvalScale_KeyDown(
      object sender,
      System.Windows.Input.KeyEventArgs args)
    {
      args.Handled = false;
      _enteringText = false;
      System.Windows.Input.Key key = args.Key;
      bool isKeypadKey = key == System.Windows.Input.Key.NumPad0 || key == System.Windows.Input.Key.NumPad1 || key == System.Windows.Input.Key.NumPad2 || key == System.Windows.Input.Key.NumPad3 || key == System.Windows.Input.Key.NumPad4 || key == System.Windows.Input.Key.NumPad5 || key == System.Windows.Input.Key.NumPad6 || key == System.Windows.Input.Key.NumPad7 || key == System.Windows.Input.Key.NumPad8 || key == System.Windows.Input.Key.NumPad9 || key == System.Windows.Input.Key.Subtract;
      if (key < System.Windows.Input.Key.D0 || key > System.Windows.Input.Key.D9)
      {
        if (key != System.Windows.Input.Key.OemMinus && key != System.Windows.Input.Key.Space && (key != System.Windows.Input.Key.Back && key != System.Windows.Input.Key.Delete) && (key != System.Windows.Input.Key.Tab && !isKeypadKey))
        {
          args.Handled = true;
          return;
        }
      }
      _enteringText = true;
    }

    private void FieldList_Loaded(object sender, RoutedEventArgs e)
    {
      _cboFieldList = sender as ComboBox;
    }

    /// <summary>
    /// Applies a field only when both the displayed text and the selected item are non-empty.
    /// </summary>
    private void FieldList_Changed(object sender, SelectionChangedEventArgs args)
    {
      ComboBox cboBox = sender as ComboBox;
      if (cboBox == null || _host == null || cboBox.SelectedItem == null)
        return;
      string boxText = cboBox.Text;
      string fieldName = cboBox.SelectedItem.ToString();
      if (string.IsNullOrEmpty(boxText) || string.IsNullOrEmpty(fieldName))
        return;
      _host.ApplyFieldChanges(fieldName);
    }

    /// <summary>
    /// Skips when the selected value equals the box's displayed text, so picking the same value
    /// again doesn't mark the remap as pending.
    /// </summary>
    private void RemapScale_ValueModified(object sender, SelectionChangedEventArgs e)
    {
      ComboBox cboBox = sender as ComboBox;
      if (cboBox == null || _host == null)
        return;
      object selectedItem = cboBox.SelectedItem;
      if (selectedItem == null)
        return;
      string newScaleValue = selectedItem.ToString();
      if (!(newScaleValue != cboBox.Text))
        return;
      _host.UpdateRemapList(newScaleValue);
      _remapDirty = true;
    }

    /// <summary>
    /// The host rebuilds its list of input layers each time the popup opens.
    /// </summary>
    private void Popup_Opened(object sender, EventArgs e)
    {
      if (_host == null)
        return;
      _host.InitInputList();
    }

    private void Popup_AddSelectedKbd(
      object sender,
      System.Windows.Input.KeyEventArgs e)
    {
      if (e.Key != System.Windows.Input.Key.Space || _host == null)
        return;
      _host.AddLayersToOverlayTable();
      _btnSetEQInf.Focus();
    }

    private void Popup_AddSelectedClick(
      object sender,
      System.Windows.Input.MouseButtonEventArgs e)
    {
      if (_host == null)
        return;
      _host.AddLayersToOverlayTable();
    }

    private void Popup_ToggleSelectAllKbd(
      object sender,
      System.Windows.Input.KeyEventArgs e)
    {
      if (e.Key != System.Windows.Input.Key.Space || _host == null)
        return;
      _host.ToggleSelectAllLayers();
    }

    private void Popup_ToggleSelectAllClick(
      object sender,
      System.Windows.Input.MouseButtonEventArgs e)
    {
      if (_host == null)
        return;
      _host.ToggleSelectAllLayers();
    }

    private void FieldLabel_Loaded(object sender, RoutedEventArgs e)
    {
      _lblField = sender as TextBlock;
    }

    private void Scales_Loaded(object sender, RoutedEventArgs e)
    {
      _lblScales = sender as Label;
    }

    private void Thumb_Loaded(object sender, RoutedEventArgs e)
    {
      _thumb = sender as Thumb;
    }

    /// <summary>
    /// Needs all ten cached elements and a nonzero horizontal change. Each event moves the boundary
    /// by a fixed 2 units whatever the size of HorizontalChange. Dragging stops once the grid that
    /// would shrink is 50 units wide or less.
    /// </summary>
    private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
      if (_thumb == null || _dgOverlay == null || (_txtSumInflu == null || _lblSumInflu == null) || (_bdProps == null || _lblField == null || (_cboFieldList == null || _cboEvalScale == null)) || (_lblScales == null || _dgRemap == null) || e.HorizontalChange == 0.0)
        return;
      bool draggingLeft = e.HorizontalChange < 0.0;
      if (draggingLeft && _dgOverlay.ActualWidth <= 50.0 || !draggingLeft && _dgRemap.ActualWidth <= 50.0)
        return;
      // Thickness is a struct, so each margin is copied, changed and assigned back; changing the
      // copy alone would leave the layout unchanged.
      Thickness thumbMargin = _thumb.Margin;
      Thickness overlayMargin = _dgOverlay.Margin;
      Thickness sumInfluTextMargin = _txtSumInflu.Margin;
      Thickness sumInfluLabelMargin = _lblSumInflu.Margin;
      Thickness propsMargin = _bdProps.Margin;
      Thickness fieldLabelMargin = _lblField.Margin;
      Thickness fieldListMargin = _cboFieldList.Margin;
      Thickness evalScaleMargin = _cboEvalScale.Margin;
      Thickness scalesLabelMargin = _lblScales.Margin;
      Thickness remapMargin = _dgRemap.Margin;
      // Dragging left, the thumb's Left and Right both drop by 2 so it moves 2 units left. The
      // overlay's Right margin grows by 2, narrowing it, and the remap grid's Left margin shrinks
      // by 2, widening it. The labels and boxes above follow by the same amount, and dragging
      // right reverses every sign.
      if (draggingLeft)
      {
        thumbMargin.Left -= 2.0;
        thumbMargin.Right -= 2.0;
        overlayMargin.Right += 2.0;
        sumInfluTextMargin.Right += 2.0;
        sumInfluTextMargin.Left -= 2.0;
        sumInfluLabelMargin.Right += 2.0;
        propsMargin.Left -= 2.0;
        fieldLabelMargin.Right += 2.0;
        fieldLabelMargin.Left -= 2.0;
        fieldListMargin.Left -= 2.0;
        evalScaleMargin.Left -= 2.0;
        scalesLabelMargin.Right += 2.0;
        scalesLabelMargin.Left -= 2.0;
        remapMargin.Left -= 2.0;
      }
      else
      {
        thumbMargin.Left += 2.0;
        thumbMargin.Right += 2.0;
        overlayMargin.Right -= 2.0;
        sumInfluTextMargin.Right -= 2.0;
        sumInfluTextMargin.Left += 2.0;
        sumInfluLabelMargin.Right -= 2.0;
        propsMargin.Left += 2.0;
        fieldLabelMargin.Right -= 2.0;
        fieldLabelMargin.Left += 2.0;
        fieldListMargin.Left += 2.0;
        evalScaleMargin.Left += 2.0;
        scalesLabelMargin.Right -= 2.0;
        scalesLabelMargin.Left += 2.0;
        remapMargin.Left += 2.0;
      }
      _thumb.Margin = thumbMargin;
      _dgOverlay.Margin = overlayMargin;
      _txtSumInflu.Margin = sumInfluTextMargin;
      _lblSumInflu.Margin = sumInfluLabelMargin;
      _bdProps.Margin = propsMargin;
      _lblField.Margin = fieldLabelMargin;
      _cboFieldList.Margin = fieldListMargin;
      _cboEvalScale.Margin = evalScaleMargin;
      _lblScales.Margin = scalesLabelMargin;
      _dgRemap.Margin = remapMargin;
    }
  }
}
