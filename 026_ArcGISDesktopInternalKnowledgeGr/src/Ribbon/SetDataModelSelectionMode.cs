/*
 * A ribbon button that puts the active data model designer into selection mode by setting its
 * IsSelectionActive flag. It shows as checked only while a designer is active and selection is on.
 * The constructor and OnUpdate compute the same check state, and OnClick does nothing when no
 * designer is active.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
	/// <summary>
	/// SetDataModelSelectionMode sets selection (selection active) for the active DataModelDesignerViewModel.
	/// </summary>
	internal sealed class SetDataModelSelectionMode : Button
	{
		public SetDataModelSelectionMode()
		{
			DataModelDesignerViewModel dataModelDesired = ActiveDataModelDesigner;
			IsChecked = (dataModelDesired != null) && dataModelDesired.IsSelectionActive;
		}
		
		protected override void OnClick()
		{
			DataModelDesignerViewModel dataModelDesired = KnowledgeGraphModule.GetActiveDataModelDesigner();

			if (dataModelDesired != null)
			{
				dataModelDesired.IsSelectionActive = true;
			}
		}

		protected override void OnUpdate()
		{
			DataModelDesignerViewModel dataModelDesired = ActiveDataModelDesigner;
			// No active designer gives an unchecked button.
			IsChecked = (dataModelDesired != null) && dataModelDesired.IsSelectionActive;
		}

		private static DataModelDesignerViewModel ActiveDataModelDesigner
		{
			get
			{
				return KnowledgeGraphModule.GetActiveDataModelDesigner();
			}
		}
	}
}
