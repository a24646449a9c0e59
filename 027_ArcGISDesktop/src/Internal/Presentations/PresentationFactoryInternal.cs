/*
 * Builds presentation element wrappers from CIM elements and tests whether a host belongs to a
 * presentation page. Create uses the host's URI to look up a presentation page container. When one
 * is found, it replaces the host, and also the parent when the parent is the host. It then picks a
 * wrapper class from the CIM type and initialises the wrapper with the CIM element.
 * IsPresentationContainer makes a similar URI check and returns a yes or no answer.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using System;

namespace ArcGIS.Desktop.Internal.Presentations
{
    // indirection so ArcGIS.Desktop.Mapping does not need to reference ArcGIS.Desktop.Layouts

    internal static class PresentationFactoryInternal
    {
        internal static ArcGIS.Desktop.Layouts.Element Create(CIMElement cimElement, IElementContainer parent, IElementContainer host)
        {
            // create element based on host; if annotation or dimension layer element container (active), find page
            var hostURI = (host as IElementContainerInternal).URI;
            // A host without a URI cannot be matched to a page, so the element stays in the original host.
            var presentationHost = string.IsNullOrEmpty(hostURI) ? null : PresentationsModule.FindElementContainer(hostURI);
            // When no page container is found, parent and host stay exactly as passed in.
            if (presentationHost?.ElementContainer is not null)
            {
                // A parent distinct from the host is kept; only a parent that was the host itself
                // follows the redirect.
                if (parent == host) parent = presentationHost.ElementContainer;
                host = presentationHost.ElementContainer;
            }

            ArcGIS.Desktop.Layouts.Element element = null;
            // An exact type match, so a subclass of CIMGroupElement skips this branch and reaches
            // the exception unless it is also a graphic element.
            if (cimElement.GetType() == typeof(CIMGroupElement))
            {
                element = new PresentationGroupElement(parent, host);
            }
            else if (cimElement is CIMGraphicElement cgElement)
            {
                var graphic = cgElement.Graphic;
                // Any CIMTextGraphicBase subtype becomes a text element, and pictures become
                // picture elements; all other graphics fall back to the generic graphic element.
                if (graphic is CIMTextGraphicBase)
                {
                    element = new PresentationTextElement(parent, host);
                }
                else if (graphic is CIMPictureGraphic)
                {
                    element = new PresentationPictureElement(parent, host);
                }
                else
                {
                    element = new PresentationGraphicElement(parent, host);
                }
            }

            // Reached for CIM elements that are neither an exact group element nor a graphic
            // element.
            if (element is null) throw new ArgumentException("Unknown CIM element type.");
            element.Init(cimElement);
            return element;
        }

        internal static bool IsPresentationContainer(IElementContainer host)
        {
            var hostURI = (host as IElementContainerInternal).URI;
            // A null or empty URI cannot name a page, so it returns false without asking
            // PresentationsModule.
            if (String.IsNullOrEmpty(hostURI)) return false;
            return PresentationsModule.IsPageContainer(hostURI);
        }
    }
}
