using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Core.Data.Realtime
{
  /// <summary>
  /// Represents a feature in a realtime feature class of a geodatabase.
  /// </summary>
  public sealed class RealtimeFeature : RealtimeRow
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="RealtimeFeature"/> class.
    /// </summary>
    /// <param name="realtimeRowHandle">Feature handle.</param>
    /// <param name="rowInfo">Feature Class information cached in RealtimeCursor.</param>
    /// <remarks>Internal in 3.5</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RealtimeFeature(IntPtr realtimeRowHandle, RowInfo rowInfo) : base(realtimeRowHandle, rowInfo)
    {
    }
    #endregion Constructors

    #region Public Methods
    /// <summary>
    /// Gets the geometry of the feature.
    /// </summary>
    /// <returns>Null for a non-spatial feature class or if the shape has not been set on the feature.</returns>
    /// <exception cref="COMException">Thrown when an unexpected COM error code is returned that was not translated.</exception>
    /// <exception cref="GeodatabaseIOException"> When an I/O error occurs on the geodatabase.</exception>
    public ArcGIS.Core.Geometry.Geometry GetShape()
    {
      // Non-spatial rows return null without taking the lock or making a native call.
      if (!_rowInfo.IsSpatial)
        return null;

      // This takes the write lock, so it waits for every read in progress on the same row and
      // blocks new ones until the shape is wrapped.
      return SafeCall(() =>
      {
        try
        {
          var shapePtr = ArcGIS.Core.Internal.Interop.Feature.Feature_GetShape(Handle);

          // A zero pointer means the shape was never set, which is reported as null rather than an
          // error. The false argument is passed to the geometry wrapper constructor.
          return
            shapePtr == IntPtr.Zero
              ? null
              : ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(shapePtr, false);
        }
        catch (COMException exception)
        {
          throw GeodatabaseExceptionUtil.TranslateException(exception);
        }
      }, exclusive: true);
    }

    /// <summary>
    /// Value of the field at the given index.
    /// </summary>
    /// <remarks>
    ///   The following list shows the primitive types returned, depending on the field's geodatabase field type:
    ///   <list type="table">
    ///     <listheader>
    ///       <term>FieldType</term>
    ///       <term>.NET Type</term>
    ///     </listheader>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Integer</term>
    ///       <term><see cref="System.Int32"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.SmallInteger</term>
    ///       <term><see cref="System.Int32"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Double</term>
    ///       <term><see cref="System.Double"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Single</term>
    ///       <term><see cref="System.Single"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.String</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.GUID</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Date</term>
    ///       <term><see cref="System.DateTime"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Raster</term>
    ///       <term><see cref="ArcGIS.Core.Data.Raster.RasterValue"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Blob</term>
    ///       <term><see cref="System.IO.Stream"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.OID</term>
    ///       <term><see cref="System.Int32"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.Geometry</term>
    ///       <term><see cref="ArcGIS.Core.Geometry.Geometry"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.BigInteger</term>
    ///       <term><see cref="System.Int64"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.XML</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///     <item>
    ///       <term><see cref="FieldType"/>.GlobalID</term>
    ///       <term><see cref="System.String"/></term>
    ///     </item>
    ///   </list>
    /// </remarks>
    public override object this[int index]
    {
      // The shape column is routed to GetShape because GetRowValue has no geometry branch. Every
      // other index uses the shared value reader.
      get
      {
        if (IsShapeFieldIndex(index))
          return GetShape();

        return GetRowValue(index);
      }
    }
    #endregion Public Methods

    #region Private Methods
    /// <summary>
    /// ShapeFieldIndex comes from the cached RowInfo, so no native lookup is made for each indexer
    /// access.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool IsShapeFieldIndex(int index)
    {
      return index == _rowInfo.ShapeFieldIndex;
    }
    #endregion Private Methods
  }
}
