using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Automation.Peers;

namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>
	/// A bar that shows a message in line with other content; its template arranges its parts with
	/// an <see cref="Primitives.InfoBarPanel"/>, which wraps them onto more lines when they don't fit.
	/// </summary>
	public class InfoBar : ContentControl
	{
		/// <summary>Identifies the <see cref="IsWrapped"/> dependency property.</summary>
		public static readonly DependencyProperty IsWrappedProperty = DependencyProperty.Register(nameof(IsWrapped), typeof(bool), typeof(InfoBar),
			new FrameworkPropertyMetadata(false));

		/// <summary>Initializes a new instance.</summary>
		public InfoBar()
		{
			this.DefaultStyleKey = typeof(InfoBar);
		}

		/// <summary>Gets or sets whether the parts of the bar are wrapped onto more than one line; set by its panel.</summary>
		public bool IsWrapped
		{
			get => (bool)GetValue(IsWrappedProperty);
			set => SetValue(IsWrappedProperty, value);
		}

		/// <inheritdoc/>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new InfoBarAutomationPeer(this);
		}
	}
}
