/*
 * Holds one object in its Data dependency property, which defaults to null; CreateInstanceCore
 * returns a new BindingProxy, as every Freezable subclass must for cloning.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Sharing.AnalyzePerformanceDrawMetrics
{
	public class BindingProxy : Freezable
	{
		protected override Freezable CreateInstanceCore()
		{
			return new BindingProxy();
		}

		public object Data
		{
			get { return (object)GetValue(DataProperty); }
			set { SetValue(DataProperty, value); }
		}

		public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
		"Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
	}
}
