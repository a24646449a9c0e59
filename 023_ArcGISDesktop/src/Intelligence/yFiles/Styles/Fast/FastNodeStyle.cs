/*
 * Draws each node as a filled circle whose diameter is the shorter side of its layout and whose
 * color reflects its path role. CreateVisual builds a VisualGroup, and Render attaches a
 * RenderDataCache holding the color and layout size. UpdateVisual builds a new cache and compares
 * it with the stored one. It rebuilds the ellipse only when color or size changed, and otherwise
 * just repositions the group. With UseCachedVersion off, updates go to the base class instead.
 */
using System;
using System.ComponentModel;
using ArcGIS.Desktop.Intelligence.Helpers;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Styles;

using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using yWorks.Rendering;
using static ArcGIS.Desktop.Intelligence.yFiles.Helpers.GraphStyler;
using ArcGIS.Desktop.Intelligence.yFiles.Models;
using ArcGIS.Desktop.Intelligence.ViewModels;

namespace ArcGIS.Desktop.Intelligence.yFiles.Styles.Fast
{
    internal sealed class FastNodeStyle : NodeStyleBase<VisualGroup>
    {

        protected override VisualGroup UpdateVisual(IRenderContext context, VisualGroup oldVisual, INode node)
        {
            if (!UseCachedVersion)
            {
                return base.UpdateVisual(context, oldVisual, node);
            }

            // retrieve the render data cache from the old visual with which we can check if an update is necessary.

            var oldRenderDataCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            // The comparison checks color and uncorrected size only, so a node that merely moves
            // keeps its existing ellipse.
            var newRenderDataCache = CreateRenderDataCache(context, node);

            if (!newRenderDataCache.Equals(oldRenderDataCache))
            {
                oldVisual.Children.Clear();
                Render(context, node, oldVisual, newRenderDataCache);
            }

            // This runs on every update, even without re-rendering, so moved nodes follow their
            // layout.
            oldVisual.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());

            return oldVisual;
        }

        private RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            return new RenderDataCache(GetNodeColor(node), node.Layout.ToSizeD());
        }

        [DefaultValue(typeof(Color), "#E6E6E6")]
        public Color NodeColor { get; set; }

        /// <summary>
        /// Untagged nodes get NodeColor. Tagged nodes outside any path, or selected ones, use their
        /// overview symbol color. Otherwise source-and-target comes before source, then target,
        /// then plain path membership. For example, an unselected node that is both source and
        /// target gets SourceAndTargetNodeColor.
        /// </summary>
        internal Color GetNodeColor(INode node)
        {
            if (node.Tag is LinkChartNodeViewModel n)
            {
                if (!n.IsSourceInPath && !n.IsTargetInPath && !n.IsInPath)
                {
                    return n.OverviewSymbolColor;
                }

                //If it's a path source or target node, it should be displayed as such when selected.
                if (n.IsSelected)
                {
                    return n.OverviewSymbolColor;
                }

                if (n.IsSourceInPath && n.IsTargetInPath)
                {
                    return NodeStyler.SourceAndTargetNodeColor;
                }

                if (n.IsSourceInPath)
                {
                    return NodeStyler.SourceNodeColor;
                }

                if (n.IsTargetInPath)
                {
                    return NodeStyler.TargetNodeColor;
                }

                if (n.IsInPath)
                {
                    return NodeStyler.PathNodeColor;
                }
            }

            return NodeColor;
        }

        public bool UseCachedVersion
        {
            get;
            set;
        } = true;

        public FastNodeStyle()
        {
            // Starts NodeColor at the styler's default, since the DefaultValue attribute alone
            // does not assign the property.
            NodeColor = NodeStyler.DefaultNodeColor;
        }

        protected override VisualGroup CreateVisual(IRenderContext context, INode node)
        {
            var container = new VisualGroup();
            var newRenderDataCache = CreateRenderDataCache(context, node);

            Render(context, node, container, newRenderDataCache);

            container.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());

            return container;
        }

        private void Render(IRenderContext context, INode node, VisualGroup container, RenderDataCache cache)
        {
            // Stores the cache on the group so the next UpdateVisual can read it back for
            // comparison.
            container.SetRenderDataCache(cache);

            var color = cache.Color;
            var sizeCorrected = cache.SizeCorrected;

            var ellipse = new Ellipse
            {
                Width = sizeCorrected.Width,
                Height = sizeCorrected.Height,
                Fill = WPFHelper.GetSolidColorBrushAsFrozen(color)
            };

            container.Children.Add(ellipse);
        }

        private sealed class RenderDataCache
        {
            public Color Color { get; private set; }

            public SizeD Size { get; private set; }

            public SizeD SizeCorrected { get; private set; }

            public RenderDataCache(Color color, SizeD size)
            {
                Color = color;
                Size = size;
                // Using equal width and height keeps the ellipse a circle: an 80 by 40 layout
                // gives a 40 by 40 circle.
                var min = Math.Min(size.Width, size.Height);
                SizeCorrected = new SizeD(min, min);
            }

            public bool Equals(RenderDataCache other)
            {
                // Compares the raw size, not SizeCorrected, so resizing from 80x40 to 90x40 still
                // re-renders even though the circle stays 40 wide.
                return other.Color == Color && other.Size.Equals(Size);
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                // Requires the exact runtime type, so objects of any other type are never equal.
                if (obj.GetType() != typeof(RenderDataCache))
                {
                    return false;
                }

                return Equals((RenderDataCache)obj);
            }
        }
    }
}
