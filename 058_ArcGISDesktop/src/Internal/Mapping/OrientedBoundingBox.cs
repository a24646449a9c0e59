/*
 * Keeps a rectangle in local coordinates, the matrices that map it to the screen, and the nine
 * anchor points (corners, edge midpoints and center) taken from that rectangle. Set fills the
 * extent, both transforms, the inverse and all anchors together, so a newly built box keeps every
 * anchor at the origin until Set is called. HitTest maps a screen point back into local space,
 * tests the interior, then walks the anchors in placement-list order. The displacement methods
 * compare a transformed anchor with the matching anchor on a transformed extent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using ArcGIS.Desktop.Mapping;

using Anchor = ArcGIS.Core.CIM.Anchor;

namespace ArcGIS.Desktop.Internal.Mapping
{
	internal class OrientedBoundingBox
	{
		public Vector TopLeftCorner
		{
			get { return _anchorPositions[AnchorIndex(Anchor.TopLeftCorner)]; }
			private set { _anchorPositions[AnchorIndex(Anchor.TopLeftCorner)] = value; }
		}
		public Vector TopMidPoint
		{
			get { return _anchorPositions[AnchorIndex(Anchor.TopMidPoint)]; }
			private set { _anchorPositions[AnchorIndex(Anchor.TopMidPoint)] = value; }
		}
		public Vector TopRightCorner
		{
			get { return _anchorPositions[AnchorIndex(Anchor.TopRightCorner)]; }
			private set { _anchorPositions[AnchorIndex(Anchor.TopRightCorner)] = value; }
		}
		public Vector BottomLeftCorner
		{
			get { return _anchorPositions[AnchorIndex(Anchor.BottomLeftCorner)]; }
			private set { _anchorPositions[AnchorIndex(Anchor.BottomLeftCorner)] = value; }
		}
		public Vector BottomMidPoint
		{
			get { return _anchorPositions[AnchorIndex(Anchor.BottomMidPoint)]; }
			private set { _anchorPositions[AnchorIndex(Anchor.BottomMidPoint)] = value; }
		}
		public Vector BottomRightCorner
		{
			get { return _anchorPositions[AnchorIndex(Anchor.BottomRightCorner)]; }
			private set { _anchorPositions[AnchorIndex(Anchor.BottomRightCorner)] = value; }
		}
		public Vector LeftMidPoint
		{
			get { return _anchorPositions[AnchorIndex(Anchor.LeftMidPoint)]; }
			private set { _anchorPositions[AnchorIndex(Anchor.LeftMidPoint)] = value; }
		}
		public Vector RightMidPoint
		{
			get { return _anchorPositions[AnchorIndex(Anchor.RightMidPoint)]; }
			private set { _anchorPositions[AnchorIndex(Anchor.RightMidPoint)] = value; }
		}
		public Vector CenterPoint
		{
			get { return _anchorPositions[AnchorIndex(Anchor.CenterPoint)]; }
			private set { _anchorPositions[AnchorIndex(Anchor.CenterPoint)] = value; }
		}

		/// <summary>
		/// Slot i holds the position of _anchorPlacements[i]; HitTest depends on this pairing to
		/// report which anchor was hit.
		/// </summary>
		private Vector[] _anchorPositions = new Vector[9];

		/// <summary>
		/// This is a linear search of the static list; an anchor missing from the list gives -1,
		/// and indexing the array with it throws.
		/// </summary>
		private int AnchorIndex(Anchor anchor)
		{
			return _anchorPlacements.IndexOf(anchor);
		}

		/// <summary>
		/// The list is wrapped read-only so callers can enumerate it but cannot reorder the list
		/// the array indexing depends on.
		/// </summary>
		public static IList<Anchor> AnchorPlacements
		{
			get { return _anchorPlacements.AsReadOnly(); }
		}

		public Vector GetAnchorPosition(Anchor anchor)
		{
			return _anchorPositions[AnchorIndex(anchor)];
		}

		public OrientedBoundingBox()
		{
			for (var i = 0; i < _anchorPositions.Length; i++)
				_anchorPositions[i] = new Vector(0, 0);
		}

		/// <summary>
		/// The clone is rebuilt through Set, so its inverse, AABBExtent and anchors are recomputed
		/// from the extent and the two transforms.
		/// </summary>
		public OrientedBoundingBox Clone()
		{
			var clone = new OrientedBoundingBox();
			clone.Set(Extent, ScreenTransform, NormalizedScreenTransform);
			return clone;
		}

		public RectangleD Extent { get; private set; }

		public RectangleD AABBExtent { get; private set; }

		public Matrix ScreenTransform { get; private set; }

		public Matrix NormalizedScreenTransform { get; private set; }

		public Matrix InverseScreenTransform { get; private set; }

		public void Set(RectangleD rect, Matrix transform, Matrix normalizedTransform)
		{
			ScreenTransform = new Matrix(transform.M11, transform.M12, transform.M21, transform.M22, transform.OffsetX, transform.OffsetY);
			NormalizedScreenTransform = new Matrix(
				normalizedTransform.M11,
				normalizedTransform.M12,
				normalizedTransform.M21,
				normalizedTransform.M22,
				normalizedTransform.OffsetX,
				normalizedTransform.OffsetY);
			// The inverse is built on a separate copy so ScreenTransform keeps the forward
			// mapping; Matrix.Invert throws InvalidOperationException if the transform has a zero
			// determinant.
			var inverseMatrix = new Matrix(transform.M11, transform.M12, transform.M21, transform.M22, transform.OffsetX, transform.OffsetY);
			inverseMatrix.Invert();
			InverseScreenTransform = inverseMatrix;

			Extent = rect;
			var left = rect.Left;
			var right = rect.Right;
			var top = rect.Top;
			var bottom = rect.Bottom;
			var cx = rect.Center.X;
			var cy = rect.Center.Y;
			TopLeftCorner = new Vector(left, top);
			TopRightCorner = new Vector(right, top);
			BottomLeftCorner = new Vector(left, bottom);
			BottomRightCorner = new Vector(right, bottom);
			TopMidPoint = new Vector(cx, top);
			BottomMidPoint = new Vector(cx, bottom);
			LeftMidPoint = new Vector(left, cy);
			RightMidPoint = new Vector(right, cy);
			CenterPoint = new Vector(cx, cy);

			// This must run after Extent is assigned, and it uses the forward screen transform.
			AABBExtent = Extent.Transform(ScreenTransform);
		}

		public OBBHitTest HitTest(Vector screenPoint, int anchorSize)
		{
			var hitTestResult = new OBBHitTest();
			// The point is moved into the box's local space so the unrotated Extent and the anchor
			// positions can be tested directly.
			var hitScreenPoint = ScreenOverlayHelpers.TransformPoint(InverseScreenTransform, screenPoint);
			hitTestResult.HitPoint = hitScreenPoint;
			hitTestResult.LastPoint = hitScreenPoint;

			// Check to see if mouse is inside the box
			var inside = Extent.Contains(hitScreenPoint, -2);		// -2 to shrink the test box by 2 pixels.
			if (inside)
			{
				hitTestResult.HitTestResult = OBBHitTest.OBBHitTestResult.InsideBox;
				return hitTestResult;
			}

			// Check to see if mouse is on anchor points
			for (var i = 0; i < _anchorPositions.Length; i++)
			{
				var anchorPos = _anchorPositions[i];
				var size = anchorSize * 0.5;
				// This is a square centered on the anchor: with anchorSize 8 it spans anchor - 4
				// to anchor + 4 in local units, which differ from screen pixels when the transform
				// scales.
				var anchorRect = new RectangleD(anchorPos.X - size, anchorPos.Y - size, anchorSize, anchorSize);
				if (anchorRect.Contains(hitScreenPoint))
				{
					hitTestResult.HitTestResult = OBBHitTest.OBBHitTestResult.OverAnchor;
					hitTestResult.SnappedAnchor = _anchorPlacements[i];
					hitTestResult.OppositeAnchor = ScreenOverlayHelpers.GetOppositeAnchor(hitTestResult.SnappedAnchor);
					return hitTestResult;
				}

				// The proximity radius is twice the anchor size, so anchorSize 8 accepts points
				// within 16 units. Each anchor runs both tests before the next anchor is checked,
				// so an earlier anchor that is close can win over a later anchor the point lies
				// directly on.
				var hitTestAnchorSize = anchorSize * 2;
				var vector = (hitScreenPoint - anchorPos);
				if (vector.Length <= hitTestAnchorSize)
				{
					hitTestResult.HitTestResult = OBBHitTest.OBBHitTestResult.CloseByAnchor;
					hitTestResult.SnappedAnchor = _anchorPlacements[i];
					hitTestResult.OppositeAnchor = ScreenOverlayHelpers.GetOppositeAnchor(hitTestResult.SnappedAnchor);
					return hitTestResult;
				}
			}
			// When nothing matches, HitTestResult keeps the default value of OBBHitTest while
			// HitPoint and LastPoint are still filled.
			return hitTestResult;
		}

		/// <summary>
		/// The result is the anchor's position on the cached AABBExtent, as returned by
		/// Extent2Anchor, minus the anchor mapped through ScreenTransform.
		/// </summary>
		public Vector GetAnchorDisplacement(Anchor anchor)
		{
			var orig = GetAnchorPosition(anchor);
			orig = ScreenOverlayHelpers.TransformPoint(ScreenTransform, orig);
			return ScreenOverlayHelpers.Extent2Anchor(anchor, AABBExtent) - orig;
		}
		/// <summary>
		/// This works like GetAnchorDisplacement but uses NormalizedScreenTransform, and it
		/// transforms Extent again on every call instead of using a cached value.
		/// </summary>
		public Vector GetNormalizedAnchorDisplacement(Anchor anchor)
		{
			var orig = GetAnchorPosition(anchor);
			orig = ScreenOverlayHelpers.TransformPoint(NormalizedScreenTransform, orig);
			var newPos = Extent.Transform(NormalizedScreenTransform);
			return ScreenOverlayHelpers.Extent2Anchor(anchor, newPos) - orig;
		}

		/// <summary>
		/// The order of this list fixes the array slots and the order in which HitTest checks
		/// anchors; reordering it changes which anchor wins when hit areas overlap.
		/// </summary>
		private static List<Anchor> _anchorPlacements = new List<Anchor>()
		{
			Anchor.TopLeftCorner,
			Anchor.TopRightCorner,
			Anchor.BottomLeftCorner,
			Anchor.BottomRightCorner,
			Anchor.TopMidPoint,
			Anchor.BottomMidPoint,
			Anchor.LeftMidPoint,
			Anchor.RightMidPoint,
			Anchor.CenterPoint
		};
	}
}
