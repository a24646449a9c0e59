/*
 * Declares a write-only float Height property that has no getter.
 */
namespace com.esri.tool
{
  interface IForceHeight
  {
    float Height { set; }
  }
}
