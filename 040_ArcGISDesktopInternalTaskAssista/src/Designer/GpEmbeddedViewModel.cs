using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    /// <summary>
    /// The view model of a step's geoprocessing command; it holds the tool's options as the step's
    /// command element gives them.
    /// </summary>
    internal class GpEmbeddedViewModel
    {
        internal GpEmbeddedViewModel(GpOptions options)
        {
            GeoPOptions = options;
        }

        internal GpOptions GeoPOptions { get; }

        /// <summary>
        /// A geoprocessing command read from its element: the tool path (gpCommand), the display
        /// name (name), the tool type (type, a function when not given) and the values of its param
        /// elements in order. The run's outcome comes back through GPFunctionCallback.
        /// </summary>
        internal class GpOptions
        {
            internal GpOptions(XElement command)
            {
                ToolPath = (string)command.Attribute("gpCommand") ?? "";
                Name = (string)command.Attribute("name") ?? "";
                GPType = (string)command.Attribute("type") ?? "function";
                Params = command.Elements("param").Select(p => p.Value).ToList();
            }

            internal string ToolPath { get; }
            internal string Name { get; }
            internal string GPType { get; }
            internal List<string> Params { get; }
            internal List<KeyValuePair<string, string>> Environment { get; } = new List<KeyValuePair<string, string>>();
            internal CancelableProgressorSource CancelableProgressorSource { get; set; }

            /// <summary>False once the run has failed or been cancelled.</summary>
            internal bool CanFinish { get; private set; } = true;
            internal string ErrorMessage { get; private set; } = "";

            internal void GPFunctionCallback(string eventName, object o)
            {
                if (eventName != "OnEndExecute" || !(o is IGPResult result))
                    return;
                if (result.IsFailed || result.IsCanceled)
                {
                    CanFinish = false;
                    ErrorMessage = string.Join("\n", (result.Messages ?? Enumerable.Empty<IGPMessage>())
                        .Where(m => m.Type == GPMessageType.Error).Select(m => m.Text));
                }
            }
        }
    }
}
