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
            // Items starts as an empty collection until a caller assigns another.
            var elements = new ObservableCollection<NetworkElement>();
            Items = elements;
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
