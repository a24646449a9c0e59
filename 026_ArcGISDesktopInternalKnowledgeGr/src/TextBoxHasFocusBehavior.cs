/*
 * Mirrors keyboard focus of the attached TextBox into the HasFocus dependency property so that
 * focus can be watched through binding. It only reports focus: setting HasFocus from code or a
 * binding does not move focus.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class TextBoxHasFocusBehavior : Behavior<TextBox>
	{
		/// <summary>
		/// The metadata does not ask for two-way binding by default, so a binding needs TwoWay or
		/// OneWayToSource for its source to receive focus changes.
		/// </summary>
		public static readonly DependencyProperty HasFocusProperty = DependencyProperty.Register(name: nameof(HasFocus), propertyType: typeof(bool),
			ownerType: typeof(TextBoxHasFocusBehavior), typeMetadata: new FrameworkPropertyMetadata(default(bool)));

		public bool HasFocus
		{
			get { return (bool)GetValue(HasFocusProperty); }
			set { SetValue(HasFocusProperty, value); }
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.GotFocus += AssociatedObject_GotFocus;
			AssociatedObject.LostFocus += AssociatedObject_LostFocus;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			if (AssociatedObject != null)
			{
				AssociatedObject.GotFocus -= AssociatedObject_GotFocus;
				AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
			}
		}

		private void AssociatedObject_GotFocus(object sender, RoutedEventArgs e)
		{
			HasFocus = true;
		}
		private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
		{
			HasFocus = false;
		}
	}
}
