/*
 * Reads and writes the file path of a layout picture element, which is stored on the CIM picture
 * graphic inside the element. SetSourcePath must run on the CIM thread: it resolves the path,
 * checks that the file exists, then applies the change through ElementUtil.UpdateElement. The
 * static helpers classify a URL by whether it contains "<dyn".
 */
using ArcGIS.Core.CIM;
using System;
using System.IO;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
  public class PictureElement : GraphicElement
  {
    internal PictureElement(IElementContainer parent,
                           IElementContainer container)
      : base(parent, container)
    {
    }

    /// <summary>
    /// Get the Source path for this element.
    /// </summary>
    public string SourcePath
    {
      get
      {
        var cimpic = (CIMElement as CIMGraphicElement).Graphic as CIMPictureGraphic;
        return cimpic.SourceURL;
      }
    }

    /// <summary>
    /// Set the Source path for this picture
    /// </summary>
    /// <param name="URI">path for the picture, cannot be null, empty, or not exist</param>
    public void SetSourcePath(string URI)
    {
      LayoutUtil.EnsureCIMThread();
      // GetFullPath throws for null or empty input and resolves relative paths against the current
      // directory, so the stored SourceURL is always absolute.
      string fullPath = System.IO.Path.GetFullPath(URI);
      if (!File.Exists(fullPath))
        throw new Exception("Invalid Picture path");
      ElementUtil.UpdateElement(_host, Name, Resources.OperationUpdatePictures, (cimElement) =>
      {
        var cimpic = (cimElement as CIMGraphicElement).Graphic as CIMPictureGraphic;
        // If the element's graphic is not a picture graphic, the update leaves it unchanged.
        if (cimpic == null)
          return;
        // Clearing these two fields before setting SourceURL leaves no earlier picture reference
        // on the graphic.
        cimpic.PictureURL = "";
        cimpic.ReferenceURI = "";
        cimpic.SourceURL = fullPath;
      });
    }

    internal CIMPictureGraphic CIMPictureGraphic => Graphic as CIMPictureGraphic;
    internal bool IsDynamic => GetIsDynamic(CIMPictureGraphic?.SourceURL);
    /// <summary>
    /// A null URL yields false; "C:\a.png" also yields false.
    /// </summary>
    internal static bool GetIsDynamic(string url) => url?.Contains("<dyn") ?? false;
    /// <summary>
    /// The element type follows GetIsDynamic.
    /// </summary>
    internal static LayoutElementType GetElementType(string url) => GetIsDynamic(url) ? LayoutElementType.DynamicPicture : LayoutElementType.Picture;
  }
}
