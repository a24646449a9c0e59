/*
 * Public exception type holding only what Exception holds; the parameterless constructor leaves
 * the message to Exception's default.
 */
namespace ArcGIS.DocCenter.Utils.Exceptions;

[Serializable]
public class LocalServerIsDownException : Exception
{
    public LocalServerIsDownException()
    {
    }

    public LocalServerIsDownException(string message)
        : base(message)
    {
    }

    public LocalServerIsDownException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
