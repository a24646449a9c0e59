using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Makes the label of a control from its command or its key.
	/// </summary>
	public interface ILabelGenerator {

		/// <summary>Returns a label from the command's text or name, or <c>null</c>.</summary>
		string FromCommand(ICommand command);

		/// <summary>Returns a label from an identifier such as "saveAs" or "save-as", or <c>null</c>.</summary>
		string FromKey(string key);
	}
}
