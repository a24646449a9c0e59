using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Models
{
    /// <summary>
    /// networkElements used by the network element view model
    /// </summary>
    public class NetworkElements : PropertyChangedBase
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public NetworkElements()
        {
            // This local is discarded, so Items stays null until a caller assigns it.
            var elements = new ObservableCollection<NetworkElement>();
        }

        /// <summary>
        /// a collection of network Elements
        /// </summary>
        public ObservableCollection<NetworkElement> Items
        {
            get;
            set;
        }
    }
}
