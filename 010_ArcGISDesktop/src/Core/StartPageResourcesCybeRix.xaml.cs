/*
 * Construction only loads the markup-defined content. The class declares no fields, properties or
 * handlers, so any change to what it shows belongs in its markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
    internal partial class StartPageResourcesCybeRix : UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public StartPageResourcesCybeRix()
        {
            InitializeComponent();
        }
    }
}
