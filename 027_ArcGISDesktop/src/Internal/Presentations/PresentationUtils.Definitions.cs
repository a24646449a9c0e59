using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Presentations;
using PublicBlankPageTemplateType = ArcGIS.Desktop.Presentations.BlankPageTemplateType;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal static partial class PresentationUtils
  {
    /// <summary>The CIM definition of the presentation or page of the URI, read through the presentation service; null where none can be read.</summary>
    internal static CIMObject QueryCIMObject(string uri)
    {
      var service = PresentationsModule.PresentationService;
      if (string.IsNullOrEmpty(uri) || service == null || Project.Current == null)
        return null;
      return DeserializeCIMObject(service.GetDefinition(Project.Current.GetID(), uri));
    }

    /// <summary>
    /// What is done with new blank pages once inserted: each is marked with the template, which fills the page
    /// (a title, or a title and a paragraph) the first time it is shown.
    /// </summary>
    internal static Action<Presentation, string[]> SetBlankPageTemplateAction(PublicBlankPageTemplateType templateType) =>
      (presentation, pageURIs) =>
      {
        foreach (var uri in pageURIs ?? new string[0])
        {
          var page = presentation?.GetPage(uri);
          if (page != null)
            page.BlankTemplate = templateType;
        }
      };
  }
}
