/*
 * Holds the display alias, collection ID, owner and thumbnail bytes of a data collection. These
 * come either from a service collection's Description (title, id, owner, thumbnail) or from
 * explicit values.
 */
using System;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  /// <summary>
  /// Represents the header of data collection.
  /// </summary>
  class DataCollectionHeader : IDataCollectionHeader
  {
    #region IDataCollectionHeader Members

    public string Alias { get; set; }

    public ICollectionID DataCollectionID { get; set; }

    public string Owner { get; }

    public byte[] ThumbnailData { get; }

    #endregion
    #region Constructors

    public DataCollectionHeader(IDataCollection dc, ICollectionID id)
      :this(dc.Description.title, id, dc.Description.owner, dc.Description.thumbnail)
    {
    }

    /// <summary>
    /// Builds the collection ID from the given group and the Description's id.
    /// </summary>
    public DataCollectionHeader(IDataCollection dc, ICollectionsGroupID groupID)
      :this(dc.Description.title, new CollectionID(groupID, dc.Description.id), dc.Description.owner, dc.Description.thumbnail)
    {
    }

    public DataCollectionHeader(string alias, ICollectionID id, string owner = null, byte[] thumbnail = null)
    {
      Alias = alias;
      DataCollectionID = id;
      // A missing owner is stored as an empty string, while a missing thumbnail stays null.
      Owner = owner ?? String.Empty;
      ThumbnailData = thumbnail;
    }
    #endregion

    public override string ToString()
    {
      return $"Alias = {Alias}, ID = {DataCollectionID}";
    }
  }
}
