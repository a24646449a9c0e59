namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    using System.Reflection;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LockRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.LockRes", typeof(LockRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)  {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var val = ResourceManager.GetString(key, culture);
            for (int n = 0; n < tokens.Length; n += 2) {
                val = val.Replace(tokens[n], tokens[n+1]);
            }
            return val;
        }



        public static string AcquireLockGenericError {
            get {
                return GetResourceString("AcquireLockGenericError");
            }
        }
        
        public static string CheckOrReleaseLockGenericError {
            get {
                return GetResourceString("CheckOrReleaseLockGenericError");
            }
        }
        
        public static string AcquiringLock {
            get {
                return GetResourceString("AcquiringLock");
            }
        }
        
        public static string AllSelection {
            get {
                return GetResourceString("AllSelection");
            }
        }
        
        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }

        public static string CannotReleaseAllLocks {
            get {
                return GetResourceString("CannotReleaseAllLocks");
            }
        }
        
        public static string CannotReleaseAllLocksOwnedByOtherUsers {
            get {
                return GetResourceString("CannotReleaseAllLocksOwnedByOtherUsers");
            }
        }
        
        public static string CannotReleaseAllLocksPostRequired {
            get {
                return GetResourceString("CannotReleaseAllLocksPostRequired");
            }
        }
        
        public static string CheckingLock {
            get {
                return GetResourceString("CheckingLock");
            }
        }
        
        public static string ClearHighlightedCmdLabel {
            get {
                return GetResourceString("ClearHighlightedCmdLabel");
            }
        }
        
        public static string ClearHighlightedCmdTooltip {
            get {
                return GetResourceString("ClearHighlightedCmdTooltip");
            }
        }
        
        public static string ClearHighlightedCmdTooltipHeader {
            get {
                return GetResourceString("ClearHighlightedCmdTooltipHeader");
            }
        }
        
        public static string ClearSelection {
            get {
                return GetResourceString("ClearSelection");
            }
        }
        
        public static string ClearSelectionCmdLabel {
            get {
                return GetResourceString("ClearSelectionCmdLabel");
            }
        }
        
        public static string Copy {
            get {
                return GetResourceString("Copy");
            }
        }
        
        public static string CopyingSelectedRowsMessage {
            get {
                return GetResourceString("CopyingSelectedRowsMessage");
            }
        }
        
        public static string CopySelectedRowsCmdLabel {
            get {
                return GetResourceString("CopySelectedRowsCmdLabel");
            }
        }
        
        public static string CopySelectedRowsCmdTooltip {
            get {
                return GetResourceString("CopySelectedRowsCmdTooltip");
            }
        }
        
        public static string CopySelectedRowsCmdTooltipHeader {
            get {
                return GetResourceString("CopySelectedRowsCmdTooltipHeader");
            }
        }
        
        public static string DummyEvent {
            get {
                return GetResourceString("DummyEvent");
            }
        }
        
        public static string DummyRoute {
            get {
                return GetResourceString("DummyRoute");
            }
        }
        
        public static string DummyUser {
            get {
                return GetResourceString("DummyUser");
            }
        }
        
        public static string DummyVersion {
            get {
                return GetResourceString("DummyVersion");
            }
        }
        
        public static string Event {
            get {
                return GetResourceString("Event");
            }
        }
        
        public static string EventFeatureClassName {
            get {
                return GetResourceString("EventFeatureClassName");
            }
        }
        
        public static string Filter {
            get {
                return GetResourceString("Filter");
            }
        }
        
        public static string FilterByExtentLabel {
            get {
                return GetResourceString("FilterByExtentLabel");
            }
        }
        
        public static string Flash {
            get {
                return GetResourceString("Flash");
            }
        }
        
        public static string HasConflicts {
            get {
                return GetResourceString("HasConflicts");
            }
        }
        
        public static string HighlightUnhighlight {
            get {
                return GetResourceString("HighlightUnhighlight");
            }
        }
        
        public static string IdentifyLockGenericErrorMessage {
            get {
                return GetResourceString("IdentifyLockGenericErrorMessage");
            }
        }
        
        public static string IdentifyLockGenericErrorTitle {
            get {
                return GetResourceString("IdentifyLockGenericErrorTitle");
            }
        }
        
        public static string LineID {
            get {
                return GetResourceString("LineID");
            }
        }
        
        public static string LineLabel {
            get {
                return GetResourceString("LineLabel");
            }
        }
        
        public static string LineName {
            get {
                return GetResourceString("LineName");
            }
        }
        
        public static string LoadAll {
            get {
                return GetResourceString("LoadAll");
            }
        }
        
        public static string LoadAllCommandLabel {
            get {
                return GetResourceString("LoadAllCommandLabel");
            }
        }
        
        public static string LoadAllCommandTip {
            get {
                return GetResourceString("LoadAllCommandTip");
            }
        }
        
        public static string LockDate {
            get {
                return GetResourceString("LockDate");
            }
        }
        
        public static string LockedBy {
            get {
                return GetResourceString("LockedBy");
            }
        }
        
        public static string LockedByLabel {
            get {
                return GetResourceString("LockedByLabel");
            }
        }
        
        public static string LockedByUserMessage {
            get {
                return GetResourceString("LockedByUserMessage");
            }
        }
        
        public static string LockGroupTitle {
            get {
                return GetResourceString("LockGroupTitle");
            }
        }
        
        public static string Network {
            get {
                return GetResourceString("Network");
            }
        }
        
        public static string NetworkLabel {
            get {
                return GetResourceString("NetworkLabel");
            }
        }
        
        public static string NoRouteMessage {
            get {
                return GetResourceString("NoRouteMessage");
            }
        }
        
        public static string PanTo {
            get {
                return GetResourceString("PanTo");
            }
        }
        
        public static string Popup {
            get {
                return GetResourceString("Popup");
            }
        }
        
        public static string LockUser {
            get {
                return GetResourceString("LockUser");
            }
        }
        
        public static string LockVersion {
            get {
                return GetResourceString("LockVersion");
            }
        }
        
        public static string NetworkName {
            get {
                return GetResourceString("NetworkName");
            }
        }
        
        public static string ReconcileRequired {
            get {
                return GetResourceString("ReconcileRequired");
            }
        }
        
        public static string RefreshButtonToolTip {
            get {
                return GetResourceString("RefreshButtonToolTip");
            }
        }
        
        public static string RefreshButtonToolTipHeader {
            get {
                return GetResourceString("RefreshButtonToolTipHeader");
            }
        }
        
        public static string ReleasableLock {
            get {
                return GetResourceString("ReleasableLock");
            }
        }
        
        public static string ReleaseAllReleasable {
            get {
                return GetResourceString("ReleaseAllReleasable");
            }
        }
        
        public static string ReleaseAllReleasableLocksCmdLabel {
            get {
                return GetResourceString("ReleaseAllReleasableLocksCmdLabel");
            }
        }
        
        public static string ReleaseAllReleasableLocksCmdToolTip {
            get {
                return GetResourceString("ReleaseAllReleasableLocksCmdToolTip");
            }
        }
        
        public static string ReleaseAllReleasableLocksCmdToolTipHeader {
            get {
                return GetResourceString("ReleaseAllReleasableLocksCmdToolTipHeader");
            }
        }
        
        public static string ReleaseHighlightedLocksCmdLabel {
            get {
                return GetResourceString("ReleaseHighlightedLocksCmdLabel");
            }
        }
        
        public static string ReleaseHighlightedLocksCmdToolTip {
            get {
                return GetResourceString("ReleaseHighlightedLocksCmdToolTip");
            }
        }
        
        public static string ReleaseHighlightedLocksCmdToolTipHeader {
            get {
                return GetResourceString("ReleaseHighlightedLocksCmdToolTipHeader");
            }
        }
        
        public static string ReleaseLocks {
            get {
                return GetResourceString("ReleaseLocks");
            }
        }
        
        public static string ReleaseLocksGenericError {
            get {
                return GetResourceString("ReleaseLocksGenericError");
            }
        }
        
        public static string ReleaseSelected {
            get {
                return GetResourceString("ReleaseSelected");
            }
        }
        
        public static string ReleaseSelectedLocksCmdLabel {
            get {
                return GetResourceString("ReleaseSelectedLocksCmdLabel");
            }
        }
        
        public static string ReleaseSelectedLocksCmdToolTip {
            get {
                return GetResourceString("ReleaseSelectedLocksCmdToolTip");
            }
        }
        
        public static string ReleaseSelectedLocksCmdToolTipHeader {
            get {
                return GetResourceString("ReleaseSelectedLocksCmdToolTipHeader");
            }
        }
        
        public static string ReselectHighlightedCmdLabel {
            get {
                return GetResourceString("ReselectHighlightedCmdLabel");
            }
        }
        
        public static string ReselectHighlightedCmdTooltip {
            get {
                return GetResourceString("ReselectHighlightedCmdTooltip");
            }
        }
        
        public static string ReselectHighlightedCmdTooltipHeader {
            get {
                return GetResourceString("ReselectHighlightedCmdTooltipHeader");
            }
        }
        
        public static string RouteID {
            get {
                return GetResourceString("RouteID");
            }
        }
        
        public static string RouteLabel {
            get {
                return GetResourceString("RouteLabel");
            }
        }
        
        public static string RouteName {
            get {
                return GetResourceString("RouteName");
            }
        }
        
        public static string SelectAllCmdLabel {
            get {
                return GetResourceString("SelectAllCmdLabel");
            }
        }
        
        public static string SelectAllCmdTooltip {
            get {
                return GetResourceString("SelectAllCmdTooltip");
            }
        }
        
        public static string SelectAllCmdTooltipHeader {
            get {
                return GetResourceString("SelectAllCmdTooltipHeader");
            }
        }
        
        public static string Selection {
            get {
                return GetResourceString("Selection");
            }
        }
        
        public static string SelectUnselect {
            get {
                return GetResourceString("SelectUnselect");
            }
        }
        
        public static string ShowAllRecordsTip {
            get {
                return GetResourceString("ShowAllRecordsTip");
            }
        }
        
        public static string ShowSelectedRecordsTip {
            get {
                return GetResourceString("ShowSelectedRecordsTip");
            }
        }
        
        public static string StatusTextFmt {
            get {
                return GetResourceString("StatusTextFmt");
            }
        }
        
        public static string SwitchHighlightCmdLabel {
            get {
                return GetResourceString("SwitchHighlightCmdLabel");
            }
        }
        
        public static string SwitchHighlightCmdTooltip {
            get {
                return GetResourceString("SwitchHighlightCmdTooltip");
            }
        }
        
        public static string SwitchHighlightCmdTooltipHeader {
            get {
                return GetResourceString("SwitchHighlightCmdTooltipHeader");
            }
        }
        
        public static string SwitchSelection {
            get {
                return GetResourceString("SwitchSelection");
            }
        }
        
        public static string SwitchSelectionCmdLabel {
            get {
                return GetResourceString("SwitchSelectionCmdLabel");
            }
        }
        
        public static string SwitchSelectionCmdTooltip {
            get {
                return GetResourceString("SwitchSelectionCmdTooltip");
            }
        }
        
        public static string SwitchSelectionCmdTooltipHeader {
            get {
                return GetResourceString("SwitchSelectionCmdTooltipHeader");
            }
        }
        
        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }
        
        public static string ToolbarHighlightedGroupLabel {
            get {
                return GetResourceString("ToolbarHighlightedGroupLabel");
            }
        }
        
        public static string ToolbarReleaseLocksGroupLabel {
            get {
                return GetResourceString("ToolbarReleaseLocksGroupLabel");
            }
        }
        
        public static string ToolbarSelectionGroupLabel {
            get {
                return GetResourceString("ToolbarSelectionGroupLabel");
            }
        }
        
        public static string TooManySelectedRoutesMessage {
            get {
                return GetResourceString("TooManySelectedRoutesMessage");
            }
        }
        
        public static string TooManySelectedRoutesTitle {
            get {
                return GetResourceString("TooManySelectedRoutesTitle");
            }
        }
        
        public static string RouteOrLineID {
            get {
                return GetResourceString("RouteOrLineID");
            }
        }
        
        public static string UnavailableLockOnLine {
            get {
                return GetResourceString("UnavailableLockOnLine");
            }
        }
        
        public static string UnavailableLockOnRoute {
            get {
                return GetResourceString("UnavailableLockOnRoute");
            }
        }
        
        public static string UnknownCountTip {
            get {
                return GetResourceString("UnknownCountTip");
            }
        }
        
        public static string UnlockedRouteMessage {
            get {
                return GetResourceString("UnlockedRouteMessage");
            }
        }
        
        public static string UnselectHighlightedCmdLabel {
            get {
                return GetResourceString("UnselectHighlightedCmdLabel");
            }
        }
        
        public static string UnselectHighlightedCmdTooltip {
            get {
                return GetResourceString("UnselectHighlightedCmdTooltip");
            }
        }
        
        public static string UnselectHighlightedCmdTooltipHeader {
            get {
                return GetResourceString("UnselectHighlightedCmdTooltipHeader");
            }
        }
        
        public static string Version {
            get {
                return GetResourceString("Version");
            }
        }
        
        public static string VersionLabel {
            get {
                return GetResourceString("VersionLabel");
            }
        }
        
        public static string YouAcquiredLockOnLine {
            get {
                return GetResourceString("YouAcquiredLockOnLine");
            }
        }
        
        public static string YouAcquiredLockOnRoute {
            get {
                return GetResourceString("YouAcquiredLockOnRoute");
            }
        }
        
        public static string YouReleasedLockOnLine {
            get {
                return GetResourceString("YouReleasedLockOnLine");
            }
        }
        
        public static string YouReleasedLockOnRoute {
            get {
                return GetResourceString("YouReleasedLockOnRoute");
            }
        }

        public static string ZoomTo {
            get {
                return GetResourceString("ZoomTo");
            }
        }

        public static string ZoomToHighlightedCmdLabel {
            get {
                return GetResourceString("ZoomToHighlightedCmdLabel");
            }
        }

        public static string ZoomToHighlightedCmdTooltip {
            get {
                return GetResourceString("ZoomToHighlightedCmdTooltip");
            }
        }

        public static string ZoomToHighlightedCmdTooltipDisabled {
            get {
                return GetResourceString("ZoomToHighlightedCmdTooltipDisabled");
            }
        }

        public static string ZoomToHighlightedCmdTooltipHeader {
            get {
                return GetResourceString("ZoomToHighlightedCmdTooltipHeader");
            }
        }

        public static string ZoomToSelectedCmdLabel {
            get {
                return GetResourceString("ZoomToSelectedCmdLabel");
            }
        }

        public static string ZoomToSelectedCmdTooltip {
            get {
                return GetResourceString("ZoomToSelectedCmdTooltip");
            }
        }

        public static string ZoomToSelectedCmdTooltipDisabled {
            get {
                return GetResourceString("ZoomToSelectedCmdTooltipDisabled");
            }
        }
        public static string ZoomToSelectedCmdTooltipHeader {
            get {
                return GetResourceString("ZoomToSelectedCmdTooltipHeader");
            }
        }
        public static string LockCSVRowFormat {
            get {
                return (GetResourceString("LockCSVRowFormat"));
            }
        }


        public static string NetworksNotInService {
            get {
                return GetResourceString("NetworksNotInService");
            }
        }
        public static string UnavailableLockOnLineForCenterline {
            get {
                return GetResourceString("UnavailableLockOnLineForCenterline");
            }
        }
        public static string UnavailableLockOnRouteForCenterline {
            get {
                return GetResourceString("UnavailableLockOnRouteForCenterline");
            }
        }
        public static string UnavailableLocksForCenterline {
            get {
                return GetResourceString("UnavailableLocksForCenterline");
            }
        }
        public static string ClearSelectionCmdTooltip {
            get {
                return GetResourceString("ClearSelectionCmdTooltip");
            }
        }
        public static string ClearSelectionCmdTooltipHeader {
            get {
                return GetResourceString("ClearSelectionCmdTooltipHeader");
            }
        }
        public static string CopySelectedRowsCmdTooltipDisabled {
            get {
                return GetResourceString("CopySelectedRowsCmdTooltipDisabled");
            }
        }
        public static string ReleaseAllReleasableLocksCmdToolTipDisabled {
            get {
                return GetResourceString("ReleaseAllReleasableLocksCmdToolTipDisabled");
            }
        }
        public static string ReleaseHighlightedLocksCmdToolTipDisabled {
            get {
                return GetResourceString("ReleaseHighlightedLocksCmdToolTipDisabled");
            }
        }
        public static string ReleaseSelectedLocksCmdToolTipDisabled {
            get {
                return GetResourceString("ReleaseSelectedLocksCmdToolTipDisabled");
            }
        }
        public static string UnavailableLockOnLineForCenterlineWithoutVersion {
            get {
                return GetResourceString("UnavailableLockOnLineForCenterlineWithoutVersion");
            }
        }
        public static string UnavailableLockOnRouteForCenterlineWithoutVersion {
            get {
                return GetResourceString("UnavailableLockOnRouteForCenterlineWithoutVersion");
            }
        }
        public static string AcquireLocksWindowTitle
        {
            get
            {
                return GetResourceString("AcquireLocksWindowTitle");
            }
        }
        public static string UnavailableLocksForRouteOrLine {
            get {
                return GetResourceString("UnavailableLocksForRouteOrLine");
            }
        }
        public static string UnavailableLockOnLineWithoutVersion {
            get {
                return GetResourceString("UnavailableLockOnLineWithoutVersion");
            }
        }
        public static string UnavailableLockOnRouteWithoutVersion {
            get {
                return GetResourceString("UnavailableLockOnRouteWithoutVersion");
            }
        }
        public static string NoLockMessage {
            get {
                return GetResourceString("NoLockMessage");
            }
        }
        public static string QueryLocksErrorMessage {
            get {
                return GetResourceString("QueryLocksErrorMessage");
            }
        }
        public static string QueryLockStatusErrorMessage {
            get {
                return GetResourceString("QueryLockStatusErrorMessage");
            }
        }
        public static string ReleaseLocksErrorMessage {
            get {
                return GetResourceString("ReleaseLocksErrorMessage");
            }
        }
        public static string ReleasingLocksMessage {
            get {
                return GetResourceString("ReleasingLocksMessage");
            }
        }
        public static string ApplyingFilter {
            get {
                return GetResourceString("ApplyingFilter");
            }
        }
        public static string CouldNotReconcileEditsPresent {
            get {
                return GetResourceString("CouldNotReconcileEditsPresent");
            }
        }
        public static string DefaultChangedReconcileQuestion {
            get {
                return GetResourceString("DefaultChangedReconcileQuestion");
            }
        }
        public static string ReconciliationGenericError {
            get {
                return GetResourceString("ReconciliationGenericError");
            }
        }
        public static string Reconciling {
            get {
                return GetResourceString("Reconciling");
            }
        }
        public static string LockedByUserWithVersionMessage {
            get {
                return GetResourceString("LockedByUserWithVersionMessage");
            }
        }
        public static string ReleasingLocks {
            get {
                return GetResourceString("ReleasingLocks");
            }
        }
        public static string LrsLocksTableNoNetworkFoundMessage {
            get {
                return GetResourceString("LrsLocksTableNoNetworkFoundMessage");
            }
        }
        public static string LineNotFoundMessage {
            get {
                return GetResourceString("LineNotFoundMessage");
            }
        }
        public static string RouteNotFoundMessage
        {
            get
            {
                return GetResourceString("RouteNotFoundMessage");
            }
        }
        public static string CannotReleaseAllLocksActiveEditSession
        {
            get
            {
                return GetResourceString("CannotReleaseAllLocksActiveEditSession");
            }
        }
        public static string LockReleasableNo
        {
            get
            {
                return GetResourceString("LockReleasableNo");
            }
        }
        public static string LockReleasableOnPost
        {
            get
            {
                return GetResourceString("LockReleasableOnPost");
            }
        }
        public static string LockReleasableYes
        {
            get
            {
                return GetResourceString("LockReleasableYes");
            }
        }
        public static string LockDetailsFileOpenQuestion
        {
            get
            {
                return GetResourceString("LockDetailsFileOpenQuestion");
            }
        }

        public static string NoLocksExist {
            get {
                return GetResourceString("NoLocksExist");
            }
        }

        public static string CouldNotGetActivePortal
        {
            get
            {
                return GetResourceString("CouldNotGetActivePortal");
            }
        }

        public static string RouteOrLineName
        {
            get
            {
                return GetResourceString("RouteOrLineName");
            }
        }

        public static string ReleaseLocksForEditButFailed
        {
            get
            {
                return GetResourceString("ReleaseLocksForEditButFailed");
            }
        }

        public static string CannotReleaseAllLocksNeedToRunAebOnDefault
        {
            get
            {
                return GetResourceString("CannotReleaseAllLocksNeedToRunAebOnDefault");
            }
        }
    }
}
