using System;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
	class DialogHelper
    {
		/// <summary>
		/// Shows a modeless message window and returns true. In test mode, errors throw and other
		/// messages are only logged, returning false. Without a message type the message is an error.
		/// </summary>
		public static bool? ShowDialog(string title, string msg, MessageType msgType = MessageType.Error)
		{
			if (FrameworkApplication.TestMode)
			{
				// This is a hack for the tests.
				// It should be a mocked dialog but since we don't have that this is better than actual opening dialogs that just sit there. 
				if (msgType == MessageType.Error)
				{
					throw new Exception(msg);
				}

				Logger.Log(() => "In test mode, skipping dialog: " + msg, LogType.Info, "ShowDialog");

				return false;
			}

			Func<bool?> action = () =>
			{
				new ErrorMessageDialog(title, msg, msgType) { ShowActivated = true }.Show();
				return true;
			};

			// Thread 1 is treated as the UI thread; any other thread marshals synchronously
			// through the application dispatcher.
			if (Thread.CurrentThread.ManagedThreadId == 1)
			{
				return action();
			}

			return Application.Current.Dispatcher.Invoke(action);
		}
    }
}
