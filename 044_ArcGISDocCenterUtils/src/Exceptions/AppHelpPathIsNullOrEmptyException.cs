/*
 * Defines an exception type visible only inside its own assembly, since the class has no access
 * modifier, and it adds no data beyond Exception.
 */
namespace ArcGIS.DocCenter.Utils.Exceptions;



[Serializable]
class AppHelpPathIsNullOrEmptyException : Exception
{
    public AppHelpPathIsNullOrEmptyException()
    {
    }

    public AppHelpPathIsNullOrEmptyException(string message)
        : base(message)
    {
    }

    public AppHelpPathIsNullOrEmptyException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
