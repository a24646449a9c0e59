/*
 * Wraps a native feature dataset handle so that datasets inside it can be opened by name and its
 * definition can be read. OpenDataset picks a native getter from the requested generic type, wraps
 * the returned handle, and then checks the wrapper against that type. FeatureDatasetDefinition
 * reads the spatial reference and the extent through its own handle. Each native call turns a
 * COMException into a geodatabase exception.
 */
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
      // The base class gets a FeatureDatasetDefinition here, and each call builds a new wrapper.
      return GetDefinition();
    }

    /// <summary>The definition of the feature dataset.</summary>
    public new FeatureDatasetDefinition GetDefinition()
    {
      return new FeatureDatasetDefinition(GetDefinitionHandle(), GetDatastoreInternal());
    }

    /// <summary>
    /// Opens a dataset of this feature dataset by name: a feature class (annotation and dimension
    /// classes included), a relationship class, a utility network, a topology or a parcel fabric.
    /// </summary>
    public T OpenDataset<T>(string name) where T : Dataset
    {
      ValidateCall();
      // A null or blank name becomes empty and is rejected. For example, "  roads " opens "roads",
      // while "   " throws ArgumentException.
      string trimmedName = name?.Trim() ?? string.Empty;
      if (trimmedName.Length == 0)
        throw new ArgumentException("The name of the dataset is empty.", nameof(name));

      Datastore datastore = GetDatastoreInternal();
      Dataset dataset;
      try
      {
        // IsAssignableFrom lets subclasses of FeatureClass take the feature class getter. The
        // other branches compare types exactly, so any other T reaches the final throw.
        if (typeof(FeatureClass).IsAssignableFrom(typeof(T)))
          dataset = GeodatabaseUtil.CreateTableWrapper(Interop.FeatureDataset.FeatureDataset_GetFeatureClass(Handle, trimmedName, out Guid _), true, datastore);
        else if (typeof(T) == typeof(RelationshipClass))
          dataset = new RelationshipClass(Interop.FeatureDataset.FeatureDataset_GetRelationshipClass(Handle, trimmedName), datastore);
        else if (typeof(T) == typeof(UtilityNetwork.UtilityNetwork))
          dataset = new UtilityNetwork.UtilityNetwork(Interop.FeatureDataset.FeatureDataset_GetUtilityNetwork(Handle, trimmedName), datastore);
        else if (typeof(T) == typeof(Topology.Topology))
          dataset = new Topology.Topology(Interop.FeatureDataset.FeatureDataset_GetTopology(Handle, trimmedName), datastore);
        else if (typeof(T) == typeof(Parcels.ParcelFabric))
          dataset = new Parcels.ParcelFabric(Interop.FeatureDataset.FeatureDataset_GetParcelFabric(Handle, trimmedName), datastore);
        else
          throw new InvalidOperationException($"Opening a {typeof(T).Name} from a feature dataset is not supported.");
      }
      catch (COMException comException)
      {
        // The InvalidOperationException thrown in the try is not a COMException, so it passes
        // through unchanged.
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }

      // A feature class getter can return a wrapper of another FeatureClass subclass. For example,
      // if T is an annotation class but the name is a plain feature class, the wrapper fails this
      // test.
      if (dataset is T result)
        return result;
      // The mismatched wrapper is disposed before the throw, so it does not stay open.
      dataset?.Dispose();
      throw new InvalidOperationException($"The dataset {trimmedName} is not a {typeof(T).Name}.");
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
      // The extra native reference lets the clone and this definition be disposed apart.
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
        // A zero handle gives null, not a wrapper on nothing.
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
        // The as cast gives null when the native geometry does not wrap as an Envelope.
        return handle == IntPtr.Zero ? null : Interop.CreateGeometryWrapperOnHandle(handle) as Envelope;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}
