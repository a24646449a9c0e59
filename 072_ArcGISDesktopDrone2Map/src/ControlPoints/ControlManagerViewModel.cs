using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.UI.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
    /// <summary>
    /// The control manager: the grid of the project's control points that its view hands over, and
    /// the control points selected in it.
    /// </summary>
    internal class ControlManagerViewModel : PropertyChangedBase
    {
        private IReadOnlyList<ControlPoint> _selectedControlPoints = new List<ControlPoint>();

        public MultiSelectDataGrid SourceDataGrid { get; set; }

        public IReadOnlyList<ControlPoint> SelectedControlPoints
        {
            get => _selectedControlPoints;
            private set => SetProperty(ref _selectedControlPoints, value, () => SelectedControlPoints);
        }

        /// <summary>Takes the control points of the grid's selected rows as the selection.</summary>
        public void SelectionCompleted()
        {
            SelectedControlPoints = SourceDataGrid?.SelectedItems.OfType<ControlPointGridItem>().Select(x => x.ControlPoint).ToList()
                ?? new List<ControlPoint>();
        }
    }
}
