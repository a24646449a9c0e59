using System;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>
	/// class to contain the message with message type
	/// </summary>
	public class IndoorsPaneValidationMessageEventArgs : EventArgs
	{
		/// <summary>
		/// User defined constructor.
		/// </summary>
		public IndoorsPaneValidationMessageEventArgs(string validationMessage, ValidationMessageType resultType)
		{
			// Both values are stored as given; a null message is not rejected here.
			ValidationMessage = validationMessage;
			// Setters stay public, so a subscriber can change the args other subscribers see.
			ResultType = resultType;
		}

		/// <summary>
		/// message text to be displayed.
		/// </summary>
		public string ValidationMessage { get; set; }

		/// <summary>
		/// message type to be displayed.
		/// </summary>
		public ValidationMessageType ResultType { get; set; }
	}
}
