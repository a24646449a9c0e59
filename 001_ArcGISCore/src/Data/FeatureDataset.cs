using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A collection of feature classes that share a spatial reference.
  /// </summary>
  public sealed class FeatureDataset : Dataset
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal FeatureDataset(IntPtr featureDatasetHandle, Datastore datastore) : base(featureDatasetHandle, datastore)
    {
    }

    public override DatasetType Type => DatasetType.FeatureDataset;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Definition CreateWrapperForDefinitionHandle()
    {
      return GetDefinition();
    }

    /// <summary>The definition of the feature dataset.</summary>
    public new FeatureDatasetDefinition GetDefinition()
    {
      return new FeatureDatasetDefinition(GetDefinitionHandle(), GetDatastoreInternal());
    }
  }

  /// <summary>
  /// The definition of a feature dataset: its extent and spatial reference.
  /// </summary>
  public sealed class FeatureDatasetDefinition : Definition
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal FeatureDatasetDefinition(IntPtr definitionHandle, Datastore datastore) : base(definitionHandle)
    {
      Datastore = datastore;
    }

    public override DatasetType DatasetType => DatasetType.FeatureDataset;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
      Interop.IncrementReference(Handle);
      return new FeatureDatasetDefinition(Handle, Datastore);
    }

    /// <summary>The spatial reference of the feature dataset.</summary>
    public SpatialReference GetSpatialReference()
    {
      ValidateCall();
      try
      {
        IntPtr handle = Interop.FeatureDatasetDefinition.FeatureDatasetDefinition_GetSpatialReference(Handle);
        return handle == IntPtr.Zero ? null : SpatialReference.Create(handle);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The extent of the feature dataset.</summary>
    public Envelope GetExtent()
    {
      ValidateCall();
      try
      {
        IntPtr handle = Interop.FeatureDatasetDefinition.FeatureDatasetDefinition_GetExtent(Handle);
        return handle == IntPtr.Zero ? null : Interop.CreateGeometryWrapperOnHandle(handle) as Envelope;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}
