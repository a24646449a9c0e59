using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using System.Threading.Tasks;

using Properties = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// ToggleDataModelDetailsPane is a ToggleButton. ActiveDataModelDesigner returns the current active DataModelDesignerViewModel for the
	/// active DataModelDesignerConfigPane.
	/// The ToggleDataModelDetailsPane checked state and the active DataModelDesignerViewModel ShowDetails are kept in sync.
	/// </summary>
	internal sealed class ToggleDataModelDetailsPane : ToggleButtonBase
	{
		/// <summary>
		/// <include file="..\..\docs\Ribbon.xml" path='Members/Member[@name="QueryAsync"]/*' />
		/// </summary>
		public override Task<bool?> QueryAsync()
		{
			DataModelDesignerViewModel dataModelDesired = ActiveDataModelDesigner;

			// With no active designer this reports false, not null.
			return Task.FromResult<bool?>(dataModelDesired != null && dataModelDesired.ShowDetails);
		}

		/// <summary>
		/// <include file="..\..\docs\Ribbon.xml" path='Members/Member[@name="ApplyAsync"]/*' />
		/// </summary>
		public override Task ApplyAsync(bool showDetails)
		{
			DataModelDesignerViewModel dataModelDesired = KnowledgeGraphModule.GetActiveDataModelDesigner();

			if (dataModelDesired != null)
			{
				// Only the view model is set here; IsChecked and the images follow on the next
				// OnUpdate.
				dataModelDesired.ShowDetails = showDetails;
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// OnUpdate updates IsChecked based upon the Ribbon control active checked state.
		/// </summary>
		protected internal override void OnUpdate()
		{
			DataModelDesignerViewModel dataModelDesired = ActiveDataModelDesigner;

			IsChecked = dataModelDesired != null && dataModelDesired.ShowDetails;

			// The image shows the action a click would take, so a checked state shows the hide
			// image.
			SmallImage = IsChecked ? Utilities.GetImage("HideDetailsPanel16") : Utilities.GetImage("ShowDetailsPanel16");
			LargeImage = IsChecked ? Utilities.GetImage("HideDetailsPanel32") : Utilities.GetImage("ShowDetailsPanel32");

			// The tooltip follows the same rule, naming the action instead of the current state.
			Tooltip = IsChecked ? Properties.Resources.DataModel_HideDetailsPaneCaption : Properties.Resources.DataModel_ShowDetailsPaneCaption;
		}

		/// <summary>
		/// GetActiveDataModelDesigner returns the current active DataModelDesignerViewModel for the
		/// active DataModelDesignerConfigPane, or otherwise null if the active pane is not a DataModelDesignerConfigPane.
		/// </summary>
		private static DataModelDesignerViewModel ActiveDataModelDesigner
		{
			get
			{
				return KnowledgeGraphModule.GetActiveDataModelDesigner();
			}
		}
	}
}
