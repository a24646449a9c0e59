namespace ArcGIS.Desktop.Internal.Catalog.DatabaseConnections {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DatabaseConnectionViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Catalog.DatabaseConnections.DatabaseConnectionViewRes", typeof(DatabaseConnectionViewRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo c1 = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resource = ResourceManager.GetString(key, c1);
            for (int i = 0; i < tokens.Length; i += 2)
                resource = resource.Replace(tokens[i], tokens[i + 1]);
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
              try {
                  resource = System.Text.RegularExpressions.Regex.Replace(resource, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
              } catch { }
            return resource;
        }

        /// <summary>
        ///   Looks up a localized string similar to Authentication Type.
        /// </summary>
        public static string AuthenticationType {
            get {
                return GetResourceString("AuthenticationType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database.
        /// </summary>
        public static string Database {
            get {
                return GetResourceString("Database");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DB Authentication.
        /// </summary>
        public static string DBAuthentication {
            get {
                return GetResourceString("DBAuthentication");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DBMS.
        /// </summary>
        public static string DBMS {
            get {
                return GetResourceString("DBMS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DBMS Instance.
        /// </summary>
        public static string DBMSInstance {
            get {
                return GetResourceString("DBMSInstance");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DB2.
        /// </summary>
        public static string DBPlatformDB2 {
            get {
                return GetResourceString("DBPlatformDB2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to INFORMIX.
        /// </summary>
        public static string DBPlatformInformix {
            get {
                return GetResourceString("DBPlatformInformix");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Oracle.
        /// </summary>
        public static string DBPlatformOracle {
            get {
                return GetResourceString("DBPlatformOracle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PostgreSQL.
        /// </summary>
        public static string DBPlatformPostgreSQL {
            get {
                return GetResourceString("DBPlatformPostgreSQL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL Server.
        /// </summary>
        public static string DBPlatformSQServer {
            get {
                return GetResourceString("DBPlatformSQServer");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to SAP HANA.
        /// </summary>
        public static string DBPlatformHana {
            get {
                return GetResourceString("DBPlatformHana");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Teradata.
        /// </summary>
        public static string DBPlatformTeradata {
            get {
                return GetResourceString("DBPlatformTeradata");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Altibase.
        /// </summary>
        public static string DBPlatformAltibase {
            get {
                return GetResourceString("DBPlatformAltibase");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dameng.
        /// </summary>
        public static string DBPlatformDameng {
            get {
                return GetResourceString("DBPlatformDameng");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Google BigQuery.
        /// </summary>
        public static string DBPlatformBigQuery {
            get {
                return GetResourceString("DBPlatformBigQuery");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redshift.
        /// </summary>
        public static string DBPlatformRedshift {
            get {
                return GetResourceString("DBPlatformRedshift");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading.
        /// </summary>
        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OS Authentication.
        /// </summary>
        public static string OSAuthentication {
            get {
                return GetResourceString("OSAuthentication");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Credentials.
        /// </summary>
        public static string SaveCredentials {
            get {
                return GetResourceString("SaveCredentials");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect to Database.
        /// </summary>
        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Name.
        /// </summary>
        public static string UserName {
            get {
                return GetResourceString("UserName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string UserPassword {
            get {
                return GetResourceString("UserPassword");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Automatically update.
        /// </summary>
        public static string UpdateTitle {
            get {
                return GetResourceString("UpdateTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Spatial Reference Catalog appears to be out of date.  Automatically update?.
        /// </summary>
        public static string UpdateMsg {
            get {
                return GetResourceString("UpdateMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Spatial Reference file does not exist.  Automatically update?.
        /// </summary>
        public static string UpdateMsgNoFileExist {
            get {
                return GetResourceString("UpdateMsgNoFileExist");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please check these connection parameters and try again..
        /// </summary>
        public static string FailedConnectionMessage {
            get {
                return GetResourceString("FailedConnectionMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error obtaining the database list..
        /// </summary>
        public static string GetDatabaseListMsg {
            get {
                return GetResourceString("GetDatabaseListMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection error.
        /// </summary>
        public static string ConnectionError {
            get {
                return GetResourceString("ConnectionError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geodatabase Schema.
        /// </summary>
        public static string GeoDatabaseSchema {
            get {
                return GetResourceString("GeoDatabaseSchema");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set GeoDatabase connection Properties.
        /// </summary>
        public static string TitleGeoDatabaseConnection {
            get {
                return GetResourceString("TitleGeoDatabaseConnection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Public).
        /// </summary>
        public static string DefaultShema {
            get {
                return GetResourceString("DefaultShema");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geodatabase Connection failed, please retry..
        /// </summary>
        public static string GeoDatabaseConnectionMsg {
            get {
                return GetResourceString("GeoDatabaseConnectionMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string Version {
            get {
                return GetResourceString("Version");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Name.
        /// </summary>
        public static string VersionName {
            get {
                return GetResourceString("VersionName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Owner.
        /// </summary>
        public static string VersionOwner {
            get {
                return GetResourceString("VersionOwner");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not add database to database list..
        /// </summary>
        public static string AddDatabaseListErrorDBMS {
            get {
                return GetResourceString("AddDatabaseListErrorDBMS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Error.
        /// </summary>
        public static string DatabaseConnectionError {
            get {
                return GetResourceString("DatabaseConnectionError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Password.
        /// </summary>
        public static string ChangePassword {
            get {
                return GetResourceString("ChangePassword");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Password.
        /// </summary>
        public static string NewPassword {
            get {
                return GetResourceString("NewPassword");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Old Password.
        /// </summary>
        public static string OldPassword {
            get {
                return GetResourceString("OldPassword");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm New Password.
        /// </summary>
        public static string ConfirmNewPassword {
            get {
                return GetResourceString("ConfirmNewPassword");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string RenameTitle {
            get {
                return GetResourceString("RenameTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Use.
        /// </summary>
        public static string InUse {
            get {
                return GetResourceString("InUse");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database Properties.
        /// </summary>
        public static string DatabasePropertiesTitle {
            get {
                return GetResourceString("DatabasePropertiesTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string DatabasePropertiesApplyButton {
            get {
                return GetResourceString("DatabasePropertiesApplyButton");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected Users.
        /// </summary>
        public static string DatabasePropertiesConnectedUsers {
            get {
                return GetResourceString("DatabasePropertiesConnectedUsers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geodatabase accepting connections.
        /// </summary>
        public static string DatabasePropertiesGeodatabaseAccepting {
            get {
                return GetResourceString("DatabasePropertiesGeodatabaseAccepting");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Connection. 
        /// </summary>
        public static string DatabasePropertiesConnectionLabel {
            get {
                return GetResourceString("DatabasePropertiesConnectionLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gdb Version.
        /// </summary>
        public static string DatabasePropertiesDistributedGDBStatusLabel {
            get {
                return GetResourceString("DatabasePropertiesDistributedGDBStatusLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editor Tracking Enabled.
        /// </summary>
        public static string DatabasePropertiesEditorTrackingLabel {
            get {
                return GetResourceString("DatabasePropertiesEditorTrackingLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enterprise geodatabase.
        /// </summary>
        public static string DatabasePropertiesEGDBText {
            get {
                return GetResourceString("DatabasePropertiesEGDBText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File geodatabase.
        /// </summary>
        public static string DatabasePropertiesFileGDBText {
            get {
                return GetResourceString("DatabasePropertiesFileGDBText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General Information.
        /// </summary>
        public static string DatabasePropertiesGeneralLabel {
            get {
                return GetResourceString("DatabasePropertiesGeneralLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string DatabasePropertiesNameLabel {
            get {
                return GetResourceString("DatabasePropertiesNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string DatabasePropertiesTypeLabel {
            get {
                return GetResourceString("DatabasePropertiesTypeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pending Upgrade.
        /// </summary>
        public static string DatabasePropertiesUpgradeGDBStatusLabel {
            get {
                return GetResourceString("DatabasePropertiesUpgradeGDBStatusLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upgrade.
        /// </summary>
        public static string DatabasePropertiesUpgradeGDBLabel {
            get {
                return GetResourceString("DatabasePropertiesUpgradeGDBLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check that the entry is a valid connection file (.sde)..
        /// </summary>
        public static string DatabasePropertiesInvalidConnectionFileError {
            get {
                return GetResourceString("DatabasePropertiesInvalidConnectionFileError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Source.
        /// </summary>
        public static string DataSourceLabel {
            get {
                return GetResourceString("DataSourceLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geodatabase upgraded successfully..
        /// </summary>
        public static string GeodatabaseUpgradedMsg {
            get {
                return GetResourceString("GeodatabaseUpgradedMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perform preRequisite checks.
        /// </summary>
        public static string PerformPreRequisiteCheckLabel {
            get {
                return GetResourceString("PerformPreRequisiteCheckLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates whether to perform the preRequisite checks. The default is False..
        /// </summary>
        public static string PerformUpgradeGeodatabaseLabel {
            get {
                return GetResourceString("PerformUpgradeGeodatabaseLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upgrade Geodatabase Failed..
        /// </summary>
        public static string UpgradeGeodatabaseErrorMsg {
            get {
                return GetResourceString("UpgradeGeodatabaseErrorMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upgrade.
        /// </summary>
        public static string DatabasePropertiesRunUpgradeGDBLabel {
            get {
                return GetResourceString("DatabasePropertiesRunUpgradeGDBLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upgrades the geodatabase to the current version..
        /// </summary>
        public static string DatabasePropertiesRunUpgradeGDBLabelTooltip {
            get {
                return GetResourceString("DatabasePropertiesRunUpgradeGDBLabelTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client Machine.
        /// </summary>
        public static string GeoDatabaseAdministrationClientMachineTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationClientMachineTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client Machine.
        /// </summary>
        public static string GeoDatabaseAdministrationClientMachineLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationClientMachineLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Type.
        /// </summary>
        public static string GeoDatabaseAdministrationConnectionTypeTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationConnectionTypeTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string GeoDatabaseAdministrationDateTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationDateTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filtering.
        /// </summary>
        public static string GeoDatabaseAdministrationFilteringTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationFilteringTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Session ID.
        /// </summary>
        public static string GeoDatabaseAdministrationSessionIDTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationSessionIDTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Name.
        /// </summary>
        public static string GeoDatabaseAdministrationUserNameLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationUserNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Name.
        /// </summary>
        public static string GeoDatabaseAdministrationUserNameTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationUserNameTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string GeoDatabaseAdministrationRefreshLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationRefreshLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Users Connected at {0} based on {1} Catalog View.
        /// </summary>
        public static string GeoDatabaseAdministrationUsersConnectedAtLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationUsersConnectedAtLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direct Connect (Z, User).
        /// </summary>
        public static string GeoAdministrationDirectConnectLabel {
            get {
                return GetResourceString("GeoAdministrationDirectConnectLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Direct Connect (Z, user).
        /// </summary>
        public static string GeoAdministrationNotDirectConnectLabel {
            get {
                return GetResourceString("GeoAdministrationNotDirectConnectLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection.
        /// </summary>
        public static string GeoDatabaseAdministrationConnectionTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationConnectionTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect.
        /// </summary>
        public static string GeoDatabaseAdministrationDisconnectCommandLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationDisconnectCommandLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geodatabase Administration.
        /// </summary>
        public static string GeoDatabaseAdministrationTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This connection is referenced by an existing project. Other users may not be able to open the project if you delete this connection..
        /// </summary>
        public static string DeleteConnectionProjectRefLabel {
            get {
                return GetResourceString("DeleteConnectionProjectRefLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred deleting file..
        /// </summary>
        public static string DeleteErrorMsg {
            get {
                return GetResourceString("DeleteErrorMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete File.
        /// </summary>
        public static string DeleteFileTitle {
            get {
                return GetResourceString("DeleteFileTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        public static string DatabasePropertiesUpdateLicenseButtonLabel {
            get {
                return GetResourceString("DatabasePropertiesUpdateLicenseButtonLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update License.
        /// </summary>
        public static string DatabasePropertiesUpdateLicenseStatusLabel {
            get {
                return GetResourceString("DatabasePropertiesUpdateLicenseStatusLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authorization File.
        /// </summary>
        public static string DatabasePropertiesAuthorizationFileLabel {
            get {
                return GetResourceString("DatabasePropertiesAuthorizationFileLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS for Desktop License File Expiration.
        /// </summary>
        public static string DatabasePropertiesEnterpriseLicenseExpirationLabel {
            get {
                return GetResourceString("DatabasePropertiesEnterpriseLicenseExpirationLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Authorization File to Update License.
        /// </summary>
        public static string DatabasePropertiesSelectAuthorizationFileTextLabel {
            get {
                return GetResourceString("DatabasePropertiesSelectAuthorizationFileTextLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update License.
        /// </summary>
        public static string DatabasePropertiesSelectAuthorizationFileTitle {
            get {
                return GetResourceString("DatabasePropertiesSelectAuthorizationFileTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt; not selected &gt;.
        /// </summary>
        public static string DatabasePropertiesServerLicenseNotSelectLabel {
            get {
                return GetResourceString("DatabasePropertiesServerLicenseNotSelectLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error Updating Server License..
        /// </summary>
        public static string DatabasePropertiesUpdateServerLicenseErrorMsg {
            get {
                return GetResourceString("DatabasePropertiesUpdateServerLicenseErrorMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Server License.
        /// </summary>
        public static string DatabasePropertiesUpdateServerLicenseTitle {
            get {
                return GetResourceString("DatabasePropertiesUpdateServerLicenseTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Permanent.
        /// </summary>
        public static string DatabasePropertiesPermanentLicenseLabel {
            get {
                return GetResourceString("DatabasePropertiesPermanentLicenseLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to ArcGIS for Server.
        /// </summary>
        public static string DatabasePropertiesServerLabel {
            get {
                return GetResourceString("DatabasePropertiesServerLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to &lt; unknown &gt;.
        /// </summary>
        public static string DatabasePropertiesUnknownServerLicenseLabel {
            get {
                return GetResourceString("DatabasePropertiesUnknownServerLicenseLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS for Desktop.
        /// </summary>
        public static string DatabasePropertiesWorkgroupLabel {
            get {
                return GetResourceString("DatabasePropertiesWorkgroupLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS for Server License File Expiration.
        /// </summary>
        public static string DatabasePropertiesWorkgroupLicenseExpirationLabel {
            get {
                return GetResourceString("DatabasePropertiesWorkgroupLicenseExpirationLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locks.
        /// </summary>
        public static string DatabasePropertiesLocksList {
            get {
                return GetResourceString("DatabasePropertiesLocksList");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date Acquired.
        /// </summary>
        public static string GeoDatabaseAdministrationDateAcquiredTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationDateAcquiredTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock Mode.
        /// </summary>
        public static string GeoDatabaseAdministrationLockModeTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationLockModeTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock Owner.
        /// </summary>
        public static string GeoDatabaseAdministrationLockOwnerLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationLockOwnerLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock Owner.
        /// </summary>
        public static string GeoDatabaseAdministrationLockOwnerTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationLockOwnerTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locks.
        /// </summary>
        public static string GeoDatabaseAdministrationLocksTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationLocksTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock Type.
        /// </summary>
        public static string GeoDatabaseAdministrationLockTypeLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationLockTypeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock Type.
        /// </summary>
        public static string GeoDatabaseAdministrationLockTypeTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationLockTypeTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object Name.
        /// </summary>
        public static string GeoDatabaseAdministrationObjectNameLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationObjectNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object Name.
        /// </summary>
        public static string GeoDatabaseAdministrationObjectNameTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationObjectNameTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object Type.
        /// </summary>
        public static string GeoDatabaseAdministrationObjectTypeTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationObjectTypeTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Locks.
        /// </summary>
        public static string GeoDatabaseAdministrationViewLocksCommandLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationViewLocksCommandLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error getting lock list..
        /// </summary>
        public static string LockListMsg {
            get {
                return GetResourceString("LockListMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locks at {0}..
        /// </summary>
        public static string GeoDatabaseAdministrationLocksAtLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationLocksAtLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schema.
        /// </summary>
        public static string GeoDatabaseAdministrationLockTypeSchema {
            get {
                return GetResourceString("GeoDatabaseAdministrationLockTypeSchema");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to State.
        /// </summary>
        public static string GeoDatabaseAdministrationLockTypeState {
            get {
                return GetResourceString("GeoDatabaseAdministrationLockTypeState");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string GeoDatabaseAdministrationLockTypeVersion {
            get {
                return GetResourceString("GeoDatabaseAdministrationLockTypeVersion");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Users.
        /// </summary>
        public static string GeoDatabaseAdministrationViewUsersCommandLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationViewUsersCommandLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Branch.
        /// </summary>
        public static string Branch {
            get {
                return GetResourceString("Branch");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration Keyword.
        /// </summary>
        public static string ConfigurationKeywordLabel {
            get {
                return GetResourceString("ConfigurationKeywordLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy To Database.
        /// </summary>
        public static string CopyToDatabaseTitle {
            get {
                return GetResourceString("CopyToDatabaseTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input Type.
        /// </summary>
        public static string InputTypeLabel {
            get {
                return GetResourceString("InputTypeLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Input Database.
        /// </summary>
        public static string InputWorkspaceLabel {
            get {
                return GetResourceString("InputWorkspaceLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Name.
        /// </summary>
        public static string OutNameLabel {
            get {
                return GetResourceString("OutNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Name.
        /// </summary>
        public static string SourceNameLabel {
            get {
                return GetResourceString("SourceNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Location.
        /// </summary>
        public static string TargetLocationLabel {
            get {
                return GetResourceString("TargetLocationLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Name.
        /// </summary>
        public static string TargetNameLabel {
            get {
                return GetResourceString("TargetNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error getting configuration keywords list..
        /// </summary>
        public static string GetConfigKeywordListMsg {
            get {
                return GetResourceString("GetConfigKeywordListMsg");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Copy Paste Issue.
        /// </summary>
        public static string CopyPasteErrorTitle {
            get {
                return GetResourceString("CopyPasteErrorTitle");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Error pasting item..
        /// </summary>
        public static string PasteErrorLabel {
            get {
                return GetResourceString("PasteErrorLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Versioning Type.
        /// </summary>
        public static string VersioningType {
            get {
                return GetResourceString("VersioningType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A *Branch* geodatabase maintains long lived versions forever. All versions are managed by the database..
        /// </summary>
        public static string BranchInfoMessage {
            get {
                return GetResourceString("BranchInfoMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to - .
        /// </summary>
        public static string Dash {
            get {
                return GetResourceString("Dash");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Traditional.
        /// </summary>
        public static string Traditional {
            get {
                return GetResourceString("Traditional");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A *Traditional* geodatabase uses versions that can be reconciled and posted to the base tables of the geodatabase..
        /// </summary>
        public static string TraditionalInforMessage {
            get {
                return GetResourceString("TraditionalInforMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geodatabase Versioning Type.
        /// </summary>
        public static string VersioningTypeMessage {
            get {
                return GetResourceString("VersioningTypeMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specific date and time.
        /// </summary>
        public static string SpecificDateAndTimeLabel {
            get {
                return GetResourceString("SpecificDateAndTimeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Historical moment.
        /// </summary>
        public static string HistoricalMarkerLabel {
            get {
                return GetResourceString("HistoricalMarkerLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Historical Moment.
        /// </summary>
        public static string HistoricalMomentLabel {
            get {
                return GetResourceString("HistoricalMomentLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current date and time.
        /// </summary>
        public static string CurrentDateAndTimeLabel {
            get {
                return GetResourceString("CurrentDateAndTimeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Historical date and time.
        /// </summary>
        public static string HistoricalDateAndTimeLabel {
            get {
                return GetResourceString("HistoricalDateAndTimeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current date and time uses the latest historical marker..
        /// </summary>
        public static string HistoricalMarkerInfoMessage {
            get {
                return GetResourceString("HistoricalMarkerInfoMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current date and time selects the latest available database state..
        /// </summary>
        public static string HistoricalMomentMessage {
            get {
                return GetResourceString("HistoricalMomentMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specific date and time will select the latest data as of the provided date and time..
        /// </summary>
        public static string HistoricalTimeInfoMessage {
            get {
                return GetResourceString("HistoricalTimeInfoMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read-Only Basic License is applied..
        /// </summary>
        public static string ReadOnlyBasicLicenseMessage {
            get {
                return GetResourceString("ReadOnlyBasicLicenseMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse license file.
        /// </summary>
        public static string ApplicationOptionsBrowseLicenseFileTooltip {
            get {
                return GetResourceString("ApplicationOptionsBrowseLicenseFileTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expiration.
        /// </summary>
        public static string GeoDatabaseAdministrationExpirationTimeTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationExpirationTimeTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object Type.
        /// </summary>
        public static string GeoDatabaseAdministrationObjectTypeLabel {
            get {
                return GetResourceString("GeoDatabaseAdministrationObjectTypeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Name.
        /// </summary>
        public static string GeoDatabaseAdministrationServiceNameTitle {
            get {
                return GetResourceString("GeoDatabaseAdministrationServiceNameTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore.
        /// </summary>
        public static string IgnoreErrorLabel {
            get {
                return GetResourceString("IgnoreErrorLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updates editor tracking roster..
        /// </summary>
        public static string DatabasePropertiesEditorTrackingRealmLabel {
            get {
                return GetResourceString("DatabasePropertiesEditorTrackingRealmLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;{0}&quot; realm added..
        /// </summary>
        public static string EditorTrackingRealmAddedLabel {
            get {
                return GetResourceString("EditorTrackingRealmAddedLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editor Tracking Enabled.
        /// </summary>
        public static string EditorTrackingRealmEnabledHeader {
            get {
                return GetResourceString("EditorTrackingRealmEnabledHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to realm examples: realm;, realm1;realm2;, realm1;realm2; (two realms)<placeholder />.
        /// </summary>
        public static string EditorTrackingRealmExampleLabel {
            get {
                return GetResourceString("EditorTrackingRealmExampleLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editor Tracking Realm.
        /// </summary>
        public static string EditorTrackingRealmLabel {
            get {
                return GetResourceString("EditorTrackingRealmLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to parse.
        /// </summary>
        public static string UnableToParseLabel {
            get {
                return GetResourceString("UnableToParseLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to invalid data source.
        /// </summary>
        public static string InvalidDataSourceLabel {
            get {
                return GetResourceString("InvalidDataSourceLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error obtaining data types from this dataset, only field created add processes are available..
        /// </summary>
        public static string UnsupportedDatatypeMessage {
            get {
                return GetResourceString("UnsupportedDatatypeMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Snowflake.
        /// </summary>
        public static string DBPlatformSnowflake {
            get {
                return GetResourceString("DBPlatformSnowflake");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Authentication.
        /// </summary>
        public static string BigQueryServiceAuthentication {
            get {
                return GetResourceString("BigQueryServiceAuthentication");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Authentication.
        /// </summary>
        public static string BigQueryUserAuthentication {
            get {
                return GetResourceString("BigQueryUserAuthentication");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh Token.
        /// </summary>
        public static string RefreshTokenLabel {
            get {
                return GetResourceString("RefreshTokenLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key File.
        /// </summary>
        public static string KeyFileLabel {
            get {
                return GetResourceString("KeyFileLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Dataset.
        /// </summary>
        public static string CDWDefaultDatasetLabel {
            get {
                return GetResourceString("CDWDefaultDatasetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        public static string CDWProjectIDLabel {
            get {
                return GetResourceString("CDWProjectIDLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Key File to use.
        /// </summary>
        public static string DatabasePropertiesSelectKeyFileTitle {
            get {
                return GetResourceString("DatabasePropertiesSelectKeyFileTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse key file.
        /// </summary>
        public static string ApplicationOptionsBrowseKeyFileTooltip {
            get {
                return GetResourceString("ApplicationOptionsBrowseKeyFileTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A key file is required for service authentication. Please retry with a valid key file..
        /// </summary>
        public static string EmptyKeyFile {
            get {
                return GetResourceString("EmptyKeyFile");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server (optional).
        /// </summary>
        public static string ServerInstanceLabel {
            get {
                return GetResourceString("ServerInstanceLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to User Authentication.
        /// </summary>
        public static string UserAuthentication {
            get {
                return GetResourceString("UserAuthentication");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Role (optional).
        /// </summary>
        public static string RoleLabel {
            get {
                return GetResourceString("RoleLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schema (optional).
        /// </summary>
        public static string SchemaLabel {
            get {
                return GetResourceString("SchemaLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse (optional).
        /// </summary>
        public static string WarehouseLabel {
            get {
                return GetResourceString("WarehouseLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Public.
        /// </summary>
        public static string DefaultSchemaName {
            get {
                return GetResourceString("DefaultSchemaName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard Authentication.
        /// </summary>
        public static string RedshiftStandardAuthentication {
            get {
                return GetResourceString("RedshiftStandardAuthentication");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Additional Options.
        /// </summary>
        public static string AdvanceOptionsLabel {
            get {
                return GetResourceString("AdvanceOptionsLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The server name of the database instance must be at most 15 characters long..
        /// </summary>
        public static string ExceedMaximumInstanceLengthError {
            get {
                return GetResourceString("ExceedMaximumInstanceLengthError");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The server name of the database instance is not in the proper format: &lt;server name&gt;.&lt;server type identifier&gt;.&lt;database service type identifier&gt;, where &lt;database service type identifier&gt; is either &apos;sde&apos; for SDE or &apos;ace&apos; for ACE services..
        /// </summary>
        public static string ImproperParameterFormatError {
            get {
                return GetResourceString("ImproperParameterFormatError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional Properties.
        /// </summary>
        public static string AdditionalProperties {
            get {
                return GetResourceString("AdditionalProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property.
        /// </summary>
        public static string Property {
            get {
                return GetResourceString("Property");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string Value {
            get {
                return GetResourceString("Value");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *.
        /// </summary>
        public static string NewRow {
            get {
                return GetResourceString("NewRow");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Error obtaining the dataset list..
        /// </summary>
        public static string AddDatasetListError {
            get {
                return GetResourceString("AddDatasetListError");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Error obtaining the project list..
        /// </summary>
        public static string AddProjectIDListError {
            get {
                return GetResourceString("AddProjectIDListError");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The key file and refresh token are empty. Please authenticate with user account..
        /// </summary>
        public static string KeyFileOrRefreshTokenError {
            get {
                return GetResourceString("KeyFileOrRefreshTokenError");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed in BigQuery Client setting. Please check the key file!.
        /// </summary>
        public static string SettingGoogleClientError {
            get {
                return GetResourceString("SettingGoogleClientError");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed to load parquet file. Please run the tool again and check if there is any parameter missing based on the error message received..
        /// </summary>
        public static string LoadParquetFileError {
            get {
                return GetResourceString("LoadParquetFileError");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed to load parquet file. Please run the tool with a valid cloudStorage path..
        /// </summary>
        public static string LoadParquetFileMissingParameterError {
            get {
                return GetResourceString("LoadParquetFileMissingParameterError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access Key ID.
        /// </summary>
        public static string AccessKeyId {
            get {
                return GetResourceString("AccessKeyId");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database User.
        /// </summary>
        public static string DbUser {
            get {
                return GetResourceString("DbUser");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secret Access Key.
        /// </summary>
        public static string SecretAccessKey {
            get {
                return GetResourceString("SecretAccessKey");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IAM.
        /// </summary>
        public static string IAM {
            get {
                return GetResourceString("IAM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browser Based SSO.
        /// </summary>
        public static string BrowserBasedSSO {
            get {
                return GetResourceString("BrowserBasedSSO");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Geodatabase Version Information.
        /// </summary>
        public static string DatabasePropertiesGDBVersionInfoLabel {
            get {
                return GetResourceString("DatabasePropertiesGDBVersionInfoLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Date Time.
        /// </summary>
        public static string DatabasePropertiesGDBVersionHistoryDateLabel {
            get {
                return GetResourceString("DatabasePropertiesGDBVersionHistoryDateLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to History.
        /// </summary>
        public static string DatabasePropertiesGDBVersionHistoryLabel {
            get {
                return GetResourceString("DatabasePropertiesGDBVersionHistoryLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Description.
        /// </summary>
        public static string DatabasePropertiesGDBVersionHistoryDescriptionLabel {
            get {
                return GetResourceString("DatabasePropertiesGDBVersionHistoryDescriptionLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Learn more about Database Properties.
        /// </summary>
        public static string LearnMoreDatabaseProperties {
            get {
                return GetResourceString("LearnMoreDatabaseProperties");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Error getting GeoDatabase Version History..
        /// </summary>
        public static string GDBVersionHistoryListMsg {
            get {
                return GetResourceString("GDBVersionHistoryListMsg");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to User Authentication (SSO).
        /// </summary>
        public static string SnowflakeAuthenticatorBrowserSSO {
            get {
                return GetResourceString("SnowflakeAuthenticatorBrowserSSO");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Key Pair Authentication.
        /// </summary>
        public static string SnowflakeAuthenticatorKeyPair {
            get {
                return GetResourceString("SnowflakeAuthenticatorKeyPair");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to There is already a connection with the specified user name..
        /// </summary>
        public static string DuplicateRoleErrorMessage {
            get {
                return GetResourceString("DuplicateRoleErrorMessage");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to User account must have DBA attribute..
        /// </summary>
        public static string UserNotAdmin {
            get {
                return GetResourceString("UserNotAdmin");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Validate.
        /// </summary>
        public static string Validate {
            get {
                return GetResourceString("Validate");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Lists the connection parameters..
        /// </summary>
        public static string ConnectionProperties {
            get {
                return GetResourceString("ConnectionProperties");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Connection failed.
        /// </summary>
        public static string ConnectionFailed {
            get {
                return GetResourceString("ConnectionFailed");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Connection validated successfully.
        /// </summary>
        public static string ConnectionSuccessful {
            get {
                return GetResourceString("ConnectionSuccessful");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Connection must be successfully validated..
        /// </summary>
        public static string ConnectionMustBeValidated {
            get {
                return GetResourceString("ConnectionMustBeValidated");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Connection must be validated before adding..
        /// </summary>
        public static string ValidatedConnectionDisabledTooltip {
            get {
                return GetResourceString("ValidatedConnectionDisabledTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to File Name.
        /// </summary>
        public static string ConnectionFileNameLabel {
            get {
                return GetResourceString("ConnectionFileNameLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to File name contains invalid characters..
        /// </summary>
        public static string ConnectionFileNameHasInvalidCharacters {
            get {
                return GetResourceString("ConnectionFileNameHasInvalidCharacters");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Enter a valid connection file name that does not have a trailing period..
        /// </summary>
        public static string ConnectionFileNameIsInvalid {
            get {
                return GetResourceString("ConnectionFileNameIsInvalid");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Select Version.
        /// </summary>
        public static string SelectVersion {
            get {
                return GetResourceString("SelectVersion");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Filter by name.
        /// </summary>
        public static string FilterByNameLabel {
            get {
                return GetResourceString("FilterByNameLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Filter by owner.
        /// </summary>
        public static string FilterByOwnerLabel {
            get {
                return GetResourceString("FilterByOwnerLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to OpenSearch.
        /// </summary>
        public static string DBPlatformOpenSearch {
            get {
                return GetResourceString("DBPlatformOpenSearch");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Basic Authentication.
        /// </summary>
        public static string NoSQLDatabaseBasicAuthentication {
            get {
                return GetResourceString("NoSQLDatabaseBasicAuthentication");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Host URL.
        /// </summary>
        public static string NoSQLDBHostURLLabel {
            get {
                return GetResourceString("NoSQLDBHostURLLabel");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Elasticsearch.
        /// </summary>
        public static string DBPlatformElasticSearch {
            get {
                return GetResourceString("DBPlatformElasticSearch");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Select the NoSQL Database Platform to connect with ArcGIS Pro..
        /// </summary>
        public static string NoSQLDatabaseProvider {
            get {
                return GetResourceString("NoSQLDatabaseProvider");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to It is recommended to enter valid Connection Properties to connect to the NoSQL database..
        /// </summary>
        public static string NoSQLDatabaseValidate {
            get {
                return GetResourceString("NoSQLDatabaseValidate");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Connection Type.
        /// </summary>
        public static string ConnectionType {
            get {
                return GetResourceString("ConnectionType");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Basic.
        /// </summary>
        public static string ConnectionTypeOraBasic {
            get {
                return GetResourceString("ConnectionTypeOraBasic");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Thin (TNS).
        /// </summary>
        public static string ConnectionTypeOraTNS {
            get {
                return GetResourceString("ConnectionTypeOraTNS");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Hostname &amp; Port Number.
        /// </summary>
        public static string DBMSHostname {
            get {
                return GetResourceString("DBMSHostname");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Port Number.
        /// </summary>
        public static string DBMSPort {
            get {
                return GetResourceString("DBMSPort");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to 1521.
        /// </summary>
        public static string OraDefaultPortValue {
            get {
                return GetResourceString("OraDefaultPortValue");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Net Service Name.
        /// </summary>
        public static string OraNetServiceName {
            get {
                return GetResourceString("OraNetServiceName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integrated Authentication.
        /// </summary>
        public static string AzureActiveDirectoryIntegratedAuthentication {
            get {
                return GetResourceString("AzureActiveDirectoryIntegratedAuthentication");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MFA Authentication.
        /// </summary>
        public static string AzureActiveDirectoryMFAAuthentication {
            get {
                return GetResourceString("AzureActiveDirectoryMFAAuthentication");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password Authentication.
        /// </summary>
        public static string AzureActiveDirectoryPasswordAuthentication {
            get {
                return GetResourceString("AzureActiveDirectoryPasswordAuthentication");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integrated Authentication.
        /// </summary>
        public static string MicrosoftEntraIntegratedAuthentication {
            get {
                return GetResourceString("MicrosoftEntraIntegratedAuthentication");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MFA Authentication.
        /// </summary>
        public static string MicrosoftEntraMFAAuthentication {
            get {
                return GetResourceString("MicrosoftEntraMFAAuthentication");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password Authentication.
        /// </summary>
        public static string MicrosoftEntraPasswordAuthentication {
            get {
                return GetResourceString("MicrosoftEntraPasswordAuthentication");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key Pair Authentication.
        /// </summary>
        public static string KeyPairAuthentication {
            get {
                return GetResourceString("KeyPairAuthentication");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passcode.
        /// </summary>
        public static string Passcode {
            get {
                return GetResourceString("Passcode");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Local Username &amp; Password.
        /// </summary>
        public static string SaveUserPwd {
            get {
                return GetResourceString("SaveUserPwd");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to API Key.
        /// </summary>
        public static string APIKeyService {
            get {
                return GetResourceString("APIKeyService");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Save API Key.
        /// </summary>
        public static string SaveAPIKey {
            get {
                return GetResourceString("SaveAPIKey");
            }
        }
    }
}
