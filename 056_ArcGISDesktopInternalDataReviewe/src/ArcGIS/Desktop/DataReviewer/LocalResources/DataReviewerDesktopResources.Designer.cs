using System.ComponentModel;

namespace ArcGIS.Desktop.DataReviewer.LocalResources
{
	internal class ReviewerTemplatesRes
	{
		private static global::System.Resources.ResourceManager resourceMan;
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataReviewer.LocalResources.ReviewerTemplatesRes", typeof(ReviewerTemplatesRes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private static string GetResourceString(string key, params string[] tokens)
		{
			global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture; 
			string resourceValue = ResourceManager.GetString(key, culture);
			for (int nTokenCnt=0; nTokenCnt<tokens.Length; nTokenCnt+=2)
			{ 
				resourceValue=resourceValue.Replace(tokens[nTokenCnt], tokens[nTokenCnt+1]);
			}
			return resourceValue;
		}
		
		/// <summary>
		///   Looks up a localized string similar to All Errors.
		/// </summary>
		public static string AllErrorsViewCaption {
			get {
				return GetResourceString("AllErrorsViewCaption");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Displays all errors in a table.
		/// </summary>
		public static string AllErrorsViewToolTip {
			get {
				return GetResourceString("AllErrorsViewToolTip");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to All Records.
		/// </summary>
		public static string AllRecordsViewCaption {
			get {
				return GetResourceString("AllRecordsViewCaption");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Displays all records in a table, including the deleted records.
		/// </summary>
		public static string AllRecordsViewToolTip {
			get {
				return GetResourceString("AllRecordsViewToolTip");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to CHECK TITLE.
		/// </summary>
		public static string CHECKTITLEHeader {
			get {
				return GetResourceString("CHECKTITLEHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to CORRECTION DATE UTC.
		/// </summary>
		public static string CORRECTIONDATEUTCHeader {
			get {
				return GetResourceString("CORRECTIONDATEUTCHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Correction Fields.
		/// </summary>
		public static string CorrectionDetailsCaption {
			get {
				return GetResourceString("CorrectionDetailsCaption");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to CORRECTION STATUS.
		/// </summary>
		public static string CORRECTIONSTATUSHeader {
			get {
				return GetResourceString("CORRECTIONSTATUSHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to CORRECTION TECHNICIAN.
		/// </summary>
		public static string CORRECTIONTECHNICIANHeader {
			get {
				return GetResourceString("CORRECTIONTECHNICIANHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Error Fields.
		/// </summary>
		public static string ErrorDetailsCaption {
			get {
				return GetResourceString("ErrorDetailsCaption");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to IDENTIFIER.
		/// </summary>
		public static string IDENTIFIERHeader {
			get {
				return GetResourceString("IDENTIFIERHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to LIFECYCLE STATUS.
		/// </summary>
		public static string LIFECYCLESTATUSHeader {
			get {
				return GetResourceString("LIFECYCLESTATUSHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Metadata.
		/// </summary>
		public static string MetadataViewCaption {
			get {
				return GetResourceString("MetadataViewCaption");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Displays the metadata of the selected session.
		/// </summary>
		public static string MetadataViewToolTip {
			get {
				return GetResourceString("MetadataViewToolTip");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to NOTES.
		/// </summary>
		public static string NOTESHeader {
			get {
				return GetResourceString("NOTESHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to OBJECT ID.
		/// </summary>
		public static string OBJECTIDHeader {
			get {
				return GetResourceString("OBJECTIDHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ORIGIN CHECK.
		/// </summary>
		public static string ORIGINCHECKHeader {
			get {
				return GetResourceString("ORIGINCHECKHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ORIGIN TABLE.
		/// </summary>
		public static string ORIGINTABLEHeader {
			get {
				return GetResourceString("ORIGINTABLEHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to RECORD ID.
		/// </summary>
		public static string RECORDIDHeader {
			get {
				return GetResourceString("RECORDIDHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to REVIEW DATE UTC.
		/// </summary>
		public static string REVIEWDATEUTCHeader {
			get {
				return GetResourceString("REVIEWDATEUTCHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to REVIEW STATUS.
		/// </summary>
		public static string REVIEWSTATUSHeader {
			get {
				return GetResourceString("REVIEWSTATUSHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to REVIEW TECHNICIAN.
		/// </summary>
		public static string REVIEWTECHNICIANHeader {
			get {
				return GetResourceString("REVIEWTECHNICIANHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Sample Fields.
		/// </summary>
		public static string SampleDetailsCaption {
			get {
				return GetResourceString("SampleDetailsCaption");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Sample Status.
		/// </summary>
		public static string SampleStatusCaption {
			get {
				return GetResourceString("SampleStatusCaption");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to CORRECTION DATE UTC.
		/// </summary>
		public static string SamplingCORRECTIONDATEUTCHeader {
			get {
				return GetResourceString("SamplingCORRECTIONDATEUTCHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to CORRECTION TECHNICIAN.
		/// </summary>
		public static string SamplingCORRECTIONTECHNICIANHeader {
			get {
				return GetResourceString("SamplingCORRECTIONTECHNICIANHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to REVIEW DATE UTC.
		/// </summary>
		public static string SamplingREVIEWDATEUTCHeader {
			get {
				return GetResourceString("SamplingREVIEWDATEUTCHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to REVIEW TECHNICIAN.
		/// </summary>
		public static string SamplingREVIEWTECHNICIANHeader {
			get {
				return GetResourceString("SamplingREVIEWTECHNICIANHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Sampling.
		/// </summary>
		public static string SamplingViewCaption {
			get {
				return GetResourceString("SamplingViewCaption");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Displays sampling results of the selected session.
		/// </summary>
		public static string SamplingViewToolTip {
			get {
				return GetResourceString("SamplingViewToolTip");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SEVERITY.
		/// </summary>
		public static string SEVERITYHeader {
			get {
				return GetResourceString("SEVERITYHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SUBTYPE.
		/// </summary>
		public static string SUBTYPEHeader {
			get {
				return GetResourceString("SUBTYPEHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to VERIFICATION DATE UTC.
		/// </summary>
		public static string VERIFICATIONDATEUTCHeader {
			get {
				return GetResourceString("VERIFICATIONDATEUTCHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Verification Fields.
		/// </summary>
		public static string VerificationDetailsCaption {
			get {
				return GetResourceString("VerificationDetailsCaption");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to VERIFICATION STATUS.
		/// </summary>
		public static string VERIFICATIONSTATUSHeader {
			get {
				return GetResourceString("VERIFICATIONSTATUSHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to VERIFICATION TECHNICIAN.
		/// </summary>
		public static string VERIFICATIONTECHNICIANHeader {
			get {
				return GetResourceString("VERIFICATIONTECHNICIANHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Feature Fields.
		/// </summary>
		public static string FeatureDetailsCaption {
			get {
				return GetResourceString("FeatureDetailsCaption");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Parameters not compatible with this version of Data Reviewer..
		/// </summary>
		public static string ConverterException {
			get {
				return GetResourceString("ConverterException");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to LIFECYCLE PHASE.
		/// </summary>
		public static string LIFECYCLEPHASEHeader {
			get {
				return GetResourceString("LIFECYCLEPHASEHeader");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to PARAMETERS.
		/// </summary>
		public static string PARAMETERSHeader {
			get {
				return GetResourceString("PARAMETERSHeader");
			}
		}
	}
	
	internal class SelectSessionViewRes
	{
		private static global::System.Resources.ResourceManager resourceMan;
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataReviewer.LocalResources.SelectSessionViewRes", typeof(SelectSessionViewRes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private static string GetResourceString(string key, params string[] tokens)
		{
			global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture; 
			string resourceValue = ResourceManager.GetString(key, culture);
			for (int nTokenCnt=0; nTokenCnt<tokens.Length; nTokenCnt+=2)
			{ 
				resourceValue=resourceValue.Replace(tokens[nTokenCnt], tokens[nTokenCnt+1]);
			}
			return resourceValue;
		}
		
		/// <summary>
		///   Looks up a localized string similar to Add Existing Session.
		/// </summary>
		public static string AddExistingSession {
			get {
				return GetResourceString("AddExistingSession");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Are you sure you want to cancel adding an existing session?.
		/// </summary>
		public static string CancelExistingSessionDailog {
			get {
				return GetResourceString("CancelExistingSessionDailog");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Choose Session.
		/// </summary>
		public static string DialogTitle {
			get {
				return GetResourceString("DialogTitle");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Error.
		/// </summary>
		public static string ErrorCaption {
			get {
				return GetResourceString("ErrorCaption");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Error loading sessions.
		/// </summary>
		public static string ErrorLoadingSessions {
			get {
				return GetResourceString("ErrorLoadingSessions");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Session .
		/// </summary>
		public static string SessionString {
			get {
				return GetResourceString("SessionString");
			}
		}
	}
}

// The results' update strings, which their callers name under the internal namespace.
namespace ArcGIS.Desktop.Internal.DataReviewer.LocalResources
{
	internal class UpdateResultsRes
	{
		private static global::System.Resources.ResourceManager resourceMan;
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataReviewer.LocalResources.UpdateResultsRes", typeof(UpdateResultsRes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private static string GetResourceString(string key, params string[] tokens)
		{
			global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture; 
			string resourceValue = ResourceManager.GetString(key, culture);
			for (int nTokenCnt=0; nTokenCnt<tokens.Length; nTokenCnt+=2)
			{ 
				resourceValue=resourceValue.Replace(tokens[nTokenCnt], tokens[nTokenCnt+1]);
			}
			return resourceValue;
		}
		
		/// <summary>
		///   Looks up a localized string similar to Apply Update.
		/// </summary>
		public static string ApplyUpdate {
			get {
				return GetResourceString("ApplyUpdate");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to When selected, status changes will be applied without prompting.
		/// </summary>
		public static string AutoApply {
			get {
				return GetResourceString("AutoApply");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to When selected, status change will be applied without prompting.
		/// </summary>
		public static string AutoApplyVerification {
			get {
				return GetResourceString("AutoApplyVerification");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cancel.
		/// </summary>
		public static string CancelUpdate {
			get {
				return GetResourceString("CancelUpdate");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Correction Notes.
		/// </summary>
		public static string CorrectionNotes {
			get {
				return GetResourceString("CorrectionNotes");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Details....
		/// </summary>
		public static string Details {
			get {
				return GetResourceString("Details");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to All selected records must have a validation-failed status to enable the options to enter a correction status..
		/// </summary>
		public static string DisableCorrectionStatus {
			get {
				return GetResourceString("DisableCorrectionStatus");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to You must select the check box to apply a change..
		/// </summary>
		public static string DisabledMessageMixedRecords {
			get {
				return GetResourceString("DisabledMessageMixedRecords");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There are no common statuses to apply to multiple record types..
		/// </summary>
		public static string DisabledMessageNoCommonStatus {
			get {
				return GetResourceString("DisabledMessageNoCommonStatus");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to You cannot enter a new status for the selected records at this time..
		/// </summary>
		public static string DisableHeading {
			get {
				return GetResourceString("DisableHeading");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to All selected records must have a correction-added status to enable the options to enter a verification status..
		/// </summary>
		public static string DisableVerificationStatus {
			get {
				return GetResourceString("DisableVerificationStatus");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Enter Correction Status.
		/// </summary>
		public static string EnterCorrectionStatus {
			get {
				return GetResourceString("EnterCorrectionStatus");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Enter Verification Status.
		/// </summary>
		public static string EnterVerificationStatus {
			get {
				return GetResourceString("EnterVerificationStatus");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to No Results Selected..
		/// </summary>
		public static string NoResultsSelected {
			get {
				return GetResourceString("NoResultsSelected");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Sample Failed.
		/// </summary>
		public static string SamplingFailedState {
			get {
				return GetResourceString("SamplingFailedState");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Sample Passed.
		/// </summary>
		public static string SamplingPassedState {
			get {
				return GetResourceString("SamplingPassedState");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to To change a result,select one or multiple results, choose a status from the options below, and click Apply Update..
		/// </summary>
		public static string SelectRecordResultsPane {
			get {
				return GetResourceString("SelectRecordResultsPane");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to To change a record&apos;s status, select the records on the map and select an update from the ribbon..
		/// </summary>
		public static string SelectRecordsTreeView {
			get {
				return GetResourceString("SelectRecordsTreeView");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Select Status:.
		/// </summary>
		public static string SelectStatus {
			get {
				return GetResourceString("SelectStatus");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Status.
		/// </summary>
		public static string Status {
			get {
				return GetResourceString("Status");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Correction Added.
		/// </summary>
		public static string TreeGroupCorrected {
			get {
				return GetResourceString("TreeGroupCorrected");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Lifecycle Stages.
		/// </summary>
		public static string TreeGroupReview {
			get {
				return GetResourceString("TreeGroupReview");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Verified.
		/// </summary>
		public static string TreeGroupVerfied {
			get {
				return GetResourceString("TreeGroupVerfied");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Verification Notes.
		/// </summary>
		public static string VerificationNotes {
			get {
				return GetResourceString("VerificationNotes");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Verification Status.
		/// </summary>
		public static string VerificationStatus {
			get {
				return GetResourceString("VerificationStatus");
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Current Status.
		/// </summary>
		public static string CurrentStatus
		{
			get
			{
				return GetResourceString("CurrentStatus");
			}
		}
	}
}
