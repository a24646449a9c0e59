namespace QuaneniaSoftware.Windows.Automation
{
	/// <summary>The kind of a UI automation notification, with the values of the native UIA enumeration.</summary>
	public enum AutomationNotificationKind
	{
		/// <summary>An item was added.</summary>
		ItemAdded = 0,
		/// <summary>An item was removed.</summary>
		ItemRemoved = 1,
		/// <summary>An action completed.</summary>
		ActionCompleted = 2,
		/// <summary>An action was aborted.</summary>
		ActionAborted = 3,
		/// <summary>Any other notification.</summary>
		Other = 4,
	}

	/// <summary>How a UI automation notification is to be processed, with the values of the native UIA enumeration.</summary>
	public enum AutomationNotificationProcessing
	{
		/// <summary>Important; all notifications are kept.</summary>
		ImportantAll = 0,
		/// <summary>Important; only the most recent is kept.</summary>
		ImportantMostRecent = 1,
		/// <summary>All notifications are kept.</summary>
		All = 2,
		/// <summary>Only the most recent is kept.</summary>
		MostRecent = 3,
		/// <summary>The current one is kept over new ones.</summary>
		CurrentThenMostRecent = 4,
	}
}
