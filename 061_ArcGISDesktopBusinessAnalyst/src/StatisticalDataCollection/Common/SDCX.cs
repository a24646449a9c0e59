using System.IO;
using System.Xml;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common
{
  /// <summary>
  /// A statistical data collection document (.sdcx) and the path it lives at.
  /// </summary>
  internal class SDCX
  {
    /// <summary>
    /// Reads the document stored at the path; a missing or unreadable file throws.
    /// </summary>
    public SDCX(string sdcxPath)
      : this(sdcxPath, ReadDocument(sdcxPath))
    {
    }

    /// <summary>
    /// A document to be kept at the path.
    /// </summary>
    public SDCX(string sdcxPath, CIMStatisticalDataCollectionDocument document)
    {
      SDCXPath = sdcxPath;
      Document = document;
    }

    public string SDCXPath { get; }

    public CIMStatisticalDataCollectionDocument Document { get; }

    private static CIMStatisticalDataCollectionDocument ReadDocument(string sdcxPath)
    {
      using (var reader = new XmlTextReader(File.OpenRead(sdcxPath)))
      {
        // Whitespace is kept and no outside resource is resolved, as the CIM reads its documents.
        reader.WhitespaceHandling = WhitespaceHandling.All;
        reader.XmlResolver = null;
        var document = new CIMStatisticalDataCollectionDocument();
        document.ReadXml(reader);
        return document;
      }
    }

    /// <summary>
    /// Writes the document to its path, replacing the file there.
    /// </summary>
    public void Save()
    {
      File.WriteAllText(SDCXPath, Document.ToXml());
    }

    public void AddToProject()
    {
      SDCXTools.AddToProject(SDCXPath);
    }
  }
}
