namespace ArcGIS.Desktop.Internal.Core.Licensing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class LicensingRes {
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Core.Licensing.LicensingRes", typeof(LicensingRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            // get the message
            System.Globalization.CultureInfo culInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string res = ResourceManager.GetString(key, culInfo);
            // replace tokens
            for (int i = 0; i < tokens.Length; i += 2)
            {
                res = res.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                // rebrand "ArcGIS Pro", but only where it stands as whole words.
                try
                {
					res = System.Text.RegularExpressions.Regex.Replace(res, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch {}
            }
            return res;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The application will shut down to recover license resources.
        /// </summary>
        public static string ApplicationShutdownMsg {
            get {
                return GetResourceString("ApplicationShutdownMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available Licenses:.
        /// </summary>
        public static string AvailableLicenses {
            get {
                return GetResourceString("AvailableLicenses");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User License File Selection.
        /// </summary>
        public static string BrowseLicenseDlgCaption {
            get {
                return GetResourceString("BrowseLicenseDlgCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Files (*.ecp, *.eval,*.alx)|*.ecp;*.eval;*.alx.
        /// </summary>
        public static string BrowseLicenseFileCaption {
            get {
                return GetResourceString("BrowseLicenseFileCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N/A.
        /// </summary>
        public static string ExpiresNA {
            get {
                return GetResourceString("ExpiresNA");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was a license error. Consult the license log for details. Please contact TechSupport.
        /// </summary>
        public static string GenericLicenseFailureMsg {
            get {
                return GetResourceString("GenericLicenseFailureMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D Analyst.
        /// </summary>
        public static string License3DAnalyst {
            get {
                return GetResourceString("License3DAnalyst");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Pro.
        /// </summary>
        public static string LicenseElraVo {
            get {
                return GetResourceString("LicenseElraVo");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Pro Basic.
        /// </summary>
        public static string LicenseElraVoBasic {
            get {
                return GetResourceString("LicenseElraVoBasic");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allows Licensing Information to be displayed and set.
        /// </summary>
        public static string LicenseElraVoDescription {
            get {
                return GetResourceString("LicenseElraVoDescription");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Pro Standard.
        /// </summary>
        public static string LicenseElraVoStandard {
            get {
                return GetResourceString("LicenseElraVoStandard");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Reviewer.
        /// </summary>
        public static string LicenseDataReviewer {
            get {
                return GetResourceString("LicenseDataReviewer");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensed.
        /// </summary>
        public static string LicensedHeader {
            get {
                return GetResourceString("LicensedHeader");            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string LicensedNo {
            get {
                return GetResourceString("LicensedNo");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string LicensedYes {
            get {
                return GetResourceString("LicensedYes");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Expires.
        /// </summary>
        public static string LicenseExpiresHeader {
            get {
                return GetResourceString("LicenseExpiresHeader");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The site license file being accessed has expired.
        /// </summary>
        public static string LicenseFailureMsgExpiredFile {
            get {
                return GetResourceString("LicenseFailureMsgExpiredFile");            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The password protected ESRI License File is invalid.
        /// </summary>
        public static string LicenseFailureMsgInvalidESLFPassword {
            get {
                return GetResourceString("LicenseFailureMsgInvalidESLFPassword");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A license error occurred while reading from the license files.
        ///    This may be due to file corruption or because the files have been modified outside the licensing environment.
        /// </summary>
        public static string LicenseFailureMsgInvalidHash {
            get {
                return GetResourceString("LicenseFailureMsgInvalidHash");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The User License File that was provided was not generated for the&#xd;&#xa;current client computer.
        /// </summary>
        public static string LicenseFailureMsgNoMatchDomain {
            get {
                return GetResourceString("LicenseFailureMsgNoMatchDomain");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The User License File that was provided was not generated for the&#xd;&#xa;client computer hardware.
        /// </summary>
        public static string LicenseFailureMsgNoMatchMACAddress {
            get {
                return GetResourceString("LicenseFailureMsgNoMatchMACAddress");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unauthorized user signed in to Portal for ArcGIS. Sign out first and try again..
        /// </summary>
        public static string LicenseFailureMsgUnauthorizedUserSignedIn {
            get {
                return GetResourceString("LicenseFailureMsgUnauthorizedUserSignedIn");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No user signed in to Portal for ArcGIS. Sign in before attempting&#xd;&#xa;to use software tied to these license resources..
        /// </summary>
        public static string LicenseFailureMsgUserNotSignedIn {
            get {
                return GetResourceString("LicenseFailureMsgUserNotSignedIn");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string LicenseFeatureDescriptionHeader {
            get {
                return GetResourceString("LicenseFeatureDescriptionHeader");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extensions.
        /// </summary>
        public static string LicenseFeatureHeader {
            get {
                return GetResourceString("LicenseFeatureHeader");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geostatistical Analyst.
        /// </summary>
        public static string LicenseGeostatisticalAnalyst {
            get {
                return GetResourceString("LicenseGeostatisticalAnalyst");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to /Licensing/GUID_13b6128c-b873-4976-84f4-d8d5aa61e4f3?p=ElraVo&amp;tab=product&amp;v=2.1.
        /// </summary>
        public static string LicenseHelp {
            get {
                return GetResourceString("LicenseHelp");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network Analyst.
        /// </summary>
        public static string LicenseNetworkAnalyst {
            get {
                return GetResourceString("LicenseNetworkAnalyst");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schematics.
        /// </summary>
        public static string LicenseSchematics {
            get {
                return GetResourceString("LicenseSchematics");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial Analyst.
        /// </summary>
        public static string LicenseSpatialAnalyst {
            get {
                return GetResourceString("LicenseSpatialAnalyst");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tracking Analyst.
        /// </summary>
        public static string LicenseTrackingAnalyst {
            get {
                return GetResourceString("LicenseTrackingAnalyst");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string LicenseVersion {
            get {
                return GetResourceString("LicenseVersion");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string LicenseVersionHeader {
            get {
                return GetResourceString("LicenseVersionHeader");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Workflow Manager.
        /// </summary>
        public static string LicenseWorkflowManager {
            get {
                return GetResourceString("LicenseWorkflowManager");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensing - Portal for ArcGIS.
        /// </summary>
        public static string LicensingBackstageTitle {
            get {
                return GetResourceString("LicensingBackstageTitle");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensing Failure.
        /// </summary>
        public static string LicensingMsgBoxCaption {
            get {
                return GetResourceString("LicensingMsgBoxCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Server:.
        /// </summary>
        public static string LicensingServerLabel {
            get {
                return GetResourceString("LicensingServerLabel");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Includes Editor and Basic Tools.
        /// </summary>
        public static string LicsenseElraVoBasicDescription {
            get {
                return GetResourceString("LicsenseElraVoBasicDescription");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Includes Editor, Advanced Tools and Supports Extensions.
        /// </summary>
        public static string LicsenseElraVoStandardDescription {
            get {
                return GetResourceString("LicsenseElraVoStandardDescription");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string OkBtnCaption {
            get {
                return GetResourceString("OkBtnCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password-protected ESRI License File (ESLF):.
        /// </summary>
        public static string PasswordProtectedESLFLabel {
            get {
                return GetResourceString("PasswordProtectedESLFLabel");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Use Licence.
        /// </summary>
        public static string ProLicenseSingeUse {
            get {
                return GetResourceString("ProLicenseSingeUse");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quit.
        /// </summary>
        public static string QuitBtnCaption {
            get {
                return GetResourceString("QuitBtnCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was an error initializing the license service..
        /// </summary>
        public static string SetLicenseSrvGenericFailureMsg {
            get {
                return GetResourceString("SetLicenseSrvGenericFailureMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign In...
        /// </summary>
        public static string SignInBtnCaption {
            get {
                return GetResourceString("SignInBtnCaption");            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Licensing (ArcGIS Online):.
        /// </summary>
        public static string SignInAGOLLabelCaption {
            get {
                return GetResourceString("SignInAGOLLabelCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Pro Software Authorization.
        /// </summary>
        public static string SoftwareAuthDlgTitle {
            get {
                return GetResourceString("SoftwareAuthDlgTitle");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This technology preview product is currently unavailable because the exploratory period has ended..
        /// </summary>
        public static string TechPreviewTimeoutMsg {
            get {
                return GetResourceString("TechPreviewTimeoutMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Offline.
        /// </summary>
        public static string WorkOffline {
            get {
                return GetResourceString("WorkOffline");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Working offline failed.
        /// </summary>
        public static string WorkOfflineFailed {
            get {
                return GetResourceString("WorkOfflineFailed");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Portal for ArcGIS has been set to work offline..
        /// </summary>
        public static string WorkOfflineTooltip {
            get {
                return GetResourceString("WorkOfflineTooltip");            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Machine ID.
        /// </summary>
        public static string MachineIDCaption {
            get {
                return GetResourceString("MachineIDCaption");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Manager Validation Number:.
        /// </summary>
        public static string MachineIDContent {
            get {
                return GetResourceString("MachineIDContent");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to file.ca.lic.
        /// </summary>
        public static string MachineIDSaveDialogDefaultFileName {
            get {
                return GetResourceString("MachineIDSaveDialogDefaultFileName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Manager Validation Numbers (txt)|*.ca.lic.
        /// </summary>
        public static string MachineIDSaveDialogFilter {
            get {
                return GetResourceString("MachineIDSaveDialogFilter");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Machine IDs.
        /// </summary>
        public static string MachineIDTitle {
            get {
                return GetResourceString("MachineIDTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save...
        /// </summary>
        public static string SaveBtnCaption {
            get {
                return GetResourceString("SaveBtnCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FlexUMN1.
        /// </summary>
        public static string MachineUMN1 {
            get {
                return GetResourceString("MachineUMN1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FlexUMN2.
        /// </summary>
        public static string MachineUMN2 {
            get {
                return GetResourceString("MachineUMN2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FlexUMN3.
        /// </summary>
        public static string MachineUMN3 {
            get {
                return GetResourceString("MachineUMN3");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Portal for ArcGIS must be set to Work Online to uncheck Work Offline.
        /// </summary>
        public static string WorkOfflineUncheckedDisabledTooltip {
            get {
                return GetResourceString("WorkOfflineUncheckedDisabledTooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Work Online Failed.
        /// </summary>
        public static string WorkOnlineFailed {
            get {
                return GetResourceString("WorkOnlineFailed");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to e.g. https://portal.example/server.
        /// </summary>
        public static string PortalURLSample {
            get {
                return GetResourceString("PortalURLSample");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Licensing (Portal for ArcGIS):.
        /// </summary>
        public static string SignInPortalLabelCaption {
            get {
                return GetResourceString("SignInPortalLabelCaption");            }
        }

        /// <summary>
        ///   Looks up a localized string similar to URL.
        /// </summary>
        public static string URLCaption {
            get {
                return GetResourceString("URLCaption");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Alias:.
        /// </summary>
        public static string AliasLabel {
            get {
                return GetResourceString("AliasLabel");            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Machine Alias:.
        /// </summary>
        public static string WorkstationAliasLabel {
            get {
                return GetResourceString("WorkstationAliasLabel");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Establish a common name for this machine that license administrators can use to identify its license entitlements..
        /// </summary>
        public static string AliasTooltip {
            get {
                return GetResourceString("AliasTooltip");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Alias....
        /// </summary>
        public static string EditAliasBtnCaption {
            get {
                return GetResourceString("EditAliasBtnCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Server:.
        /// </summary>
        public static string LicenseServerLabel {
            get {
                return GetResourceString("LicenseServerLabel");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        public static string SettingsCaption {
            get {
                return GetResourceString("SettingsCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Alias.
        /// </summary>
        public static string UpdateAliasCaption {
            get {
                return GetResourceString("UpdateAliasCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Machine Alias.
        /// </summary>
        public static string WorkstationAliasCaption {
            get {
                return GetResourceString("WorkstationAliasCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Example:.
        /// </summary>
        public static string AliasExampleLabel {
            get {
                return GetResourceString("AliasExampleLabel");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart required to re-login with new user..
        /// </summary>
        public static string WorkOfflineReloginMessage {
            get {
                return GetResourceString("WorkOfflineReloginMessage");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign out of the Portal for ArcGIS and login with a different account..
        /// </summary>
        public static string WorkOfflineUserMsg {
            get {
                return GetResourceString("WorkOfflineUserMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize.
        /// </summary>
        public static string ResetBtnCaption {
            get {
                return GetResourceString("ResetBtnCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No need to use reset button when work online is set..
        /// </summary>
        public static string ResetTooltipAlreadyRestMsg {
            get {
                return GetResourceString("ResetTooltipAlreadyRestMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize your online account with the offline account..
        /// </summary>
        public static string ResetTooltipMsg {
            get {
                return GetResourceString("ResetTooltipMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize your online account with the offline account. It allows you to update your online account information..
        /// </summary>
        public static string ResetTooltipWorkOfflineMsg {
            get {
                return GetResourceString("ResetTooltipWorkOfflineMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resetting ArcGIS Desktop will prevent use of existing software. You will need to sign in after resetting..
        /// </summary>
        public static string ResetLicensePortalConfirmMsg {
            get {
                return GetResourceString("ResetLicensePortalConfirmMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portal for ArcGIS does not recognize this machine. Contact your administrator for issuance of a new password for Portal for ArcGIS..
        /// </summary>
        public static string LicenseFailureMsgAuthorizeESLF {
            get {
                return GetResourceString("LicenseFailureMsgAuthorizeESLF");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The license file has not been authorized. Contact your administrator for issuance of a new license file..
        /// </summary>
        public static string LicenseFailureMsgReAuthorizeESLF {
            get {
                return GetResourceString("LicenseFailureMsgReAuthorizeESLF");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portal for ArcGIS is set to work offline. Contact your administrator to deauthorize the lincense file..
        /// </summary>
        public static string LicenseFailureMsgWorkOfflineESLF {
            get {
                return GetResourceString("LicenseFailureMsgWorkOfflineESLF");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm Reset.
        /// </summary>
        public static string ResetConfirmCaption {
            get {
                return GetResourceString("ResetConfirmCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software license personalization is pending. Please save changes..
        /// </summary>
        public static string SaveChangesForResetMsg {
            get {
                return GetResourceString("SaveChangesForResetMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License is checked out but a license adjustment is required. Contact your administrator..
        /// </summary>
        public static string LicenseOverdraftMsg {
            get {
                return GetResourceString("LicenseOverdraftMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to initialize the license service..
        /// </summary>
        public static string LicenseInitializeErrorMsg {
            get {
                return GetResourceString("LicenseInitializeErrorMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Portal for ArcGIS notifies that a license adjustment is required. Contact your administrator or sign out and try again..
        /// </summary>
        public static string WorkOfflineCheckedDisabledTooltip {
            get {
                return GetResourceString("WorkOfflineCheckedDisabledTooltip");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License expires today. Please contact your software provider..
        /// </summary>
        public static string LicenseExpireTodayWarningExtensionMsg {
            get {
                return GetResourceString("LicenseExpireTodayWarningExtensionMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License expires today. Work Online will be available to reactivate license and review available extensions..
        /// </summary>
        public static string LicenseExpireTodayWarningMsg {
            get {
                return GetResourceString("LicenseExpireTodayWarningMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License expires tomorrow. Please contact your software provider..
        /// </summary>
        public static string LicenseExpireTomorrowWarningExtensionMsg {
            get {
                return GetResourceString("LicenseExpireTomorrowWarningExtensionMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License expires tomorrow. Work Online will be available to reactivate license and review available extensions..
        /// </summary>
        public static string LicenseExpireTomorrowWarningMsg {
            get {
                return GetResourceString("LicenseExpireTomorrowWarningMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License will expire in {0} days. Please contact your software provider..
        /// </summary>
        public static string LicenseExpireWarningExtensionMsg {
            get {
                return GetResourceString("LicenseExpireWarningExtensionMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License will expire in {0} days. Work Online will be available at any time to reactivate license and review available extensions..
        /// </summary>
        public static string LicenseExpireWarningMsg {
            get {
                return GetResourceString("LicenseExpireWarningMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Never.
        /// </summary>
        public static string ExpiresNever {
            get {
                return GetResourceString("ExpiresNever");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string DescriptionHeader {
            get {
                return GetResourceString("DescriptionHeader");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        public static string EnabledHeader {
            get {
                return GetResourceString("EnabledHeader");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extensions.
        /// </summary>
        public static string ExternalExtensions {
            get {
                return GetResourceString("ExternalExtensions");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message.
        /// </summary>
        public static string MessageHeader {
            get {
                return GetResourceString("MessageHeader");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Concurrent Use.
        /// </summary>
        public static string ProLicenseConcurrentUse {
            get {
                return GetResourceString("ProLicenseConcurrentUse");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Named User.
        /// </summary>
        public static string ProLicenseNamedUser {
            get {
                return GetResourceString("ProLicenseNamedUser");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Software Authorization.
        /// </summary>
        public static string ConfigureLicenseCaption {
            get {
                return GetResourceString("ConfigureLicenseCaption");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Pro.
        /// </summary>
        public static string ProLicenseHeader {
            get {
                return GetResourceString("ProLicenseHeader");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accessible Licenses.
        /// </summary>
        public static string AccessibleLicenses {
            get {
                return GetResourceString("AccessibleLicenses");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced.
        /// </summary>
        public static string Advanced {
            get {
                return GetResourceString("Advanced");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Online.
        /// </summary>
        public static string ArcGISOnline {
            get {
                return GetResourceString("ArcGISOnline");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Use.
        /// </summary>
        public static string AuthorizationSingleUse {
            get {
                return GetResourceString("AuthorizationSingleUse");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authorize....
        /// </summary>
        public static string Authorize {
            get {
                return GetResourceString("Authorize");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign In and Authorize....
        /// </summary>
        public static string AuthorizePortal {
            get {
                return GetResourceString("AuthorizePortal");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign In....
        /// </summary>
        public static string AuthorizePro {
            get {
                return GetResourceString("AuthorizePro");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup.
        /// </summary>
        public static string Backup {
            get {
                return GetResourceString("Backup");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basic.
        /// </summary>
        public static string Basic {
            get {
                return GetResourceString("Basic");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Software Authorization.
        /// </summary>
        public static string ConfigureAuthorization {
            get {
                return GetResourceString("ConfigureAuthorization");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure License Portal for ArcGIS.
        /// </summary>
        public static string ConfigureLicensePortal {
            get {
                return GetResourceString("ConfigureLicensePortal");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deauthorize....
        /// </summary>
        public static string Deauthorize {
            get {
                return GetResourceString("Deauthorize");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Example:.
        /// </summary>
        public static string Example {
            get {
                return GetResourceString("Example");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid host name..
        /// </summary>
        public static string InvalidHostName {
            get {
                return GetResourceString("InvalidHostName");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more.
        /// </summary>
        public static string LearnMore {
            get {
                return GetResourceString("LearnMore");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Level:.
        /// </summary>
        public static string LicenseLevel {
            get {
                return GetResourceString("LicenseLevel");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License manager:.
        /// </summary>
        public static string LicenseManager {
            get {
                return GetResourceString("LicenseManager");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Type:.
        /// </summary>
        public static string LicenseType {
            get {
                return GetResourceString("LicenseType");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine ID.
        /// </summary>
        public static string MachineID {
            get {
                return GetResourceString("MachineID");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional.
        /// </summary>
        public static string Optional {
            get {
                return GetResourceString("Optional");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portal for ArcGIS.
        /// </summary>
        public static string PortalForArcGIS {
            get {
                return GetResourceString("PortalForArcGIS");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string Refresh {
            get {
                return GetResourceString("Refresh");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select authorization type:.
        /// </summary>
        public static string SelectAuthorizationType {
            get {
                return GetResourceString("SelectAuthorizationType");            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License configuration is locked. Contact your administrator..
        /// </summary>
        public static string LicenseConfigLocked {
            get {
                return GetResourceString("LicenseConfigLocked");            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License configuration is locked - multiple instances require a license manager. Contact your administrator..
        /// </summary>
        public static string LicenseConfigLockedMultiInstance
        {
            get
            {
                return GetResourceString("LicenseConfigLockedMultiInstance");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select license level:.
        /// </summary>
        public static string SelectLicenseLevel {
            get {
                return GetResourceString("SelectLicenseLevel");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard.
        /// </summary>
        public static string Standard {
            get {
                return GetResourceString("Standard");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attention.
        /// </summary>
        public static string Attention {
            get {
                return GetResourceString("Attention");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart Required.
        /// </summary>
        public static string RestartRequired {
            get {
                return GetResourceString("RestartRequired");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extensions not currently licensed may still be available in the software or as add-ins. Please restart the software using the new license to review available extensions..
        /// </summary>
        public static string ExtensionsNotAvailable {
            get {
                return GetResourceString("ExtensionsNotAvailable");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to checkout following licenses..
        /// </summary>
        public static string FailedToCheckoutMsg {
            get {
                return GetResourceString("FailedToCheckoutMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to return following licenses..
        /// </summary>
        public static string FailedToReturnMsg {
            get {
                return GetResourceString("FailedToReturnMsg");            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seats.
        /// </summary>
        public static string LicenseSeatsHeader {
            get {
                return GetResourceString("LicenseSeatsHeader");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configure Software Authorization button is disabled - license source is not network connected. Contact your administrator..
        /// </summary>
        public static string ConfigureButtonDisabledTooltip {
            get {
                return GetResourceString("ConfigureButtonDisabledTooltip");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to deauthorize software. Contact your administrator to return the license resources..
        /// </summary>
        public static string DeauthorizeError {
            get {
                return GetResourceString("DeauthorizeError");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Pro (Concurrent Use).
        /// </summary>
        public static string ConcurrentUseLicense {
            get {
                return GetResourceString("ConcurrentUseLicense");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Pro (Named User).
        /// </summary>
        public static string NamedUserLicense {
            get {
                return GetResourceString("NamedUserLicense");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Use: {0}/{1}.
        /// </summary>
        public static string OfflineAuthorization {
            get {
                return GetResourceString("OfflineAuthorization");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Pro (Single Use).
        /// </summary>
        public static string SingleUseLicense {
            get {
                return GetResourceString("SingleUseLicense");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Authorized. Check Configure Software Authorization..
        /// </summary>
        public static string ConcurrentNotAuthError {
            get {
                return GetResourceString("ConcurrentNotAuthError");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} day(s).
        /// </summary>
        public static string NumberOfDays {
            get {
                return GetResourceString("NumberOfDays");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deauthorization within {0} days. Go online to initiate deauthorization..
        /// </summary>
        public static string SingelDeAuthWarning {
            get {
                return GetResourceString("SingelDeAuthWarning");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Service Required.
        /// </summary>
        public static string SingleUseLicenseServiceNotInstalled {
            get {
                return GetResourceString("SingleUseLicenseServiceNotInstalled");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Authorized. Check Configure Software Authorization..
        /// </summary>
        public static string SingleNotAuthError {
            get {
                return GetResourceString("SingleNotAuthError");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while switching the license level..
        /// </summary>
        public static string Error_SwitchingLicenseLevel {
            get {
                return GetResourceString("Error_SwitchingLicenseLevel");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while switching the license manager..
        /// </summary>
        public static string Error_SwitchingLicenseManager {
            get {
                return GetResourceString("Error_SwitchingLicenseManager");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while switching the license type..
        /// </summary>
        public static string Error_SwitchingLicenseType {
            get {
                return GetResourceString("Error_SwitchingLicenseType");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repair....
        /// </summary>
        public static string Repair {
            get {
                return GetResourceString("Repair");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authorization can not be repaired if it has been tampered with. Please verify that you have selected the correct authorization option and verify your Portal for ArcGIS URL is correct. When repair successfully completes you will need to restart the desktop software..
        /// </summary>
        public static string ReparWarning {
            get {
                return GetResourceString("ReparWarning");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System clock rolled back. If this was intentional, set 'Allow System Clock Rollback' to 'true' in the Option Configure Named User settings..
        /// </summary>
        public static string LicenseErrorClockRollback {
            get {
                return GetResourceString("LicenseErrorClockRollback");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Technology preview has expired..
        /// </summary>
        public static string LicenseErrorPrereleaseTimeout {
            get {
                return GetResourceString("LicenseErrorPrereleaseTimeout");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown license error. Are you online? Please report to TechSupport..
        /// </summary>
        public static string LicenseErrorUnknownAGOL {
            get {
                return GetResourceString("LicenseErrorUnknownAGOL");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown license error. Check the license log file for more information..
        /// </summary>
        public static string LicenseErrorUnknownOnPremise {
            get {
                return GetResourceString("LicenseErrorUnknownOnPremise");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software requires a license update. Reauthorize software through the Configure Software Authorization.
        /// </summary>
        public static string LicenseExpiredMsg {
            get {
                return GetResourceString("LicenseExpiredMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to locate required license management library..
        /// </summary>
        public static string LicenseCoreNotFound {
            get {
                return GetResourceString("LicenseCoreNotFound");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to initialize due to license resources being in use..
        /// </summary>
        public static string LicensesInUseMsg {
            get {
                return GetResourceString("LicensesInUseMsg");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown license error during ArcGIS Pro startup. Please report to TechSupport..
        /// </summary>
        public static string LicensingErrorGeneric {
            get {
                return GetResourceString("LicensingErrorGeneric");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Offline is not enabled. Contact your administrator..
        /// </summary>
        public static string WorkOfflineDisabled {
            get {
                return GetResourceString("WorkOfflineDisabled");            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work Online is disabled because the registry was locked..
        /// </summary>
        public static string WorkOnlineDisabled {
            get {
                return GetResourceString("WorkOnlineDisabled");            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Esri Geodatabase File (*.geodatabase)|*.geodatabase.
        /// </summary>
        public static string DataLicenseCaption
        {
            get
            {
                return GetResourceString("DataLicenseCaption");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data License Help.
        /// </summary>
        public static string DataLicenseHelp
        {
            get
            {
                return GetResourceString("DataLicenseHelp");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data Licenses.
        /// </summary>
        public static string DataLicenseTitle
        {
            get
            {
                return GetResourceString("DataLicenseTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data Source.
        /// </summary>
        public static string DataLicenseCol1Header
        {
            get
            {
                return GetResourceString("DataLicenseCol1Header");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Provider.
        /// </summary>
        public static string DataLicenseCol2Header
        {
            get
            {
                return GetResourceString("DataLicenseCol2Header");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Created.
        /// </summary>
        public static string DataLicenseCol3Header
        {
            get
            {
                return GetResourceString("DataLicenseCol3Header");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expiration.
        /// </summary>
        public static string DataLicenseCol4Header
        {
            get
            {
                return GetResourceString("DataLicenseCol4Header");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string DataLicenseRemove
        {
            get
            {
                return GetResourceString("DataLicenseRemove");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Install or remove Data Source license files for use with third-party data access technology, such as File Geodatabase API..
        /// </summary>
        public static string DataLicenseHeaderPrompt
        {
            get
            {
                return GetResourceString("DataLicenseHeaderPrompt");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export..
        /// </summary>
        public static string DataLicenseExport
        {
            get
            {
                return GetResourceString("DataLicenseExport");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Install....
        /// </summary>
        public static string DataLicenseInstall
        {
            get
            {
                return GetResourceString("DataLicenseInstall");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You have not installed any Data Source licenses.
        /// </summary>
        public static string DataLicenseListEmpty
        {
            get
            {
                return GetResourceString("DataLicenseListEmpty");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No Expiration.
        /// </summary>
        public static string DataLicenseNoExpiration
        {
            get
            {
                return GetResourceString("DataLicenseNoExpiration");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Done.
        /// </summary>
        public static string DataLicenseDone
        {
            get
            {
                return GetResourceString("DataLicenseDone");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No Data licenses to install.  Unable to continue..
        /// </summary>
        public static string DataLicenseNoneAdded
        {
            get
            {
                return GetResourceString("DataLicenseNoneAdded");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please confirm you wish to remove this data source license.
        /// </summary>
        public static string DataLicenseRemovePrompt
        {
            get
            {
                return GetResourceString("DataLicenseRemovePrompt");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please confirm you wish to remove all selected data source licenses.
        /// </summary>
        public static string DataLicenseMultiRemovePrompt
        {
            get
            {
                return GetResourceString("DataLicenseMultiRemovePrompt");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove Data license.
        /// </summary>
        public static string DataLicenseRemoveTitle
        {
            get
            {
                return GetResourceString("DataLicenseRemoveTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data License Error.
        /// </summary>
        public static string DataLicenseError_ErrorTitle
        {
            get
            {
                return GetResourceString("DataLicenseError_ErrorTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to create the ArcGIS Desktop license manager object..
        /// </summary>
        public static string DataLicenseError_CoCreateFailed
        {
            get
            {
                return GetResourceString("DataLicenseError_CoCreateFailed");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred during the license file export process..
        /// </summary>
        public static string DataLicenseError_ExportFailed
        {
            get
            {
                return GetResourceString("DataLicenseError_ExportFailed");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred during the Data source license installation process..
        /// </summary>
        public static string DataLicenseError_InstallFailedGeneric
        {
            get
            {
                return GetResourceString("DataLicenseError_InstallFailedGeneric");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Access to the file was denied by the operating system. If using Windows 7 or greater, try running ArcGIS Desktop as Administrator..
        /// </summary>
        public static string DataLicenseError_InstallFailedPermissions
        {
            get
            {
                return GetResourceString("DataLicenseError_InstallFailedPermissions");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to install, the data source license is already installed..
        /// </summary>
        public static string DataLicenseError_LicenseAlreadyInstalled
        {
            get
            {
                return GetResourceString("DataLicenseError_LicenseAlreadyInstalled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The license(s) you are trying to install are already installed..
        /// </summary>
        public static string DataLicenseError_OneOfLicensesAlreadyInstalled
        {
            get
            {
                return GetResourceString("DataLicenseError_OneOfLicensesAlreadyInstalled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to count the number of data source licenses installed..
        /// </summary>
        public static string DataLicenseError_LicenseCountFailed
        {
            get
            {
                return GetResourceString("DataLicenseError_LicenseCountFailed");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to obtain information about the data license specified..
        /// </summary>
        public static string DataLicenseError_LicenseInfoFailed
        {
            get
            {
                return GetResourceString("DataLicenseError_LicenseInfoFailed");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The license file could not be found on the hard drive..
        /// </summary>
        public static string DataLicenseError_LicenseNotFound
        {
            get
            {
                return GetResourceString("DataLicenseError_LicenseNotFound");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The license file could not be read. It is not a valid ArcGIS Desktop license file or it is missing data..
        /// </summary>
        public static string DataLicenseError_LicenseReadError
        {
            get
            {
                return GetResourceString("DataLicenseError_LicenseReadError");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There are no Data licenses installed..
        /// </summary>
        public static string DataLicenseError_NoLicensesInstalled
        {
            get
            {
                return GetResourceString("DataLicenseError_NoLicensesInstalled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to install, the data source license does not contain any meta-info..
        /// </summary>
        public static string DataLicenseError_NoMetaInfo
        {
            get
            {
                return GetResourceString("DataLicenseError_NoMetaInfo");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not all selected data source licenses could be installed..
        /// </summary>
        public static string DataLicenseError_NotAllInstalled
        {
            get
            {
                return GetResourceString("DataLicenseError_NotAllInstalled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to install, the data source license has not been installed..
        /// </summary>
        public static string DataLicenseError_NotInstalled
        {
            get
            {
                return GetResourceString("DataLicenseError_NotInstalled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to remove data source license, license was untagged and the runtime could not be located to read product name..
        /// </summary>
        public static string DataLicenseError_ProductNameNotFound
        {
            get
            {
                return GetResourceString("DataLicenseError_ProductNameNotFound");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An error occurred while installing the data license..
        /// </summary>
        public static string DataLicenseError_ReadLicenseFailed
        {
            get
            {
                return GetResourceString("DataLicenseError_ReadLicenseFailed");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An error occurred during the data source license uninstall process..
        /// </summary>
        public static string DataLicenseError_UninstallAtIndexFailed
        {
            get
            {
                return GetResourceString("DataLicenseError_UninstallAtIndexFailed");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to remove, no license matching the product name could be found..
        /// </summary>
        public static string DataLicenseError_UninstallByNameFailed
        {
            get
            {
                return GetResourceString("DataLicenseError_UninstallByNameFailed");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to uninstall data license..
        /// </summary>
        public static string DataLicenseError_UninstallExistingFailed
        {
            get
            {
                return GetResourceString("DataLicenseError_UninstallExistingFailed");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred during the Data source license removal process..
        /// </summary>
        public static string DataLicenseError_UninstallFailedGeneric
        {
            get
            {
                return GetResourceString("DataLicenseError_UninstallFailedGeneric");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export in progress....
        /// </summary>
        public static string DataLicenseExportProgressMsg
        {
            get
            {
                return GetResourceString("DataLicenseExportProgressMsg");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data license export completed successfully.
        /// </summary>
        public static string DataLicenseExportSucceeded
        {
            get
            {
                return GetResourceString("DataLicenseExportSucceeded");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data License Export.
        /// </summary>
        public static string DataLicenseExportTitle
        {
            get
            {
                return GetResourceString("DataLicenseExportTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installing....
        /// </summary>
        public static string DataLicenseInstalling
        {
            get
            {
                return GetResourceString("DataLicenseInstalling");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installing selected licenses....
        /// </summary>
        public static string DataLicenseMultiInstalling
        {
            get
            {
                return GetResourceString("DataLicenseMultiInstalling");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Removing....
        /// </summary>
        public static string DataLicenseUninstalling
        {
            get
            {
                return GetResourceString("DataLicenseUninstalling");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Removing selected licenses....
        /// </summary>
        public static string DataLicenseMultiUninstalling
        {
            get
            {
                return GetResourceString("DataLicenseMultiUninstalling");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to obtain meta-data. Please verify that the file is a valid ArcGIS Desktop license file..
        /// </summary>
        public static string DataLicenseUnreadable
        {
            get
            {
                return GetResourceString("DataLicenseUnreadable");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to Install License.
        /// </summary>
        public static string DataLicenseUnreadableTitle
        {
            get
            {
                return GetResourceString("DataLicenseUnreadableTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string DataLicenseExportTip
        {
            get
            {
                return GetResourceString("DataLicenseExportTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Install License.
        /// </summary>
        public static string DataLicenseInstallTip
        {
            get
            {
                return GetResourceString("DataLicenseInstallTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string DataLicenseRemoveTip
        {
            get
            {
                return GetResourceString("DataLicenseRemoveTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string DataLicInfoFieldDescription
        {
            get
            {
                return GetResourceString("DataLicInfoFieldDescription");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Created.
        /// </summary>
        public static string DataLicInfoFieldCreated
        {
            get
            {
                return GetResourceString("DataLicInfoFieldCreated");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Feature Classes.
        /// </summary>
        public static string DataLicInfoFieldFeatureClasses
        {
            get
            {
                return GetResourceString("DataLicInfoFieldFeatureClasses");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expiration.
        /// </summary>
        public static string DataLicInfoFieldExpiration
        {
            get
            {
                return GetResourceString("DataLicInfoFieldExpiration");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exportable.
        /// </summary>
        public static string DataLicInfoFieldExportable
        {
            get
            {
                return GetResourceString("DataLicInfoFieldExportable");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string DataLicInfoFieldName
        {
            get
            {
                return GetResourceString("DataLicInfoFieldName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Provider.
        /// </summary>
        public static string DataLicInfoFieldProvider
        {
            get
            {
                return GetResourceString("DataLicInfoFieldProvider");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tables.
        /// </summary>
        public static string DataLicInfoFieldTables
        {
            get
            {
                return GetResourceString("DataLicInfoFieldTables");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Manager version does not support Portal for ArcGIS Offline Borrowing.
        /// </summary>
        public static string LicenseWarningLMTooOldPortal
        {
            get
            {
                return GetResourceString("LicenseWarningLMTooOldPortal");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Offline Use Rights (OUR) is not avalible with single use licensing..
        /// </summary>
        public static string NotAvailableWithSingleUseLicensing
        {
            get
            {
                return GetResourceString("NotAvailableWithSingleUseLicensing");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Claiming Offline Use Rights....
        /// </summary>
        public static string BorrowingLicenses
        {
            get
            {
                return GetResourceString("BorrowingLicenses");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to claim the license of {0}.
        /// </summary>
        public static string FailedToBorrowApplicationLicense
        {
            get
            {
                return GetResourceString("FailedToBorrowApplicationLicense");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to claim offline use of {0}.
        /// </summary>
        public static string FailedToBorrowLicenseFor
        {
            get
            {
                return GetResourceString("FailedToBorrowLicenseFor");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restoring Offline Use Rights....
        /// </summary>
        public static string ReturningBorrowedLicenses
        {
            get
            {
                return GetResourceString("ReturningBorrowedLicenses");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to restore offline use of {0}.
        /// </summary>
        public static string FailedToReturnBorrowedLicense
        {
            get
            {
                return GetResourceString("FailedToReturnBorrowedLicense");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to restore the license of {0}.
        /// </summary>
        public static string FailedToReturnLicenseFor
        {
            get
            {
                return GetResourceString("FailedToReturnLicenseFor");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Work Offline is disabled to return the licenses{0}Restore Licenses button is disabled..
        /// </summary>
        public static string WorkOfflineDisabledByOrgAdmin
        {
            get
            {
                return GetResourceString("WorkOfflineDisabledByOrgAdmin");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Feature.
        /// </summary>
        public static string FeatureName
        {
            get
            {
                return GetResourceString("FeatureName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fulfillment ID.
        /// </summary>
        public static string FulfillmentID
        {
            get
            {
                return GetResourceString("FulfillmentID");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Details.
        /// </summary>
        public static string LicenseDetails
        {
            get
            {
                return GetResourceString("LicenseDetails");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignore Expiration Warining.
        /// </summary>
        public static string IgnoreExpireWarning
        {
            get
            {
                return GetResourceString("IgnoreExpireWarning");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Work Online Disabled. Contact your administrator..
        /// </summary>
        public static string BorrowingDisabledTooltip
        {
            get
            {
                return GetResourceString("BorrowingDisabledTooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Manager version does not support Work Online and Work Offline.
        /// </summary>
        public static string LicenseWarningLMTooOldCU
        {
            get
            {
                return GetResourceString("LicenseWarningLMTooOldCU");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extensions are disabled in concurrent use licensing normally when the timeout needs to be increased..
        /// </summary>
        public static string ExtensionDisabled
        {
            get
            {
                return GetResourceString("ExtensionDisabled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid license manager..
        /// </summary>
        public static string LicenseFailureMsgLMInvalid
        {
            get
            {
                return GetResourceString("LicenseFailureMsgLMInvalid");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to connect to the license manager. Check Configure Software Authorization or email your network administrator if this problem persists..
        /// </summary>
        public static string LicenseFailureMsgLMDown
        {
            get
            {
                return GetResourceString("LicenseFailureMsgLMDown");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to connect to License Portal for ArcGIS. Make sure the computer is connected to the network for License Portal for ArcGIS..
        /// </summary>
        public static string LicenseFailureMsgPortalLMDown
        {
            get
            {
                return GetResourceString("LicenseFailureMsgPortalLMDown");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid License Portal for ArcGIS..
        /// </summary>
        public static string LicenseFailureMsgPortalLMInvalid
        {
            get
            {
                return GetResourceString("LicenseFailureMsgPortalLMInvalid");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An error occurred connecting to License Portal for ArcGIS. Work Offline is enabled..
        /// </summary>
        public static string LicenseFailureMsgWorkOfflinePortalUnavail
        {
            get
            {
                return GetResourceString("LicenseFailureMsgWorkOfflinePortalUnavail");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An error occurred connecting to License Portal for ArcGIS..
        /// </summary>
        public static string LicenseFailureMsgWorkOnlinePortalUnavail
        {
            get
            {
                return GetResourceString("LicenseFailureMsgWorkOnlinePortalUnavail");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to connect to License Portal for ArcGIS or License Manager. Network or proxy settings may need to be corrected..
        /// </summary>
        public static string LicenseFailureMsgUnableToConnect
        {
            get
            {
                return GetResourceString("LicenseFailureMsgUnableToConnect");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Work Offline Enabled, Unable To Connect To License Manager..
        /// </summary>
        public static string LicenseFailureMsgWorkOfflinePortalLMUnavail
        {
            get
            {
                return GetResourceString("LicenseFailureMsgWorkOfflinePortalLMUnavail");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable To Connect To License Manager..
        /// </summary>
        public static string LicenseFailureMsgWorkOnlinePortalLMUnavail
        {
            get
            {
                return GetResourceString("LicenseFailureMsgWorkOnlinePortalLMUnavail");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Manager.
        /// </summary>
        public static string LicenseManagerCol
        {
            get
            {
                return GetResourceString("LicenseManagerCol");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add backup license manager..
        /// </summary>
        public static string AddBackupLMTooltip
        {
            get
            {
                return GetResourceString("AddBackupLMTooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove backup license manager..
        /// </summary>
        public static string RemoveBackupLMTooltip
        {
            get
            {
                return GetResourceString("RemoveBackupLMTooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add Backup License Manager.
        /// </summary>
        public static string AddBackupLM
        {
            get
            {
                return GetResourceString("AddBackupLM");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add one or more backup license manager hosts, in priority order, to improve the resilience of licensing..
        /// </summary>
        public static string AddBackupLMInfo
        {
            get
            {
                return GetResourceString("AddBackupLMInfo");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to System clock rolled back. Open Configure License Service on the server and set 'Allow System Clock Rollback' to 'True'.
        /// </summary>
        public static string LicenseErrorClockRollbackOnPrem
        {
            get
            {
                return GetResourceString("LicenseErrorClockRollbackOnPrem");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Manager detected system clock rollback.
        /// </summary>
        public static string LicenseFailureMsgLMClockRollback
        {
            get
            {
                return GetResourceString("LicenseFailureMsgLMClockRollback");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deauthorization within {0} days. Go online or connect to the network to initiate deauthorization..
        /// </summary>
        public static string SingleNotAuthErrorD2M
        {
            get
            {
                return GetResourceString("SingleNotAuthErrorD2M");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to FlexUMN5.
        /// </summary>
        public static string MachineUMN5
        {
            get
            {
                return GetResourceString("MachineUMN5");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string CloseDialogText
        {
            get
            {
                return GetResourceString("CloseDialogText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sign In....
        /// </summary>
        public static string SignInDialogText
        {
            get
            {
                return GetResourceString("SignInDialogText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Work Online....
        /// </summary>
        public static string WorkOfflineTooltipCU
        {
            get
            {
                return GetResourceString("WorkOfflineTooltipCU");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you connected to the network? If the license source is down, contact your administrator..
        /// </summary>
        public static string LicenseErrorUnknownOnPremiseNative
        {
            get
            {
                return GetResourceString("LicenseErrorUnknownOnPremiseNative");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Organization Extensions.
        /// </summary>
        public static string OrganizationExtensionsHeader
        {
            get
            {
                return GetResourceString("OrganizationExtensionsHeader");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Indoors Maps.
        /// </summary>
        public static string OrgExtIndoorsMaps
        {
            get
            {
                return GetResourceString("OrgExtIndoorsMaps");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Indoors Spaces.
        /// </summary>
        public static string OrgExtIndoorsSpaces
        {
            get
            {
                return GetResourceString("OrgExtIndoorsSpaces");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Workflow Manager.
        /// </summary>
        public static string OrgExtWorkflow
        {
            get
            {
                return GetResourceString("OrgExtWorkflow");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Indoors Positioning System.
        /// </summary>
        public static string OrgExtIPS
        {
            get
            {
                return GetResourceString("OrgExtIPS");
            }
        }
    }
}
