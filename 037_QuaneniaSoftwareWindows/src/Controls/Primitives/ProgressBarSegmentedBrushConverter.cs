using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace QuaneniaSoftware.Windows.Controls.Primitives
{
	/// <summary>
	/// Converts values to construct a segmented fill brush for the progress bar.
	/// </summary>
	public class ProgressBarSegmentedBrushConverter : IMultiValueConverter
	{
		/// <summary>
		/// Converts a set of values to an object.
		/// </summary>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produce. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public object? Convert(object?[] values, Type? targetType, object? parameter, CultureInfo? culture) {
			// Validate parameter count
			if ((values == null) || (values.Length < 6) || (values.Length > 7))
				return null;

			// Validate param types
			if (			// [0]	isGlowEnabled
							(values[0] == null) ||
				// [1]	orientation
							(values[1] == null) ||
				// [2]	barWidth
							(values[2] == null) ||
				// [3]	barHeight
							(values[3] == null) ||
				// [4]	percentDifference
							(values[4] == null) ||
				// [5]	indeterminateSlideDuration
							(values[5] == null) ||
				// [6]	shouldAnimate
							((values.Length == 7) && (values[6] == null)) ||

				// [0]	isGlowEnabled
							(!typeof(bool).IsAssignableFrom(values[0].GetType())) ||
				// [1]	orientation
							(!typeof(Orientation).IsAssignableFrom(values[1].GetType())) ||
				// [2]	barWidth
							(!typeof(double).IsAssignableFrom(values[2].GetType())) ||
				// [3]	barHeight
							(!typeof(double).IsAssignableFrom(values[3].GetType())) ||
				// [4]	percentDifference
							(!typeof(double).IsAssignableFrom(values[4].GetType())) ||
				// [5]	indeterminateSlideDuration
							(!typeof(double).IsAssignableFrom(values[5].GetType())) ||
				// [6]	shouldAnimate
							((values.Length == 7) && (!typeof(bool).IsAssignableFrom(values[6].GetType()))))
				return null;

			// Get params
			bool isGlowEnabled = (bool)values[0]!;
			double barWidth = (double)values[2]!;
			double barHeight = (double)values[3]!;
			double percentDifference = (double)values[4]!;
			bool shouldAnimate = (values.Length == 7) ? (bool)values[6]! : false;

			// Validate width and height
			if ((barWidth <= 0) || Double.IsInfinity(barWidth) || Double.IsNaN(barWidth) ||
				(barHeight <= 0) || Double.IsInfinity(barHeight) || Double.IsNaN(barHeight))
				return null;

			// Build drawing rect
			var drawingBrush = new DrawingBrush();
			// Viewbox and Viewport are the same absolute rect and Stretch and TileMode are None,
			// so the drawing maps one to one onto the bar with no scaling or repeating.
			drawingBrush.Viewbox = drawingBrush.Viewport = new Rect(0, 0, barWidth, barHeight);
			drawingBrush.ViewportUnits = drawingBrush.ViewboxUnits = BrushMappingMode.Absolute;
			drawingBrush.TileMode = TileMode.None;
			drawingBrush.Stretch = Stretch.None;

			// Initialize drawing group
			var drawingGroup = new DrawingGroup();
			var drawingContext = drawingGroup.Open();

			try {
				double xOffset = 0;
				// Each tile is 6 wide with a 2 gap, so tiles repeat every 8 units.
				double tileWidth = 6.0;
				double tileIncrement = tileWidth + 2.0;

				// Draw
				if (shouldAnimate) {
					// The sliding part covers 30% of the bar. For example, a bar 200 wide gives
					// 60.
					double animatedBarWidth = barWidth * 0.3;
					double animationLeft;

					DoubleAnimationUsingKeyFrames doubleAnimationKeyFrames;
					if (isGlowEnabled) {
						// Allow the tiles to slide with an animation
						animationLeft = -barWidth;

						// The brush area is stretched left by a full bar width, so the block can
						// start off to the left and slide in. For example, a bar 200 wide gives x
						// = -200 and width = 260.
						drawingBrush.Viewbox = drawingBrush.Viewport = new Rect(animationLeft, 0, animatedBarWidth - animationLeft, barHeight);

						// Duration in ms is (percentDifference / 8) * (17000 /
						// max(percentDifference, 300)). For example, 400 gives 50 * 42.5 = 2125
						// ms, and 150 gives 18.75 * 56.67 ≈ 1063 ms. A percentDifference of 0
						// gives a zero duration.
						var animationCycleDuration = TimeSpan.FromMilliseconds((percentDifference / tileIncrement) * (17000 / Math.Max(percentDifference, 300d)));

						doubleAnimationKeyFrames = new DoubleAnimationUsingKeyFrames();
						doubleAnimationKeyFrames.Duration = new Duration(animationCycleDuration);
						doubleAnimationKeyFrames.RepeatBehavior = RepeatBehavior.Forever;
						// The single frame at the end of the cycle moves X smoothly from 0 to
						// percentDifference, and then the cycle restarts.
						doubleAnimationKeyFrames.KeyFrames.Add(new LinearDoubleKeyFrame(percentDifference, animationCycleDuration));
					}
					else {
						// Allow the tiles to slide with discrete movements
						int tileMovementsPerCycle = (int)Math.Ceiling(barWidth / tileIncrement);

						// The left edge is a whole number of pitches, so the last step (13 * 8 =
						// 104) brings the tiles back to the pattern they started in.
						animationLeft = -tileMovementsPerCycle * tileIncrement;
						drawingBrush.Viewbox = drawingBrush.Viewport = new Rect(animationLeft, 0, animatedBarWidth - animationLeft, barHeight);

						doubleAnimationKeyFrames = new DoubleAnimationUsingKeyFrames();
						// Each step gets 17000 / max(percentDifference, 300) ms. For example, 300
						// gives about 56.7 ms per step.
						doubleAnimationKeyFrames.Duration = new Duration(TimeSpan.FromMilliseconds(tileMovementsPerCycle * (17000 / Math.Max(percentDifference, 300d))));
						doubleAnimationKeyFrames.RepeatBehavior = RepeatBehavior.Forever;
						// Uniform key times split the duration evenly, and discrete frames jump by
						// one pitch per step with no in-between motion.
						for (int i = 1; i <= tileMovementsPerCycle; i++)
							doubleAnimationKeyFrames.KeyFrames.Add(new DiscreteDoubleKeyFrame(i * tileIncrement, KeyTime.Uniform));
					}

					// Apply animations to brush
					var translateTransform = new TranslateTransform();
					// Setting the translation on the brush slides all of its content. The
					// animation runs on this brush instance only.
					translateTransform.BeginAnimation(TranslateTransform.XProperty, doubleAnimationKeyFrames);
					drawingBrush.Transform = translateTransform;

					// Draw initial animation bars
					if (isGlowEnabled) {
						// xOffset is still 0 here, so the block sits at the far left of the
						// stretched area.
						drawingContext.DrawRectangle(Brushes.Black, null, new Rect(animationLeft + xOffset, 0, animatedBarWidth, barHeight));
					}
					else {
						// Draw tiles inside of the drawing brush
						while (xOffset + tileWidth < animatedBarWidth) {
							// Only tiles whose right edge fits inside the sliding width are drawn.
							drawingContext.DrawRectangle(Brushes.Black, null, new Rect(animationLeft + xOffset, 0, tileWidth, barHeight));
							xOffset += tileIncrement;
						}
					}

					// The static drawing below then adds a second copy at the origin, limited to
					// the sliding width.
					barWidth = animatedBarWidth;
					xOffset = 0;
				}

				if (isGlowEnabled) {
					// Draw a solid bar
					drawingContext.DrawRectangle(Brushes.Black, null, new Rect(0, 0, barWidth, barHeight));
				}
				else {
					// Draw the tiles
					while (xOffset + tileWidth < barWidth) {
						// Only whole tiles that end before the bar edge are drawn.
						drawingContext.DrawRectangle(Brushes.Black, null, new Rect(xOffset, 0, tileWidth, barHeight));
						xOffset += tileIncrement;
					}

					// Ensure that there's always an extra tile painted if there's an obvious gap at the end
					double gapWidth = barWidth - xOffset;
					// The partial gap is filled only for a static bar whose width matches
					// percentDifference to within 1e-5. For example, a bar 100 wide draws tiles
					// through x = 88, leaves xOffset at 96, and fills 96 to 100.
					if (!shouldAnimate &&
						(gapWidth > 0) &&
						(Math.Abs(barWidth - percentDifference) < 0.00001)) {
						drawingContext.DrawRectangle(Brushes.Black, null, new Rect(xOffset, 0, gapWidth, barHeight));
					}
				}
			}
			finally {
				// The context must be closed before the group holds the drawn content. Doing it in
				// finally closes it even if drawing throws.
				drawingContext.Close();
			}
			drawingBrush.Drawing = drawingGroup;
			return drawingBrush;
		}

		/// <summary>
		/// Converts a set of values to an object.
		/// </summary>
		/// <param name="value">The value that the binding target produces.</param>
		/// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// An array of values that have been converted from the target value back to the source values.
		/// </returns>
		public object?[]? ConvertBack(object? value, Type?[] targetTypes, object? parameter, CultureInfo? culture) {
			return null;
		}
	}
}
