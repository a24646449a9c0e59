/*
 * Delays data-error validation of a TextBox until the user first leaves it. On the first LostFocus
 * it replaces the Text binding with a new one on the same path that validates through
 * IDataErrorInfo and INotifyDataErrorInfo and updates on every change. It then runs the optional
 * ValidationCommand. The target is the attached element itself, or, when that is not a TextBox, a
 * TextBox found in its visual tree at Loaded priority.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class TextBoxSkipInitialValidationBehavior : Behavior<UIElement>
	{
		private TextBox _targetTextBox;

		protected override void OnAttached()
		{
			base.OnAttached();
			TextBox ti = this.AssociatedObject as TextBox;
			if (ti != null)
			{
				this._targetTextBox = ti;
				ti.LostFocus += this.TextBox_LostFocus;
			}
			else
			{
				// The search is deferred to Loaded priority so that a templated TextBox exists
				// when it runs; if none is found, the behavior does nothing.
				AssociatedObject.Dispatcher.InvokeAsync(() =>
				{
					TextBox t = Utilities.VisualLogicalTreeHelper.FindVisualChild<TextBox>(this.AssociatedObject, true, false);
					if (t != null)
					{
						this._targetTextBox = t;
						t.LostFocus += this.TextBox_LostFocus;
					}
				}, DispatcherPriority.Loaded);
			}
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			if (this._targetTextBox != null)
			{
				this._targetTextBox.LostFocus -= this.TextBox_LostFocus;
			}
		}

		private static readonly DependencyProperty ValidationCommandProperty =
			DependencyProperty.RegisterAttached("ValidationCommand", typeof(ICommand), typeof(TextBoxSkipInitialValidationBehavior), new PropertyMetadata(null));

		internal static void SetValidationCommand(DependencyObject dp, ICommand value)
		{
			dp.SetValue(ValidationCommandProperty, value);
		}

		internal static ICommand GetValidationCommand(DependencyObject dp)
		{
			return (ICommand)dp.GetValue(ValidationCommandProperty);
		}

		private static readonly DependencyProperty ValidationCommandParameterProperty =
			DependencyProperty.RegisterAttached("ValidationCommandParameter", typeof(object), typeof(TextBoxSkipInitialValidationBehavior), new PropertyMetadata(null));

		internal static void SetValidationCommandParameter(DependencyObject dp, object value)
		{
			dp.SetValue(ValidationCommandParameterProperty, value);
		}

		internal static object GetValidationCommandParameter(DependencyObject dp)
		{
			return (object)dp.GetValue(ValidationCommandParameterProperty);
		}

		private void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// Unsubscribing first makes the rebinding happen only once per attachment.
			this._targetTextBox.LostFocus -= this.TextBox_LostFocus;
			//restore validation binding
			BindingExpression be = this._targetTextBox.GetBindingExpression(TextBox.TextProperty);
			if (be != null)
			{
				// Only the path of the old binding is carried over, so source, converter and mode
				// fall back to defaults and the path resolves against the DataContext.
				Binding b = new Binding(be.ParentBinding.Path.Path);
				b.ValidatesOnDataErrors = true;
				b.ValidatesOnNotifyDataErrors = true;
				b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				this._targetTextBox.SetBinding(TextBox.TextProperty, b);

				// The command and its parameter are read from the behavior itself, so these
				// attached properties must be set on the behavior and not on the TextBox;
				// CanExecute is called with null.
				ICommand command = TextBoxSkipInitialValidationBehavior.GetValidationCommand(this);
				if (command != null && command.CanExecute(null))
				{
					command.Execute(TextBoxSkipInitialValidationBehavior.GetValidationCommandParameter(this));
				}
			}
		}
	}
}
