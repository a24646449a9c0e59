using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common
{
  /// <summary>
  /// A segmentation profile: its document as the profile file holds it (CIM XML, the form the target
  /// group file is written in).
  /// </summary>
  internal partial class SegmentationProfile
  {
    /// <summary>
    /// The profile document that the file at the path holds; throws where the file can't be read,
    /// null where it holds another CIM object.
    /// </summary>
    public static CIMSegmentationProfileDocument LoadDocumentFromFile(string path)
    {
      return XmlUtil.DeserializeCIMObject(File.ReadAllText(path)) as CIMSegmentationProfileDocument;
    }
  }
}
