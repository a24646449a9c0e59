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
  /// A feature class whose features are annotation: text graphics placed on the map.
  /// </summary>
  public sealed class AnnotationFeatureClass : FeatureClass
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AnnotationFeatureClass(IntPtr featureClassHandle, Datastore datastore, QueryLayerInfo queryLayerInfo = null)
      : base(featureClassHandle, datastore, queryLayerInfo)
    {
    }

    /// <summary>The definition of the annotation feature class.</summary>
    public new AnnotationFeatureClassDefinition GetDefinition()
    {
      return CreateDefinition() as AnnotationFeatureClassDefinition;
    }
  }

  /// <summary>
  /// The schema of an annotation feature class: its reference scale, symbols, label classes and
  /// placement properties, and the feature class it is linked to.
  /// </summary>
  public sealed class AnnotationFeatureClassDefinition : FeatureClassDefinition
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AnnotationFeatureClassDefinition(IntPtr definitionHandle, Datastore datastore, bool isFullDefinition)
      : base(definitionHandle, datastore, isFullDefinition)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
      Interop.IncrementReference(Handle);
      return new AnnotationFeatureClassDefinition(Handle, Datastore, IsFullDefinition);
    }

    private T Call<T>(Func<IAnnotationFeatureClassDefintionIOP, T> call)
    {
      ValidateCall();
      try
      {
        return call(Interop.AnnotationFeatureClassDefinition);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The scale at which the text has its stored size.</summary>
    public double GetReferenceScale() => Call(i => i.AnnotationFeatureClassDefinition_GetReferenceScale(Handle));

    /// <summary>The units of the reference scale.</summary>
    public Unit GetReferenceScaleUnits() => Unit.ConstructFromXml(Call(i => i.AnnotationFeatureClassDefinition_GetReferenceScaleUnit(Handle)));

    /// <summary>Whether each annotation feature must name a symbol.</summary>
    public bool IsSymbolIDRequired() => Call(i => i.AnnotationFeatureClassDefinition_IsSymbolIDRequired(Handle));

    /// <summary>Whether annotation is made when a linked feature is made.</summary>
    public bool IsAutoCreate() => Call(i => i.AnnotationFeatureCLassDefinition_IsAutoCreate(Handle));

    /// <summary>Whether annotation moves when the shape of its linked feature changes.</summary>
    public bool IsUpdatedOnShapeChange() => Call(i => i.AnnotationFeatureCLassDefinition_IsUpdatedOnShapeChange(Handle));

    /// <summary>The symbols the annotation can use.</summary>
    public IReadOnlyList<CIMSymbolIdentifier> GetSymbolCollection()
      => ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<CIMSymbolIdentifier[]>(Call(i => i.AnnotationFeatureClassDefinition_GetSymbols(Handle)), false) ?? Array.Empty<CIMSymbolIdentifier>();

    /// <summary>The label classes the annotation was made with.</summary>
    public IReadOnlyList<CIMLabelClass> GetLabelClassCollection()
      => ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<CIMLabelClass[]>(Call(i => i.AnnotationFeatureClassDefinition_GetLabelClasses(Handle)), false) ?? Array.Empty<CIMLabelClass>();

    /// <summary>The placement engine's general properties.</summary>
    public CIMGeneralPlacementProperties GetGeneralPlacementProperties()
      => ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(Call(i => i.AnnotationFeatureClassDefinition_GetGeneralPlacementProperties(Handle))) as CIMGeneralPlacementProperties;

    /// <summary>The definition of the feature class the annotation is linked to, or null.</summary>
    public FeatureClassDefinition GetLinkedFeatureClassDefinition()
    {
      IntPtr handle = Call(i => i.AnnotationFeatureClassDefinition_GetLinkedFeatureClassDefinition(Handle, Datastore?.Handle ?? IntPtr.Zero));
      return handle == IntPtr.Zero ? null : GeodatabaseUtil.CreateFeatureClassDefinitionWrapper(handle, Datastore, true);
    }
  }

  /// <summary>
  /// A feature of an annotation feature class.
  /// </summary>
  public sealed partial class AnnotationFeature : Feature
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AnnotationFeature(IntPtr featureHandle, TableDefinition tableDefinition = null) : base(featureHandle, tableDefinition)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AnnotationFeature(IntPtr featureHandle, RowInfo rowInfo, SpatialReference spatialReference)
      : base(featureHandle, rowInfo, spatialReference)
    {
    }

    /// <summary>The status of the annotation: placed or unplaced.</summary>
    public AnnotationStatus GetStatus()
    {
      ValidateCall();
      return Interop.AnnotationFeature.AnnotationFeature_GetStatus(Handle);
    }

    /// <summary>The id of the annotation class of the feature.</summary>
    public int GetAnnotationClassID()
    {
      ValidateCall();
      return Interop.AnnotationFeature.AnnotationFeature_GetAnnotationClassID(Handle);
    }

    /// <summary>Sets the id of the annotation class of the feature.</summary>
    public void SetAnnotationClassID(int annotationClassID)
    {
      ValidateCall();
      Interop.AnnotationFeature.AnnotationFeature_SetAnnotationClassID(Handle, annotationClassID);
    }

    /// <summary>Sets the status of the annotation: placed or unplaced.</summary>
    public void SetStatus(AnnotationStatus status)
    {
      ValidateCall();
      Interop.AnnotationFeature.AnnotationFeature_SetStatus(Handle, status);
    }

    /// <summary>Sets the text graphic that the annotation draws (its text, symbol and shape).</summary>
    public void SetGraphic(CIMTextGraphic graphic)
    {
      ValidateCall();
      if (graphic == null)
        throw new ArgumentNullException(nameof(graphic));
      Interop.AnnotationFeature.AnnotationFeature_SetGraphic(Handle, graphic.ToXml());
    }
  }
}
