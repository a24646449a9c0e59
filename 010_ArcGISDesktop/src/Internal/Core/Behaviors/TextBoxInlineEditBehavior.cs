using Microsoft.Xaml.Behaviors;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Core.Behaviors
{
	/// <summary>
	/// Once attached, automatically focuses the TextBox and selects its text. Enter applies the edit, Escape cancels it, and losing focus applies it unless it was already applied or cancelled.
	/// </summary>
	public sealed class TextBoxInlineEditBehavior : Behavior<TextBox>
	{
		#region Dependency Properties
		/// <summary>
		/// The command executed with the text when the edit is applied.
		/// </summary>
		public static readonly DependencyProperty ApplyCommandProperty = DependencyProperty.RegisterAttached("ApplyCommand",
					typeof(ICommand), typeof(TextBoxInlineEditBehavior),
					new PropertyMetadata(null));

		public ICommand ApplyCommand
		{
			get => (ICommand)GetValue(ApplyCommandProperty);
			// SetCurrentValue changes the value without replacing a binding set on the property,
			// so a bound command stays bound.
			set => SetCurrentValue(ApplyCommandProperty, value);
		}

		/// <summary>
		/// The command executed with the text when the edit is cancelled.
		/// </summary>
		public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.RegisterAttached("CancelCommand",
					typeof(ICommand), typeof(TextBoxInlineEditBehavior),
					new PropertyMetadata(null));

		public ICommand CancelCommand
		{
			get => (ICommand)GetValue(CancelCommandProperty);
			set => SetCurrentValue(CancelCommandProperty, value);
		}
		#endregion Dependency Properties

		#region Fields
		TextBox _connectedTextBox;

		/// <summary>
		/// True if the Edit was explicitly applied
		/// </summary>
		bool _applied;

		/// <summary>
		/// True if the Edit was explicitly cancelled
		/// </summary>
		bool _cancelled;

		#endregion //Fields

		#region Base Class Overrides

		/// <summary>
		/// Called after the behavior is attached to an AssociatedObject.
		/// </summary>
		/// <remarks>
		/// Override this to hook up functionality to the AssociatedObject.
		/// </remarks>
		protected override void OnAttached()
		{
			Connect();
		}

		/// <summary>
		/// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
		/// </summary>
		/// <remarks>
		/// Override this to unhook functionality from the AssociatedObject.
		/// </remarks>
		protected override void OnDetaching()
		{
			Disconnect();
		}
		#endregion //Base Class Overrides

		#region Methods
		/// <summary>
		/// Connecting the same TextBox again does nothing, so handlers are never subscribed twice.
		/// A different TextBox is unhooked first.
		/// </summary>
		void Connect()
		{
			if (_connectedTextBox == AssociatedObject) return;

			Disconnect();

			_connectedTextBox = AssociatedObject;
			if (_connectedTextBox != null)
			{
				_connectedTextBox.IsVisibleChanged += OnIsVisibleChanged;
				_connectedTextBox.GotFocus += OnGotFocus;
				_connectedTextBox.LostFocus += OnLostFocus;
				_connectedTextBox.PreviewKeyDown += OnPreviewKeyDown;

				FocusTextBox();
			}
		}

		void Disconnect()
		{
			if (_connectedTextBox != null)
			{
				_connectedTextBox.IsVisibleChanged -= OnIsVisibleChanged;
				_connectedTextBox.GotFocus -= OnGotFocus;
				_connectedTextBox.LostFocus -= OnLostFocus;
				_connectedTextBox.PreviewKeyDown -= OnPreviewKeyDown;

				_connectedTextBox = null;
			}
		}

		void FocusTextBox()
		{
			// Deferred at Render priority so Focus and SelectAll run after the current attach or
			// visibility change has been handled, not during it.
			this.Dispatcher.BeginInvoke((Action)(() =>
			{
				AssociatedObject.Focus();
				AssociatedObject.SelectAll();
			}), System.Windows.Threading.DispatcherPriority.Render);
		}
		#endregion //Methods

		#region Event Handlers
		void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (sender != AssociatedObject) return;
			// Raised when the box is both shown and hidden; it refocuses only while Visibility is
			// Visible.
			if (AssociatedObject.Visibility == System.Windows.Visibility.Visible)
				FocusTextBox();
		}

		void OnGotFocus(object sender, RoutedEventArgs e)
		{
			if (sender != AssociatedObject) return;
			AssociatedObject.SelectAll();
		}

		void OnLostFocus(object sender, RoutedEventArgs e)
		{
			if (sender != AssociatedObject) return;
			// Enter or Escape sets a flag first. The focus loss that follows consumes and clears
			// it, so an applied edit is not applied twice and a cancelled one is not applied.
			if (_applied || _cancelled)
				_applied = _cancelled = false;
			else
			{
				// Focus left without Enter or Escape, so the edit counts as applied.
				ApplyCommand?.Execute(AssociatedObject.Text);
			}
		}

		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Keys other than Enter and Escape pass through untouched.
			switch (e.Key)
			{
				case Key.Enter:
					ApplyCommand?.Execute(AssociatedObject.Text);
					_applied = true;
					// Marked handled in the preview phase, so the key does not reach the TextBox
					// or the KeyDown handlers of its ancestors.
					e.Handled = true;
					break;

				case Key.Escape:
					CancelCommand?.Execute(AssociatedObject.Text);
					_cancelled = true;
					e.Handled = true;
					break;
			}
		}
		#endregion //Event Handlers
	}
}
