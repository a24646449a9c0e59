/*
 * Holds a WPF multi-value converter that works out how wide a text column should be, and an
 * undoable operation that swaps a map's animation view tracks. The converter takes the largest
 * nonzero desired width among its element inputs and makes the matching column width on a
 * MeasureText input grow to fit it. The operation keeps the old and new track arrays and pushes
 * one or the other through the map's animation view model, which also enables or removes
 * animation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Width comes from the elements' measured DesiredSize, since the text block width is not bound
  /// directly.
  /// </summary>
  internal class MaxDesiredWidthConverter : System.Windows.Data.IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      //since width of textblock is not explicitly bound, the desired width of proper line textblock is retrieved 

      int pIndex = 0;
      // The parameter picks the column: 0 is the segment column and 1 is the path column. A double
      // gets 0.1 added and is then truncated, so 0.95 becomes 1. A string that fails to parse
      // leaves pIndex at 0.
      if (parameter is int)
        pIndex = (int)parameter;
      else if (parameter is double)
        pIndex = (int)((double)parameter + 0.1);
      else if (parameter is String)
        Int32.TryParse((String)parameter, out pIndex);

      MeasureText line = null;
      double textBlockDesiredWidth = double.NaN;
        
      foreach (var value in values)
      {
        if (value is MeasureText)
          line = value as MeasureText;

        if (value is System.Windows.FrameworkElement)
        {
          var mElemnt = value as FrameworkElement;
          System.Windows.Size currentSize = (mElemnt as System.Windows.UIElement).DesiredSize;
          // A zero width is skipped, so an element not yet measured cannot lower the result. Of
          // the nonzero widths, the largest wins.
          if (currentSize.Width != 0)
          {
            var width = currentSize.Width;
            if (double.IsNaN(textBlockDesiredWidth) || (width > textBlockDesiredWidth))
              textBlockDesiredWidth = width;
          }
        }
      }

      if (double.IsNaN(textBlockDesiredWidth))
        textBlockDesiredWidth = 0;

      if (line != null)
      {
        // Column widths only ever grow. Any pIndex other than 0 or 1 updates nothing.
        if (pIndex == 0 && textBlockDesiredWidth > line.SegmentColumnWidth)
          line.SegmentColumnWidth = textBlockDesiredWidth;

        if (pIndex == 1 && textBlockDesiredWidth > line.PathColumnWidth)
          line.PathColumnWidth = textBlockDesiredWidth;
      }

      // With widths 80 and 120 the result is 220. With no measured element it is 100.
      return textBlockDesiredWidth + 100.0; // 100 is just for arbitrary value such as additional space
    }

    public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return null;
    }
  }

  // enables track operations to be undone/redone
  internal class AnimationOperations : Framework.Contracts.Operation
  {
    private Map _map;
    /// <summary>
    /// Track arrays from before and after the change. Undo applies _oldValue, and do and redo apply
    /// _newValue.
    /// </summary>
    private CIMViewTrack[] _oldValue, _newValue;
    private String _name = string.Empty;

    public AnimationOperations(Map map, CIMViewTrack[] oldValue, CIMViewTrack[] newValue, string operationName)
    {
      _map = map;
      _oldValue = oldValue;
      _newValue = newValue;
      _name = operationName;
    }

    ~AnimationOperations()
    {}

    public override string Category
    {
      get
      {
        return ArcGIS.Desktop.Internal.Mapping.LocalResources.OperationsRes.CategoryMapping;
      }
    }

    public override string Name
    {
      get
      {
        return _name;
      }
    }

    protected override Task DoAsync()
    {
      return Update(_newValue);
    }

    protected override Task RedoAsync()
    {
      return Update(_newValue);
    }

    public override bool CanRedo
    {
      get
      {
        return IsOperationStillValid;
      }
    }

    protected override Task UndoAsync()
    {
      return Update(_oldValue);
    }

    public override bool CanUndo
    {
      get
      {
        return IsOperationStillValid;
      }
    }

    /// <summary>
    /// True whenever a map was supplied. CanUndo and CanRedo both depend on it.
    /// </summary>
    private bool IsOperationStillValid
    {
      get
      {
        if (_map == null)
          return false;
        else
          return true;
      }
    }

    /// <summary>
    /// Tracks go to an existing view model first. A null or empty array then removes the map's
    /// animation tracks. A non-empty array enables animation only when no view model exists yet.
    /// </summary>
    private Task Update(CIMViewTrack[] value)
    {
      if (!IsOperationStillValid || _map == null)
        return Task.CompletedTask;

      if (_map.AnimationVM != null)
        _map.AnimationVM.SetTracks(value, true);

      if (value == null || value.Count() == 0)
        _map.RemoveAnimationTracks();
      else
      {
        if (_map.AnimationVM == null)
          _map.EnableAnimation(value);
      }

      return Task.CompletedTask;
    }
  }
}
