using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.Mapping
{
  /// <summary>
  /// A feature class whose features are dimensions: measured lengths drawn on the map.
  /// </summary>
  public sealed class DimensionFeatureClass : FeatureClass
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DimensionFeatureClass(IntPtr featureClassHandle, Datastore datastore, QueryLayerInfo queryLayerInfo = null)
      : base(featureClassHandle, datastore, queryLayerInfo)
    {
    }

    /// <summary>The definition of the dimension feature class.</summary>
    public new DimensionFeatureClassDefinition GetDefinition()
    {
      return CreateDefinition() as DimensionFeatureClassDefinition;
    }
  }

  /// <summary>
  /// The schema of a dimension feature class: its reference scale and dimension styles.
  /// </summary>
  public sealed class DimensionFeatureClassDefinition : FeatureClassDefinition
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DimensionFeatureClassDefinition(IntPtr definitionHandle, Datastore datastore, bool isFullDefinition)
      : base(definitionHandle, datastore, isFullDefinition)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
      Interop.IncrementReference(Handle);
      return new DimensionFeatureClassDefinition(Handle, Datastore, IsFullDefinition);
    }

    private T Call<T>(Func<IDimensionFeatureClassDefinitionIOP, T> call)
    {
      ValidateCall();
      try
      {
        return call(Interop.DimensionFeatureClassDefinition);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The scale at which the dimensions have their stored size.</summary>
    public double GetReferenceScale() => Call(i => i.DimensionFeatureClassDefinition_GetReferenceScale(Handle));

    /// <summary>The units of the reference scale.</summary>
    public Unit GetReferenceScaleUnits() => Unit.ConstructFromXml(Call(i => i.DimensionFeatureClassDefinition_GetReferenceScaleUnit(Handle)));

    /// <summary>The dimension styles of the feature class.</summary>
    public IReadOnlyList<CIMDimensionStyle> GetDimensionStyles()
      => ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<CIMDimensionStyle[]>(Call(i => i.DimensionFeatureClassDefinition_GetDimensionStyles(Handle)), false) ?? Array.Empty<CIMDimensionStyle>();
  }

  /// <summary>
  /// A feature of a dimension feature class.
  /// </summary>
  public sealed class DimensionFeature : Feature
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DimensionFeature(IntPtr featureHandle, TableDefinition tableDefinition = null) : base(featureHandle, tableDefinition)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DimensionFeature(IntPtr featureHandle, RowInfo rowInfo, SpatialReference spatialReference)
      : base(featureHandle, rowInfo, spatialReference)
    {
    }

    /// <summary>The id of the dimension style of the feature.</summary>
    public int GetStyleID()
    {
      ValidateCall();
      return Interop.DimensionFeature.DimensionFeature_GetStyleID(Handle);
    }
  }

  /// <summary>
  /// A feature class that catalogs other datasets: each feature is the footprint of an item.
  /// </summary>
  public sealed class CatalogDataset : FeatureClass
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal CatalogDataset(IntPtr featureClassHandle, Datastore datastore, QueryLayerInfo queryLayerInfo = null)
      : base(featureClassHandle, datastore, queryLayerInfo)
    {
    }

    /// <summary>The definition of the catalog dataset.</summary>
    public new CatalogDatasetDefinition GetDefinition()
    {
      return CreateDefinition() as CatalogDatasetDefinition;
    }
  }

  /// <summary>The schema of a catalog dataset.</summary>
  public sealed class CatalogDatasetDefinition : FeatureClassDefinition
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal CatalogDatasetDefinition(IntPtr definitionHandle, Datastore datastore, bool isFullDefinition)
      : base(definitionHandle, datastore, isFullDefinition)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
      Interop.IncrementReference(Handle);
      return new CatalogDatasetDefinition(Handle, Datastore, IsFullDefinition);
    }
  }

  /// <summary>A feature of a catalog dataset.</summary>
  public sealed class CatalogDatasetFeature : Feature
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal CatalogDatasetFeature(IntPtr featureHandle, RowInfo rowInfo, SpatialReference spatialReference)
      : base(featureHandle, rowInfo, spatialReference)
    {
    }
  }
}
