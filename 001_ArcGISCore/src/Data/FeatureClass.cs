using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A table whose rows are features: each has a shape in the feature class's spatial reference.
  /// </summary>
  public class FeatureClass : Table
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal FeatureClass() : base()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal FeatureClass(IntPtr featureClassHandle, Datastore datastore, QueryLayerInfo queryLayerInfo = null)
      : base(featureClassHandle, datastore, queryLayerInfo)
    {
    }

    /// <summary>The definition (schema) of the feature class.</summary>
    public new FeatureClassDefinition GetDefinition()
    {
      return CreateDefinition() as FeatureClassDefinition;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Definition CreateDefinition()
    {
      return GeodatabaseUtil.CreateFeatureClassDefinitionWrapper(GetDefinitionHandle(), GetDatastoreInternal(), true);
    }

    public override DatasetType Type => DatasetType.FeatureClass;

    /// <summary>
    /// The extent of the features.
    /// </summary>
    public Envelope GetExtent()
    {
      using (var definition = GetDefinition())
        return definition.GetExtent();
    }

    /// <summary>
    /// The feature dataset the feature class belongs to, or null.
    /// </summary>
    public FeatureDataset GetFeatureDataset()
    {
      ValidateCall();
      try
      {
        IntPtr handle = Interop.FeatureClass.FeatureClass_GetFeatureDataset(Handle);
        return handle == IntPtr.Zero ? null : new FeatureDataset(handle, GetDatastoreInternal());
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The feature of the object ID; null when none has it.</summary>
    public Feature GetFeatureById(long objectId)
    {
      using (RowCursor cursor = Search(new QueryFilter { ObjectIDs = new[] { objectId } }, false))
        return cursor.MoveNext() ? cursor.Current as Feature : null;
    }

    /// <summary>
    /// Creates a feature from the row buffer.
    /// </summary>
    public new Feature CreateRow(RowBuffer rowBuffer)
    {
      return (Feature)base.CreateRow(rowBuffer);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Row CreateSpecificRow(RowBuffer rowBuffer)
    {
      // The feature takes the kind of its feature class (annotation, dimension, ...), as the rows
      // of a cursor do.
      Guid? featureClassExt = null;
      RowInfo rowInfo = Definition == null ? GeodatabaseUtil.CreateRowInfo(Handle) : GeodatabaseUtil.CreateRowInfo(Definition.GetFieldsInternal());
      return GeodatabaseUtil.CreateRowWrapper(Interop.Table.Table_CreateRow(Handle, rowBuffer.Handle), rowInfo, ref featureClassExt, GetSpatialReference());
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override string GetShapeFieldName()
    {
      using (var definition = GetDefinition())
        return definition.GetShapeFieldInternal();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override SpatialReference GetSpatialReference()
    {
      using (var definition = GetDefinition())
        return definition.GetSpatialReference();
    }
  }

  /// <summary>
  /// The schema of a feature class: the table's fields plus its shape field, shape type and
  /// spatial reference.
  /// </summary>
  public class FeatureClassDefinition : TableDefinition
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal FeatureClassDefinition(IntPtr featureClassDefinitionHandle, Datastore datastore, bool isFullDefinition)
      : base(featureClassDefinitionHandle, datastore, isFullDefinition)
    {
    }

    public override DatasetType DatasetType => DatasetType.FeatureClass;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
      Interop.IncrementReference(Handle);
      return new FeatureClassDefinition(Handle, Datastore, IsFullDefinition);
    }

    /// <summary>The name of the shape field.</summary>
    public string GetShapeField()
    {
      ValidateCall();
      return GetShapeFieldInternal();
    }

    internal string GetShapeFieldInternal()
    {
      try
      {
        return Interop.FeatureClassDefinition.FeatureClassDefinition_GetShapeField(Handle);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The geometry type of the shapes.</summary>
    public GeometryType GetShapeType()
    {
      ValidateCall();
      try
      {
        return GeodatabaseUtil.TranslateGeometryType(Interop.FeatureClassDefinition.FeatureClassDefinition_GetShapeType(Handle));
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The spatial reference of the shapes; null when it is not known.</summary>
    public SpatialReference GetSpatialReference()
    {
      ValidateCall();
      try
      {
        IntPtr handle = Interop.FeatureClassDefinition.FeatureClassDefinition_GetSpatialReference(Handle, IntPtr.Zero);
        return handle == IntPtr.Zero ? null : SpatialReference.Create(handle);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The extent of the features.</summary>
    public Envelope GetExtent()
    {
      ValidateCall();
      try
      {
        IntPtr handle = Interop.FeatureClassDefinition.FeatureClassDefinition_GetExtent(Handle);
        return handle == IntPtr.Zero ? null : Interop.CreateGeometryWrapperOnHandle(handle) as Envelope;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>Whether the shapes have z values.</summary>
    public bool HasZ()
    {
      ValidateCall();
      return Interop.FeatureClassDefinition.FeatureClassDefinition_HasZ(Handle);
    }

    /// <summary>Whether the shapes have m values.</summary>
    public bool HasM()
    {
      ValidateCall();
      return Interop.FeatureClassDefinition.FeatureClassDefinition_HasM(Handle);
    }

    /// <summary>The name of the field that holds the shapes' areas, or empty.</summary>
    public string GetAreaField()
    {
      ValidateCall();
      return Interop.FeatureClassDefinition.FeatureClassDefinition_GetAreaField(Handle);
    }

    /// <summary>The name of the field that holds the shapes' lengths, or empty.</summary>
    public string GetLengthField()
    {
      ValidateCall();
      return Interop.FeatureClassDefinition.FeatureClassDefinition_GetLengthField(Handle);
    }
  }
}
