/*
 * Public exception type that marks its case by type alone; the message and inner exception go to
 * Exception unchanged.
 */
namespace ArcGIS.DocCenter.Utils.Exceptions;

[Serializable]
public class TopicNotFoundException : Exception
{
    public TopicNotFoundException()
    {
    }

    public TopicNotFoundException(string message)
        : base(message)
    {
    }

    public TopicNotFoundException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
