using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Workflow;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
	/// <summary>
	/// This will be used for a CIMView of a Job
	/// </summary>
	internal static class  CIMViewFactory
	{
		#region Job View
		/// <summary>
		/// Create a job view for a CIM view as a <see cref="CIMGenericView"/>
		/// </summary>
		/// <param name="id"></param>
		/// <param name="path"></param>
		/// <param name="portalPath"></param>
		/// <remarks>Job views are keyed of ID</remarks>
		internal static CIMView CreateJobCIMView(string id, string path, string portalPath)
		{
			var jobCIMView = new CIMGenericView()
			{
				ViewType = "esri_workflow_jobView",
				ViewProperties = new Dictionary<string, object>() { { "ID", id }, { "Path", path } }
			};
			// PortalPath is written only when supplied, so the parse methods fall back to null
			// when it is absent.
			if (portalPath != null)
				jobCIMView.ViewProperties["PortalPath"] = portalPath;

			return jobCIMView;
		}

		/// <summary>
		/// Parse cimView to extract Job ID and path
		/// </summary>
		/// <param name="view"></param>
		/// <param name="jobID"></param>
		/// <param name="jobID2"></param>
		/// <param name="path"></param>
		/// <param name="portalPath"></param>
		internal static void ParseJobCIMView(this CIMView view, ref string jobID, ref string jobID2, out string path, out string portalPath)
		{
			// A view that is not a CIMGenericView makes cimGenericView null and the next line
			// throws; only the workflow parse catches this.
			var cimGenericView = view as CIMGenericView;
			var idString = cimGenericView.ViewProperties.GetSafeProperty<string>("ID", string.Empty);
			// A numeric ID is written to jobID and anything else to jobID2; the other ref argument
			// is left as the caller passed it.
			if (int.TryParse(idString, out _))
				jobID = idString;
			else jobID2 = idString;
			path = cimGenericView.ViewProperties.GetSafeProperty<string>("Path", string.Empty); ;
			portalPath = cimGenericView.ViewProperties.GetSafeProperty<string>("PortalPath", null);
			// The path may be a connection ID; when it resolves, the item's path replaces it, and
			// any failure leaves the stored path as read.
			try
			{
//Test are we a con id
				var connItem = WorkflowModule.GetConnectionItem(path);
				path = connItem?.Path ?? path;
			}
			catch  (Exception){}
		}

		#endregion
		#region Workflow Pane View
		/// <summary>
		/// Create a workflow view for a CIM view as a <see cref="CIMGenericView"/>
		/// </summary>
		/// <param name="path"></param>
		/// <param name="portalPath"></param>
		/// <remarks>Workflow views are keyed off Path</remarks>
		internal static CIMView CreateWorkflowCIMView(string path, string portalPath)
		{
			var jobCIMView = new CIMGenericView()
			{
				ViewType = "esri_workflow_workflowPane",
				ViewProperties = new Dictionary<string, object>() { { "Path", path } }
			};
			if (portalPath != null)
				jobCIMView.ViewProperties["PortalPath"] = portalPath;

			return jobCIMView;
		}

		/// <summary>
		/// Parse cimView to extract Path
		/// </summary>
		/// <param name="view"></param>	
		/// <param name="path"></param>
		/// <param name="portalPath"></param>
		internal static void ParseWorkflowCIMView(this CIMView view, out string path, out string portalPath)
		{
			// Any failure reading the view yields an empty path and a null portal path instead of
			// throwing.
			try
			{
				var cimGenericView = view as CIMGenericView;
				path = cimGenericView.ViewProperties.GetSafeProperty<string>("Path", string.Empty);
				portalPath = cimGenericView.ViewProperties.GetSafeProperty<string>("PortalPath", null);
			}
			catch (Exception)
			{
				path = string.Empty;
				portalPath = null;
			}

			try
			{
				//Test are we a con id
				var connItem = WorkflowModule.GetConnectionItem(path);
				path = connItem?.Path ?? path;
			}
			catch (Exception) { }
		}
		#endregion

		internal static T GetSafeProperty<T>(this IDictionary<string, object> lookup, string key, T defaultValue = default)
		{
			// A value of another type counts the same as a missing key and returns the default.
			if (lookup.TryGetValue(key, out object value) && value is T)
				return (T)value;

			return defaultValue;
		}
	}
}
