using ArcGIS.Desktop.Framework.DragDrop;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
    internal partial class SelectionDropHandler
    {
        /// <summary>
        /// The drop itself is taken by the drag operation that started it (it reads the target that
        /// OnDragOver published on the solution's DragDropOperation), as in DragDropSupportHandler.OnDrop.
        /// </summary>
        public override void OnDrop(DropInfo dropInfo)
        {
        }
    }
}
