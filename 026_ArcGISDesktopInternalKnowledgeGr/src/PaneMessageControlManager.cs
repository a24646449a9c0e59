/*
 * Holds the state of a message shown inside a pane: its text, type, visibility, whether it can be
 * closed, and optional help. ShowPaneMessage sets all of these in one call, and each setter raises
 * change notification through SetProperty. ClearPaneMessage only hides the message and nulls its
 * text. The type, close and help values keep their old values until the next ShowPaneMessage
 * overwrites them.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class PaneMessageControlManager : PropertyChangedBase
    {
		private string _helpContextID;
		public string HelpContextID
		{
			get { return _helpContextID; }
			set { SetProperty(ref _helpContextID, value, () => HelpContextID); }
		}

		private bool _showHelp;
		public bool ShowHelp
		{
			get { return _showHelp; }
			set { SetProperty(ref _showHelp, value, () => ShowHelp); }
		}

		private bool _canClose;
		public bool CanClose
		{
			get { return _canClose; }
			set { SetProperty(ref _canClose, value, () => CanClose); }
		}

		private bool _paneMessageVisible;
		public bool PaneMessageVisible
		{
			get { return _paneMessageVisible; }
			set { SetProperty(ref _paneMessageVisible, value, () => PaneMessageVisible); }
		}

		private string _paneMessage;
		public string PaneMessage
		{
			get { return _paneMessage; }
			set { SetProperty(ref _paneMessage, value, () => PaneMessage); }
		}

		/// <summary>
		/// Stays None until the first ShowPaneMessage call.
		/// </summary>
		private MessageType _paneMessageType = MessageType.None;
		public MessageType PaneMessageType
		{
			get { return _paneMessageType; }
			set { SetProperty(ref _paneMessageType, value, () => PaneMessageType); }
		}

		/// <summary>
		/// By default the message can be closed and shows no help. Each call overwrites
		/// HelpContextID, with an empty string when none is given, even when showHelp is false.
		/// </summary>
		public void ShowPaneMessage(string message, MessageType messageType, bool canClose = true, bool showHelp = false, string helpContextID = "")
		{
			PaneMessage = message;
			PaneMessageType = messageType;
			PaneMessageVisible = true;
			CanClose = canClose;
			ShowHelp = showHelp;
			HelpContextID = helpContextID;
		}

		public void ClearPaneMessage()
		{
			PaneMessage = null;
			PaneMessageVisible = false;
		}
	}
}
