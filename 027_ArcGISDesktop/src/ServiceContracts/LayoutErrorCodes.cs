/*
 * Holds layout error codes as fixed int values, compared by exact value.
 */
namespace ServiceContracts
{
  internal enum LayoutErrorCodes : int
  {
    E_PRINT_SIZE_EXCEED_LIMIT = -2147201019,
  }
}
