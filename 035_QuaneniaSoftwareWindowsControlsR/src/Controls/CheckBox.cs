using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
	/// <summary>
	/// Represents a control that can be toggled between checked, unchecked, and optionally, undetermined states.
	/// </summary>
	public class CheckBox : ButtonBase
	{
		#region Public Dependency Properties

		/// <summary>
		/// Identifies the <see cref="IsThreeState"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsThreeStateProperty = DependencyProperty.Register("IsThreeState", typeof(bool), typeof(CheckBox), new FrameworkPropertyMetadata(false));
		#endregion

		#region Private Fields
		/// <summary>
		/// Created lazily on first coercion and reused, so every command invocation from this check
		/// box receives the same parameter object.
		/// </summary>
		private object defaultCommandParameter;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes static members of the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.CheckBox"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static CheckBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckBox), new FrameworkPropertyMetadata(typeof(CheckBox)));
			CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(CheckBox), new FrameworkPropertyMetadata(true));
			// With AcceptsReturn set to false, the Enter key is not kept by the check box for its
			// own use.
			KeyboardNavigation.AcceptsReturnProperty.OverrideMetadata(typeof(CheckBox), new FrameworkPropertyMetadata(false));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CheckBox"/> class.
		/// </summary>
		public CheckBox() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CheckBox"/> class.
		/// </summary>
		/// <param name="command">The command.</param>
		public CheckBox(ICommand command)
			: this()
		{
			this.Command = command;
		}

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
			// CheckableCommandParameter; without a command, null passes through unchanged.
			if ((value == null) && (this.Command != null))
			{
				if (this.defaultCommandParameter == null)
					this.defaultCommandParameter = new CheckableCommandParameter();

				return this.defaultCommandParameter;
			}

			return value;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets whether the check box can be switched between three states.
		/// This is a dependency property.
		/// </summary>
		public bool IsThreeState
		{
			get { return (bool)this.GetValue(IsThreeStateProperty); }
			set { this.SetValue(IsThreeStateProperty, value); }
		}
		#endregion

		#region Protected Event Handlers and Overridden Methods

		/// <summary>
		/// Called when the control is clicked.
		/// </summary>
		/// <param name="e">The <see cref="ExecuteRoutedEventArgs"/> instance containing the event data.</param>
		protected override void OnClick(ExecuteRoutedEventArgs e)
		{
			// The state toggles before the base click runs, so click handling and the command
			// already see the new IsChecked value.
			this.OnToggle();
			base.OnClick(e);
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
			// A KeyTip press on a check box toggles it through the normal click path, and
			// returning true reports that the request was handled.
			this.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.KeyTip));
			return true;
		}

		/// <summary>
		/// Called when a check box is toggled.
		/// </summary>
		protected internal virtual void OnToggle()
		{
			// The cycle is false to true, true to null or to false depending on IsThreeState, and
			// null to false. Null is reached only when IsThreeState is set.
			if (this.IsChecked == true)
				this.IsChecked = (this.IsThreeState ? null : (bool?)false);
			else
				this.IsChecked = this.IsChecked.HasValue;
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
