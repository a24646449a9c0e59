using System.Windows;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    /// <summary>
    /// A handler that DragDropSupport hands an element's drag-and-drop events to.
    /// </summary>
    public interface IDragDropSupport
    {
        void OnDragEnter(object sender, DragEventArgs e);
        void OnDragOver(object sender, DragEventArgs e);
        void OnDragLeave(object sender, DragEventArgs e);
        void OnDrop(object sender, DragEventArgs e);
    }
}
