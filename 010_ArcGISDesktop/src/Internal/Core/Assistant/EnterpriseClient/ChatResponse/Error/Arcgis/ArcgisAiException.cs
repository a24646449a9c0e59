/*
 * Exception built from an ArcgisError: its message comes from the nested error content, and the
 * code and message code are copied into read-only properties.
 */
using System;
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatResponse.Error.Arcgis;

public class ArcgisAiException : Exception
{
    public ArcgisAiException(ArcgisError error) : base(error.Error.Message)
    {
        Code = error.Error.Code;
        MessageCode = error.Error.MessageCode;
    }

    public int Code { get; private set; }

    public string? MessageCode { get; private set; }
}
