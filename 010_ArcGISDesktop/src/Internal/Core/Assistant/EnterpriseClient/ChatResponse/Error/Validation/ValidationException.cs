/*
 * Exception that keeps the ValidationError it was built from; its Message is the base default and
 * is not taken from the error.
 */
using System;
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.Error.Validation;

public sealed class ValidationException : Exception
{
    public ValidationException(ValidationError error)
    {
        Error = error;
    }

    public ValidationError Error { get; private set; }
}
