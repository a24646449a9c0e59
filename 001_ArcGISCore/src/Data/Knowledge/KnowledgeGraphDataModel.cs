using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using COMException = System.Runtime.InteropServices.COMException;
namespace ArcGIS.Core.Data.Knowledge;

/// <summary>
/// An abstract class that contains the schema information for a knowledge graph named object type.
/// </summary>
public abstract class KnowledgeGraphNamedObjectType : CoreObjectsBase
{
  /// <summary>
  /// Initializes a new instance of the <see cref="KnowledgeGraphNamedObjectType"/> class.
  /// </summary>
  /// <param name="namedObjectTypeHandle"> the Handle value.</param>
  /// <exception cref="ArgumentNullException">Thrown when handle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphNamedObjectType(IntPtr namedObjectTypeHandle)
  {
    // A zero handle is rejected before Attach, so every member can assume it has a live native
    // handle. The same guard is repeated in every wrapper constructor below.
    if (namedObjectTypeHandle == IntPtr.Zero)
      throw new ArgumentNullException(nameof(namedObjectTypeHandle));

    Attach(namedObjectTypeHandle);
  }

  /// <summary>
  /// GetCLSID returns Guid.Empty as the base COM objects are being constructed internally.
  /// </summary>
  /// <returns>An empty Globally unique identifier (Guid).</returns>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  protected override Guid GetCLSID()
  {
    // none of the base classes are CoCreatable
    return Guid.Empty;
  }

  /// <summary>
  /// Returns the name of the named object type.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public string GetName()
  {
    // Every accessor calls ValidateCall before touching Handle, and every native call is wrapped.
    // Only COMException is turned into a geodatabase exception; other exceptions pass through
    // unchanged.
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_NamedObjectTypeGetName(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns whether the named object type has a property with an object id.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public bool GetHasObjectID()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_NamedObjectTypeGetHasOID(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns the object id property name of the named object type.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public string GetObjectIDPropertyName()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_NamedObjectTypeGetOIDPropertyName(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns the alias of the named object type.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public string GetAliasName()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_NamedObjectTypeGetAliasName(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns the role of the named object type.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public KnowledgeGraphNamedObjectTypeRole GetRole()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_NamedObjectTypeGetRole(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns the properties of the named object type.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public IReadOnlyList<KnowledgeGraphProperty> GetProperties()
  {
    ValidateCall();
    try
    {
      // The native collection is copied into a managed list by index, 0 to count-1. The result is
      // a snapshot and does not track later schema changes.
      var properties = new KnowledgeGraphProperties(ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_NamedObjectTypeGetProperties(Handle));
      var propertyList = new List<KnowledgeGraphProperty>();

      // The count is read once, before the loop. A count of zero yields an empty list.
      int n = properties.GetCount();
      for (int i = 0; i < n; i++)
        propertyList.Add(properties[i]);

      return propertyList;
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns whether the named object type is a strict type; which means all non-nullable properties have to be set.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public bool GetIsStrict()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_NamedObjectTypeGetIsStrict(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns whether the named object type is a spatial table; which means the shape field is set up.
  /// </summary>
  public bool GetIsSpatial()
    => GetShapeDefinition().GeometryType != GeometryType.Unknown;

  /// <summary>
  /// Returns the shape definition of the named object type.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public (GeometryType GeometryType, SpatialReference SpatialReference) GetShapeDefinition()
  {
    ValidateCall();

    // Probing the shape field first means a non-spatial type never reaches the native
    // shape-definition call. It returns (Unknown, null), so callers must handle a null spatial
    // reference.
    if (string.IsNullOrEmpty(GetShapeField()))
      // non-spatial tables do not have a shape definition
      return new (GeometryType.Unknown, null);

    try
    {
      // The native call writes the geometry type as a raw integer through the out parameter. It is
      // converted to a GeometryType only after the call returns, together with the spatial
      // reference.
      var geomType = 0;
      // SpatialReference.Create wraps the handle returned by the shape-definition call, and this
      // happens only for types that have a shape field.
      var sr = SpatialReference.Create(ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_NamedObjectTypeGetShapeDef(Handle, out geomType));

      return new (GeodatabaseUtil.TranslateGeometryType(geomType), sr);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns the shape field name of the named object type.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public string GetShapeField()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_NamedObjectTypeGetShapeField(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }
}

/// <summary>
/// A class that contains the schema information for an entity type in a knowledge graph dataset.
/// </summary>
public sealed class KnowledgeGraphEntityType : KnowledgeGraphNamedObjectType
{
  /// <summary>
  /// Initializes a new instance of the <see cref="KnowledgeGraphEntityType"/> class.
  /// </summary>
  /// <param name="entityTypeHandle">The <see cref="IntPtr"/> that represents the handle to the knowledge graph entity type.</param>
  /// <exception cref="ArgumentNullException">Thrown when entityTypeHandle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphEntityType(IntPtr entityTypeHandle)
      : base(entityTypeHandle)
  { }
}

internal sealed class KnowledgeGraphEntityTypes : CoreObjectsBase
{
  /// <summary>
  /// Initializes an instance of the <see cref="KnowledgeGraphEntityTypes"/> class.
  /// </summary>
  /// <param name="entityTypesHandle"> the Handle value.</param>
  /// <exception cref="ArgumentNullException">Thrown when handle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphEntityTypes(IntPtr entityTypesHandle)
  {
    if (entityTypesHandle == IntPtr.Zero)
      throw new ArgumentNullException(nameof(entityTypesHandle));

    Attach(entityTypesHandle);
  }

  /// <summary>
  /// GetCLSID returns Guid.Empty as the base COM objects are being constructed internally.
  /// </summary>
  /// <returns>An empty Globally unique identifier (Guid).</returns>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  protected override Guid GetCLSID()
  {
    // none of the base classes are CoCreatable
    return Guid.Empty;
  }

  internal IReadOnlyList<string> GetNames()
  {
    ValidateCall();
    try
    {
      // A null array from native code becomes an empty list, so an empty schema produces an empty
      // dictionary rather than a NullReferenceException.
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_EntityTypesGetNames(Handle)?.ToList() ?? new List<string>();
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// This lookup is by name, and each access builds a new wrapper around a freshly returned native
  /// handle. Repeated lookups therefore give distinct objects.
  /// </summary>
  internal KnowledgeGraphEntityType this[string typeName]
  {
    get { 
      ValidateCall();
      try
      {
        var entityTypeHandle = ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_EntityTypesGetEntityType(Handle, typeName);
        return new KnowledgeGraphEntityType(entityTypeHandle);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }
  }
}

/// <summary>
/// A class that contains the schema information for an endpoint of a relationship type in a knowledge graph dataset.
/// </summary>
public sealed class KnowledgeGraphEndPoint : CoreObjectsBase
{
  /// <summary>
  /// Initializes a new instance of the <see cref="KnowledgeGraphEndPoint"/> class.
  /// </summary>
  /// <param name="endPointHandle">The <see cref="IntPtr"/> that represents the handle to the knowledge graph endpoint.</param>
  /// <exception cref="ArgumentNullException">Thrown when endPointHandle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphEndPoint(IntPtr endPointHandle)
  {
    if (endPointHandle == IntPtr.Zero)
      throw new ArgumentNullException(nameof(endPointHandle));

    Attach(endPointHandle);
  }

  /// <summary>
  /// GetCLSID returns Guid.Empty as the base COM objects are being constructed internally.
  /// </summary>
  /// <returns>An empty Globally unique identifier (Guid).</returns>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  protected override Guid GetCLSID()
  {
    // none of the base classes are CoCreatable
    return Guid.Empty;
  }

  /// <summary>
  /// Returns the name of the origin entity type of the endpoint.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public string GetOriginEntityTypeName()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_EndPointGetOriginEntityTypeName(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns the name of the destination entity type of the endpoint.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public string GetDestinationEntityTypeName()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_EndPointGetDestinationEntityTypeName(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }
}

internal sealed class KnowledgeGraphEndPoints : CoreObjectsBase
{
  /// <summary>
  /// Initializes an instance of the <see cref="KnowledgeGraphEndPoints"/> class.
  /// </summary>
  /// <param name="endPointsHandle"> the Handle value.</param>
  /// <exception cref="ArgumentNullException">Thrown when handle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphEndPoints(IntPtr endPointsHandle)
  {
    if (endPointsHandle == IntPtr.Zero)
      throw new ArgumentNullException(nameof(endPointsHandle));

    Attach(endPointsHandle);
  }

  /// <summary>
  /// GetCLSID returns Guid.Empty as the base COM objects are being constructed internally.
  /// </summary>
  /// <returns>An empty Globally unique identifier (Guid).</returns>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  protected override Guid GetCLSID()
  {
    // none of the base classes are CoCreatable
    return Guid.Empty;
  }

  internal int GetCount()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_EndPointsGetCount(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// The index is passed to native code unchecked. An out-of-range index shows up as a translated
  /// COMException or as a zero handle, which makes the constructor throw ArgumentNullException.
  /// </summary>
  internal KnowledgeGraphEndPoint this[int index]
  {
    get { 
      ValidateCall();
      try
      {
        var endPointHandle = ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_EndPointsGetEndPoint(Handle, index);
        return new KnowledgeGraphEndPoint(endPointHandle);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }
  }
}

/// <summary>
/// A class that contains the schema information for a relationship type in a knowledge graph dataset.
/// </summary>
public sealed class KnowledgeGraphRelationshipType : KnowledgeGraphNamedObjectType
{
  /// <summary>
  /// Initializes a new instance of the <see cref="KnowledgeGraphRelationshipType"/> class.
  /// </summary>
  /// <param name="relTypeHandle">The <see cref="IntPtr"/> that represents the handle to the knowledge graph relationship type.</param>
  /// <exception cref="ArgumentNullException">Thrown when relTypeHandle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphRelationshipType(IntPtr relTypeHandle)
      : base(relTypeHandle)
  { }

  /// <summary>
  /// Returns the endpoints of the relationship type.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public IReadOnlyList<KnowledgeGraphEndPoint> GetEndPoints()
  {
    ValidateCall();
    try
    {
      // Endpoints are copied the same way as properties: read the count once, then fetch each
      // endpoint by index into a new list.
      var endPoints = new KnowledgeGraphEndPoints(ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_RelationshipTypeGetEndPoints(Handle));
      var endPointList = new List<KnowledgeGraphEndPoint>();

      // A relationship type with no endpoints yields an empty list, not null.
      int n = endPoints.GetCount();
      for (int i = 0; i < n; i++)
        endPointList.Add(endPoints[i]);

      return endPointList;
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }
}

internal sealed class KnowledgeGraphRelationshipTypes : CoreObjectsBase
{
  /// <summary>
  /// Initializes an instance of the <see cref="KnowledgeGraphRelationshipTypes"/> class.
  /// </summary>
  /// <param name="relTypesHandle"> the Handle value.</param>
  /// <exception cref="ArgumentNullException">Thrown when handle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphRelationshipTypes(IntPtr relTypesHandle)
  {
    if (relTypesHandle == IntPtr.Zero)
      throw new ArgumentNullException(nameof(relTypesHandle));

    Attach(relTypesHandle);
  }

  /// <summary>
  /// GetCLSID returns Guid.Empty as the base COM objects are being constructed internally.
  /// </summary>
  /// <returns>An empty Globally unique identifier (Guid).</returns>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  protected override Guid GetCLSID()
  {
    // none of the base classes are CoCreatable
    return Guid.Empty;
  }

  internal IReadOnlyList<string> GetNames()
  {
    ValidateCall();
    try
    {
      // A null array from native code becomes an empty list, just as it does for entity type
      // names.
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_RelationshipTypesGetNames(Handle)?.ToList() ?? new List<string>();
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// This works like the entity type indexer: each access makes a new wrapper, and a zero handle
  /// from native code makes the constructor throw.
  /// </summary>
  internal KnowledgeGraphRelationshipType this[string typeName]
  {
    get { 
      ValidateCall();
      try
      {
        var relTypeHandle = ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_RelationshipTypesGetRelationshipType(Handle, typeName);
        return new KnowledgeGraphRelationshipType(relTypeHandle);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }
  }
}

/// <summary>
/// A class that contains the schema information for identifier generation in a knowledge graph dataset.
/// </summary>
public sealed class KnowledgeGraphIdentifierGeneration : CoreObjectsBase
{
  /// <summary>
  /// Initializes a new instance of the <see cref="KnowledgeGraphIdentifierGeneration"/> class.
  /// </summary>
  /// <param name="identifierGenerationHandle">The <see cref="IntPtr"/> that represents the handle to the knowledge graph identifier generation.</param>
  /// <exception cref="ArgumentNullException">Thrown when identifierGenerationHandle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphIdentifierGeneration(IntPtr identifierGenerationHandle)
  {
    if (identifierGenerationHandle == IntPtr.Zero)
      throw new ArgumentNullException(nameof(identifierGenerationHandle));

    Attach(identifierGenerationHandle);
  }

  /// <summary>
  /// GetCLSID returns Guid.Empty as the base COM objects are being constructed internally.
  /// </summary>
  /// <returns>An empty Globally unique identifier (Guid).</returns>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  protected override Guid GetCLSID()
  {
    // none of the base classes are CoCreatable
    return Guid.Empty;
  }

  /// <summary>
  /// Returns the method generation hint of the identifier.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public KnowledgeGraphUUIDMethodHint GetMethodHint()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_IdentifierGenerationGetMethodHint(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }
}

/// <summary>
/// An abstract class that contains the schema information for identifier info in a knowledge graph dataset.
/// </summary>
public abstract class KnowledgeGraphIdentifierInfo : CoreObjectsBase
{
  /// <summary>
  /// Initializes a new instance of the <see cref="KnowledgeGraphIdentifierInfo"/> class.
  /// </summary>
  /// <param name="identifierInfoHandle">The <see cref="IntPtr"/> that represents the handle to the knowledge graph identifier info.</param>
  /// <exception cref="ArgumentNullException">Thrown when identifierInfoHandle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphIdentifierInfo(IntPtr identifierInfoHandle)
  {
    if (identifierInfoHandle == IntPtr.Zero)
      throw new ArgumentNullException(nameof(identifierInfoHandle));

    Attach(identifierInfoHandle);
  }

  /// <summary>
  /// GetCLSID returns Guid.Empty as the base COM objects are being constructed internally.
  /// </summary>
  /// <returns>An empty Globally unique identifier (Guid).</returns>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  protected override Guid GetCLSID()
  {
    // none of the base classes are CoCreatable
    return Guid.Empty;
  }

  /// <summary>
  /// Returns the identifier generation.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public KnowledgeGraphIdentifierGeneration GetIdentifierGeneration()
  {
    ValidateCall();
    try
    {
      // A zero generation handle makes the constructor throw ArgumentNullException, which is not
      // translated.
      return new KnowledgeGraphIdentifierGeneration(ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_IdentifierInfoGetIdentifierGeneration(Handle));
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }
}

/// <summary>
/// A class that contains the schema information for native identifier in a knowledge graph dataset.
/// </summary>
public sealed class KnowledgeGraphNativeIdentifier : KnowledgeGraphIdentifierInfo
{
  /// <summary>
  /// Initializes a new instance of the <see cref="KnowledgeGraphNativeIdentifier"/> class.
  /// </summary>
  /// <param name="nativeIdentifierHandle">The <see cref="IntPtr"/> that represents the handle to the knowledge graph native identifier.</param>
  /// <exception cref="ArgumentNullException">Thrown when nativeIdentifierHandle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphNativeIdentifier(IntPtr nativeIdentifierHandle)
    : base(nativeIdentifierHandle)
  { }
}

/// <summary>
/// A class that contains the schema information for uniform identifier in a knowledge graph dataset.
/// </summary>
public sealed class KnowledgeGraphUniformIdentifier : KnowledgeGraphIdentifierInfo
{
  /// <summary>
  /// Initializes a new instance of the <see cref="KnowledgeGraphUniformIdentifier"/> class.
  /// </summary>
  /// <param name="uniformIdentifierHandle">The <see cref="IntPtr"/> that represents the handle to the knowledge graph uniform identifier.</param>
  /// <exception cref="ArgumentNullException">Thrown when uniformIdentifierHandle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphUniformIdentifier(IntPtr uniformIdentifierHandle)
    : base(uniformIdentifierHandle)
  { }

  /// <summary>
  /// Returns the uniform identifier field name.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public string GetIdentifierName()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_UniformIdentifierGetIdentifierName(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }
}

/// <summary>
/// A class that contains the schema information for a knowledge graph dataset.
/// </summary>
public sealed class KnowledgeGraphDataModel : CoreObjectsBase
{
  /// <summary>
  /// Initializes a new instance of the <see cref="KnowledgeGraphDataModel"/> class.
  /// </summary>
  /// <param name="dataModelHandle">The <see cref="IntPtr"/> that represents the handle to the knowledge graph data model.</param>
  /// <exception cref="ArgumentNullException">Thrown when dataModelHandle is a null reference (Nothing in Visual Basic).</exception>
  internal KnowledgeGraphDataModel(IntPtr dataModelHandle)
  {
    if (dataModelHandle == IntPtr.Zero)
      throw new ArgumentNullException(nameof(dataModelHandle));

    Attach(dataModelHandle);
  }

  /// <summary>
  /// GetCLSID returns Guid.Empty as the base COM objects are being constructed internally.
  /// </summary>
  /// <returns>An empty Globally unique identifier (Guid).</returns>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  protected override Guid GetCLSID()
  {
    // none of the base classes are CoCreatable
    return Guid.Empty;
  }

  /// <summary>
  /// Returns the time stamp of the knowledge graph dataset.
  /// </summary>
  /// <returns>A DateTime presents the time stamp of the knowledge graph dataset.</returns>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public DateTime GetTimestamp()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_GetTimestamp(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns the spatial reference of the knowledge graph dataset.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public SpatialReference GetSpatialReference()
  {
    ValidateCall();
    try
    {
      // The native spatial reference handle is wrapped through SpatialReference.Create rather than
      // returned raw.
      return SpatialReference.Create(ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_GetSpatialReference(Handle));
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns whether the knowledge graph dataset is strict; which means all non-nullable properties have to be set.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public bool GetIsStrict()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_GetIsStrict(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// This is shared by the regular and the meta entity type lists, so both follow the same
  /// name-keyed rules. Dictionary.Add throws ArgumentException on a duplicate name, and that
  /// exception is not translated.
  /// </summary>
  private static IReadOnlyDictionary<string, KnowledgeGraphEntityType> GetDictFromEntityTypesHandle(IntPtr entityTypesHandle)
  {
    var entityTypes = new KnowledgeGraphEntityTypes(entityTypesHandle);
    var entityTypeDict = new Dictionary<string, KnowledgeGraphEntityType>();

    // Each name triggers a separate native lookup through the indexer. A name listed by GetNames
    // that the lookup then fails to resolve surfaces as a translated COMException.
    foreach (var name in entityTypes.GetNames())
      entityTypeDict.Add(name, entityTypes[name]);

    return entityTypeDict;
  }

  /// <summary>
  /// Returns all the entity types of the knowledge graph dataset.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public IReadOnlyDictionary<string, KnowledgeGraphEntityType> GetEntityTypes()
  {
    ValidateCall();
    try
    {
      return GetDictFromEntityTypesHandle(ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_GetEntityTypes(Handle));
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns all the relationship types of the knowledge graph dataset.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public IReadOnlyDictionary<string, KnowledgeGraphRelationshipType> GetRelationshipTypes()
  {
    ValidateCall();
    try
    {
      var relTypes = new KnowledgeGraphRelationshipTypes(ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_GetRelationshipTypes(Handle));
      var relTypeDict = new Dictionary<string, KnowledgeGraphRelationshipType>();

      // Same rule as entity types: relationship types are keyed by name, and a duplicate name
      // throws ArgumentException from Dictionary.Add.
      foreach (var name in relTypes.GetNames())
        relTypeDict.Add(name, relTypes[name]);

      return relTypeDict;
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns the provenance entity type of the knowledge graph dataset.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public KnowledgeGraphEntityType GetProvenanceType()
  {
    // This returns null when no meta entity type has the Provenance role.
    return GetMetaEntity(KnowledgeGraphNamedObjectTypeRole.Provenance);
  }

  /// <summary>
  /// This scans meta entity types only, not regular entity types. The first type whose role matches
  /// wins, and null means no meta entity has that role.
  /// </summary>
  internal KnowledgeGraphEntityType GetMetaEntity(KnowledgeGraphNamedObjectTypeRole role)
  {
    // GetRole runs one native call per meta entity type, after the whole meta type dictionary has
    // been built. A COMException from GetRole is translated there, since this method has no catch
    // of its own.
    foreach (var (_, entityType) in GetMetaEntityTypes())
      if (entityType.GetRole() == role)
        return entityType;

    return null;
  }

  /// <summary>
  /// Returns the object id property name of the knowledge graph dataset.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public string GetOIDPropertyName()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_GetOIDPropertyName(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns all the meta entity types of the knowledge graph dataset.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public IReadOnlyDictionary<string, KnowledgeGraphEntityType> GetMetaEntityTypes()
  {
    ValidateCall();
    try
    {
      return GetDictFromEntityTypesHandle(ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_GetMetaEntityTypes(Handle));
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns whether the knowledge graph dataset is managed by ArcGIS.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public bool GetIsArcGISManaged()
  {
    ValidateCall();
    try
    {
      return ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_GetIsArcGISManaged(Handle);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Returns the identifier info of the knowledge graph dataset.
  /// </summary>
  /// <exception cref="GeodatabaseFieldException"></exception>
  public KnowledgeGraphIdentifierInfo GetIdentifierInfo()
  {
    ValidateCall();
    try
    {
      // The out parameter decides which wrapper class is built around the same handle. A zero
      // handle for a known kind makes the constructor throw ArgumentNullException, which is not a
      // COMException and so is not translated.
      var infoHandle = ArcGIS.Core.Internal.Interop.KnowledgeGraphDataModel.KnowledgeGraphDataModel_GetIdentifierInfo(Handle, out IdentifierInfoType identifierType);

      // Only the Native and Uniform identifier kinds get a wrapper. Any other kind returns null
      // and leaves the returned handle unwrapped, so callers must expect a null result.
      return identifierType switch 
      {
        IdentifierInfoType.Native => new KnowledgeGraphNativeIdentifier(infoHandle),
        IdentifierInfoType.Uniform => new KnowledgeGraphUniformIdentifier(infoHandle),
        _ => null
      };
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }
}

internal static class ExtendUtils {
  /// <summary>
  /// Enumerating a null sequence gives nothing instead of throwing.
  /// </summary>
  internal static IEnumerable<T> Safe<T>(this IEnumerable<T> list)
  {
    return list ?? Enumerable.Empty<T>();
  }
  
}
