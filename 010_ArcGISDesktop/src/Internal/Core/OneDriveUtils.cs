/*
 * Helpers for OneDrive sign-out and related settings. The sign-out check runs a fixed sequence: it
 * refuses when licensing settings are locked and asks for opt-out confirmation when no connection
 * name is given. It skips shutdown when the connection holds no locks; otherwise it asks the user
 * to accept a shutdown and closes the current project. The returned enum tells the caller whether
 * sign-out may proceed and whether a project was closed. Another helper reads a per-user registry
 * flag.
 */
using ArcGIS.Core.Internal.SystemCore;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Win32;
using System;
using System.Windows;
using ArcGIS.Desktop.Internal.Core.Properties;
using System.Threading.Tasks;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;



namespace ArcGIS.Desktop.Internal.Core
{
    internal class OneDriveUtils
    {

        private static readonly string _OAuth_SettingsRegPath = @"Software\ESRI\ArcGIS Online For Pro\OAuth";
        private static readonly string _OAuth_ShowOneDriveDiscardCheckout = "ShowOneDriveDiscardCheckout";


        /// <summary>
        /// SuccessWithShutdown means the open project was closed to release locks;
        /// SuccessNoShutdown means no close was needed or possible.
        /// </summary>
        internal enum PreprocessOneDriveSignOutResult 
        {
            SuccessNoShutdown,
            SuccessWithShutdown,
            Cancelled,
            Error
        }

        internal static async Task<PreprocessOneDriveSignOutResult> PreprocessOneDriveSignOut(string oauthConnName)
        {
            // if running in multiple proc, disallow sign out
            if (LicenseManager.LicensingService.LockAllLicensingSettings())
            {
                MessageBox.Show(OAuthConnectionsRes.MultipleProInstancesErrorMessage, 
                    OAuthConnectionsRes.MultipleInstancesRunningTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return PreprocessOneDriveSignOutResult.Error;
            }
            
            // The confirmation appears only for a null or empty name, through short-circuit
            // evaluation; any answer other than Yes cancels.
            if (string.IsNullOrEmpty(oauthConnName) && (MessageBox.Show(OAuthConnectionsRes.OptOutOneDriveWarningMessage, OAuthConnectionsRes.OptOutOneDriveTitle,
                                MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes))
            {
                return PreprocessOneDriveSignOutResult.Cancelled;
            }

            // if there are no locks then we don't have to shut down
            if (!CloudDriveManager.HasLocks(oauthConnName))
            {
                return PreprocessOneDriveSignOutResult.SuccessNoShutdown;
            }

			// we need to shut down. Alert user. If Cancel then return.
			if (MessageBox.Show(
					OAuthConnectionsRes.CloseApplicationMessage,
					OAuthConnectionsRes.ShutdownRequiredTitle,
					MessageBoxButton.OKCancel,
					OAuthConnectionsRes.ContinueMessage,
					SignOnRes.Cancel,
					string.Empty,
					string.Empty,
					MessageBoxImage.Warning) != MessageBoxResult.OK)
			{
				return PreprocessOneDriveSignOutResult.Cancelled;
			}

			// there is a non-null project. We need to close that down or we'll be left with open locks.			
			if (null != Project.Current)
			{
				bool closeWorked = await CoreModule.CurrentProject.CloseAsync();
                if (!closeWorked)
                {
					return PreprocessOneDriveSignOutResult.Cancelled;
				}
                return PreprocessOneDriveSignOutResult.SuccessWithShutdown; // yes we did a soft shut down
			}

            return PreprocessOneDriveSignOutResult.SuccessNoShutdown;
        }

        internal static void ShutdownElraVo()
        {
            FrameworkApplication.Close();
        }

        /// <summary>
        /// Returns true only when the value exists as a registry DWORD (a boxed int) and is
        /// nonzero. A missing key or value, another type, or any exception yields false.
        /// </summary>
        internal static bool GetShowOneDriveItemsDiscardCheckout()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_OAuth_SettingsRegPath))
                {
                    if (key != null)
                    {
                        object value = key.GetValue(_OAuth_ShowOneDriveDiscardCheckout);
                        if (value is int)
                        {
                            int val = (int)value;
                            return val != 0;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
