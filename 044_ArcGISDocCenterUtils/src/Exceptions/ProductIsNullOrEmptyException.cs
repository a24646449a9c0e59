/*
 * Public exception type with the usual three constructors, each calling the matching Exception
 * constructor and adding no state.
 */
namespace ArcGIS.DocCenter.Utils.Exceptions;

[Serializable]
public class ProductIsNullOrEmptyException : Exception
{
    public ProductIsNullOrEmptyException()
    {
    }

    public ProductIsNullOrEmptyException(string message)
        : base(message)
    {
    }

    public ProductIsNullOrEmptyException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
