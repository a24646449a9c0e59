using System;
using System.ComponentModel;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data;

/// <summary>
/// A cursor used to search for and update rows in a geodatabase Table.
/// </summary>
/// <remarks>
/// To create an <see cref="UpdateCursor"/>, call the <see cref="Table.Search(QueryFilter,bool)"/> method with a <paramref name="recycling"/> parameter value as <see langword="true"/>.
/// </remarks>
/// <example>
/// <para>The following example calculates the size of a parcel (in square or linear feet) and stores it in a field. The 
/// script works with feature classes (polygon or polyline) in either personal or file geodatabases. While fields are 
/// added to the feature class in advance of the script, the script itself performs necessary validation.</para>
/// <code title="Example" language="csharp">
/// <![CDATA[
/// await QueuedTask.Run(() =>
/// {
///     //Database and Feature Class .
///     using (Geodatabase geodatabase = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(@"C:\Data\Test13.gdb"))))
///     using (FeatureClass featureClass = geodatabase.OpenDataset<FeatureClass>("Parcels"))
///     {
///  
///         double xyFactor = ((ProjectedCoordinateSystem)featureClass.GetDefinition().GetSpatialReference()).Unit.ConversionFactor;
///         string shapeField = featureClass.GetDefinition().GetShapeField();
///  
///         //Define the Search and Update Cursor Parameters.
///         SpatialQueryFilter queryFilter = new SpatialQueryFilter
///         {
///             WhereClause = "LandParcel = 'EXAMPLE'"
///         };
///  
///         using (RowCursor rowCursor = featureClass.Search(queryFilter, false))
///         using (UpdateCursor updateCursor = featureClass.Update(null))
///         {
///             while (rowCursor.MoveNext())
///             {
///                 using (Feature feature = (Feature)rowCursor.Current)
///                 {
///                     using (Geometry geometry = feature.GetShape())
///                     {
///  
///                         //Get the Values to enter into the fields.
///                         double converToTextLength = Math.Round((geometry.Length / xyFactor), 5);
///                         double convertToTextArea = Math.Round((geometry.Area / (xyFactor * xyFactor)), 5);
///  
///                         //Set the Values in the Shape Length and Shape Area Fields.
///                         try
///                         {
///                             feature["Shape_Length"] = converToTextLength;
///                             feature["Shape_Area"] = convertToTextArea;
///                         }
///                         catch (Exception e)
///                         {
///                             //Exception Caused by Length or Area containing invalid characters.
///                         }
///                         updateCursor.Update(feature);
///                     }
///                 }
///             }
///         }
///     }
/// });
/// ]]> 
/// </code>
/// </example> 
public sealed class UpdateCursor : CoreObjectsBase
{
    /// <summary>
    /// Row layout is read once from the cursor handle and reused for every row that MoveNext wraps.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly RowInfo _rowInfo;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Row _currentRow;

    /// <summary>
    /// Cached across rows and passed by ref, so the row wrapper can fill it in on the first row and
    /// reuse it on later ones.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Guid? _featureClassExt;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly SpatialReference _spatialReference;

    /// <exclude/>
    /// <summary>
    /// Not applicable for this subclass
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
        return Guid.Empty;
    }

    /// <summary>
    /// A zero handle is rejected before Attach, so Handle is never zero once the cursor has been
    /// built.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UpdateCursor(IntPtr cursorHandle, SpatialReference spatialReference = null)
    {
        if (cursorHandle == IntPtr.Zero)
        {
            throw new ArgumentNullException(nameof(cursorHandle));
        }

        Attach(cursorHandle);
        _rowInfo = GeodatabaseUtil.CreateRowInfo(cursorHandle);
        // A null spatial reference is allowed and is handed unchanged to every row wrapper.
        _spatialReference = spatialReference;
    }

    /// <summary>
    /// Gets the current row.
    /// </summary>
    /// <value>The current row.</value>
    public Row Current => _currentRow;

    /// <summary>
    /// Advances the cursor to the next row in the result set.
    /// </summary>
    /// <returns><see langword="false"/> when the last row has been found; otherwise <see langword="true"/>.</returns>
    public bool MoveNext()
    {
        ValidateCall();
        try
        {
            // A zero handle from the native cursor means the results are exhausted.
            IntPtr rowHandle = ArcGIS.Core.Internal.Interop.RowCursor.RowCursor_Next(Handle);
            bool hasRow = (rowHandle != IntPtr.Zero);
            // Current is reset to null at the end, so a caller reading Current after MoveNext
            // returns false gets null, not the last row.
            _currentRow = hasRow ? GeodatabaseUtil.CreateRowWrapper(rowHandle, _rowInfo, ref _featureClassExt, _spatialReference) : null;
            return hasRow;
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Updates the row at the current position of the cursor.
    /// </summary>
    /// <remarks>Only changed fields will be updated in the data store. The update is not committed in the data store until 
    /// Marshal.ReleaseComObject() is called on the cursor.</remarks>
    /// <param name="row">The row containing the changes to store in the data store.</param>
    public void Update(Row row)
    {
        // Both wrappers are checked before the native call so a disposed row or cursor fails in
        // managed code instead of passing a dead handle.
        GeodatabaseUtil.ThrowIfArgumentIsNull(row, nameof(row));
        ValidateCall();
        row.ValidateCall();
        try
        {
            Interop.UpdateCursor.UpdateCursor_Update(Handle, row.Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }
}
