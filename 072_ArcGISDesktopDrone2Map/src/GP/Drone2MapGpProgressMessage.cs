/*
 * Wraps a plain text string as a geoprocessing message so it can go wherever an IGPMessage is
 * expected.
 */
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Drone2Map.GP
{
    internal class Drone2MapGpProgressMessage : IGPMessage
    {
        internal Drone2MapGpProgressMessage(string message)
        {
            this.Text = message;    
        }

        /// <summary>
        /// The constructor never sets this, so it keeps the enum's default value.
        /// </summary>
        public ArcGIS.Desktop.Core.Geoprocessing.GPMessageType Type { get; }

        public string Text { get; }

        public int ErrorCode { get; }
        
    }
}
