/*
 * Code-behind for a MetroWindow whose content comes from its paired XAML markup; the class adds
 * nothing beyond construction.
 */
using System.Windows.Automation;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Mapping;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.ObjectLabeler
{
    internal partial class ObjectLabelerTargetSelectorView : MetroWindow
    {
        public ObjectLabelerTargetSelectorView()
        {
            // InitializeComponent loads the XAML and builds its element tree. It must run before
            // any named child control is used, or those fields are still null.
            InitializeComponent();
        }
    }
}
