/*
 * Defines the numeric codes that identify the kind of payload a streaming message carries.
 */
using System;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Security;
using System.Text.Json;

namespace ArcGIS.Desktop.Internal.Framework
{
  [Guid("910B9D51-5C70-4813-915F-09088CABD1C8")]
  public enum esriStreamingMessageType
  {
    esriStreamingMessageTextUTF8 = 1,
    /// <summary>
    /// Three names share the value 1, so comparisons cannot tell them apart.
    /// </summary>
    esriStreamingMessageText = esriStreamingMessageTextUTF8,
    esriStreamingMessageTypeText = esriStreamingMessageTextUTF8,
    esriStreamingMessageBinary = 2,
    esriStreamingMessageJSONUTF8 = 3,
    esriStreamingMessageUnknown = 4,
    esriStreamingMessageUrlEncodedForm = 5
  }
}
