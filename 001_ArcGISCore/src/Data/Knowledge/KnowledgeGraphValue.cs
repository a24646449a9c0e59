using System;
using System.ComponentModel;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.Knowledge
{
  /// <summary>
  /// Base class for all KnowledgeGraph value objects
  /// </summary>
  public abstract class KnowledgeGraphValue : CoreObjectsBase
  {
    // These members are initialized in the constructor and are 
    // therefore set and do not change in subsequent object usage.
    // Because of this, multiple threads can get to these properties
    // read-only without adversely affecting each other.
    // NOTE: only the properties are thread-safe, not the data / objects
    //       that live behind those properties. Clients using Knowledge
    //       Graph objects from multiple threads are responsible for 
    //       protecting access to the objects.
    protected internal KnowledgeGraphValueType _valueType;
    /// <summary>
    /// These fields are protected internal so that subclasses built with the parameterless
    /// constructor can set them after Construct().
    /// </summary>
    protected internal SpatialReference _spatialReference;

    /// <summary>
    /// The type of this KnowledgeGraph value
    /// </summary>
    public virtual KnowledgeGraphValueType KnowledgeGraphValueType
    {
      get { return _valueType; }
    }

    /// <summary>
    /// This is the default constructor. It is used by native strings, Arrays, and GraphObjects
    /// and generically attaches to a value until those types perform their own Constructor.
    /// </summary>
    protected KnowledgeGraphValue()
    {
      // Begins unattached. Subclasses must then Construct() or attach a handle before any call
      // that uses the handle.
      _handle = IntPtr.Zero;
      _valueType = KnowledgeGraphValueType.Unknown;
      _spatialReference = null;
    }

    /// <summary>
    /// Attaches to an existing native value
    /// </summary>
    /// <param name="valueHandle"></param>
    /// <param name="valueType"></param>
    /// <param name="spatialReference"></param>
    /// <exception cref="ArgumentNullException"></exception>
    protected KnowledgeGraphValue(IntPtr valueHandle, KnowledgeGraphValueType valueType, SpatialReference spatialReference)
    {
      // Rejects a zero handle so that every value built this way is attached to a native value.
      if (valueHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(valueHandle));

      this.Attach(valueHandle);
      _valueType = valueType;
      _spatialReference = spatialReference;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }
  }
}
