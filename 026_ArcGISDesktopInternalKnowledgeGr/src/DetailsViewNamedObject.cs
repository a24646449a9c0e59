using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using System.Diagnostics;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Used in the details view for specific colunns, if the underlying object is a named object.
  /// </summary>
  [DebuggerDisplay("DE = {DisplayExpressionValue} Type = {Type}")]
  public class DetailsViewNamedObject : PropertyChangedBase
  {
    private string _displayExpression = null;

    /// <summary>
    /// Called to display the current related object
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {        
        return DisplayExpressionValue;
    }

    /// <summary>
    /// The named object.
    /// </summary>
    public QueryResultValue_NamedObject QrValue { get; set; }

    /// <summary>
    /// True if the object can be added (ex. add found entity/relationship to the graph)
    /// </summary>
    public bool CanAdd { get; internal set; } = true;

    /// <summary>
    /// The context menu used to offer when the user right mouse click the object (found expand/select in the search results).
    /// </summary>
    protected ContextMenu _contextMenu;

    /// <summary>
    /// Constructor for a detailsviewnamedobject.
    /// </summary>
    /// <param name="qrvNo"></param>
    public DetailsViewNamedObject(QueryResultValue_NamedObject qrvNo = null)
    {
      QrValue = qrvNo;
    }

    /// <summary>
    /// the menu to display. can be null if this shouldn't have a context menu.
    /// </summary>
    public ContextMenu ContextMenu
    {
      get
      {
        return GetContextMenu();
      }
    }

    /// <summary>
    /// Returns the context menu. Null if it is one of the 'routed' named objects.
    /// </summary>
    /// <returns></returns>
    protected ContextMenu GetContextMenu()
    {
      // Empty rows and rows that differ in type or value are not real objects, so they never get a
      // menu; the menu is offered only when CanAdd is true as well.
      if (this.IsEmptyEntity || this.IsDifferentTypes || this.IsDifferentValues)
        return null; //its a null entity.
      // these don't pertain to expand/select.
      if (this.IsDifferentTypes || this.IsDifferentValues || (!CanAdd))
        return null;
      // The menu is built on the first request and reused after that, so every later read of
      // ContextMenu returns the same instance.
      if (_contextMenu == null)
      {
        _contextMenu = FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.KnowledgeGraphQueryResultItemMenuID);
      }
      return _contextMenu;
    }

    /// <summary> 
    /// Display expression for the object
    /// </summary>
    public string DisplayExpressionValue
    {
      get
      {
        // The order matters: the empty, different-types and different-values markers win over the
        // object's own text, and an empty row shows as a blank cell.
        if (this.IsEmptyEntity)
          return "";
        if (IsDifferentTypes)
          return Resources.DifferentTypes;
        if (IsDifferentValues)
          return string.Format(Resources.DifferentValuesOf, Type);

        // Once a named object is set, the stored _displayExpression is never shown. A blank
        // expression on the object shows the Null resource, not an empty cell.
        if (QrValue != null)
        {
          if (!string.IsNullOrEmpty(QrValue.DisplayExpressionValue))
            return QrValue.DisplayExpressionValue;
          return Resources.Null;
        }
        return this._displayExpression;
      }

      set
      {
        // The setter only stores the fallback text; the getter can still return something else
        // when a marker flag is set or QrValue is not null.
        SetProperty(ref _displayExpression, value, () => DisplayExpressionValue);
      }
    }

    /// <summary>
    /// True if the value is different from one row to another.
    /// </summary>
    public bool IsDifferentValues { get; internal set; }

    /// <summary>
    /// True if the entity type is different from one row to another.
    /// </summary>
    public bool IsDifferentTypes { get;internal set; }

    /// <summary>
    /// True if there was no entity at all in the datarow.
    /// </summary>
    public bool IsEmptyEntity { get; internal set; }

    /// <summary>
    /// GUID as a string or null. GUIDs don't vary datarow to datarow.
    /// </summary>
    public string GlobalID
    { get 
      {
        // This is null when there is no named object, since ID is then null.
        return ID?.ToString();
      } 
    }

    /// <summary>
    /// Entity Identifier or null if there is no named object.
    /// </summary>
    public object ID
    { get 
      {
        if (QrValue != null)
          return QrValue.ID;
        return null;
      }
    }
    /// <summary>
    /// Entity ObjectID or -1 if there is no named object.
    /// </summary>
    public long ObjectID
    {
      get
      {
        if (QrValue != null)
          return QrValue.ObjectID;
        return -1;
      }
    }

    /// <summary>
    /// Entity typename or "different types".
    /// </summary>
    public string Type
    {
      get
      {
        if (this.QrValue != null)
        {
          // With mixed types there is no single type name, so the different-types text stands in
          // for it. That text also fills the different-values message.
          if (this.IsDifferentTypes == false)
            return this.QrValue.Type;
          return Resources.DifferentTypes;
        }
        // This is null, not the different-types text, when there is no named object, even if
        // IsDifferentTypes is set.
        return null;
      }
    }

    /// <summary>
    /// Entity Dataset or KnowledgeGraphItemType.None if there is no named object.
    /// </summary>
    public KnowledgeGraphItemType Dataset
    {
      get
      {
        if (this.QrValue != null)
          return this.QrValue.Dataset;
        return KnowledgeGraphItemType.None;
      }
    }
  }
}
