using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// Defines a contract for a command parameter that manipulates a value through preview and commit requests.
    /// </summary>
    public interface IValueCommandParameter
    {
        /// <summary>
        /// Selects which member a handler should act on: Preview pairs with PreviewValue, Commit
        /// with Value, and CancelPreview reverts to the current value. The default is Commit, since
        /// it is the zero member.
        /// </summary>
        ValueCommandParameterAction Action { get; set; }

        /// <summary>
        /// Gets or sets the result of a failed value conversion.  If not set to <b>null</b> (meaning the value conversion succeeded),
        /// the value conversion failed.  This exception should be thrown by your logic handler if indeed manipulating the 
        /// value failed when invoked by your <see cref="RibbonCommand"/>.
        /// </summary>
        Exception ConversionException { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the command parameter has been handled.  If a <b>true</b> value,
		/// the command has been handled and no smart default should be performed.
        /// </summary>
        bool Handled { get; set; }

        /// <summary>
        /// Gets or sets the transient value while it is being previewed.
        /// </summary>
        object PreviewValue { get; set; }

        /// <summary>
        /// Gets or sets the "committed" value that may be the result of a user request to explicitly commit the value.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets or sets the updated value.
        /// </summary>
        object UpdatedValue { get; set; }
    }
}
