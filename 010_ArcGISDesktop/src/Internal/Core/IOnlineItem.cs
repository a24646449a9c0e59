using ESRI.ArcGIS.ItemIndex;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core
{
  ///<summary>Implemented by addins that define online items.</summary>
  public interface IOnlineItem
  {
    /// <summary>The folder id associated with the item.</summary>
    string FolderID { get; set; }
    /// <summary>The owner associated with the item.</summary>
    string Owner { get; set; }
  }

  /// <summary>
  /// Internal extension of online items that carries their tags apart from the public folder and
  /// owner.
  /// </summary>
  internal interface IOnlineItem2
  {
    IEnumerable<ArcGIS.Desktop.Core.CoreModule.OnlineTags> OnlineTags { get; set; }
  }
}
