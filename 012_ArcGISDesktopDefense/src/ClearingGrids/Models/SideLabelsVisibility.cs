/*
 * Holds on/off flags for four sides; a new instance shows top and left and hides bottom and right.
 */
namespace ArcGIS.Desktop.Defense.ClearingGrids.Models
{
    public class SideLabelsVisibility
    {
        public bool Bottom { get; set; }
        public bool Right { get; set; }
        public bool Top { get; set; } = true;
        public bool Left { get; set; } = true;
    }
}
