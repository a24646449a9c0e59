/*
 * Holds any object in a Data dependency property that defaults to null; CreateInstanceCore
 * supplies the empty instance that Freezable cloning needs.
 */
using System.Windows;

namespace ArcGIS.Desktop.Sharing
{
	internal class BindingProxy : Freezable
	{
		public BindingProxy() { }
		protected override Freezable CreateInstanceCore()
		{
			return new BindingProxy();
		}
		public object Data
		{
			get { return (object)GetValue(DataProperty); }
			set { SetValue(DataProperty, value); }
		}

		public static readonly DependencyProperty DataProperty =
			DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
	}
}
