/*
 * Converts the sketch segment under the vertex-editing context point to a fixed target segment
 * type. OnUpdate enables the button only when the active element view finds a line, circular arc
 * or cubic Bezier segment there that differs from the target, and OnClick applies the change on
 * the queued task only for boundary hits.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using System;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class ChangeSketchSegmentTypeContextButtonBase : Button
	{
		private mitaDorType _type;

		internal ChangeSketchSegmentTypeContextButtonBase(mitaDorType type)
		{
			_type = type;
		}

		protected override void OnUpdate()
		{
			View activeView = LayoutsModule.ActiveElementView;
			System.Windows.Point contextPoint = EditVerticesTool.ContextPoint;
			mitaDorType? sketchSegmentType = activeView?.GetSketchSegmentType(contextPoint.X, contextPoint.Y);
			bool isSupportedSegment = sketchSegmentType.GetValueOrDefault() == mitaDorType.mitaDorLine
				|| sketchSegmentType.GetValueOrDefault() == mitaDorType.mitaDorCircularArc
				|| sketchSegmentType.GetValueOrDefault() == mitaDorType.mitaDorBezier3Curve;
			bool enabled;
			if (activeView != null & isSupportedSegment)
			{
				// Matching the target disables the button, so a segment is never converted to its
				// own type.
				enabled = !(sketchSegmentType == _type);
			}
			else
			{
				enabled = false;
			}
			base.Enabled = enabled;
		}

		protected override async void OnClick()
		{
			// Any hit part other than the boundary leaves the sketch unchanged.
			if (EditVerticesTool.ContextPartType != GeometryHitPartType.Boundary)
			{
				return;
			}
			// The lambda reads the context point when the queued task runs, not when the click
			// happens.
			await QueuedTask.Run(() => LayoutsModule.ActiveElementView?.ChangeSketchSegmentType(EditVerticesTool.ContextPoint.X, EditVerticesTool.ContextPoint.Y, _type));
		}
	}
}
