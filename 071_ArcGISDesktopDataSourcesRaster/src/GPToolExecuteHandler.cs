/*
 * Routes geoprocessing events by name. Position events set ProgressVal, scaled per tool when batch
 * progress is shown. Text progress events go through ProgressCallback, and any non-empty result is
 * logged as informative. Message, validation and "http"-prefixed events forward their raw payload
 * to OnMessageCallback.
 */
using System;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal partial class GPToolExecuteHandler : PropertyChangedBase, IDisposable
    {
        private void OnUpdateProgress(string eventName, object o)
        {
            if (eventName == "OnProgressPos")
            {
                // The payload must be a boxed int, or this cast throws.
                var value = (int) o;
                // A zero value, no tools, or no batch display leaves the raw value unscaled.
                if (value > 0 && _gpToolExecuteInfo.ToolCount > 0 && _gpToolExecuteInfo.ShowInBatchProgress == true)
                {
                    // For example, a start of 50, a value of 40 and 2 tools give 50 + 40 / 2 = 70,
                    // which is then capped at 100.
                    ProgressVal = Math.Min(_gpToolExecuteInfo.CurrentToolStartingProgressVal +
                                           (double) value / _gpToolExecuteInfo.ToolCount, 100);
                }
                else
                    ProgressVal = value;

                if (_gpToolExecuteInfo.ProgressCallback != null)
                {
					// Position events pass null, so the callback must accept null text.
					var progressMessage = _gpToolExecuteInfo.ProgressCallback(null);
					if (!string.IsNullOrEmpty(progressMessage))
					{
						LogMessage(GPMessageType.Informative, progressMessage);
					}
                }
			}
            else if (eventName == "OnProgress")
            {
                if (_gpToolExecuteInfo.ProgressCallback != null)
                {
					var progressMessage = _gpToolExecuteInfo.ProgressCallback((string)o);
					if (!string.IsNullOrEmpty(progressMessage))
					{
						LogMessage(GPMessageType.Informative, progressMessage);
					}
                }
			}
			else if (eventName == "OnMessage" || eventName == "OnValidate")
			{
				var msg = o as IGPMessage[];
				// A single message is wrapped so that both payload shapes are logged the same way.
				if (msg == null && o is IGPMessage)
					msg = new IGPMessage[] { (IGPMessage)o };
				if (msg != null)
				{
					LogMessages(msg);
				}

				if (_gpToolExecuteInfo.OnMessageCallback != null)
                {
                    _gpToolExecuteInfo.OnMessageCallback(_gpToolExecuteInfo, _gpToolExecuteInfo.CurrentToolPath, o);
                }
            }
            else if (eventName?.StartsWith("http") == true)
            {
                if (_gpToolExecuteInfo.OnMessageCallback != null)
                {
                    _gpToolExecuteInfo.OnMessageCallback(_gpToolExecuteInfo, eventName, o);
                }
            }
        }

    }
}
