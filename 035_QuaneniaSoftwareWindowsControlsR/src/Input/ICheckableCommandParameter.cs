using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// Defines a contract for a command parameter that manipulates a toggleable state.
    /// </summary>
    public interface ICheckableCommandParameter
    {

		/// <summary>
		/// Gets or sets a value indicating whether the command parameter has been handled.  If a <b>true</b> value,
		/// the command has been handled and no smart default should be performed.
		/// </summary>
		bool Handled { get; set; }

		/// <summary>
		/// Gets or sets a nullable <see cref="Nullable&lt;T&gt;"/> that represents the
		/// check value of the parameter.  This may be the state before or after the command
		/// changes it.
		/// </summary>
		Nullable<bool> IsChecked { get; set; }

		/// <summary>
		/// Gets or sets a developer-supplied value.  The Quanenia Ribbon does not use this helper property as it is 
		/// provided in your command logic handler method so you can completely customize the behavior.
		/// </summary>
		object Tag { get; set; }
    }
}
