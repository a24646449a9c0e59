using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Presentations;
using MappingUtilities = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The presentations' helpers. This piece holds what the presentation, its pages and its factory call: the
  /// worker thread and container checks, the elements a page may act on, the page kinds, the key of a map page's
  /// view, the page definitions' XML and the monitor's aspect ratio.
  /// </summary>
  internal static partial class PresentationUtils
  {
    internal static void EnsureWorkerThread() => MappingUtilities.EnsureWorkerThread();

    /// <summary>Whether the current project has a presentations container to hold a new presentation.</summary>
    internal static bool ValidateContainer() =>
      Project.Current != null && ((IInternalProject)Project.Current).ExistsProjectItemContainer(PresentationsModule.Constants.ProjectItemType);

    /// <summary>
    /// Refuses elements (and the members of the groups among them) that are not the page's. With
    /// <paramref name="checkParents"/> the elements as passed must be siblings: grouping, ungrouping and their
    /// order work on one parent's children.
    /// </summary>
    internal static void VerifyElements(ArcGIS.Desktop.Internal.Mapping.IElementContainerInternal page, IEnumerable<Element> elements, bool checkParents = false)
    {
      List<Element> allElements = new List<Element>();
      ElementUtil.Flatten(elements, allElements);

      if (allElements.Any(e => (e.Container as ArcGIS.Desktop.Internal.Mapping.IElementContainerInternal)?.URI != page.URI))
        throw new ArgumentException("elements must belong to the presentation page " + page.URI);

      if (checkParents)
      {
        var first = elements.First();
        if (first.Parent == null)
          throw new ArgumentNullException("an element parent is null. Must be a group element or presentation page");
        if (elements.Any(e => e.Parent == null || e.Parent != first.Parent))
          throw new ArgumentException("element parents must be the same and non-null");
      }
    }

    /// <summary>The kind of page a definition makes (a definition of no other kind is a blank page).</summary>
    internal static PresentationPageType GetPageType(CIMPresentationPage pageDefinition) => pageDefinition switch
    {
      CIMMapPresentationPage => PresentationPageType.Map,
      CIMImagePresentationPage => PresentationPageType.Image,
      CIMVideoPresentationPage => PresentationPageType.Video,
      _ => PresentationPageType.Blank
    };

    /// <summary>The key a map page's view is kept under: one view for each map and viewing mode.</summary>
    internal static string CreateMapViewKey(string mapURI, MapViewingMode viewingMode) => $"{mapURI}|{viewingMode}";

    /// <summary>The CIM object an XML definition holds; null for no XML.</summary>
    internal static CIMObject DeserializeCIMObject(string xml) =>
      string.IsNullOrEmpty(xml) ? null : ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(xml);

    internal static int GreatestCommonDivisor(int a, int b)
    {
      a = Math.Abs(a);
      b = Math.Abs(b);
      while (b != 0)
        (a, b) = (b, a % b);
      return a;
    }

    /// <summary>The aspect ratio of the primary monitor (its width and height); 16:9 where the monitor gives none.</summary>
    internal static AspectRatio GetMonitorAspectRatio() =>
      SystemParameters.PrimaryScreenHeight > 0 ? new AspectRatio(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight) : new AspectRatio(16, 9);
  }
}
