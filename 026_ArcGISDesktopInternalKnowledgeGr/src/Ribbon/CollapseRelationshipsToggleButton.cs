using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// CollapseRelationshipsToggleButton is a ToggleButtonBase. GetActiveLinkChart returns the current active KnowledgeGraphLayer project item LinkChart.
	/// The CollapseRelationshipsToggleButton checked state and the active LinkChart CollapseRelationships are kept in sync.
	/// </summary>
	internal sealed class CollapseRelationshipsToggleButton : ToggleButtonBase
	{
		internal CollapseRelationshipsToggleButton()
		{
			OnUpdate();
		}

		/// <summary>
		/// ApplyAsync uses the current ToggleButtonBase IsChecked state and sets the active KnowledgeGraphLayer LinkChart CollapseRelationships to match.
		/// </summary>
		public override Task ApplyAsync(bool isChecked)
		{
			LinkChart linkChart = ActiveLinkChart;

			if (linkChart != null)
			{
				// The button state is updated only when a link chart exists; without one the
				// request is dropped.
				IsChecked = isChecked;
				if (linkChart.CollapseRelationships != IsChecked)
				{
					linkChart.CollapseRelationships = IsChecked;
					Project currentProject = CoreModule.CurrentProject;
					// Minus one stands for no open project, so a mismatch is logged instead of
					// dirtying a project.
					long currentProjectID = currentProject?.ID ?? -1;
					if (currentProjectID == linkChart.ProjectID)
						currentProject?.SetDirty(true);
					else
					{
						try
						{
							// Unlike the check box version, this logs the mismatch in every
							// environment, not just in debug.
							EventLog.Write(
								EventLog.EventType.Information,
								string.Format("Project mismatch: {0} != {1}", currentProjectID, linkChart.ProjectID),
								func: "KnowledgeLinkChartModule",
								code: nameof(CollapseRelationshipsToggleButton));
						}
						catch (Exception)
						{
							// squash any exception if ArcGIS.CoreHost.ArcGISHelper TLB is not installed on the end user machine
						}
					}
				}
			}

			// The returned task carries the checked state, although callers typed to Task see only
			// completion.
			return Task.FromResult<bool?>(IsChecked);
		}

		/// <summary>
		/// OnUpdate updates IsChecked to the value of the active KnowledgeGraphLayer LinkChart CollapseRelationships.
		/// </summary>
		protected internal override async void OnUpdate()
		{
			try
			{
				base.OnUpdate();
				LinkChart linkChart = ActiveLinkChart;

				if (linkChart == null)
				{
					IsChecked = false;
				}
				else
				{
					IsChecked = linkChart.CollapseRelationships;
				}
			}
			catch
			{
				// Ignore any exception - it probably won't occur
			}
			await Task.FromResult(0);
		}

		public override Task<bool?> QueryAsync()
		{
			// Returns null when no link chart is active, leaving the button indeterminate rather
			// than unchecked.
			return Task.FromResult(ActiveLinkChart?.CollapseRelationships);
		}

		/// <summary>
		/// ActiveLinkChart returns the current active KnowledgeGraphLayer LinkChart, or otherwise null if no KnowledgeGraphLayer currently exists.
		/// </summary>
		private static LinkChart ActiveLinkChart
		{
			get
			{
				return KnowledgeGraphModule.GetLinkChart(KnowledgeGraphModule.GetActiveKnowledgeGraphLayer());
			}
		}
	}
}
