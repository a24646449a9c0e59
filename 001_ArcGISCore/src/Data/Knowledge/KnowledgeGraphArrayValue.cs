using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using System.Collections;
using System.ComponentModel;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Data.Knowledge;

namespace ArcGIS.Core.Data.Knowledge
{
  /// <summary>
  /// Represents an Array of Knowledge Graph types
  /// </summary>
  public class KnowledgeGraphArrayValue : KnowledgeGraphValue
  {
    /// <summary>
    /// Default constructor. Initializes everything and creates an instance of the native object
    /// </summary>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public KnowledgeGraphArrayValue()
    {
      // Construct() creates the native array from GetCLSID, so the GUID below decides what kind of
      // object is created.
      Construct();
      // A zero handle here means native creation failed. It is thrown as COMException, which this
      // constructor does not turn into a geodatabase exception.
      if (_handle == IntPtr.Zero)
        throw new COMException("Creation failed");

      _valueType = KnowledgeGraphValueType.Array;
      _spatialReference = null;
    }

    /// <summary>
    /// Internal constructor
    /// </summary>
    /// <param name="arrayHandle">Ptr of the native array to construct this .Net object with</param>
    /// <param name="spatialReference">SR to assign values to if contained types profess spatial data</param>
    internal KnowledgeGraphArrayValue(IntPtr arrayHandle, SpatialReference spatialReference)
      : base(arrayHandle, KnowledgeGraphValueType.Array, spatialReference)
    {
    }

    /// <summary>
    /// Get the Class ID for a KnowledgeGraph array type
    /// </summary>
    /// <returns>Guid for this class instance</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return new Guid("e83bbcb1-449d-4bab-8236-dff7cc2b436e");
    }

    /// <summary>
    /// Returns the size of this array
    /// </summary>
    /// <returns>Index count</returns>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public UInt64 GetSize()
    {
      ValidateCall();

      try
      {
        return Interop.KnowledgeGraphValue.KnowledgeGraphValue_ArrayGetSize(Handle);
      }
      catch (COMException ce)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ce);
      }
    }

    /// <summary>
    /// Return the array value at the given index. The index is a zero-based index
    /// </summary>
    /// <param name="index">The array index to return its value at</param>
    /// <returns>A native .Net object representing the array item at the given index. Returns
    /// a KnowledgeGraphValue-derived class for native object types that cannot be marshalled directly
    /// (such as arrays and objects)</returns>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public object this[UInt64 index]
    {
      get
      {
        ValidateCall();

        try
        {
          return GetArrayValue(index);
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
          // The size is checked before writing because SetArrayValue with append set to false
          // would write at any index. For example, with size 3 only indexes 0 to 2 are accepted.
          var size = GetSize();
          if (index >= size) { throw new IndexOutOfRangeException(); }
          SetArrayValue(index, value);
        }
        catch (COMException ce)
        {
          throw GeodatabaseExceptionUtil.TranslateException(ce);
        }
      }
    }

    /// <summary>
    /// Adds a value to the array
    /// </summary>
    /// <param name="value">C# object to add to the array.</param>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public void Add(object value)
    {
      ValidateCall();

      try
      {
        // With append set to true the index is not used, so 0 is only a placeholder argument.
        SetArrayValue(0, value, true);
      }
      catch (COMException ce)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ce);
      }
    }

    /// <summary>
    /// Add a collection of items to the end of the array
    /// </summary>
    /// <param name="collection">Collection of clr objects</param>
    /// <exception cref="GeodatabaseException">Failure returns a geodatabase exception</exception>
    public void AddRange(IList collection)
    {
      if (collection == null) { throw new ArgumentNullException(nameof(collection)); }

      // Items are added one at a time. If one fails, the items before it stay in the array.
      foreach (var item in collection)
      {
        Add(item);
      }
    }

    /// <summary>
    /// Retrieve a value at a certain array index
    /// </summary>
    /// <param name="index">index in the array to get</param>
    /// <returns>A native .Net object type, or a KnowledgeGraphValue-derived object if it is not fit for
    /// marshalling (such as KnowledgeGraphObjects or KnowledgeGraphArrayValues)</returns>
    private object GetArrayValue(UInt64 index)
    {
      var value = Interop.KnowledgeGraphValue.KnowledgeGraphValue_ArrayGetValue(Handle, index, out var varType);

      return KGDataUtilities.TranslateValue(Handle, GraphHandleType.Array, value, varType, _spatialReference, index, "", -1);
    }

    /// <summary>
    /// Sets a value at an index in this array
    /// </summary>
    /// <param name="index">Index to set the value at</param>
    /// <param name="value">the C# object to set at this array index</param>
    /// <param name="append">Should this value be appended to the end? If false, overrides value at index if it exists</param>
    private void SetArrayValue(UInt64 index, object value, bool append = false)
    {
      // Turns the .NET value into a native value, an extra value and a type code. The native call
      // needs all three.
      var (val, extVal, varType) = KGDataUtilities.TranslateValueForStore(value);

      Interop.KnowledgeGraphValue.KnowledgeGraphValue_ArraySetValue(Handle, index, val, extVal, varType, append);
    }
  }
}
