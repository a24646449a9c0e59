using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
	/// <summary>
	/// Represents a push button UI element.
	/// </summary>
	public class Button : ButtonBase
	{
		#region Private Fields
		/// <summary>
		/// Created lazily on first coercion and then reused, so every command invocation from this
		/// button receives the same parameter object.
		/// </summary>
		private object defaultCommandParameter;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes static members of the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Button"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static Button()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(Button), new FrameworkPropertyMetadata(typeof(Button)));
			// Declares that push buttons can be copied to the Quick Access Toolbar by default.
			CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(Button), new FrameworkPropertyMetadata(true));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Button"/> class.
		/// </summary>
		public Button()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Button"/> class.
		/// </summary>
		/// <param name="command">The command.</param>
		public Button(System.Windows.Input.ICommand command)
			: this()
		{
			this.Command = command;
		}

		#endregion

		#region Protected Event Handlers and Overridden Methods

		/// <summary>
		/// Coerces the command parameter property.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Windows.DependencyObject"/> to which the <see cref="T:System.Windows.DependencyProperty"/> is attached.</param>
		/// <param name="value">The new value.</param>
		/// <returns>
		/// A new command parameter.
		/// </returns>
		protected override object CoerceCommandParameter(DependencyObject obj, object value)
		{
			// A null parameter with a command set is replaced by a shared
			// CheckableCommandParameter, so command handlers never see null here; without a
			// command, null passes through unchanged.
			if ((value == null) && (this.Command != null))
			{
				if (this.defaultCommandParameter == null)
					this.defaultCommandParameter = new CheckableCommandParameter();

				return this.defaultCommandParameter;
			}

			return value;
		}

		/// <summary>
		/// Called when the inherited context has changed.
		/// </summary>
		/// <param name="oldContext">The old context.</param>
		/// <param name="newContext">The new context.</param>
		protected override void OnContextChanged(ControlContext oldContext, ControlContext newContext)
		{
			base.OnContextChanged(oldContext, newContext);

			// Handle Visual Studio style bug
			this.UpdateStyleForVisualStudioBug();
		}

		/// <summary>
		/// Called when the user requests access via the KeyTip system.
		/// </summary>
		/// <param name="keyTipAccessText">The KeyTip text the user requested.</param>
		/// <returns>
		/// <b>true</b> to indicate the control responded to the request; otherwise, <b>false</b>.
		/// </returns>
		protected override bool OnKeyTipAccessed(string keyTipAccessText)
		{
			// A KeyTip press on a button acts as a click tagged with the KeyTip reason, and
			// returning true reports that the request was handled.
			this.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.KeyTip));
			return true;
		}

		/// <summary>
		/// Called when the <see cref="VariantSize"/> property value has changed.
		/// </summary>
		/// <param name="oldVariantSize">The old value of the <see cref="VariantSize"/> property.</param>
		/// <param name="newVariantSize">The new value of the <see cref="VariantSize"/> property.</param>
		protected override void OnVariantSizeChanged(VariantSize oldVariantSize, VariantSize newVariantSize)
		{
			base.OnVariantSizeChanged(oldVariantSize, newVariantSize);

			// Handle Visual Studio style bug
			this.UpdateStyleForVisualStudioBug();
		}

		#endregion
	}
}
