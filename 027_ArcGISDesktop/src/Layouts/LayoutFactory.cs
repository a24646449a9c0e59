using System;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

using Core = ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

using ArcGIS.Desktop.Core;

using CoreOps = ArcGIS.Desktop.Internal.Core.Operations;
using LYTOps = ArcGIS.Desktop.Internal.Layouts.Operations;

namespace ArcGIS.Desktop.Layouts
{
    /// <summary>
    /// Reference implementation of the ILayoutFactory interface, used to create new Layouts
    /// </summary>
    public class LayoutFactory : ILayoutFactory
    {
        #region Constructors
        /// <summary>
        /// Private constructor used internally to create the singleton instance
        /// </summary>
        private LayoutFactory()
        {
        }

        /// <summary>
        /// Static constructor builds the single instance once, before first use of Instance.
        /// </summary>
        static LayoutFactory()
        {
            _instance = new LayoutFactory();
        }
        #endregion
        
        private static readonly LayoutFactory _instance;
        
        /// <summary>
        /// Gets the singleton instance of the LayoutFactory.
        /// </summary>
        public static ILayoutFactory Instance
        {
            get { return _instance; }
        }
        

        /// <summary>
        /// Creates a new layout, based on the default CIMPage.
        /// </summary>
        /// <param name="page">Optional. The CIMPage to use as the base for the new layout. When not provided, a new default Page is created.</param>
        /// <returns>A Layout object</returns>
        public Layout CreateLayout(CIMPage page = null)
        {
            // Must run on the CIM thread; this check sits outside the try block, so its failure is
            // raised to the caller instead of being logged.
            LayoutUtil.EnsureCIMThread();

            // Stays null through any exception, so callers must check the result rather than
            // expect a throw.
            Layout layout = null;
            try
            {
                int projectID = ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(Project.Current);
                LayoutsModule.ValidateContainer();
                LayoutsModule lytMod = LayoutsModule.Current;

                // serialize to the payload
                ICIMPayload payload = null;
                // With no page the payload stays null and the service builds its own default page.
                if (page != null)
                    payload = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(page, CIMPayloadFormat.JSON);

                // An empty or null URI from the service means no layout was created, so null is
                // returned without adding a project item.
                string uri = LayoutsModule.LayoutService.CreateLayout(projectID, payload);
                if (!String.IsNullOrEmpty(uri))
                {
                    // now get the layout
                    layout = lytMod.GetLayout(uri);
                    // Only a resolved layout is registered as a project item, so the project never
                    // lists a URI it cannot open.
                    if (layout != null)
                        CoreOps.ProjectOperationHelpers.AddProjectItem("Layout", layout.URI, layout.Name, "");
                }
            }
            catch (Exception e)
            {
                // logging
                Framework.Utilities.EventLog.Write(Framework.Utilities.EventLog.EventType.Error,
                    string.Format(@"LayoutFactory.CreateLayout: {0}", e.Message), false);
            }

            return layout;
        }


        /// <summary>
        /// Creates a new layout, based on the input width, height, units, showRulers, and smallestRulerDivision arguments.
        /// </summary>
        /// <param name="width">Required. In points</param>
        /// <param name="height">Required. In points</param>
        /// <param name="units">Required. The measure used to determine if the page is in portrait or landscape orientation.</param>
        /// <param name="showRulers">Optional. 'true' to show rulers on the view, otherwise 'false'.</param>
        /// <param name="smallestRulerDivision">Optional. Sets the division of the rulers.</param>
        /// <returns>A Layout object</returns>
        public Layout CreateLayout(double width, double height, LinearUnit units, bool showRulers = true, double smallestRulerDivision = 0.5)
        {
            CIMPage lytPage = new CIMPage();

            lytPage.Width = width;
            lytPage.Height = height;
            lytPage.Units = units;
            lytPage.ShowRulers = showRulers;
            lytPage.SmallestRulerDivision = smallestRulerDivision;

            // Delegates to the page overload, so its thread check and logged-failure behavior
            // apply here too.
            return this.CreateLayout(lytPage);
        }

        /// <summary>
        /// Copies an existing layout; a null source throws rather than being logged, unlike
        /// creation failures.
        /// </summary>
        public Layout CopyLayout(Layout sourceLayout)
        {
            if (sourceLayout == null) throw new ArgumentNullException("sourceLayout");

            // Item2 of the returned pair identifies the new copy; Item1 is not used here.
            Tuple<string, string> lytIDs = LayoutsModule.CopyLayout(sourceLayout.URI, null);

            return LayoutsModule.Current.InternalGetLayout(lytIDs.Item2, -1);
        }

        
    }
}
