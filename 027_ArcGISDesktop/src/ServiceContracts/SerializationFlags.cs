/*
 * Two serialization levels: complete is zero, lightweight is one.
 */
namespace ServiceContracts
{
  internal enum SerializationFlags : int
  {
    complete = 0,
    lightweight = 1,
  }
}
