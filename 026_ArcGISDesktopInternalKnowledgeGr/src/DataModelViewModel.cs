using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// View model for the data model page of the Create Knowledge Graph wizard.
  /// </summary>
  internal class DataModelViewModel : CreateWizardPageViewModelBase
  {
    #region Constructors

    /// <summary>
    /// This page has no required input, so it is valid from the start.
    /// </summary>
    public DataModelViewModel() { IsValid = true; }
    #endregion Constructors

    protected override void OnInitialize()
    {
      
      // Base initialization runs first so the refresh subscription is in place before the tooltip
      // is set.
      base.OnInitialize();
      
      //set the tooltip of the page here
      Tooltip = Resources.DataModelPageWizard_ToolTip;
    }
  }
}
