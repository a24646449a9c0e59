/*
 * Hit-tests a point against graph nodes and reports a hit only when the first node there that is
 * tagged with a LinkChartNodeViewModel belongs to the node set URI given at construction.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Intelligence.ViewModels;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.Models
{
    internal class ValidNodeOfNodeSetUriHitTestable : IHitTestable
    {
        private readonly GraphEditorInputMode _inputMode;

        private readonly string _nodeSetUri;

        public ValidNodeOfNodeSetUriHitTestable(GraphEditorInputMode inputMode, string nodeSetUri)
        {
            _inputMode = inputMode;
            _nodeSetUri = nodeSetUri;
        }

        public bool IsHit(IInputModeContext context, PointD location)
        {
            // Looks up the hit tester and enumerates hits through the input mode's own context,
            // not the context passed in. Without a node hit tester, nothing counts as a hit.
            var nodeHitTester = _inputMode.InputModeContext.Lookup<IHitTester<INode>>();
            if (nodeHitTester != null)
            {
                var nodes= new List<INode>(nodeHitTester.EnumerateHits(_inputMode.InputModeContext, location));

                foreach (INode node in nodes)
                {
                    if (node.Tag is LinkChartNodeViewModel nodeViewMode)
                    {
                        // Only the first tagged node decides, so a matching node under a
                        // non-matching one is ignored.
                        return nodeViewMode.NodeSetUri.Equals(_nodeSetUri);
                    }
                }
            }

            return false;
        }
    }
}
