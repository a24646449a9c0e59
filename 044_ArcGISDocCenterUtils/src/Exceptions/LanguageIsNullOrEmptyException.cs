/*
 * Public exception type whose constructors hand the message and optional inner exception straight
 * to Exception, storing nothing else.
 */
namespace ArcGIS.DocCenter.Utils.Exceptions;

[Serializable]
public class LanguageIsNullOrEmptyException : Exception
{
    public LanguageIsNullOrEmptyException()
    {
    }

    public LanguageIsNullOrEmptyException(string message)
        : base(message)
    {
    }

    public LanguageIsNullOrEmptyException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
