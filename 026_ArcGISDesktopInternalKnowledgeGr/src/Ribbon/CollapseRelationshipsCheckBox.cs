using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// CollapseRelationshipsCheckBox is a CheckBox. GetActiveLinkChart returns the current active KnowledgeGraphLayer project item LinkChart.
	/// The CollapseRelationshipsCheckBox checked state and the active LinkChart CollapseRelationships are kept in sync.
	/// </summary>
	internal sealed class CollapseRelationshipsCheckBox : CheckBox
	{
		internal CollapseRelationshipsCheckBox()
		{
			OnUpdate();
		}

		protected override async void OnClick()
		{
			await ApplyAsync();
		}

		/// <summary>
		/// ApplyAsync uses the current checkbox checked state to update the active KnowledgeGraphLayer LinkChart collapseRelationships.
		/// </summary>
		private Task ApplyAsync()
		{
			LinkChart linkChart = ActiveLinkChart;

			if (linkChart != null)
			{
				// force a change event;
				if (IsChecked.HasValue)
				{
					// The box is flipped here because the click reaches ApplyAsync with the value
					// from before the toggle.
					this.IsChecked = !IsChecked.Value;
					if (linkChart.CollapseRelationships != this.IsChecked.Value)
					{
						linkChart.CollapseRelationships = this.IsChecked.Value;
						Project currentProject = CoreModule.CurrentProject;
						// Minus one stands for no open project, so a link chart is never matched
						// to it and nothing is marked dirty.
						long currentProjectID = currentProject?.ID ?? -1;
						// Marks the project dirty only when the link chart belongs to it;
						// otherwise the change stays unsaved and a mismatch is logged.
						if (currentProjectID == linkChart.ProjectID)
							currentProject?.SetDirty(true);
						else
						{
							try
							{
								// The mismatch is logged only in debug environments.
								if (ArcGIS.Desktop.Internal.Mapping.Utilities.AreDebugKeysEnabled)
								{
									EventLog.Write(
										EventLog.EventType.Information,
										string.Format("Project mismatch: {0} != {1}", currentProjectID, linkChart.ProjectID),
										func: "KnowledgeLinkChartModule",
										code: "CollapseRelationshipsCheckBox");
								}
							}
							catch (Exception)
							{
								// squash any exception if ArcGIS.CoreHost.ArcGISHelper TLB is not installed on the end user machine
							}
						}
					}
				}
			}

			return Task.FromResult(0);
		}

		/// <summary>
		/// OnUpdate updates the IsChecked state of the CheckBox.
		/// </summary>
		protected override void OnUpdate()
		{
			base.OnUpdate();
			LinkChart linkChart = ActiveLinkChart;

			// With no active knowledge graph layer the box reads as unchecked.
			if (linkChart == null)
			{
				IsChecked = false;
				return;
			}

			IsChecked = linkChart.CollapseRelationships;
		}

		/// <summary>
		/// ActiveLinkChart returns the current active KnowledgeGraphLayer LinkChart, or null if no KnowledgeGraphLayer currently exists.
		/// </summary>
		private static LinkChart ActiveLinkChart
		{
			get
			{
				// Resolved on every access, so each call sees the layer active at that moment.
				return KnowledgeGraphModule.GetLinkChart(KnowledgeGraphModule.GetActiveKnowledgeGraphLayer());
			}
		}
	}
}
