using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ArcGIS.Desktop.Drone2Map.ProcessingReport;
using Xunit;

namespace Tests.Drone2Map
{
    public class ProcessingReportTests
    {
        // The report page holds a section for each filled part of the contents, with its text encoded and its
        // flag images as img tags; parts with no fields are left out.
        [Fact]
        public void TheTemplateWritesTheFilledSectionsEncoded()
        {
            var contents = new ReportContents();
            contents.SummaryInfo.ProjectName = "Farm <North> & South";
            contents.SummaryInfo.FlagImage = ProcessingReportUtils.GenericWarningImage;

            string html = new ProcessingReport(contents).TransformText();

            Assert.Contains("Farm &lt;North&gt; &amp; South", html);
            Assert.Contains($"<img class=\"flag\" src=\"{ProcessingReportUtils.GenericWarningImage}\" />", html);
            Assert.Equal(2, html.Split("<h2>").Length);
            Assert.EndsWith("</body></html>", html.TrimEnd());
        }

        // The mean number of images that see a tie point weighs each ray count by its points and leaves out
        // points seen in fewer than two images; none gives 0.
        [Fact]
        public void AverageObservationsWeighRayCountsFromTwoOn()
        {
            var report = new ReportContentsJSON();
            report.nFolds.AddRange(new[] { 50L, 40L, 10L, 30L }.Select(x => new ReportContentsJSON.FoldCount { Fold = x }));
            Assert.Equal((2 * 10 + 3 * 30) / 40.0, ReportContents.GetAverageObservations(report), 10);

            Assert.Equal(0.0, ReportContents.GetAverageObservations(new ReportContentsJSON { nFolds = new List<ReportContentsJSON.FoldCount> { new() { Fold = 9 } } }));
        }

        // A project with no linked check points has no check point residuals to average: the report
        // gets zero on each axis, not NaN.
        [Fact]
        public void ResidualsOfAControlTypeWithNoLinkedPointsAreZero()
        {
            var project = new ArcGIS.Desktop.Drone2Map.Project.OM.OMDroneProject() { Name = "r" };
            var method = typeof(ProcessingReportUtils).GetMethod("GetControlPointResiduals", BindingFlags.Instance | BindingFlags.NonPublic);

            var residuals = ((double, double, double))method.Invoke(ProcessingReportUtils.Instance,
                new object[] { project, ArcGIS.Desktop.Drone2Map.ControlPoints.Model.ControlType.CheckPoint });

            Assert.Equal((0.0, 0.0, 0.0), residuals);
        }
    }
}
