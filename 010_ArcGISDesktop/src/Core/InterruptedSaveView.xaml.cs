/*
 * Window type whose only code is the constructor loading its XAML layout.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Interaction logic for InterruptedSaveView.xaml
    /// </summary>
    internal partial class InterruptedSaveView : MetroWindow
    {
        public InterruptedSaveView()
        {
            // Without this call the window would show none of its markup-defined content.
            InitializeComponent();
        }
    }
}
