/*
 * Code-behind for a WPF user control that adds no behavior beyond loading its XAML-defined content
 * when constructed.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
    /// <summary>
    /// Interaction logic for DuplicateVertexTolerance.xaml
    /// </summary>
    internal partial class DuplicateVertexTolerance : UserControl
    {
        #region ctor
        public DuplicateVertexTolerance()
        {
            // Without this call the control would have none of its XAML layout or named elements.
            this.InitializeComponent();
        }
        #endregion ctor
    }
}
