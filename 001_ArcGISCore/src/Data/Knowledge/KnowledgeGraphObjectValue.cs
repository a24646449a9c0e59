using System;
using ArcGIS.Core.Geometry;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Data.Knowledge;
namespace ArcGIS.Core.Data.Knowledge
{
  public class KnowledgeGraphObjectValue : KnowledgeGraphValue
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public KnowledgeGraphObjectValue()
    {
      // Creates an empty native object. BindParameters on the query filter uses this constructor.
      Construct();
      if (_handle == IntPtr.Zero)
        throw new COMException("Creation failed");

      _valueType = KnowledgeGraphValueType.Object;
      _spatialReference = null;
    }

    /// <summary>
    /// Internal constructor
    /// </summary>
    /// <param name="objectHandle">Native object ptr that this .Net class should constructor with</param>
    /// <param name="spatialReference">Output SR if contained types potentially have positional data (points, lines, etc)</param>
    internal KnowledgeGraphObjectValue(IntPtr objectHandle, SpatialReference spatialReference) : base(objectHandle, KnowledgeGraphValueType.Object, spatialReference)
    {
    }

    /// <summary>
    /// Used by derived class KnowledgeGraphEntityValue. When a native object type is instantiated from another object,
    /// it can request this class to attach to it as opposed to performing it's own Construct() call such as the public
    /// construct above
    /// </summary>
    /// <param name="objectHandle">Native ptr to the object instance this .Net class should construct with</param>
    /// <param name="spatialReference">Output SR if contained types potentially have positional data (points, lines, etc)</param>
    protected internal KnowledgeGraphObjectValue(IntPtr objectHandle, KnowledgeGraphValueType valueType, SpatialReference spatialReference)
      : base(objectHandle, valueType, spatialReference)
    {
    }

    /// <summary>
    /// The Class ID for this KnowledgeGraph Object type
    /// </summary>
    /// <returns>Guid that represents the class type</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return new Guid("f95acb3b-1faf-420d-8cc2-3f76c98c46bb");
    }

    /// <summary>
    /// Gets the property name keys contained in this KnowledgeGraphObject. There may be other properties than these but we 
    /// do not marshal these types for this object.
    /// </summary>
    /// <returns>list of valid keys that may have values in this object</returns>
    public virtual IReadOnlyList<string> GetKeys()
    {
      ValidateCall();

      try
      {
        // A null key list from the native side becomes an empty list, so callers never get null.
        return ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_GraphObjectGetKeys(this.Handle)?.ToList() ?? new List<string>();
      }
      catch (COMException ce)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ce);
      }
    }

    /// <summary>
    /// Returns the value of the key in this KnowledgeGraphObject
    /// </summary>
    /// <param name="key">The name of the key to query the value for</param>
    /// <returns>.Net type that corresponds to the key in this object, or a 
    /// KnowledgeGraphValue-derived type if the value is not a directly marshallable type</returns>
    public virtual object this[string key]
    {
      get
      {
        ValidateCall();
        try
        {
          return GetObjectValue(key);
        }
        catch (COMException ce)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ce);
        }
      }
      set
      {
        ValidateCall();
        try
        {
          SetObjectValue(key, value);
        }
        catch (COMException ce)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ce);
        }
      }
    }

    private object GetObjectValue(string key)
    {
      // Reads the value and its variant type in one native call, and TranslateValue uses that type
      // to convert it.
      var value = ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_GraphObjectQueryValue(Handle, key, out var varType);

      // The key is passed on, so a nested value knows which property of the parent it came from.
      return KGDataUtilities.TranslateValue(Handle, GraphHandleType.Object, value, varType, _spatialReference, 0, key, -1);
    }

    private void SetObjectValue(string key, object value)
    {
      var (val, extVal, varType) = KGDataUtilities.TranslateValueForStore(value);

      // Writes the value under the given key. The code here does not check whether the key is
      // already among GetKeys().
      ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_GraphObjectSetValue(Handle, key, val, extVal, varType);
    }
  }
}
