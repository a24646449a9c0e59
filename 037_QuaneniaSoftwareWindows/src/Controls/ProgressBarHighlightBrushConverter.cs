namespace QuaneniaSoftware.Windows.Controls;

using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

/// <summary>
/// Represents a <see cref="IMultiValueConverter"/> for an animating highlight brush for a <see cref="ProgressBar"/>.
/// </summary>
public class ProgressBarHighlightBrushConverter : IMultiValueConverter
{
	/// <summary>
	/// Converts source values to a value for the binding target.
	/// </summary>
	/// <param name="values">The array of values that the source bindings in the <see cref="MultiBinding"/> produces.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The converter parameter to use.</param>
	/// <param name="culture">The culture to use in the converter.</param>
	/// <returns>The animated highlight brush, or <c>null</c> if the values are invalid.</returns>
	public object? Convert(object?[]? values, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
	{
		// Expects exactly a brush, the highlight width and the height, in that order; anything
		// else returns null.
		if ((values == null) || (3 != values.Length) || (values[0] == null) || (values[1] == null) || (values[2] == null) ||
			!typeof(Brush).IsAssignableFrom(values[0]!.GetType()) || !typeof(double).IsAssignableFrom(values[1]!.GetType()) || !typeof(double).IsAssignableFrom(values[2]!.GetType()))
			return null;

		var brush = (Brush)values[0]!;
		var highlightWidth = (double)values[1]!;
		var height = (double)values[2]!;

		// Return null for any invalid sizes
		if ((highlightWidth <= 0) || double.IsInfinity(highlightWidth) || double.IsNaN(highlightWidth) ||
			(height <= 0) || double.IsInfinity(height) || double.IsNaN(height))
			return null;

		// The viewport covers one highlight width to the left of the origin plus one to the right;
		// for example a width of 50 gives a box from -50 to 50.
		var totalWidth = highlightWidth * 2;

		// Create the highlight brush
		var retVal = new DrawingBrush()
		{
			Viewbox = new Rect(-highlightWidth, 0, totalWidth, height),
			Viewport = new Rect(-highlightWidth, 0, totalWidth, height),
			ViewportUnits = BrushMappingMode.Absolute,
			ViewboxUnits = BrushMappingMode.Absolute,
			TileMode = TileMode.None,
			Stretch = Stretch.None
		};

		// Create drawing group for our DrawingBrush
		var drawingGroup = new DrawingGroup();

		// Use DrawingContext to create the graphic inside the ProgressBar's Indicator
		var drawingContext = drawingGroup.Open();
		try
		{
			// Create the brush
			drawingContext.DrawRectangle(brush, null, new Rect(-highlightWidth, 0, highlightWidth, height));

			// Create animation
			var animationDuration = TimeSpan.FromSeconds(1.5);
			// Moves 2×width over 1.5s, then waits 0.5s before repeating; with a width of 50, X
			// goes from 0 to 100.
			var animationTransform = new System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames()
			{
				BeginTime = TimeSpan.Zero,
				Duration = new Duration(animationDuration + TimeSpan.FromSeconds(.5)),
				RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever
			};
			animationTransform.KeyFrames.Add(new System.Windows.Media.Animation.LinearDoubleKeyFrame(totalWidth, animationDuration));

			var translateTransform = new TranslateTransform();
			// The animation is applied to the brush's own transform, so each converted brush
			// animates on its own.
			translateTransform.BeginAnimation(TranslateTransform.XProperty, animationTransform);
			retVal.Transform = translateTransform;
		}
		finally
		{
			// The DrawingContext has to be closed before the drawing content is committed to the
			// group.
			drawingContext.Close();
		}

		retVal.Drawing = drawingGroup;
		return retVal;
	}

	/// <summary>
	/// Converts a binding target value to the source binding values.
	/// </summary>
	/// <param name="value">The value that the binding target produces.</param>
	/// <param name="targetTypes">An array of target types.</param>
	/// <param name="parameter">The converter parameter to use.</param>
	/// <param name="culture">The culture to use in the converter.</param>
	/// <returns>Always <c>null</c>.</returns>
	public object?[]? ConvertBack(object? value, Type[] targetTypes, object? parameter, System.Globalization.CultureInfo? culture)
	{
		return null;
	}
}
