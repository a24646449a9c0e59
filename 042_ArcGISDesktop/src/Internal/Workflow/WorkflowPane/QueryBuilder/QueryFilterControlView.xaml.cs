/*
 * Code-behind for one query filter row. The constructor only loads the XAML-defined layout through
 * InitializeComponent; the class holds no other state or logic.
 */
using System.Windows.Controls;
using System.Windows;
using ArcGIS.Desktop.Framework.Controls;

using MindFusion.Diagramming.Wpf;

using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Extensions;


namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
    /// <summary>
    /// Interaction logic for QueryFilterControlView.xaml
    /// </summary>
    internal partial class QueryFilterControlView : UserControl
    {
        public QueryFilterControlView()
        {
            InitializeComponent();
        }
    }
}
