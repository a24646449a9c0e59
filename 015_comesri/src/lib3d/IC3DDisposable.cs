/*
 * Declares one parameterless Dispose method for implementing types to provide.
 */
namespace com.esri.lib3d
{
  interface IC3DDisposable
  {
    void Dispose();
  }
}
