// Stand-in for the chart control library (QuaneniaSoftware.Windows.Controls.Charts): an XY chart that
// holds its line series and legend flag as the program's markup sets them; it draws nothing.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.quaneniasoftware.com/winfx/xaml/charts", "QuaneniaSoftware.Windows.Controls.Charts")]

namespace QuaneniaSoftware.Windows.Controls.Charts
{
	/// <summary>A series of points read from its items through the X and Y property paths.</summary>
	public class LineSeries : FrameworkElement
	{
		public static readonly DependencyProperty ItemsSourceProperty =
			DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(LineSeries));

		public IEnumerable ItemsSource
		{
			get => (IEnumerable)GetValue(ItemsSourceProperty);
			set => SetValue(ItemsSourceProperty, value);
		}

		public string XPath { get; set; }

		public string YPath { get; set; }
	}

	/// <summary>A chart of line series on X and Y axes, with an optional legend.</summary>
	public class XYChart : Control
	{
		public static readonly DependencyProperty IsLegendVisibleProperty =
			DependencyProperty.Register(nameof(IsLegendVisible), typeof(bool), typeof(XYChart), new PropertyMetadata(false));

		public bool IsLegendVisible
		{
			get => (bool)GetValue(IsLegendVisibleProperty);
			set => SetValue(IsLegendVisibleProperty, value);
		}

		public Collection<LineSeries> Series { get; } = new Collection<LineSeries>();
	}
}
