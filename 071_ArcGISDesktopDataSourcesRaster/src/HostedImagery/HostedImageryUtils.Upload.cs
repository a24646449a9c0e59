using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  internal partial class HostedImageryUtils
  {
    /// <summary>
    /// Where the wizard's files go: the files to transfer (';' between them), the upload root
    /// (the signed-in user's uploads folder on the active portal, one folder a run), the
    /// destination folder of the transfer (the root, or the staged geodatabase's folder under
    /// it), and one result URI for each group of files (its first file's name under the root).
    /// </summary>
    internal static Task<Tuple<string, string, string, List<string>>> GetUploaderParamsAndResultURIsAsync(string fgdbPath, List<string> fileGroups)
    {
      return Task.Run(() =>
      {
        var portalURL = DataSourcesRasterModule.ActivePortal?.PortalURL ?? string.Empty;
        var user = ArcGIS.Desktop.Core.ArcGISPortalManager.Current.GetActivePortal()?.GetSignOnUsername() ?? string.Empty;
        var dstRoot = $"{portalURL.TrimEnd('/')}/sharing/rest/content/users/{Uri.EscapeDataString(user)}/uploads/{DateTime.Now:yyyyMMddHHmmss}";
        var groups = fileGroups.Where(g => !string.IsNullOrWhiteSpace(g)).ToList();
        var files = string.Join(";", groups.SelectMany(g => g.Split(';')).Where(f => !string.IsNullOrWhiteSpace(f)));
        var dstFolder = string.IsNullOrEmpty(fgdbPath) ? dstRoot : $"{dstRoot}/{Path.GetFileName(fgdbPath.TrimEnd('\\', '/'))}";
        var resultURIs = groups.Select(g => $"{dstRoot}/{Path.GetFileName(g.Split(';')[0])}").ToList();
        return Tuple.Create(files, dstRoot, dstFolder, resultURIs);
      });
    }
  }
}
