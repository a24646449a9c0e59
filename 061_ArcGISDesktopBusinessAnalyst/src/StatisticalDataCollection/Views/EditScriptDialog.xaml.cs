/*
 * Modal dialog for editing a script expression. The constructor sets the given expression view
 * model to the Python engine and the standard expression type, and makes it the DataContext. It
 * then passes the field names to the embedded builder view as standard variables, and OK closes
 * the dialog with a true result.
 */
using System.Collections.Generic;
using System.Windows;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.ExpressionBuilder;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.CIM;


namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Views
{
  using ServiceContracts = global::ServiceContracts;
    /// <summary>
    /// Interaction logic for EditScriptDialog.xaml
    /// </summary>
    internal sealed partial class EditScriptDialog : MetroWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditScriptDialog"/> class.
        /// </summary>
        /// <param name="fields">The fields.</param>
        public EditScriptDialog(BATextExpressionViewModel expressionViewModel, IEnumerable<string> fields)
        {
            InitializeComponent();

            // These are set before the view model becomes the DataContext, so bindings see the
            // Python engine and standard type from the start.
            expressionViewModel.LabelExpressionEngine = LabelExpressionEngine.Python;
            expressionViewModel.ExpressionType = ServiceContracts.ExpressionType.Standard;

            DataContext = expressionViewModel;

            // _builderView is created by InitializeComponent, so this call must come after it.
            _builderView.TextExpressionBuilderViewModel.AddStandardVariables(fields);
        }


        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
