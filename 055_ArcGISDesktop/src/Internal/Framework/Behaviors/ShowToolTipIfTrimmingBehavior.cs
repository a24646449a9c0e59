/*
 * Enables an element's tooltip only when its content is cut off. On every size change it measures
 * the element with unlimited space and compares the width it wants with the width it actually got.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.Framework.Behaviors;

public class ShowToolTipIfTrimmingBehavior : Behavior<FrameworkElement>
{
	protected override void OnAttached()
	{
		base.OnAttached();
		AssociatedObject.SizeChanged += OnSizeChanged;
	}

	protected override void OnDetaching()
	{
		AssociatedObject.SizeChanged -= OnSizeChanged;
		base.OnDetaching();
	}

	private void OnSizeChanged(object sender, SizeChangedEventArgs e)
	{
		if (sender is FrameworkElement fe)
		{
			// Brings ActualWidth up to date before the comparison.
			fe.UpdateLayout();

			fe.Measure(new Size(double.MaxValue, double.MaxValue));
			// DesiredSize includes margins, so they are subtracted. Example: desired width 120
			// with margins 5 and 5 needs 110; an ActualWidth of 100 enables the tooltip.
			ToolTipService.SetIsEnabled(fe, (fe.ActualWidth < fe.DesiredSize.Width - fe.Margin.Left - fe.Margin.Right));
		}
	}
}
