using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// The category of the contents that holds the map members reading from one data source (a
  /// workspace), named after it. Members of the same workspace on another database platform
  /// belong to another category.
  /// </summary>
  public sealed class DataSourceCategory : Category, ITOCDataSource
  {
    internal DataSourceCategory(string workspaceName, int databasePlatform) : base(workspaceName)
    {
      DatabasePlatform = databasePlatform;
    }

    /// <summary>The database platform of the data source's workspace.</summary>
    internal int DatabasePlatform { get; }

    internal override bool MemberQualifies(MapMember mapMember)
    {
      var member = mapMember as IInternalMapMember;
      return member != null && member.WorkspaceName == Name && member.DatabasePlatform == DatabasePlatform;
    }

    /// <summary>A member cannot be moved into another data source.</summary>
    internal override bool CanConvert(MapMember mapMember) => false;

    /// <summary>Whether the data source is versioned (its members' data is).</summary>
    internal bool IsVersioned
    {
      get
      {
        foreach (var member in _members)
        {
          if ((member as IInternalMapMember)?.Versioned == true)
            return true;
        }
        return false;
      }
    }

    public IEnumerable<MapMember> GetMembers() => Members;
  }
}
