/*
 * Declares generic callbacks for allocating, disposing and enabling or disabling an object of type
 * T.
 */
namespace com.esri.tool.impl
{
  interface IObjectListener<T>
  {
    void Alloc(T n);

    void Dispose(T n);

    void SetEnabled(T n, bool state);
  }
}
