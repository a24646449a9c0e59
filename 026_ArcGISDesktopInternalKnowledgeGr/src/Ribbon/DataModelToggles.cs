/*
 * Makes two ribbon toggles that both read and write the active data model designer's single
 * IsSelectionActive flag, so pan and selection act as opposites. Pan reports and applies the
 * inverse of the flag, while the selection toggle uses it directly. When no designer is active,
 * ApplyAsync changes nothing and finishes at once.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
  internal sealed class ToggleDataModelPan : ToggleButtonBase
  {
    public override Task<bool?> QueryAsync()
    {
      DataModelDesignerViewModel designer = ActiveDataModelDesigner;
      // Reports false when no designer is active, as well as when selection mode is on.
      return Task.FromResult<bool?>(designer != null && !designer.IsSelectionActive);
    }

    public override Task ApplyAsync(bool setSelection)
    {
      DataModelDesignerViewModel designer = KnowledgeGraphModule.GetActiveDataModelDesigner();
      if (designer != null)
        designer.IsSelectionActive = !setSelection;
      return Task.CompletedTask;
    }

    protected internal override void OnUpdate()
    {
      DataModelDesignerViewModel designer = ActiveDataModelDesigner;
      IsChecked = !(designer != null && designer.IsSelectionActive);
    }

    private static DataModelDesignerViewModel ActiveDataModelDesigner => KnowledgeGraphModule.GetActiveDataModelDesigner();
  }

  internal sealed class ToggleDataModelSelection : ToggleButtonBase
  {
    public override Task<bool?> QueryAsync()
    {
      DataModelDesignerViewModel designer = ActiveDataModelDesigner;
      return Task.FromResult<bool?>(designer != null && designer.IsSelectionActive);
    }

    public override Task ApplyAsync(bool setSelection)
    {
      DataModelDesignerViewModel designer = KnowledgeGraphModule.GetActiveDataModelDesigner();
      if (designer != null)
        designer.IsSelectionActive = setSelection;
      return Task.CompletedTask;
    }

    protected internal override void OnUpdate()
    {
      DataModelDesignerViewModel designer = ActiveDataModelDesigner;
      IsChecked = designer != null && designer.IsSelectionActive;
    }

    private static DataModelDesignerViewModel ActiveDataModelDesigner => KnowledgeGraphModule.GetActiveDataModelDesigner();
  }
}
