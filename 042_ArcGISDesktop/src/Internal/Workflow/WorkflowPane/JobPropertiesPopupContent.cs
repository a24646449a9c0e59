/*
 * Builds the HTML shown in an ArcGIS Pro pop-up for one job. The constructor keeps the JobSummary,
 * uses its name as the title and sets IsDynamicContent, so the content comes from
 * OnCreateHtmlContent, which builds the page on a thread-pool task. The page is a single attribute
 * table of labelled job fields, styled by the pop-up stylesheet found under the product's install
 * folder. GetCSSPath looks that folder up in the registry and caches the resulting path in a
 * static field shared by all instances.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
    /// <summary>
    /// Provides the job information to be displayed in the Popup control.
    /// </summary>
    internal class JobPropertiesPopupContent : PopupContent
    {
        /// <summary>
        /// May be null: JobID and the Title assignment both tolerate a missing job.
        /// </summary>
        private JobSummary job = null;

        /// <summary>
        /// Returns the job ID.
        /// </summary>
        public string JobID
        {
            get
            {
                // Returns null when the popup was created without a job.
                if(job == null)
                    return null;

                return job.ID;
            }
        }
        /// <summary>
        /// Creates a job popup content object.
        /// </summary>
        /// <param name="job">the JobSummary associated with the content.</param>
        /// <param name="mapMember">Displayed in Header to indicate layer for which the popup is associated.  This can be null</param>
        /// <param name="mapMemberID">The TOC ID associated with the layer.  If -1, then that correlates to mapMember being null.</param>
        public JobPropertiesPopupContent(JobSummary job, MapMember mapMember, long mapMemberID)
            : base(mapMember, mapMemberID)
        {
            this.job = job;
            // The null-conditional operator gives a null title for a null job instead of throwing.
            Title = job?.Name;
            IsDynamicContent = true;
        }

        /// <summary>
        /// Runs asynchronously creating the content for the popup.
        /// </summary>
        /// <returns>A task for this job.</returns>
        protected override Task<string> OnCreateHtmlContent()
        {
            // Task.Run moves the string building off the calling thread, so the job and the cached
            // stylesheet path are read from a worker thread.
            return Task<string>.Run(() => { return createHTMLContent(); });
        }

        /// <summary>
        /// Builds the page as one interpolated verbatim string, so doubled quotes stand for literal
        /// quotes in the markup and every braced expression is evaluated when the method runs.
        /// </summary>
        private string createHTMLContent()
        {
            // Job text fields go through WebUtility.HtmlEncode, so a name such as A<B&C shows
            // literally, while resource labels, the date and the percentage are inserted as they
            // are. A blank or whitespace-only AssignedTo shows the unassigned label instead. The
            // date uses the current culture's short format, and Math.Round(x, 0) rounds halves to
            // even, so 42.5 shows as 42 % and 43.5 as 44 %.
            string html = $@"
<html>
    <head>
        <meta charset=""UTF-8"" />
        <link rel=""Stylesheet"" type=""text/css"" href=""{GetCSSPath()}"" />
    </head>
    <body>
        <div class=""esriPopup"">
            <div class=""contentPane"">
                <div class=""esriViewPopup"">
                    <div class=""mainSection"">
                        <table class=""attrTable"">
                            <tr>
                                <td class=""attrName"">
                                    {Resources.JobName}
                                </td>
                                <td class=""attrValue"">
                                    {WebUtility.HtmlEncode(job.Name)}
                                </td>
                            </tr>
                            <tr>
                                <td class=""attrName"">
                                    {Resources.JobType}
                                </td>
                                <td class=""attrValue"">
                                    {WebUtility.HtmlEncode(job.JobTypeName)}
                                </td>
                            </tr>
                            <tr>
                                <td class=""attrName"">
                                    {Resources.JobID}
                                </td>
                                <td class=""attrValue"">
                                    {WebUtility.HtmlEncode(job.ID.ToString())}
                                </td>
                            </tr>
                            <tr>
                                <td class=""attrName"">
                                    {Resources.Assignedto}
                                </td>
                                <td class=""attrValue"">
                                    {(string.IsNullOrWhiteSpace(job.AssignedTo) ? Resources.AssignUnassigned : WebUtility.HtmlEncode(job.AssignedTo))}
                                </td>
                            </tr>
                            <tr>
                                <td class=""attrName"">
                                    {Resources.CreatedBy}
                                </td>
                                <td class=""attrValue"">
                                    {WebUtility.HtmlEncode(job.CreatedBy)}
                                </td>
                            </tr>
                            <tr>
                                <td class=""attrName"">
                                    {Resources.Created}
                                </td>
                                <td class=""attrValue"">
                                    {job.CreatedDate.ToShortDateString()}
                                </td>
                            </tr>
                            <tr>
                                <td class=""attrName"">
                                    {Resources.JobStatus}
                                </td>
                                <td class=""attrValue"">
                                    {WebUtility.HtmlEncode(Convert.ToString(job.Status))}
                                </td>
                            </tr>
                            <tr>
                                <td class=""attrName"">
                                    {Resources.PercentComplete}
                                </td>
                                <td class=""attrValue"">
                                    {Math.Round(job.PercentageComplete, 0)} %
                                </td>
                            </tr>
                        </table>
                    </div>
                </div>
            </div>
        </div>
    </body>
</html>
";
            return html;
        }

        /// <summary>
        /// Shared by all popups; null means no path has been found yet, so a failed lookup leaves
        /// it null and is tried again on the next popup.
        /// </summary>
        static string cssPath = null;
        private static string GetCSSPath()
        {
            if (cssPath != null)
                return cssPath;

            try
            {
                // The stylesheet location is derived from the install directory read from the
                // registry.
                string proDir = RegistryUtilities.GetStringValue(@"Software\ESRI\ElraVo", "InstallDir");

                // An install directory C:\Pro gives C:\Pro\Resources\Popups\esri\css\Popups.css,
                // which becomes C:/Pro/Resources/Popups/esri/css/Popups.css after the replace
                // below.
                cssPath = Path.Combine(proDir, "Resources", "Popups", "esri", "css", "Popups.css");

                //Esri CSS uses forward slash for paths
                cssPath = cssPath.Replace(@"\", @"/");
            }
            catch (IOException exp)
            {
                // An IOException is logged as an error through a lazily built message, and the
                // method then returns the cached value, which stays null if the lookup failed,
                // leaving the stylesheet href in the page empty.
                Logger.Log(() => { return $"Error loading Pop-up CSS file - {exp.Message}"; }, Models.SupportClasses.LogMessageType.ERROR);
            }
            return cssPath;
        }
    }

}
