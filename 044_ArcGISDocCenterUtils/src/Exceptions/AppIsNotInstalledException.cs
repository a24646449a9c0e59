/*
 * Public exception type with no fields of its own; its three constructors pass the message and
 * inner exception to Exception unchanged.
 */
namespace ArcGIS.DocCenter.Utils.Exceptions;

[Serializable]
public class AppIsNotInstalledException : Exception
{
    public AppIsNotInstalledException()
    {
    }

    public AppIsNotInstalledException(string message)
        : base(message)
    {
    }

    public AppIsNotInstalledException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
