using System;
using System.Diagnostics;
using System.Linq;

namespace ArcGIS.Desktop.Core.Geoprocessing
{
    /// <summary>
    /// Collects the error messages reported while the solve tool validates its parameters, so they
    /// can be shown apart from the messages of a failed run.
    /// </summary>
    public sealed class ToolValidationData
    {
        public IGPMessage[] ErrorMessages { get; set; }

        public void GPToolValidateCallback(string name, object obj)
        {
            try
            {
                if (name == "OnValidate")
                {
                    IGPMessage[] messages = obj as IGPMessage[];
                    // Only messages of type Error are kept; warnings and informative messages from
                    // validation are dropped. If the object is not an IGPMessage array, the null
                    // reference is caught below and ErrorMessages keeps its earlier value.
                    ErrorMessages = messages.Where(msg => msg.Type == GPMessageType.Error).ToArray();
                }
            }
            catch (Exception)
            {
                // Any exception here is swallowed after a debug trace so that a bad callback
                // argument cannot interrupt the tool run.
                Debug.WriteLine(
                    $"Error: GPToolValidateCallback({name}, {obj})");
            }
        }
    }
}
