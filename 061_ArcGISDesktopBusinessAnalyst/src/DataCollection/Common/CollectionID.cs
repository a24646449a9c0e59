/*
 * Identifies a data collection by a group ID plus a string value; equality requires both parts to
 * match, and the hash XORs both parts. The SDCX variant takes its value from a calculator's Name,
 * empty when Name is null, and its group from an sdcx path or an existing group ID.
 */
using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  /// <summary>
  /// Represents uniq ID of data collection.
  /// Includes ID of group containing the collection and other info.
  /// </summary>
  class CollectionID : ICollectionID
  {
    #region Constructors
    public CollectionID(ICollectionsGroupID groupID, string val)
    {
      this.Value = val;
      this.GroupID = groupID;
    }
    #endregion
    #region ICollectionID Members

    public ICollectionsGroupID GroupID { get; set; }
    public string Value { get; set; }

    public bool Equals(ICollectionID other)
    {
      // Values are compared first; a null other yields a null value here, so the result is false
      // unless this Value is also null.
      if (this.Value != other?.Value)
      {
        return false;
      }

      return this.GroupID.Equals(other?.GroupID);
    }

    #endregion
    public override string ToString()
    {
      return $"{this.Value} : {this.GroupID}";
    }
    public override int GetHashCode()
    {
      // Combines both parts, matching the two-part equality above.
      return this.GroupID.GetHashCode() ^ this.Value.GetHashCode();
    }
  }

  class SDCXCollectionID : CollectionID
  {
    public SDCXCollectionID(CIMStatisticalDataCollectionCalculator calc, string sdcxPath)
      : base(new SDCXCollectionsGroupID(sdcxPath), calc.Name ?? String.Empty)
    {
    }

    public SDCXCollectionID(CIMStatisticalDataCollectionCalculator calc, SDCXCollectionsGroupID groupID)
      : base(groupID, calc.Name ?? String.Empty)
    {
    }

  }
}
