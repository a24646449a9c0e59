using ArcGIS.Desktop.Defense.DistanceAndDirection.Models;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Defense.DistanceAndDirection.ViewModels
{
    /// <summary>
    /// The range rings' list of distances (origin and cumulative rings), shared by all range view models.
    /// </summary>
    internal class OutputDistanceViewModel
    {
        public static ObservableCollection<OutputDistanceModel> OutputDistanceListItem { get; set; } = new ObservableCollection<OutputDistanceModel>();
    }
}
