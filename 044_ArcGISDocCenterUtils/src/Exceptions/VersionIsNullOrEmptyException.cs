/*
 * Public exception type with no properties of its own; it is told apart by type, while the message
 * and inner exception live in Exception.
 */
namespace ArcGIS.DocCenter.Utils.Exceptions;

[Serializable]
public class VersionIsNullOrEmptyException : Exception
{
    public VersionIsNullOrEmptyException()
    {
    }

    public VersionIsNullOrEmptyException(string message)
        : base(message)
    {
    }

    public VersionIsNullOrEmptyException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
