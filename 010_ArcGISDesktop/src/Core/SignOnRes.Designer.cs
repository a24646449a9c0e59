#pragma warning disable 1591

namespace ArcGIS.Desktop.Core {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class SignOnRes {

        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Core.SignOn.SignOnRes", typeof(SignOnRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.String GetResourceString(System.String key, params System.String[] tokens) {
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.String format = ResourceManager.GetString(key, ci);
            for (int i = 0; i < tokens.Length; i += 2) {
                format = format.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    format = System.Text.RegularExpressions.Regex.Replace(format, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch { }
            }
            return format;
        }

        public static string AddPortalGenericFailureMsg {
            get {
                return GetResourceString("AddPortalGenericFailureMsg");
            }
        }
        
        public static string AutoSignIn {
            get {
                return GetResourceString("AutoSignIn");
            }
        }

        public static string SignInUsingBrowser {
            get {
                return GetResourceString("SignInUsingBrowser");
            }
        }

        public static string BasicAuthenticationMsg {
            get {
                return GetResourceString("BasicAuthenticationMsg");
            }
        }
        
        public static string BasicServerReportMsg {
            get {
                return GetResourceString("BasicServerReportMsg");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        public static string CertficationInformation {
            get {
                return GetResourceString("CertficationInformation");
            }
        }
        
        public static string CertificateErrorInstruction {
            get {
                return GetResourceString("CertificateErrorInstruction");
            }
        }

        public static string ConfigureLicensingPortal {
            get {
                return GetResourceString("ConfigureLicensingPortal");
            }
        }

        public static string ConfirmRemovePortalCaption {
            get {
                return GetResourceString("ConfirmRemovePortalCaption");
            }
        }

        public static string ConfirmSignOutCaption {
            get {
                return GetResourceString("ConfirmSignOutCaption");
            }
        }
        
        public static string CorruptLicenseCheckInFailure {
            get {
                return GetResourceString("CorruptLicenseCheckInFailure");
            }
        }
        
        public static string CorruptLicenseCheckInFailureCaption {
            get {
                return GetResourceString("CorruptLicenseCheckInFailureCaption");
            }
        }
        
        public static string CorruptLicenseCheckInSuccess {
            get {
                return GetResourceString("CorruptLicenseCheckInSuccess");
            }
        }
        
        public static string CorruptLicenseCheckInSuccessCaption {
            get {
                return GetResourceString("CorruptLicenseCheckInSuccessCaption");
            }
        }

        public static string CorruptLicenseCheckInSuccessIWA {
            get {
                return GetResourceString("CorruptLicenseCheckInSuccessIWA");
            }
        }
        
        public static string CorruptLicensePortalUnreachable {
            get {
                return GetResourceString("CorruptLicensePortalUnreachable");
            }
        }
        
        public static string CorruptLicensePortalUnreachableCaption {
            get {
                return GetResourceString("CorruptLicensePortalUnreachableCaption");
            }
        }
        
        public static string CorruptLicenseSignInMsg {
            get {
                return GetResourceString("CorruptLicenseSignInMsg");
            }
        }

        public static string CorruptLicenseSignInMsgCaption {
            get {
                return GetResourceString("CorruptLicenseSignInMsgCaption");
            }
        }
        
        public static string CorruptLicenseSignInMsgHttpBasic {
            get {
                return GetResourceString("CorruptLicenseSignInMsgHttpBasic");
            }
        }
        
        public static string DisplayCertificateDateFormat {
            get {
                return GetResourceString("DisplayCertificateDateFormat");
            }
        }
        
        public static string EditPortalGenericFailureMsg {
            get {
                return GetResourceString("EditPortalGenericFailureMsg");
            }
        }
        
        public static string EffectiveDate {
            get {
                return GetResourceString("EffectiveDate");
            }
        }
        
        public static string EffectiveToolTip {
            get {
                return GetResourceString("EffectiveToolTip");
            }
        }
        
        public static string IntendedPurposes {
            get {
                return GetResourceString("IntendedPurposes");
            }
        }

        public static string IssuedBy {
            get {
                return GetResourceString("IssuedBy");
            }
        }
        
        public static string IssuedTo {
            get {
                return GetResourceString("IssuedTo");
            }
        }
        
        public static string MaxSessionsExceeded {
            get {
                return GetResourceString("MaxSessionsExceeded");
            }
        }
        
        public static string No {
            get {
              return GetResourceString("No");
            }
        }
        
        public static string OK {
            get {
              return GetResourceString("OK");
            }
        }
        
        public static string Password {
            get {
              return GetResourceString("Password");
            }
        }
        
        public static string PkiInstructionMsg {
            get {
                return GetResourceString("PkiInstructionMsg");
            }
        }

        public static string PortalManagerMessageBoxCaption {
            get {
                return GetResourceString("PortalManagerMessageBoxCaption");
            }
        }
        
        public static string ProxyUsernamePasswordMsg {
            get {
                return GetResourceString("ProxyUsernamePasswordMsg");
            }
        }

        public static string RemovePortalFailureMsg {
            get {
                return GetResourceString("RemovePortalFailureMsg");
            }
        }

        public static string RemovePortalWarningMsg {
            get {
                return GetResourceString("RemovePortalWarningMsg");
            }
        }
        
        public static string SecurityAlert {
            get {
                return GetResourceString("SecurityAlert");
            }
        }
        
        public static string SelectACertificate {
            get {
                return GetResourceString("SelectACertificate");
            }
        }

        public static string SelectCertificate {
            get {
                return GetResourceString("SelectCertificate");
            }
        }
        
        public static string SetActivePortalFailureMsg {
            get {
                return GetResourceString("SetActivePortalFailureMsg");
            }
        }
        
        public static string ShowAtStartup {
            get {
                return GetResourceString("ShowAtStartup");
            }
        }

        public static string SignInDialogTitle {
            get {
                return GetResourceString("SignInDialogTitle");
            }
        }
        
        public static string SignInNotAuthorized {
            get {
                return GetResourceString("SignInNotAuthorized");
            }
        }
        
        public static string SignInNotAuthorizedLevelOneUser {
            get {
                return GetResourceString("SignInNotAuthorizedLevelOneUser");
            }
        }
        
        public static string SignInNotAuthorizedLevelTwoUserNotLicensed {
            get {
                return GetResourceString("SignInNotAuthorizedLevelTwoUserNotLicensed");
            }
        }

        public static string SignInNotAuthorizedLevelTwoUserNotLicensedWrongType {
            get {
                return GetResourceString("SignInNotAuthorizedLevelTwoUserNotLicensedWrongType");
            }
        }
        
        public static string SignInNotAuthorizedPublicAccount {
            get {
                return GetResourceString("SignInNotAuthorizedPublicAccount");
            }
        }
        
        public static string SignInNotAuthorizedWrongType {
            get {
                return GetResourceString("SignInNotAuthorizedWrongType");
            }
        }

        public static string SignInNotAuthorizedWrongTypeD2M {
            get {
                return GetResourceString("SignInNotAuthorizedWrongTypeD2M");
            }
        }
        
        public static string SignInNotAuthorizedWrongTypeAllSource {
            get {
                return GetResourceString("SignInNotAuthorizedWrongTypeAllSource");
            }
        }

        public static string SignOutWarningMsg {
            get {
                return GetResourceString("SignOutWarningMsg");
            }
        }

        public static string UserDisconnected {
            get {
                return GetResourceString("UserDisconnected");
            }
        }
        
        public static string UserName {
            get {
                return GetResourceString("UserName");
            }
        }

        public static string ViewCertificate {
            get {
                return GetResourceString("ViewCertificate");
            }
        }

        public static string WindowsSecurity {
            get {
                return GetResourceString("WindowsSecurity");
            }
        }

        public static string Yes {
            get {
                return GetResourceString("Yes");
            }
        }
        
        public static string RememberCertificate {
            get {
                return GetResourceString("RememberCertificate");
            }
        }
        
        public static string RememberCredentials {
            get {
                return GetResourceString("RememberCredentials");
            }
        }
        
        public static string ForgetPKICertMessage {
            get {
                return GetResourceString("ForgetPKICertMessage");
            }
        }

        public static string CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_CN_INVALID {
            get {
                return GetResourceString("CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_CN_INVALID");
            }
        }
        
        public static string CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_DATE_INVALID {
            get {
                return GetResourceString("CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_DATE_INVALID");
            }
        }
        
        public static string CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_ERRORS {
            get {
                return GetResourceString("CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_ERRORS");
            }
        }
        
        public static string CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_NO_REV {
            get {
                return GetResourceString("CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_NO_REV");
            }
        }
        
        public static string CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_REV_FAILED {
            get {
                return GetResourceString("CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_REV_FAILED");
            }
        }
        
        public static string CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_REVOKED {
            get {
                return GetResourceString("CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_REVOKED");
            }
        }
        
        public static string CertificateErrorMsg_ERROR_INTERNET_INVALID_CA {
            get {
                return GetResourceString("CertificateErrorMsg_ERROR_INTERNET_INVALID_CA");
            }
        }
        
        public static string CertificateErrorMsg_ERROR_INTERNET_SEC_INVALID_CERT {
            get {
                return GetResourceString("CertificateErrorMsg_ERROR_INTERNET_SEC_INVALID_CERT");
            }
        }
        
        public static string WaitingMessage {
            get {
                return GetResourceString("WaitingMessage");
            }
        }
        
        public static string BrowserTabMessage {
            get {
                return GetResourceString("BrowserTabMessage");
            }
        }

        public static string BrowserTabPasteCodeMessage {
            get {
                return GetResourceString("BrowserTabPasteCodeMessage");
            }
        }
        
        public static string PasteCodeTextBoxMsg {
            get {
                return GetResourceString("PasteCodeTextBoxMsg");
            }
        }

        public static string StartOverBtnText {
            get {
                return GetResourceString("StartOverBtnText");
            }
        }
        
        public static string SubmitOverBtnText {
            get {
                return GetResourceString("SubmitOverBtnText");
            }
        }

        public static string CouldntSignYouInText {
            get {
                return GetResourceString("CouldntSignYouInText");
            }
        }

        public static string TimeoutMessage {
            get {
                return GetResourceString("TimeoutMessage");
            }
        }
        
        public static string SignOnRunningMessage {
            get {
                return GetResourceString("SignOnRunningMessage");
            }
        }
        
        public static string SignOnUnknownErrorMessage {
            get {
                return GetResourceString("SignOnUnknownErrorMessage");
            }
        }
        
        public static string ScopesMismatchErrorMessage {
            get {
                return GetResourceString("ScopesMismatchErrorMessage");
            }
        }
        
        public static string PortUnavailableErrorMessage {
            get {
                return GetResourceString("PortUnavailableErrorMessage");
            }
        }
        
        public static string LoopbackBrowserErrorMessage {
            get {
                return GetResourceString("LoopbackBrowserErrorMessage");
            }
        }

        public static string LoopbackHTMLTitle {
            get {
                return GetResourceString("LoopbackHTMLTitle");
            }
        }
        
        public static string LoopbackHTMLTitleError {
            get {
                return GetResourceString("LoopbackHTMLTitleError");
            }
        }
        
        public static string LoopbackHTMLMessage1 {
            get {
                return GetResourceString("LoopbackHTMLMessage1");
            }
        }
        
        public static string SignOnUnknownErrorText {
            get {
                return GetResourceString("SignOnUnknownErrorText");
            }
        }

        public static string OAUTH_0051_ErrorMessage {
            get {
                return GetResourceString("OAUTH_0051_ErrorMessage");
            }
        }
        
        public static string ChangeActivePortalMsg {
            get {
                return GetResourceString("ChangeActivePortalMsg");
            }
        }
        
        public static string PortalAddedMsg {
            get {
                return GetResourceString("PortalAddedMsg");
            }
        }

        public static string PortalEditedMsg {
            get {
                return GetResourceString("PortalEditedMsg");
            }
        }

        public static string PortalRefreshedMsg {
            get {
                return GetResourceString("PortalRefreshedMsg");
            }
        }
        
        public static string PortalRemovedMsg {
            get {
                return GetResourceString("PortalRemovedMsg");
            }
        }
        
        public static string RefreshedAllPortalsMsg {
            get {
                return GetResourceString("RefreshedAllPortalsMsg");
            }
        }
        
        public static string ActiveLicensingNotAvailablePortalMsg {
            get {
                return GetResourceString("ActiveLicensingNotAvailablePortalMsg");
            }
        }
        
        public static string ActiveLicensingSignedInPortalMsg {
            get {
                return GetResourceString("ActiveLicensingSignedInPortalMsg");
            }
        }
        
        public static string ActiveLicensingSignedOutPortalMsg {
            get {
                return GetResourceString("ActiveLicensingSignedOutPortalMsg");
            }
        }
        
        public static string ActiveNotAvailablePortalMsg {
            get {
                return GetResourceString("ActiveNotAvailablePortalMsg");
            }
        }

        public static string ActiveSignedInPortalMsg {
            get {
                return GetResourceString("ActiveSignedInPortalMsg");
            }
        }
        
        public static string ActiveSignedOutPortalMsg {
            get {
                return GetResourceString("ActiveSignedOutPortalMsg");
            }
        }

        public static string ChangeActivePortalFailedMsg {
            get {
                return GetResourceString("ChangeActivePortalFailedMsg");
            }
        }
        
        public static string LicensingNotAvailablePortalMsg {
            get {
                return GetResourceString("LicensingNotAvailablePortalMsg");
            }
        }
        
        public static string LicensingSignedInPortalMsg {
            get {
                return GetResourceString("LicensingSignedInPortalMsg");
            }
        }
        
        public static string LicensingSignedOutPortalMsg {
            get {
                return GetResourceString("LicensingSignedOutPortalMsg");
            }
        }
        
        public static string NotAvailablePortalMsg {
            get {
                return GetResourceString("NotAvailablePortalMsg");
            }
        }
        
        public static string SignedInPortalMsg {
            get {
                return GetResourceString("SignedInPortalMsg");
            }
        }
        
        public static string SignedOutPortalMsg {
            get {
                return GetResourceString("SignedOutPortalMsg");
            }
        }
        
        public static string RememberCertificateInfo {
            get {
                return GetResourceString("RememberCertificateInfo");
            }
        }
        
        public static string LicensingPortal {
            get {
                return GetResourceString("LicensingPortal");
            }
        }
        
        public static string Active {
            get {
                return GetResourceString("Active");
            }
        }
        
        public static string SignedIn {
            get {
                return GetResourceString("SignedIn");
            }
        }
        
        public static string PortalConnectionAlias {
            get {
                return GetResourceString("PortalConnectionAlias");
            }
        }
    }
}

#pragma warning restore 1591
