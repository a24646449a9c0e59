using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// Specifies how to handle a value that is being manipulated or has been manipulated by the user.
    /// </summary>
    public enum ValueCommandParameterAction
    {
		/// <summary>Commits the specified value.</summary>
		Commit,
		
		/// <summary>Shows a preview of the specified value.</summary>
		Preview,
		
		/// <summary>Cancels the preview of the specified value and reverts to the current value.</summary>
		CancelPreview
    }
}
