/*
 * Plain settings object for one column of a provenance property grid: header text, bound property
 * name, field type, required flag, cell and editing template names, editing switches, ordering
 * index and sizing. It holds no logic. Width defaults to sizing by cell content and MinWidth to
 * 100.
 */
using ArcGIS.Core.Data;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class ProvenancePropertyConfiguration
  {
    #region Public Properties

    public string Header
    {
      get;
      set;
    }

    public string Name
    {
      get;
      set;
    }

    public quaraRel.esriFieldType FieldType
    {
      get;
      set;
    }

    public bool IsRequired
    {
      get;
      set;
    }

    public string CellTemplateName
    {
      get;
      set;
    }

    public string CellEditingTemplateName
    {
      get;
      set;
    }

    public bool UseEditing
    {
      get;
      set;
    }

    public string EditingPropertyName
    {
      get;
      set;
    }

    public bool IsCustomProperty
    {
      get;
      set;
    }

    public int Index
    {
      get;
      set;
    }

    public DataGridLength Width
    {
      get;
      set;
    } = DataGridLength.SizeToCells;

    public double MinWidth
    {
      get;
      set;
    } = 100;

    #endregion Public Properties
  }
}
