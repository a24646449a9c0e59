/*
 * Code-behind for a WPF view whose only logic is a constructor that loads the view's XAML markup.
 * Both the class and its constructor carry an Obsolete attribute with a diagnostic ID, so any code
 * that creates this view gets a compiler warning, and that warning can be suppressed by its ID
 * alone.
 */
using System;
using System.Windows.Markup;

namespace ArcGIS.Desktop.DataReviewer.ReviewerBatchJobs
{
    /// <summary>
    /// Interaction logic for ExportBatchJobToAttributeRulesView.xaml
    /// </summary>
    [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.example/migrating-to-attribute-rules/")]
    public partial class ExportBatchJobToAttributeRulesView
    {
        /// <summary>
        /// Callers can suppress this deprecation warning by its diagnostic ID, ELRAVO40, without
        /// hiding other obsolete warnings.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://blog.example/migrating-to-attribute-rules/")]
        public ExportBatchJobToAttributeRulesView()
        {
            // InitializeComponent, which the WPF build generates from the matching XAML, loads the
            // markup and connects named elements; it must run before the view's elements are used,
            // or those fields stay null.
            InitializeComponent();
        }
    }
}
