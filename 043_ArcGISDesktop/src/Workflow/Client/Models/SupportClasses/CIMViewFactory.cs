/*
 * Packs a job ID, step ID and URL into a generic view definition for the open-app pane and reads
 * them back. ParseOpenAppCIMView must use the same three keys that CreateOpenAppCIMView writes. It
 * does not throw on a view it cannot read, and instead yields an empty job ID with a null step ID
 * and URL.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    internal static class CIMViewFactory
    {
        internal static CIMView CreateOpenAppCIMView(string jobId, string stepId, string url)
        {
            var result = new CIMGenericView
            {
                ViewProperties = new Dictionary<string, object>
                {
                    ["JobId"] = jobId,
                    ["StepId"] = stepId,
                    ["Url"] = url
                },
                ViewType = "esri_workflow_client_openAppPane"
            };

            return result;
        }

        internal static void ParseOpenAppCIMView(this CIMView view, out string jobId, out string stepId, out string url)
        {
            try
            {
                // A view of another class becomes null here, and the null reference that follows
                // is caught below.
                var genericView = view as CIMGenericView;
                jobId = genericView.ViewProperties.GetSafeProperty("JobId", string.Empty);
                stepId = genericView.ViewProperties.GetSafeProperty<string>("StepId");
                url = genericView.ViewProperties.GetSafeProperty<string>("Url");
            }
            catch
            {
                jobId = string.Empty;
                stepId = null;
                url = null;
            }
        }

        internal static T GetSafeProperty<T>(this IDictionary<string, object> lookup, string key, T defaultValue = default(T))
        {
            // A missing key, a null value or a value of another type all return defaultValue, so a
            // JobId stored as a number reads as empty.
            if (lookup.TryGetValue(key, out object value) && value is T t)
            {
                return t;
            }
            return defaultValue;
        }
    }
}
