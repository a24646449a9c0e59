/*
 * Wraps an object so that equality and hashing use the identity of the wrapped instance instead of
 * its own Equals or GetHashCode overrides.
 */
using System.Runtime.CompilerServices;

namespace ArcGIS.Core.Geometry
{
  internal class ReferenceHelper
  {
    
    #region Constructors
    internal ReferenceHelper(object obj)
    {
      _obj = obj;
    }
    #endregion


    public override bool Equals(object obj)
    {
      // A wrapper whose runtime type is a subclass never equals one of this exact type.
      if (obj == null || obj.GetType() != GetType()) return false;
      return _obj == ((ReferenceHelper)obj)._obj;
    }

    public override int GetHashCode()
    {
      return RuntimeHelpers.GetHashCode(_obj);
    }

    #region Members

    private object _obj;

    #endregion


  }
}
