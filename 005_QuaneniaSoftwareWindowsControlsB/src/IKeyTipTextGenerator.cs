using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Makes the key tip text of a control from its command, its key gesture or its label.
	/// </summary>
	public interface IKeyTipTextGenerator {

		/// <summary>Returns a key tip text from the command's key gestures, or <c>null</c>.</summary>
		string FromCommand(ICommand command);

		/// <summary>Returns a key tip text from a key gesture, or <c>null</c>.</summary>
		string FromKeyGesture(KeyGesture keyGesture);

		/// <summary>Returns a key tip text from a label, or <c>null</c>.</summary>
		string FromLabel(string label);
	}
}
