using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// ViewButton for DrawingOrderView.
  /// </summary>
  internal sealed class DrawingOrderViewButton : ViewButton
  {
    /// <summary>
    /// Each click creates a new drawing order view for the active map.
    /// </summary>
    protected override TOCView CreateView(Map map)
    {
      return new DrawingOrderView(map);
    }

    /// <summary>
    /// A type test, so subclasses of DrawingOrderView also check this button.
    /// </summary>
    protected override bool IsCorrectView(TOCView view)
    {
      return view is DrawingOrderView;
    }
  }  
  
  /// <summary>
  /// ViewButton for SelectionView.
  /// </summary>
  internal sealed class SelectionViewButton : ViewButton
  {
    #region Overrides
    /// <summary>
    /// Create correct TOCView.
    /// </summary>
    /// <param name="map">map.</param>
    /// <returns>created TOCView</returns>
    protected override TOCView CreateView(Map map)
    {
      // Each click creates a new selection view.
      return new SelectionView(map);
    }

    /// <summary>
    /// Check if passed view is correct view instance of the button.
    /// </summary>
    /// <param name="view">base toc view.</param>
    /// <returns>is the view the correct type of view.</returns>
    protected override bool IsCorrectView(TOCView view)
    {
      // Matches SelectionView and any subclass.
      return view is SelectionView;
    }
    #endregion
  }


  /// <summary>
  /// ViewButton for DataSourceView.
  /// </summary>
  internal sealed class DataSourceViewButton : ViewButton
  {
    #region Overrides
    /// <summary>
    /// Create correct TOCView.
    /// </summary>
    /// <param name="map">map.</param>
    /// <returns>created TOCView</returns>
    protected override TOCView CreateView(Map map)
    {
      // Each click creates a new data source view.
      return new DataSourceView(map);
    }

    /// <summary>
    /// Check if passed view is correct view instance of the button.
    /// </summary>
    /// <param name="view">base toc view.</param>
    /// <returns>is the view the correct type of view.</returns>
    protected override bool IsCorrectView(TOCView view)
    {
      // Matches DataSourceView and any subclass.
      return view is DataSourceView;
    }
    #endregion
  }

  /// <summary>
  /// ViewButton for SnappingView.
  /// </summary>
  internal sealed class SnappingViewButton : ViewButton
  {
    #region Overrides
    /// <summary>
    /// Create correct TOCView.
    /// </summary>
    /// <param name="map">map.</param>
    /// <returns>created TOCView</returns>
    protected override TOCView CreateView(Map map)
    {
      // Each click creates a new snapping view.
      return new SnappingView(map);
    }

    /// <summary>
    /// Check if passed view is correct view instance of the button.
    /// </summary>
    /// <param name="view">base toc view.</param>
    /// <returns>is the view the correct type of view.</returns>
    protected override bool IsCorrectView(TOCView view)
    {
      // Matches SnappingView and any subclass.
      return view is SnappingView;
    }
    #endregion
  }

  /// <summary>
  /// ViewButton for LabelingView.
  /// </summary>
  internal sealed class LabelingViewButton : ViewButton
  {
    #region Overrides
    /// <summary>
    /// Create correct TOCView.
    /// </summary>
    /// <param name="map">map.</param>
    /// <returns>created TOCView</returns>
    protected override TOCView CreateView(Map map)
    {
      // Each click creates a new labeling view.
      return new LabelingView(map);
    }

    /// <summary>
    /// Check if passed view is correct view instance of the button.
    /// </summary>
    /// <param name="view">base toc view.</param>
    /// <returns>is the view the correct type of view.</returns>
    protected override bool IsCorrectView(TOCView view)
    {
      // Matches LabelingView and any subclass.
      return view is LabelingView;
    }
    #endregion
  }

  /// <summary>
  /// ViewButton for OrthoMappingView.
  /// </summary>
  internal sealed class OrthoMappingViewButton : ViewButton
  {
    #region Overrides
    /// <summary>
    /// Create correct TOCView.
    /// </summary>
    /// <param name="map">map.</param>
    /// <returns>created TOCView</returns>
    protected override TOCView CreateView(Map map)
    {
      // Each click creates a new ortho mapping view.
      return new OrthoMappingView(map);
    }

    /// <summary>
    /// Check if passed view is correct view instance of the button.
    /// </summary>
    /// <param name="view">base toc view.</param>
    /// <returns>is the view the correct type of view.</returns>
    protected override bool IsCorrectView(TOCView view)
    {
      // Matches OrthoMappingView and any subclass.
      return view is OrthoMappingView;
    }
    #endregion
  }

  /// <summary>
  /// ViewButton for ImageSpaceItemsView.
  /// </summary>
  internal sealed class ImageSpaceItemsViewButton : ViewButton
  {
    #region Overrides
    /// <summary>
    /// Create correct TOCView.
    /// </summary>
    /// <param name="map">map.</param>
    /// <returns>created TOCView</returns>
    protected override TOCView CreateView(Map map)
    {
      // Each click creates a new image space items view.
      return new ImageSpaceItemsView(map);
    }

    /// <summary>
    /// Check if passed view is correct view instance of the button.
    /// </summary>
    /// <param name="view">base toc view.</param>
    /// <returns>is the view the correct type of view.</returns>
    protected override bool IsCorrectView(TOCView view)
    {
      // Matches ImageSpaceItemsView and any subclass.
      return view is ImageSpaceItemsView;
    }
    #endregion
  }
}
