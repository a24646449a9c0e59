/*
 * Describes a named group of data collections, with a display order and a group type, built either
 * from a service Category or from an explicit alias and ID. Every public constructor chains to the
 * private one for alias, order and type, then sets GroupID. The nested CollectionsGroupID is a
 * non-empty string identifier compared by value; the SDCX and survey IDs derive from it, and the
 * survey ID adds an Icon.
 */
using System;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  using ServiceContracts = global::ServiceContracts;
  /// <summary>
  /// Represents group of data Collections.
  /// </summary>
  class CollectionsGroup : ICollectionsGroup
  {
    #region ICollectionsGroup Members

    public string Alias { get; private set; }
    public ICollectionsGroupID GroupID { get; private set; }
    public int DisplayOrder { get; }
    public GroupType GroupType { get; }

    #endregion
    #region Constructors

    /// <summary>
    /// Wraps the Category's Id in a CollectionsGroupID, so an empty or null Id throws
    /// ArgumentException.
    /// </summary>
    public CollectionsGroup(ServiceContracts.Category cat, GroupType groupType = GroupType.Default)
      : this(cat.Alias, new CollectionsGroupID(cat.Id), cat.DisplayOrder, groupType)
    {
    }

    public CollectionsGroup(string alias, ICollectionsGroupID id, int displayOrder, GroupType groupType = GroupType.Default)
      : this(alias, displayOrder, groupType)
    {
      this.GroupID = id;
    }

    /// <summary>
    /// This overload builds the ID from a plain string and defaults the display order to 0.
    /// </summary>
    public CollectionsGroup(string alias, string id, int displayOrder = 0, GroupType groupType = GroupType.Default)
      : this(alias, displayOrder, groupType)
    {
      this.GroupID = new CollectionsGroupID(id);
    }

    private CollectionsGroup(string alias, int displayOrder, GroupType groupType)
    {
      Alias = alias;
      DisplayOrder = displayOrder;
      GroupType = groupType;
    }
    #endregion

    #region CollectionsGroupID

    internal class CollectionsGroupID : ICollectionsGroupID
    {
      #region Constructors
      public CollectionsGroupID(string id)
      {
        // Rejecting null here lets GetHashCode and Equals rely on a non-null Value.
        if (String.IsNullOrEmpty(id))
          throw new ArgumentException("ID can't be null or empty", nameof(id));

        Value = id;
      }
      #endregion

      public string Value { get; }
      public bool Equals(ICollectionsGroupID other)
      {
        // Compares Value only, so a derived ID such as SurveysGroupID equals a plain group ID with
        // the same value; Icon plays no part.
        return ((other != null ? other.Value : null) == Value);
      }
      public override int GetHashCode()
      {
        return Value.GetHashCode();
      }
    }
    
    #endregion
  }

  class SDCXCollectionsGroupID : CollectionsGroup.CollectionsGroupID
  {
    public SDCXCollectionsGroupID(string sdcxPath)
      : base(sdcxPath)
    {
    }
  }

  class SurveysGroupID : CollectionsGroup.CollectionsGroupID
  {
    public SurveysGroupID(string id, string icon)
      : base(id)
    {
      this.Icon = icon;
    }
    public string Icon { get; private set; }
  }
}
