
/*
 * Ribbon button that stores the map of the active map view, by its name and URI, through the
 * workflow ConfigurationManager and shows a notification when the store succeeds. If the store
 * fails with the map-already-exists COM error code, a Yes/No prompt asks the user. On Yes, the
 * store is repeated with a third argument of true. Any other failure is shown in an error dialog.
 * OnUpdate picks the disabled tooltip based on whether the administrator privilege state is
 * active.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;


namespace ArcGIS.Desktop.Internal.Workflow.MapPane.Ribbon
{
	internal class ExportMapButton : Button
	{
		private const string exportNotification = "ExportWorkflowMap32";
		public ExportMapButton()
		{
			// The button starts with the administrator tooltip, and OnUpdate replaces it with the
			// step tooltip whenever the administrator privilege state is active.
			DisabledTooltip = Properties.Resources.ExportMapDisabledAdmin;
		}

		protected override void OnUpdate()
		{
			DisabledTooltip = FrameworkApplication.State.Contains("esri_workflow_workflowAdministratorUserPrivilegeState")
				? Properties.Resources.ExportMapDisabledWMXStep
				: Properties.Resources.ExportMapDisabledAdmin;
		}

		protected override async void OnClick()
		{
			ConfigurationManager cm = WorkflowModule.GetManager<ConfigurationManager>(WorkflowModule.Path);
			var mapView = WorkflowModule.MappingInternal.ActiveMapView;
			var mapPath = mapView.Map.URI;
			var mapName = mapView.Map.Name;
			try
			{
				await cm.StoreMapInDatabaseAsync(mapName, mapPath);
				WorkflowModule.Current.ShowNotification(Properties.Resources.ExportMapCaption, string.Format(Properties.Resources.ExportMapMsg, mapName), exportNotification);
			}
			catch (COMException ex)
			{
				// Only the already-exists code leads to the prompt, and a No answer ends the click
				// without any message or notification.
				if (ex.ErrorCode == WorkflowErrorCodes.E_MAP_ALREADY_EXISTS)
				{
					if (ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(string.Format(Properties.Resources.SaveMapPrompt, mapName), Properties.Resources.SendToWorkflowManager, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
					{
						try
						{
							await cm.StoreMapInDatabaseAsync(mapName, mapPath, true);
							WorkflowModule.Current.ShowNotification(Properties.Resources.ExportMapCaption, string.Format(Properties.Resources.ExportMapMsg, mapName), exportNotification);
						}
						catch (Exception ex1)
						{
							DialogHelper.ShowDialog(Properties.Resources.Error, ex1.Message);
						}
					}
				}
				else
				{
					DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message);
					return;
				}
			}
			catch (Exception ex)
			{
				DialogHelper.ShowDialog(Properties.Resources.Error, ex.Message);
				return;
			}
		}
	}
}
