/*
 * Turns a pointer position and the page geometry held by a BookPageFlipData into what is needed to
 * draw a page peeled from one corner. Create first pulls the position inside two radius limits. It
 * then finds where the fold line meets the page edge and builds a rotate-and-translate transform
 * for the back of the lifted page. Last it builds clip shapes for that back side, for the page
 * revealed beneath it and for the part of the front still lying flat. Instances come only from
 * Create, which sets every property once.
 */
using System;
using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Extensions;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {

	/// <summary>
	/// Provides a data structure that contains properties used for transformations of <see cref="BookPage"/> views during their rendering.
	/// </summary>
	internal class BookPageTransformData {
		
		// Prevent default constructor
		private BookPageTransformData() { }

		/// <summary>
		/// Gets the bisector bottom point.
		/// </summary>
		/// <value>The bisector bottom point.</value>
		public Point BisectorBottomPoint { get; private set; }

		/// <summary>
		/// Gets the bisector point.
		/// </summary>
		/// <value>The bisector point.</value>
		public Point BisectorPoint { get; private set; }

		/// <summary>
		/// Gets the bisector tangent point.
		/// </summary>
		/// <value>The bisector tangent point.</value>
		public Point BisectorTangentPoint { get; private set; }
		
		/// <summary>
		/// Gets the mouse position that has been constrained.
		/// </summary>
		/// <value>The constrained mouse position.</value>
		public Point ConstrainedMousePosition { get; private set; }

		/// <summary>
		/// Creates a <see cref="BookPageTransformData"/> based on the specified <see cref="BookPageFlipData"/>.
		/// </summary>
		/// <param name="flipData">The <see cref="BookPageFlipData"/>.</param>
		/// <param name="mousePosition">The page mouse position.</param>
		/// <param name="useEffectiveSpineRadius">Whether to use the effective spine radius.</param>
		/// <returns>A <see cref="BookPageTransformData"/> instance.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		public static BookPageTransformData Create(BookPageFlipData flipData, Point mousePosition, bool useEffectiveSpineRadius) {
			// Only flipData is checked; the Point argument is a value type and cannot be null.
			if (flipData == null)
				throw new ArgumentNullException("flipData");

			// Create the result
			var result = new BookPageTransformData();

			// Retrieve constrainted mouse position
			result.MousePosition = result.ConstrainedMousePosition = mousePosition;

			// Constrain by page radius
			var pageRadiusConstrainedPoint = flipData.GetPageRadiusConstraint(result.ConstrainedMousePosition);
			// The candidate replaces the position only when it lies nearer to NearestSpinePoint
			// than the position does, so a pointer already inside the page radius is left as it
			// is.
			var distanceToPageRadiusConstrainedPoint = flipData.NearestSpinePoint.DistanceTo(pageRadiusConstrainedPoint);
			var distanceToMousePosition = flipData.NearestSpinePoint.DistanceTo(result.ConstrainedMousePosition);
			if (distanceToPageRadiusConstrainedPoint < distanceToMousePosition)
				result.ConstrainedMousePosition = pageRadiusConstrainedPoint;

			// Constrain by spine radius
			var spineRadiusConstrainedPoint = flipData.GetSpineRadiusConstraint(result.ConstrainedMousePosition, useEffectiveSpineRadius);
			// The spine limit is measured from FarthestSpinePoint against the already page-limited
			// position and can override the first step; swapping the two steps can give a
			// different point.
			var distanceToSpineRadiusConstrainedPoint = flipData.FarthestSpinePoint.DistanceTo(spineRadiusConstrainedPoint);
			distanceToMousePosition = flipData.FarthestSpinePoint.DistanceTo(result.ConstrainedMousePosition);
			if (distanceToSpineRadiusConstrainedPoint < distanceToMousePosition)
				result.ConstrainedMousePosition = spineRadiusConstrainedPoint;

			// Calculate bisector point
			result.BisectorPoint = flipData.NearestEdgePoint.Midpoint(result.ConstrainedMousePosition);
			
			// Calculate bisector tangent point
			var angle = flipData.NearestEdgePoint.AngleTo(result.BisectorPoint);
			// The tangent point is where the line through BisectorPoint, perpendicular to the
			// segment from NearestEdgePoint to BisectorPoint, meets the edge line through
			// NearestEdgePoint. That edge line is horizontal when IsHorizontal and vertical
			// otherwise.
			if (flipData.IsHorizontal) {
				// Worked example: edge (0,0) and bisector (10,-10) give angle atan2(10,-10) = 135°
				// and tan -1, so x = 10 + 1 * 10 = 20 and the tangent point is (20,0).
				double x = result.BisectorPoint.X - (Math.Tan(angle) * (flipData.NearestEdgePoint.Y - result.BisectorPoint.Y));
				switch (flipData.ActiveCorner) {
					case Corner.TopLeft:
					case Corner.BottomLeft:
						// The fold may not pass the spine: for left corners x is capped at the
						// spine's X, for any other corner it is floored there.
						if (x > flipData.NearestSpinePoint.X)
							x = flipData.NearestSpinePoint.X;
						break;
					default:
						if (x < flipData.NearestSpinePoint.X)
							x = flipData.NearestSpinePoint.X;
						break;
				}
				result.BisectorTangentPoint = new Point(x, flipData.NearestEdgePoint.Y);
				// BisectorBottomPoint is the bisector dropped straight onto the edge line.
				result.BisectorBottomPoint = new Point(result.BisectorPoint.X, flipData.NearestEdgePoint.Y);
			}
			else {
				double c = Math.Tan(angle);
				// c is the cotangent; when the tangent is exactly 0 the division is skipped and c
				// stays 0, so y falls back to BisectorPoint.Y.
				if (c != 0)
					c = 1 / c;
				double y = result.BisectorPoint.Y - (c * (flipData.NearestEdgePoint.X - result.BisectorPoint.X));
				switch (flipData.ActiveCorner) {
					case Corner.TopLeft:
					case Corner.TopRight:
						// Top corners cap y at the spine's Y; any other corner floors it there.
						if (y > flipData.NearestSpinePoint.Y)
							y = flipData.NearestSpinePoint.Y;
						break;
					default:
						if (y < flipData.NearestSpinePoint.Y)
							y = flipData.NearestSpinePoint.Y;
						break;
				}
				result.BisectorTangentPoint = new Point(flipData.NearestEdgePoint.X, y);
				result.BisectorBottomPoint = new Point(flipData.NearestEdgePoint.X, result.BisectorPoint.Y);
			}

			// Calculate the angle for reverse page clip & color transforms
			double transformClipAngle = 0;
			// Near-coincident tangent and bisector points (tolerance 0.0001) leave the clip angle
			// at 0. Otherwise the angle is offset by RotationAdjustmentMask, wrapped to [-π, π)
			// and given in degrees measured from ±90. For example, a wrapped 30° gives 60 and -60°
			// gives -30.
			if (!result.BisectorTangentPoint.IsWithin(result.BisectorPoint, 0.0001)) {
				transformClipAngle = (-result.BisectorTangentPoint.AngleTo(result.BisectorPoint) + flipData.RotationAdjustmentMask.ToRadians()).NormalizeRadians();
				transformClipAngle = (90 * Math.Sign(transformClipAngle)) - transformClipAngle.ToDegrees();
			}

			// Calculate reverse page transform data
			var transformRotateReversePage = new RotateTransform();
			var transformTranslateReversePage = new TranslateTransform();
			var transformGroupReversePage = new TransformGroup {
				Children = {
					transformRotateReversePage,
					transformTranslateReversePage
				}
			};
			// The back side rotates about ReversePageOrigin by the direction from the tangent
			// point to the constrained position plus RotationAdjustmentPage. It is then shifted by
			// the pointer's offset from NearestEdgePoint; the rotation is first in the group, so
			// it is applied before the translation.
			double transformRotateReversePageAngle = 0;
			if (!result.BisectorTangentPoint.IsWithin(result.ConstrainedMousePosition, 0.0001))
				transformRotateReversePageAngle = (flipData.RotationAdjustmentPage) + result.BisectorTangentPoint.AngleTo(result.ConstrainedMousePosition).ToDegrees();
			transformRotateReversePage.Angle = transformRotateReversePageAngle;
			transformRotateReversePage.CenterX = flipData.ReversePageOrigin.X;
			transformRotateReversePage.CenterY = flipData.ReversePageOrigin.Y;
			transformTranslateReversePage.X = result.ConstrainedMousePosition.X - flipData.NearestEdgePoint.X;
			transformTranslateReversePage.Y = result.ConstrainedMousePosition.Y - flipData.NearestEdgePoint.Y;
			result.ReversePageRenderTransform = transformGroupReversePage;

			// Compute reverse page clip corners
			var transformGroupPageClip = new TransformGroup();
			transformGroupPageClip.Children.Add(new TranslateTransform {
				X = flipData.MaskOrigin.X,
				Y = flipData.MaskOrigin.Y
			});
			transformGroupPageClip.Children.Add(new RotateTransform {
				Angle = transformClipAngle,
				CenterX = flipData.ReversePageOrigin.X,
				CenterY = flipData.ReversePageOrigin.Y
			});
			transformGroupPageClip.Children.Add(new TranslateTransform {
				X = flipData.IsHorizontal ? result.BisectorTangentPoint.X - flipData.NearestEdgePoint.X : 0,
				Y = flipData.IsHorizontal ? 0 : result.BisectorTangentPoint.Y - flipData.NearestEdgePoint.Y,
			});
			// The mask rectangle is placed, rotated to the fold angle and slid to the tangent
			// point. It is then mapped through the inverse of the back side's render transform, so
			// the clip is given in the back side's untransformed coordinates and lands in place
			// once that transform is applied.
			result.ReversePageClip = new Quadrangle(flipData.MaskSize)
				.Transform(transformGroupPageClip)
				.Transform(transformGroupReversePage.Inverse);

			// Compute reveal page clip corners
			transformGroupPageClip = new TransformGroup();
			// The revealed-page mask is offset on one axis only (Y when IsHorizontal, X otherwise)
			// and rotated about ObversePageOrigin rather than ReversePageOrigin.
			transformGroupPageClip.Children.Add(new TranslateTransform {
				X = flipData.IsHorizontal ? 0 : flipData.MaskOrigin.X,
				Y = flipData.IsHorizontal ? flipData.MaskOrigin.Y : 0
			});
			transformGroupPageClip.Children.Add(new RotateTransform {
				Angle = transformClipAngle,
				CenterX = flipData.ObversePageOrigin.X,
				CenterY = flipData.ObversePageOrigin.Y
			});
			transformGroupPageClip.Children.Add(new TranslateTransform {
				X = flipData.IsHorizontal ? result.BisectorTangentPoint.X - flipData.NearestEdgePoint.X : 0,
				Y = flipData.IsHorizontal ? 0 : result.BisectorTangentPoint.Y - flipData.NearestEdgePoint.Y
			});
			// These are the mask corners in clockwise order from its origin. Each case transforms
			// the two corners on the fold side, uses them as one side of RevealedPageClip and
			// rearranges the five points into the flat front's outline. point4 starts as a copy of
			// the untransformed point0, since Point is a value type.
			var point0 = new Point(0, 0);
			var point1 = new Point(flipData.MaskSize.Width, 0);
			var point2 = new Point(flipData.MaskSize.Width, flipData.MaskSize.Height);
			var point3 = new Point(0, flipData.MaskSize.Height);
			var point4 = point0;
			if (flipData.IsHorizontal) {
				switch (flipData.ActiveCorner) {
					case Corner.TopLeft:
						point0 = transformGroupPageClip.Transform(point0);
						point3 = transformGroupPageClip.Transform(point3);
						result.RevealedPageClip = new Quadrangle(
							new Point(0, 0),
							point0,
							point3,
							new Point(0, (double)flipData.PageHeight)
						);

						// Outline: folded point0, the mask's two right corners, the bottom-edge
						// point at folded point3's X, then folded point3.
						point4 = point3;
						point3 = new Point(point4.X, point2.Y);
						break;

					case Corner.BottomLeft:
						point0 = transformGroupPageClip.Transform(point0);
						point3 = transformGroupPageClip.Transform(point3);
						result.RevealedPageClip = new Quadrangle(
							new Point(0, 0),
							point0,
							point3,
							new Point(0, (double)flipData.PageHeight)
						);
						
						// The assignments run in this order so each reads the previous value,
						// giving folded point0, (folded point0.X, 0), the mask's right corners,
						// then folded point3.
						point4 = point3;
						point3 = point2;
						point2 = point1;
						point1 = new Point(point0.X, point1.Y);
						break;

					case Corner.TopRight:
						point1 = transformGroupPageClip.Transform(point1);
						point2 = transformGroupPageClip.Transform(point2);
						result.RevealedPageClip = new Quadrangle(
							point1,
							new Point((double)flipData.PageWidth, 0),
							new Point((double)flipData.PageWidth, (double)flipData.PageHeight),
							point2
						);

						// Outline: the mask origin, folded point1, folded point2, the bottom-edge
						// point at folded point2's X, then (0, mask height).
						point4 = point3;
						point3 = new Point(point2.X, point4.Y);
						break;

					default:
						point1 = transformGroupPageClip.Transform(point1);
						point2 = transformGroupPageClip.Transform(point2);
						result.RevealedPageClip = new Quadrangle(
							point1,
							new Point((double)flipData.PageWidth, 0),
							new Point((double)flipData.PageWidth, (double)flipData.PageHeight),
							point2
						);

						// Outline: the origin, (folded point1.X, 0), folded point1, folded point2,
						// then (0, mask height); point1 is rebuilt last from the folded value it
						// still holds.
						point4 = point3;
						point3 = point2;
						point2 = point1;
						point1 = new Point(point1.X, point0.Y);
						break;
				}
			}
			else {
				// Both top corners transform the top edge. The outline is folded point0, folded
				// point1, the mask's bottom corners, then point4, which is still the untransformed
				// origin.
				switch (flipData.ActiveCorner) {
					case Corner.TopLeft:
						point0 = transformGroupPageClip.Transform(point0);
						point1 = transformGroupPageClip.Transform(point1);
						result.RevealedPageClip = new Quadrangle(
							new Point(0, 0),
							point0,
							point1,
							new Point((double)flipData.PageWidth, 0)
						);
						break;

					case Corner.TopRight:
						point0 = transformGroupPageClip.Transform(point0);
						point1 = transformGroupPageClip.Transform(point1);
						result.RevealedPageClip = new Quadrangle(
							new Point(0, 0),
							point0,
							point1,
							new Point((double)flipData.PageWidth, 0)
						);
						break;

					case Corner.BottomLeft:
						point2 = transformGroupPageClip.Transform(point2);
						point3 = transformGroupPageClip.Transform(point3);
						result.RevealedPageClip = new Quadrangle(
							point2,
							new Point((double)flipData.PageWidth, (double)flipData.PageHeight), 
							new Point(0, (double)flipData.PageHeight), 
							point3
						);
						// point0 is still the untransformed origin here, so point4 is (0, folded
						// point3.Y). The outline is the origin, (mask width, 0), folded point2,
						// folded point3, then point4.
						point4 = new Point(point0.X, point3.Y);
						break;

					default:
						point2 = transformGroupPageClip.Transform(point2);
						point3 = transformGroupPageClip.Transform(point3);
						result.RevealedPageClip = new Quadrangle(
							point2,
							new Point((double)flipData.PageWidth, (double)flipData.PageHeight), 
							new Point(0, (double)flipData.PageHeight), 
							point3
						);
						point4 = new Point(point0.X, point3.Y);
						break;
				}
			}
			// Every branch has set RevealedPageClip and reordered the five points before they form
			// the obverse outline.
			result.ObversePageClip = new Pentagon(point0, point1, point2, point3, point4);

			return result;
		}

		/// <summary>
		/// Gets the mouse position.
		/// </summary>
		/// <value>The mouse position.</value>
		public Point MousePosition { get; private set; }

		/// <summary>
		/// Gets the obverse page clip.
		/// </summary>
		/// <value>The obverse page clip.</value>
		public Pentagon ObversePageClip { get; private set; }

		/// <summary>
		/// Gets the revealed page clip points.
		/// </summary>
		/// <value>The revealed page clip points.</value>
		public Quadrangle RevealedPageClip { get; private set; }

		/// <summary>
		/// Gets the reverse page clip points.
		/// </summary>
		/// <value>The reverse page clip points.</value>
		public Quadrangle ReversePageClip {get; private set;}

		/// <summary>
		/// Gets the reverse page render transform.
		/// </summary>
		/// <value>The reverse page render transform.</value>
		public Transform ReversePageRenderTransform { get; private set; }
	}
}
