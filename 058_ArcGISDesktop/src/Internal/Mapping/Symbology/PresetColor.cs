/*
 * A `PresetColor` draws one color cell of a fixed color ramp. Its constructor reads the ramp's
 * arrangement once. On `Update` it either draws a block in a horizontal row with a stop-style
 * arrow beneath, or draws a square cell of a bivariate matrix. Both layouts size themselves from
 * the owner's preview size and read the cell color by `_Idx`.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class PresetColor : ColorRampColor
  {
    /// <summary>
    /// Falls back to the row layout when the owner is null or its ramp is not a
    /// `CIMFixedColorRamp`. The arrangement is captured only here, so later changes to the ramp are
    /// not picked up.
    /// </summary>
    private FixedColorRampArrangementType _arrangementType = FixedColorRampArrangementType.FixedColors;

    public PresetColor(int idx, ColorRampVM owner)
      : base(0, idx, owner)
    {
      // Fixed vertical position, one below the top of the preview.
      Y = 1;

      //Find out the color ramp arrangement type for this preset/bivariate color ramp
      if (_OwnerRamp != null)
      {
        CIMFixedColorRamp ramp = _OwnerRamp.GetCIMColorRamp() as CIMFixedColorRamp;
        if (ramp != null)
          _arrangementType = ramp.Arrangement;
      }

    }

    public override void Update(int idx)
    {
      if (idx != -1)
        _Idx = idx;

      //Preset Color Ramp and Bivariate Color Ramp have different array structure, so separate update logic handles this.
      if (_arrangementType == FixedColorRampArrangementType.BidirectionalColors)
      {
        UpdateForBivariateColorRamp();
      }
      else
      {
        UpdateForPresetColorRamp();
      }
    }

    private void UpdateForPresetColorRamp()
    {
      int colorCount = (_OwnerRamp as PresetColorRampVM).GetColorCount();
      double lenth = Convert.ToDouble(colorCount);
      // size variables
      var size = _OwnerRamp.GetPreviewSize();
      // Each block gets the rounded share of the preview width plus one. A width of 300 with 7
      // colors gives 42.857, then 43, then 44.
      double width = Convert.ToInt32(size.Width / lenth) + 1;
      double height = size.Height - StopColor._Height;

      // When the preview is no taller than a stop marker (24), the method returns and leaves the
      // previous `Preview` in place.
      if (width <= 0 || height <= 0)
        return;

      X = Convert.ToInt32(_OwnerRamp.GetStopColorXOffet(_Idx));
      System.Windows.Media.DrawingGroup group = new System.Windows.Media.DrawingGroup();

      // add the color
      System.Windows.Media.RectangleGeometry rg = new System.Windows.Media.RectangleGeometry(new System.Windows.Rect(0, 0, width, height));
      CIMColor color = _OwnerRamp.GetStopColor(_Idx);
      ColorHelper.ColorPreview(group, color, null, Convert.ToInt32(width), Convert.ToInt32(height));

      // borders: special for first and last
      System.Windows.Media.PathGeometry lines = new System.Windows.Media.PathGeometry();
      // End blocks get an open outline that closes their outer side. The first block gets bottom,
      // left and top edges, the last gets top, right and bottom edges, and middle blocks get only
      // top and bottom, so the row reads as one bar.
      if (_Idx == 0)
      {
        System.Windows.Media.PathFigure path3 = new System.Windows.Media.PathFigure();
        path3.StartPoint = new System.Windows.Point(width, height);
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(0, height), true));
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(0, 0), true));
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width, 0), true));
        lines.Figures.Add(path3);
      }
      else if (_Idx == colorCount - 1)
      {
        System.Windows.Media.PathFigure path3 = new System.Windows.Media.PathFigure();
        path3.StartPoint = new System.Windows.Point(0, 0);
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width, 0), true));
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width, height), true));
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(0, height), true));
        lines.Figures.Add(path3);
      }
      else
      {
        System.Windows.Media.PathFigure path3 = new System.Windows.Media.PathFigure();
        path3.StartPoint = new System.Windows.Point(0, 0);
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width, 0), true));
        lines.Figures.Add(path3);
        path3 = new System.Windows.Media.PathFigure();
        path3.StartPoint = new System.Windows.Point(0, height);
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width, height), true));
        lines.Figures.Add(path3);
      }
      group.Children.Add(new System.Windows.Media.GeometryDrawing(null, _BorderPen, lines));

      // a color arrow:
      double arrowDimX = StopColor._Width;
      double arrowDimY = StopColor._Height - 5;
      // The arrow starts 5 below the block's bottom edge and is 12 by 19. It is centred in the
      // block, for example at x 16 when the block is 44 wide.
      double posY = _OwnerRamp.GetPreviewSize().Height - StopColor._Height + 5;
      StopColor.AddStopColorDrawingToGroup(group, (width - arrowDimX) / 2, posY, arrowDimX, arrowDimY, _IsSelected, ColorHelper.UIColor(ColorHelper.ColorToXml(color)));

      Preview = new System.Windows.Media.DrawingImage(group);
    }

    /// <summary>
    /// This path never sets X, so it relies on the position already held by the item.
    /// </summary>
    private void UpdateForBivariateColorRamp()
    {
      BivariateColorRampVM ownerBCRRamp = _OwnerRamp as BivariateColorRampVM;
      if (ownerBCRRamp == null)
        return;

      var size = _OwnerRamp.GetPreviewSize();
      // The matrix is laid out as `MatrixSize` square cells across the preview width.
      double matrixSize = ownerBCRRamp.MatrixSize;
      double width = size.Width / matrixSize;
      double height = width;

      if (width <= 0 || height <= 0)
        return;

      // A 200-wide preview with size 3 gives cells of 66.67, floored to 66. When selected, the
      // cell shrinks by the medium pen's thickness, 2, to 64, and is outlined with that pen.
      int squareWidth = Convert.ToInt32(Math.Floor(width));
      if (IsSelected)
        squareWidth -= Convert.ToInt32(_MediumSelectionPen.Thickness);

      CIMColor color = _OwnerRamp.GetStopColor(_Idx);
      DrawingGroup drawingGroup = new DrawingGroup();
      ColorHelper.ColorPreview(drawingGroup, color, IsSelected ? _MediumSelectionPen : null, squareWidth, squareWidth);

      Preview = new DrawingImage(drawingGroup);
    }
  }
}
