using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Maritime.Controls;
using ArcGIS.Desktop.Internal.Maritime.Properties;

namespace ArcGIS.Desktop.Internal.Maritime
{
  // The preferences that the relationship manager's FREL pass reads from the module.
  public partial class MaritimeModule
  {
    private static readonly ObjectRelationshipUserPreferences s_userPreferences = new ObjectRelationshipUserPreferences();
    private static readonly AddObjectRelationshipPreferences s_addObjectRelationshipPreferences = new AddObjectRelationshipPreferences();

    /// <summary>Where the user keeps the object relationship (FREL) and collection tables.</summary>
    internal static ObjectRelationshipUserPreferences UserPreferences => s_userPreferences;

    /// <summary>The relationship types that the FREL pass builds structures from, and how far it searches.</summary>
    internal static AddObjectRelationshipPreferences AddObjectRelationshipPreferences => s_addObjectRelationshipPreferences;
  }

  /// <summary>The workspace that holds the object relationship tables (kept in the user's settings), and their checks.</summary>
  internal class ObjectRelationshipUserPreferences
  {
    /// <summary>The path of the FREL and collection tables' geodatabase (a file geodatabase or a database connection file); empty until the user names one.</summary>
    public string ObjectRelationshipWorkspace
    {
      get => Settings.Default.ObjectRelationshipWorkspace;
      set
      {
        Settings.Default.ObjectRelationshipWorkspace = value ?? string.Empty;
        Settings.Default.Save();
      }
    }

    /// <summary>The FREL table of the workspace, or null without a workspace.</summary>
    public Table GetObjectRelationshipTable() => OpenTable(Constants.FRELTable);

    /// <summary>The collections table of the workspace, or null without a workspace.</summary>
    public Table GetObjectRelationshipCollectionTable() => OpenTable(Constants.CollectionsTable);

    private Table OpenTable(string name)
    {
      string path = ObjectRelationshipWorkspace;
      if (string.IsNullOrEmpty(path))
        return null;
      try
      {
        Uri uri = new Uri(path);
        using Geodatabase geodatabase = path.EndsWith(".sde", StringComparison.OrdinalIgnoreCase)
          ? new Geodatabase(new DatabaseConnectionFile(uri))
          : new Geodatabase(new FileGeodatabaseConnectionPath(uri));
        return geodatabase.OpenDataset<Table>(name);
      }
      catch (Exception ex)
      {
        System.Diagnostics.Debug.WriteLine(ex.Message);
        return null;
      }
    }

    /// <summary>A FREL table holds the source and destination GUID fields.</summary>
    public bool VerifyObjRelTable(Table table, bool bSuppressDialogs) =>
      HasFields(table, Constants.FRELSrcUIDField, Constants.FRELDestUIDField);

    /// <summary>A collections table holds a subtype field (aggregation or association).</summary>
    public bool VerifyObjRelCollectionTable(Table table, bool bSuppressDialogs)
    {
      if (table == null)
        return false;
      return !string.IsNullOrEmpty(table.GetDefinition().GetSubtypeField());
    }

    private static bool HasFields(Table table, params string[] fieldNames)
    {
      if (table == null)
        return false;
      TableDefinition definition = table.GetDefinition();
      return fieldNames.All(name => definition.FindField(name) >= 0);
    }
  }

  /// <summary>
  /// The relationship types to build structures from, how many selected features are searched
  /// (negative: the whole structure class), and whether reaching that count ends all types.
  /// </summary>
  internal class AddObjectRelationshipPreferences
  {
    public List<S57RelationshipTypeInfo> RelationshipTypes { get; } = new List<S57RelationshipTypeInfo>();

    public int MapSelectionCount { get; set; } = -1;

    public bool LimitReverseAssociations { get; set; }

    /// <summary>A fresh walk over the relationship types.</summary>
    public S57RelationshipTypeIterator RelationshipTypeIterator => new S57RelationshipTypeIterator(RelationshipTypes.ToList());
  }
}
