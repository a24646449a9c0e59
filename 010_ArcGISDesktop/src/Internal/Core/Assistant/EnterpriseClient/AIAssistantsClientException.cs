/*
 * Sealed exception that carries a message, and optionally the exception that caused it, so callers
 * can catch it apart from other errors.
 */
using System;
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient;

public sealed class AIAssistantsClientException : Exception
{
    public AIAssistantsClientException(string message) : base(message)
    {
    }

    public AIAssistantsClientException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
