using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
  /// <summary>The previews the pop-up authoring pages show.</summary>
  internal static class PopupHelper
  {
    /// <summary>Replaces a field or expression name in the text; false when the text does not hold it.</summary>
    public static bool ReplaceFieldName(ref string text, string oldName, string newName)
    {
      if (string.IsNullOrEmpty(oldName) || string.IsNullOrEmpty(text) || !text.Contains(oldName))
        return false;
      text = text.Replace(oldName, newName ?? string.Empty);
      return true;
    }

    /// <summary>
    /// Has the engine render the pop-up with only the given element (its first feature's pop-up); the
    /// engine answers a row a pop-up: its title and the HTML file it wrote. Null when it rendered none.
    /// </summary>
    public static Task<PopupContent> GenerateMediaInfoPreview(int projectId, int mapFrameIndex, int layerId, CIMPopupInfo popupInfo, CIMMediaInfo mediaInfo)
    {
      var preview = popupInfo.Clone();
      preview.MediaInfos = new[] { mediaInfo };
      var popupXml = preview.ToXml();
      return QueuedTask.Run(() =>
      {
        var rows = ServiceManager.Find<IPopupService>().GeneratePopupPreview(projectId, mapFrameIndex, layerId, popupXml);
        if (rows == null || rows.GetLength(0) == 0 || rows.GetLength(1) < 2 || rows[0, 1] is not string htmlFile || string.IsNullOrEmpty(htmlFile))
          return null;
        return new PopupContent(new Uri(htmlFile), rows[0, 0] as string);
      });
    }
  }
}
