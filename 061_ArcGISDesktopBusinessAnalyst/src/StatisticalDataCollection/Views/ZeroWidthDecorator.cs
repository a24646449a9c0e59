using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Views
{
    /// <summary>
    /// A custom decorator usually used as a placeholder in StackPanels
    /// to allow the view model to insert something without resizing anything
    /// </summary>
    class ZeroWidthDecorator : Decorator
    {
        protected override Size MeasureOverride(Size constraint)
        {
            var size = base.MeasureOverride(constraint);
            // Reports zero width while keeping the child's height, so content placed here never
            // widens the StackPanel.
            return new Size(0, size.Height);
        }
    }
}
