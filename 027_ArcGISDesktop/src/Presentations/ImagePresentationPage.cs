/*
 * Exposes and edits the image source of a presentation page whose definition is a
 * CIMImagePresentationPage. Edits pass property names to the base SetDefinitionProperty, and
 * GetDefinitionProperty resolves those names by reflection on the CIM image type. CheckUpdateHints
 * compares old and new definitions and reports a Source hint when the URL differs.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System.Collections.Generic;
using System.Reflection;

namespace ArcGIS.Desktop.Presentations
{
  /// <summary>
  /// Represents an image presentation page.
  /// </summary>
  public sealed class ImagePresentationPage : PresentationPage
  {
    /// <summary>
    /// The path to the image for the page.
    /// </summary>
    public string ImageURL
    {
      get
      {
        return (this.Definition as CIMImagePresentationPage)?.SourceURL;
      }
    }

    /// <summary>
    /// Set the image for the page.
    /// </summary>
    /// <param name="imageURL">The URL of the image.</param>
    public void SetImageSource(string imageURL)
    {
      // If the definition is any other type, the call does nothing and reports no error.
      if (!(this.Definition is CIMImagePresentationPage))
      {
        return;
      }

      this.SetDefinitionProperty(nameof(CIMImagePresentationPage.SourceURL), imageURL);
      this.SetDefinitionProperty("ImageURI", imageURL);
    }

    internal ImagePresentationPage(Presentation presentation, string uri, CIMPresentationPage definition)
      : base(presentation, uri, definition)
    {
    }

    protected override PropertyInfo GetDefinitionProperty(string propName)
    {
      // Type.GetProperty returns null when CIMImagePresentationPage has no public property with
      // this name.
      return typeof(CIMImagePresentationPage).GetProperty(propName);
    }

    internal override void CheckUpdateHints(CIMPresentationPage newDefinition, ref List<PresentationPageUpdateHints> hints)
    {
      var oldPage = this.Definition as CIMImagePresentationPage;
      // If either definition is not an image page, no hint is added.
      if (oldPage == null)
      {
        return;
      }

      var newPage = newDefinition as CIMImagePresentationPage;
      if (newPage == null)
      {
        return;
      }

      // Only the source URL is compared, so changes to other fields add no hint.
      if (oldPage.SourceURL != newPage.SourceURL)
      {
        hints.Add(PresentationPageUpdateHints.Source);
      }
    }
  }
}
