using System;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using QuaneniaSoftware.Windows.Automation;
using QuaneniaSoftware.Windows.Interop;

namespace QuaneniaSoftware.Windows.Controls.Automation.Peers;

/// <summary>
/// Represents a helper class to provide peer functionality.
/// </summary>
public static class AutomationPeerHelper {

    /// <summary>
    /// This is a process-wide flag. Once it is cleared, every later notification call returns
    /// immediately.
    /// </summary>
    private static bool notificationEventsAvailable = true;

    /// <summary>
    /// Raises a UI automation notification event.
    /// </summary>
    /// <param name="provider">The <see cref="IRawElementProviderSimple"/> that raises the event.</param>
    /// <param name="activityId">The activity that raises the event.</param>
    /// <param name="notificationText">The notification text.</param>
    public static void RaiseUiaNotification(IRawElementProviderSimple provider, Guid activityId, string notificationText) {
        // The defaults report the notification as a completed action where only the most recent
        // one matters.
        AutomationPeerHelper.RaiseUiaNotification(provider, activityId, notificationText, AutomationNotificationKind.ActionCompleted, AutomationNotificationProcessing.ImportantMostRecent);
    }

    /// <summary>
    /// Raises a UI automation notification event.
    /// </summary>
    /// <param name="provider">The <see cref="IRawElementProviderSimple"/> that raises the event.</param>
    /// <param name="activityId">The activity that raises the event.</param>
    /// <param name="notificationText">The notification text.</param>
    /// <param name="notificationKind">The <see cref="AutomationNotificationKind"/> value that encapsulates more specific information about the notification being sent.</param>
    /// <param name="notificationProcessing">The <see cref="AutomationNotificationProcessing"/> value that addresses the expected notification processing consistency.</param>
    public static void RaiseUiaNotification(IRawElementProviderSimple provider, Guid activityId, string notificationText, AutomationNotificationKind notificationKind, AutomationNotificationProcessing notificationProcessing) {
        if (notificationEventsAvailable) {
            // Notification events need Windows 10 version 1709 or later. On older releases the
            // flag is cleared below.
            if (EnvironmentHelper.IsWindowsMinimumRelease(WindowsRelease.Windows10v1709)) {
                try {
                    // Nothing is raised when no UIA clients are listening, but notifications stay
                    // enabled.
                    if (NativeMethods.UiaClientsAreListening())
                        NativeMethods.UiaRaiseNotificationEvent(provider, notificationKind, notificationProcessing, notificationText, activityId.ToString());
                    // A successful attempt returns here, so the flag is kept.
                    return;
                }
                catch {
                }
            }
            // This is reached only on an older OS or after any exception, which is swallowed.
            // Notifications then stay off for the rest of the process.
            notificationEventsAvailable = false;
        }
    }

}
