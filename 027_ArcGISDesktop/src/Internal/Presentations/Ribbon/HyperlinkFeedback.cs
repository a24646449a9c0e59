/*
 * Adapts hyperlink feedback to presentation views. Either the layout select tool or the
 * presentation page navigation tool counts as the select tool, and the active presentation view
 * model supplies the view. Double-clicking a linked text element finds it by container and name
 * and reads its text on the queued task. It then parses the links in that text and, for the link
 * whose address equals the tracked URL, opens inline editing with that link's display range
 * selected. The full-screen subclass turns off both the double-click and mouse-up reactions.
 */
using System;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    internal class PresentationHyperlinkFeedback : HyperlinkFeedback
    {
        protected override bool IsSelectTool
        {
            get
            {
                var curTool = FrameworkApplication.ActiveTool;

                // The check uses the tool active at the moment of the query, so switching tools
                // changes the result immediately.
                return (curTool is LayoutSelectTool || curTool is PresentationPageNavTool);
            }
        }

        protected override View GetActiveView()
        {
            return PresentationsModule.ActiveVM?.View;
        }

        protected override async void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var container = LayoutsModule.FindElementContainer(_container);
            var elem = container?.FindElement(_elementName);
            if (elem == null)
                return;

            string linkText = string.Empty;

            // Definitions are read inside QueuedTask.Run. linkText stays empty when the element is
            // not a graphic element or its graphic is neither plain text nor paragraph text, and
            // the empty check below then ends the handler.
            await QueuedTask.Run(() =>
            {
                if (!(elem is GraphicElement))
                    return;

                CIMGraphic cimGraphic = null;
                // Presentation elements expose their definition through GetDefinitionInternal
                // rather than GetDefinition.
                if (elem is IPresentationElement)
                {
                    cimGraphic = ((elem as IPresentationElement).GetDefinitionInternal() as CIMGraphicElement)?.Graphic;
                }
                else
                {
                    cimGraphic = (elem?.GetDefinition() as CIMGraphicElement)?.Graphic;
                }

                if (cimGraphic is CIMTextGraphic cimText)
                    linkText = cimText.Text;
                else if (cimGraphic is CIMParagraphTextGraphic cimPText)
                    linkText = cimPText.Text;
            });

            if (string.IsNullOrEmpty(linkText))
                return;

            var elemText = new HyperlinkUtil.ElementText(linkText);
            var taggedText = new HyperlinkUtil.ElementText(elemText.TaggedText);
            // If several links share the tracked address, the text selection is set once for each
            // match, so the last matching link is the one left selected.
            foreach (var link in elemText.Links)
            {
                if (link.Address == _url)
                {
                    if (!LayoutsModule.IsInlineEditing)
                        LayoutsModule.ActivateInlineEditTool();

                    LayoutsModule.ActiveElementView.SetEditSketchTextSelection(link.DisplayStartPos, link.DisplayEndPos);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the inherited select-tool and active-view rules, but ignores double-clicks and
    /// mouse-up so links cannot be edited or followed through these handlers.
    /// </summary>
    internal class FullScreenHyperlinkFeedback : PresentationHyperlinkFeedback
    {
        /// <summary>
        /// Override to do nothing in full screen mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// Override to do nothing in full screen mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void mouseUpReaction(object sender, MouseButtonEventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// Returns whether the Hyperlink UIFeedback is enabled
        /// </summary>
        public bool IsMouseOver => !string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(_elementName);
    }
}
