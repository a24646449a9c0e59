/*
 * Only loads the markup for this resources content. The class adds no members, so all of its
 * layout and bindings live in that markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
    internal partial class StartPageResourcesContent : UserControl
    {

        public StartPageResourcesContent()
        {
            InitializeComponent();
        }
    }
}
