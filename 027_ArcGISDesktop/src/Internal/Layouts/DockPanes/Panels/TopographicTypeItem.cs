/*
 * Wraps a MapProductSpecType value as a list item. The caption is the enum member's name, Text is
 * an alias for it, ToolTip picks a resource string by value, and equality compares only the
 * wrapped value. All instances share one thumbnail, loaded from application resources by the first
 * constructor call.
 */
using System;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;


namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// Wrapper class for MapProductSpecType
  /// </summary>
  internal class TopographicTypeItem : IEquatable<TopographicTypeItem>
  {
    #region Private Variables
    private static ImageSource _thumbnail;
    #endregion

    #region Constructor
    internal TopographicTypeItem(MapProductSpecType type)
    {
      // The first construction loads the image, and later items reuse it while it is non-null.
      if (Thumbnail == null)
      {
        Thumbnail = System.Windows.Application.Current.Resources["NorthArrow16"] as ImageSource;
      }

      ProductSpecification = type;
      // For example, MapProductSpecType.True gives the caption True.
      Caption = Enum.GetName(typeof(MapProductSpecType), type);
    }
    #endregion

    #region Properties

    internal MapProductSpecType ProductSpecification { get; set; }

    ///<summary>The Caption</summary>
    public string Caption { get; set; }

    ///<summary>The Text</summary>
    public string Text { get { return Caption; } set { Caption = value; } }

    ///<summary>The Image</summary>
    public ImageSource Thumbnail
    {
      get { return _thumbnail; }
      private set { _thumbnail = Util.GetConcurrentReadOnlyImage(value); }
    }

    /// <summary>
    /// ToolTip
    /// </summary>
    public string ToolTip
    {
      get
      {
        // Grid and Straight share the grid north tip, and unlisted values get an empty string.
        switch (ProductSpecification)
        {
          case MapProductSpecType.Grid:
            return Properties.Resources.GridNorthTip;
          case MapProductSpecType.Straight:
            return Properties.Resources.GridNorthTip;
          case MapProductSpecType.True:
            return Properties.Resources.TrueNorthTip;
          default:
            return string.Empty;
        }
      }
    }

    #endregion

    #region Public Methods
    public bool Equals(TopographicTypeItem other)
    {
      return this.ProductSpecification == other.ProductSpecification;
    }

    public override string ToString()
    {
      return this.Caption;
    }
    #endregion
  }
}
