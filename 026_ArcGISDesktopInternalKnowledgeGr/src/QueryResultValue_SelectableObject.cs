/*
 * Base for query-result items that a user can select. It holds selection state, display text and
 * an icon, and raises change notifications for them through SetProperty. It also carries the
 * workspace connection and context menu ID that derived items pass in.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class QueryResultValue_SelectableObject : QueryResultValue
  {
    private bool _isSelected;
    private string _displayExpressionValue;
    private ImageSource _displayIcon;


    public ArcGIS.Core.CIM.CIMWorkspaceConnection DataConnection { get; internal set; }

    #region ContextMenu


    internal string ContextMenuID { get; set; } = string.Empty;

    public ContextMenu ContextMenu
    {
      // A new context menu is created from ContextMenuID on every read; with the parameterless
      // constructor the ID stays empty.
      get { return FrameworkApplication.CreateContextMenu(ContextMenuID); }

    }

    #endregion

    #region Properties

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value);
    }

    public string DisplayExpressionValue
    {
      get => _displayExpressionValue;
      set => SetProperty(ref _displayExpressionValue, value);
    }

    public virtual ImageSource DisplayIcon
    {
      get => _displayIcon;
      set => SetProperty(ref _displayIcon, value);
    }

    public KnowledgeGraphItemType Dataset { get; set; }

    public string DatasetName { get; internal set; }

    #endregion Properties

    public QueryResultValue_SelectableObject(ArcGIS.Core.CIM.CIMWorkspaceConnection dataConnection, string contextMenuID)
    {
      this.DataConnection = dataConnection;
      this.ContextMenuID = contextMenuID;
    }
    /// <summary>
    /// Leaves DataConnection null and ContextMenuID empty.
    /// </summary>
    public QueryResultValue_SelectableObject()
    {

    }

    /// <summary>
    /// Does nothing here; derived types may override it.
    /// </summary>
    internal virtual void ResetDisplayIcon()
    {

    }
  }
}
