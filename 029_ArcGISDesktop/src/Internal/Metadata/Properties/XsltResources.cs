/*
 * Exposes a fixed set of named text values as static, read-only properties. Each one asks
 * GetResourceString for the string stored under a key that matches its own name exactly, passing
 * an empty argument array. Nothing is cached, so every read of a property calls GetResourceString
 * again. The class holds no fields or other state, so the properties can be read in any order, any
 * number of times, and no setup call is needed first. Callers use the property names, so the key
 * literals are written only in this file.
 */
using System;

namespace ArcGIS.Desktop.Internal.Metadata.Properties
{
    internal partial class XsltResources
    {
        /// <summary>
        /// Every entry follows this pattern: an expression-bodied getter that runs on each read and
        /// passes two arguments. The first is a string literal matching the property name character
        /// for character. The second is Array.Empty&lt;string&gt;(), which returns one shared
        /// zero-length array, so a read allocates no new array. To add an entry, copy this shape
        /// and make the literal equal the new name.
        /// </summary>
        public static string idAccConst => GetResourceString("idAccConst", Array.Empty<string>());
        public static string idAddResHandRes => GetResourceString("idAddResHandRes", Array.Empty<string>());
        /// <summary>
        /// Both "ID" and "id" prefixes appear in this list. The literal is the only thing
        /// GetResourceString receives, so its casing must be copied exactly from the name. For
        /// example, writing "IdadministrativeArea" here while keeping the property name would
        /// request a different key under the same property.
        /// </summary>
        public static string IDadministrativeArea => GetResourceString("IDadministrativeArea", Array.Empty<string>());
        public static string IDalternateTitle => GetResourceString("IDalternateTitle", Array.Empty<string>());
        public static string IDamendmentNumber => GetResourceString("IDamendmentNumber", Array.Empty<string>());
        /// <summary>
        /// Searching the code for a property name finds both its declaration and its key, because
        /// the two strings are identical. Keep them identical when renaming, or the property will
        /// keep asking for the old key.
        /// </summary>
        public static string IDaName => GetResourceString("IDaName", Array.Empty<string>());
        public static string IDapplicationProfile => GetResourceString("IDapplicationProfile", Array.Empty<string>());
        public static string IDAppSchname => GetResourceString("IDAppSchname", Array.Empty<string>());
        /// <summary>
        /// idAtt and IDAttDescCellValue share leading letters but are unrelated lookups. The whole
        /// literal is passed each time, so no entry is found by prefix or grouped with another.
        /// </summary>
        public static string idAtt => GetResourceString("idAtt", Array.Empty<string>());
        public static string IDAttDescCellValue => GetResourceString("IDAttDescCellValue", Array.Empty<string>());
        public static string idAttInst => GetResourceString("idAttInst", Array.Empty<string>());
        public static string IDattributeDescription => GetResourceString("IDattributeDescription", Array.Empty<string>());
        public static string IDattributeType => GetResourceString("IDattributeType", Array.Empty<string>());
        public static string IDauthority => GetResourceString("IDauthority", Array.Empty<string>());
        /// <summary>
        /// Each getter returns whatever GetResourceString gives back for its key. This class does
        /// not check, trim or change that result, so any handling of odd values is up to the
        /// caller.
        /// </summary>
        public static string idAxisDimProp => GetResourceString("idAxisDimProp", Array.Empty<string>());
        public static string IDbeginPosition => GetResourceString("IDbeginPosition", Array.Empty<string>());
        public static string IDbitsPerValue => GetResourceString("IDbitsPerValue", Array.Empty<string>());
        /// <summary>
        /// Long keys such as this one are passed whole. Nothing here shortens or splits a key, so
        /// the literal must match the full property name with every character.
        /// </summary>
        public static string IDcameraCalibrationInformationAvailability => GetResourceString("IDcameraCalibrationInformationAvailability", Array.Empty<string>());
        public static string IDcenterPoint => GetResourceString("IDcenterPoint", Array.Empty<string>());
        public static string IDcheckPointAvailability => GetResourceString("IDcheckPointAvailability", Array.Empty<string>());
        public static string IDcheckPointDescription => GetResourceString("IDcheckPointDescription", Array.Empty<string>());
        /// <summary>
        /// The trailing digits in IDcitation2 and IDCitation3 are part of the key text, not an
        /// index or an argument. The letter after the prefix is lowercase in one and uppercase in
        /// the other, so each literal must be copied from its own property name.
        /// </summary>
        public static string IDcitation2 => GetResourceString("IDcitation2", Array.Empty<string>());
        public static string IDCitation3 => GetResourceString("IDCitation3", Array.Empty<string>());
        public static string IDCity => GetResourceString("IDCity", Array.Empty<string>());
        /// <summary>
        /// The underscore in each IDCI_ name is part of the key and is passed unchanged. These four
        /// entries are separate lookups that happen to share a prefix.
        /// </summary>
        public static string IDCI_Address => GetResourceString("IDCI_Address", Array.Empty<string>());
        public static string IDCI_Contact => GetResourceString("IDCI_Contact", Array.Empty<string>());
        public static string IDCI_OnlineResource => GetResourceString("IDCI_OnlineResource", Array.Empty<string>());
        public static string IDCI_Telephone => GetResourceString("IDCI_Telephone", Array.Empty<string>());
        /// <summary>
        /// idClassification is a prefix of idClassificationSys, but that has no effect. Each getter
        /// sends its own complete literal, so the two resolve independently.
        /// </summary>
        public static string idClassification => GetResourceString("idClassification", Array.Empty<string>());
        public static string idClassificationSys => GetResourceString("idClassificationSys", Array.Empty<string>());
        public static string IDcloudCoverPercentage => GetResourceString("IDcloudCoverPercentage", Array.Empty<string>());
        public static string idCodeSpace => GetResourceString("idCodeSpace", Array.Empty<string>());
        public static string IDcollectiveTitle => GetResourceString("IDcollectiveTitle", Array.Empty<string>());
        public static string IDcomplianceCode => GetResourceString("IDcomplianceCode", Array.Empty<string>());
        public static string IDcompressionGenerationQuantity => GetResourceString("IDcompressionGenerationQuantity", Array.Empty<string>());
        public static string IDcondition => GetResourceString("IDcondition", Array.Empty<string>());
        /// <summary>
        /// This key uses the spelling idConstaints exactly as the property does. The property name
        /// and the literal must change together, and any caller that refers to this property is
        /// compiled against this spelling.
        /// </summary>
        public static string idConstaints => GetResourceString("idConstaints", Array.Empty<string>());
        public static string IDconstraintLanguage => GetResourceString("IDconstraintLanguage", Array.Empty<string>());
        public static string IDcontactInstructions => GetResourceString("IDcontactInstructions", Array.Empty<string>());
        public static string IDcontentType => GetResourceString("IDcontentType", Array.Empty<string>());
        public static string IDcontrolPointAvailability => GetResourceString("IDcontrolPointAvailability", Array.Empty<string>());
        /// <summary>
        /// IDCoordinates and IDCoordRefSys are distinct keys with different casing after their
        /// shared start. Neither getter calls the other or combines their values.
        /// </summary>
        public static string IDCoordinates => GetResourceString("IDCoordinates", Array.Empty<string>());
        public static string IDCoordRefSys => GetResourceString("IDCoordRefSys", Array.Empty<string>());
        public static string IDcornerPoints => GetResourceString("IDcornerPoints", Array.Empty<string>());
        public static string IDCountry => GetResourceString("IDCountry", Array.Empty<string>());
        public static string idCredits => GetResourceString("idCredits", Array.Empty<string>());
        public static string IDdataType => GetResourceString("IDdataType", Array.Empty<string>());
        /// <summary>
        /// idDateOfNxtUpdate, IDdateTime and IDdateTime2 are three separate lookups. The getters
        /// are typed string and return looked-up text, not parsed dates.
        /// </summary>
        public static string idDateOfNxtUpdate => GetResourceString("idDateOfNxtUpdate", Array.Empty<string>());
        public static string IDdateTime => GetResourceString("IDdateTime", Array.Empty<string>());
        public static string IDdateTime2 => GetResourceString("IDdateTime2", Array.Empty<string>());
        public static string idDateTimeUse => GetResourceString("idDateTimeUse", Array.Empty<string>());
        /// <summary>
        /// idDays, idHrs, idMin and idMths are independent keys. Each getter returns only the
        /// looked-up text, and nothing in this class joins that text with a number or any other
        /// string.
        /// </summary>
        public static string idDays => GetResourceString("idDays", Array.Empty<string>());
        public static string IDdefinition => GetResourceString("IDdefinition", Array.Empty<string>());
        public static string IDdeliveryPoint => GetResourceString("IDdeliveryPoint", Array.Empty<string>());
        public static string IDdensity => GetResourceString("IDdensity", Array.Empty<string>());
        public static string IDdensityUnits => GetResourceString("IDdensityUnits", Array.Empty<string>());
        public static string idDesc => GetResourceString("idDesc", Array.Empty<string>());
        public static string idDescKeywords => GetResourceString("idDescKeywords", Array.Empty<string>());
        /// <summary>
        /// idDesc, IDdescription and IDDescription2 are three different keys. The casing after "ID"
        /// differs between the last two, so each literal has to match its own property name
        /// exactly.
        /// </summary>
        public static string IDdescription => GetResourceString("IDdescription", Array.Empty<string>());
        public static string IDDescription2 => GetResourceString("IDDescription2", Array.Empty<string>());
        public static string IDdescriptor => GetResourceString("IDdescriptor", Array.Empty<string>());
        public static string IDDimension => GetResourceString("IDDimension", Array.Empty<string>());
        public static string IDdimensionName => GetResourceString("IDdimensionName", Array.Empty<string>());
        public static string IDdimensionSize => GetResourceString("IDdimensionSize", Array.Empty<string>());
        /// <summary>
        /// The getter body makes no decisions: the same key and the same empty array go to
        /// GetResourceString on every call. Any difference between two reads comes only from what
        /// that method returns.
        /// </summary>
        public static string idDisKey => GetResourceString("idDisKey", Array.Empty<string>());
        public static string IDDistance => GetResourceString("IDDistance", Array.Empty<string>());
        public static string IDdistributorFormat => GetResourceString("IDdistributorFormat", Array.Empty<string>());
        public static string IDdomainCode => GetResourceString("IDdomainCode", Array.Empty<string>());
        public static string IDdomainValue => GetResourceString("IDdomainValue", Array.Empty<string>());
        /// <summary>
        /// The entries from here to IDDQ_TopologicalConsistency form a block of seventeen IDDQ_
        /// keys. Each is a separate lookup, and the shared prefix is simply part of each key's
        /// text.
        /// </summary>
        public static string IDDQ_AbsoluteExternalPositionalAccuracy => GetResourceString("IDDQ_AbsoluteExternalPositionalAccuracy", Array.Empty<string>());
        public static string IDDQ_AccuracyOfATimeMeasurement => GetResourceString("IDDQ_AccuracyOfATimeMeasurement", Array.Empty<string>());
        public static string IDDQ_CompletenessCommission => GetResourceString("IDDQ_CompletenessCommission", Array.Empty<string>());
        public static string IDDQ_CompletenessOmission => GetResourceString("IDDQ_CompletenessOmission", Array.Empty<string>());
        public static string IDDQ_ConceptualConsistency => GetResourceString("IDDQ_ConceptualConsistency", Array.Empty<string>());
        public static string IDDQ_ConformanceResult => GetResourceString("IDDQ_ConformanceResult", Array.Empty<string>());
        public static string IDDQ_DomainConsistency => GetResourceString("IDDQ_DomainConsistency", Array.Empty<string>());
        public static string IDDQ_FormatConsistency => GetResourceString("IDDQ_FormatConsistency", Array.Empty<string>());
        public static string IDDQ_GriddedDataPositionalAccuracy => GetResourceString("IDDQ_GriddedDataPositionalAccuracy", Array.Empty<string>());
        public static string IDDQ_NonQuantitativeAttributeAccuracy => GetResourceString("IDDQ_NonQuantitativeAttributeAccuracy", Array.Empty<string>());
        public static string IDDQ_QuantitativeAttributeAccuracy => GetResourceString("IDDQ_QuantitativeAttributeAccuracy", Array.Empty<string>());
        public static string IDDQ_QuantitativeResult => GetResourceString("IDDQ_QuantitativeResult", Array.Empty<string>());
        public static string IDDQ_RelativeInternalPositionalAccuracy => GetResourceString("IDDQ_RelativeInternalPositionalAccuracy", Array.Empty<string>());
        public static string IDDQ_TemporalConsistency => GetResourceString("IDDQ_TemporalConsistency", Array.Empty<string>());
        public static string IDDQ_TemporalValidity => GetResourceString("IDDQ_TemporalValidity", Array.Empty<string>());
        public static string IDDQ_ThematicClassificationCorrectness => GetResourceString("IDDQ_ThematicClassificationCorrectness", Array.Empty<string>());
        public static string IDDQ_TopologicalConsistency => GetResourceString("IDDQ_TopologicalConsistency", Array.Empty<string>());
        /// <summary>
        /// idDs, idDsCharSet, idDsLang and idDsScle are four independent keys. A read of one never
        /// triggers a lookup for another.
        /// </summary>
        public static string idDs => GetResourceString("idDs", Array.Empty<string>());
        public static string idDsCharSet => GetResourceString("idDsCharSet", Array.Empty<string>());
        public static string idDsLang => GetResourceString("idDsLang", Array.Empty<string>());
        public static string idDsScle => GetResourceString("idDsScle", Array.Empty<string>());
        /// <summary>
        /// Like IDnorthBoundLatitude further down, this property is typed string and yields
        /// looked-up text, not a coordinate number. Nothing in this class computes or converts
        /// numeric values.
        /// </summary>
        public static string IDeastBoundLongitude => GetResourceString("IDeastBoundLongitude", Array.Empty<string>());
        public static string IDEdition => GetResourceString("IDEdition", Array.Empty<string>());
        public static string IDeditionDate => GetResourceString("IDeditionDate", Array.Empty<string>());
        public static string IDelectronicMailAddress => GetResourceString("IDelectronicMailAddress", Array.Empty<string>());
        public static string IDElementname => GetResourceString("IDElementname", Array.Empty<string>());
        public static string IDendPosition => GetResourceString("IDendPosition", Array.Empty<string>());
        public static string IDerrorStatistic => GetResourceString("IDerrorStatistic", Array.Empty<string>());
        public static string IDevaluationMethodDescription => GetResourceString("IDevaluationMethodDescription", Array.Empty<string>());
        public static string IDevaluationMethodType => GetResourceString("IDevaluationMethodType", Array.Empty<string>());
        public static string IDevaluationProcedure => GetResourceString("IDevaluationProcedure", Array.Empty<string>());
        public static string IDexplanation => GetResourceString("IDexplanation", Array.Empty<string>());
        public static string IDExtdescription => GetResourceString("IDExtdescription", Array.Empty<string>());
        /// <summary>
        /// IDExtent, IDextentTypeCode, IDextentTypeCode2 and IDextentTypeCode4 are each passed as
        /// their full literal. The numeric endings are key text, so a caller cannot pick a variant
        /// by number.
        /// </summary>
        public static string IDExtent => GetResourceString("IDExtent", Array.Empty<string>());
        public static string IDextentTypeCode => GetResourceString("IDextentTypeCode", Array.Empty<string>());
        public static string IDextentTypeCode2 => GetResourceString("IDextentTypeCode2", Array.Empty<string>());
        public static string IDextentTypeCode4 => GetResourceString("IDextentTypeCode4", Array.Empty<string>());
        /// <summary>
        /// This block of six IDEX_ entries runs through IDEX_VerticalExtent. Each getter asks for
        /// its own key, and the shared prefix groups them only in the source text.
        /// </summary>
        public static string IDEX_BoundingPolygon => GetResourceString("IDEX_BoundingPolygon", Array.Empty<string>());
        public static string IDEX_GeographicBoundingBox => GetResourceString("IDEX_GeographicBoundingBox", Array.Empty<string>());
        public static string IDEX_GeographicDescription => GetResourceString("IDEX_GeographicDescription", Array.Empty<string>());
        public static string IDEX_SpatialTemporalExtent => GetResourceString("IDEX_SpatialTemporalExtent", Array.Empty<string>());
        public static string IDEX_TemporalExtent => GetResourceString("IDEX_TemporalExtent", Array.Empty<string>());
        public static string IDEX_VerticalExtent => GetResourceString("IDEX_VerticalExtent", Array.Empty<string>());
        public static string IDFax => GetResourceString("IDFax", Array.Empty<string>());
        /// <summary>
        /// idFeat and idFeatInst are separate keys. The second is not derived from the first, and
        /// reading one does not affect the other.
        /// </summary>
        public static string idFeat => GetResourceString("idFeat", Array.Empty<string>());
        public static string idFeatInst => GetResourceString("idFeatInst", Array.Empty<string>());
        public static string IDfeatureCatalogueCitation => GetResourceString("IDfeatureCatalogueCitation", Array.Empty<string>());
        public static string IDfeatureTypes => GetResourceString("IDfeatureTypes", Array.Empty<string>());
        public static string IDfees => GetResourceString("IDfees", Array.Empty<string>());
        public static string IDfileDecompressionTechnique => GetResourceString("IDfileDecompressionTechnique", Array.Empty<string>());
        public static string idFileDesc => GetResourceString("idFileDesc", Array.Empty<string>());
        public static string idFileName => GetResourceString("idFileName", Array.Empty<string>());
        public static string idFileType => GetResourceString("idFileType", Array.Empty<string>());
        public static string IDfilmDistortionInformationAvailability => GetResourceString("IDfilmDistortionInformationAvailability", Array.Empty<string>());
        /// <summary>
        /// IDFormat, IDFormatname and IDFormatversion differ only by their endings. Each sends its
        /// complete name, so removing one leaves the others unchanged.
        /// </summary>
        public static string IDFormat => GetResourceString("IDFormat", Array.Empty<string>());
        public static string IDFormatname => GetResourceString("IDFormatname", Array.Empty<string>());
        public static string IDFormatversion => GetResourceString("IDFormatversion", Array.Empty<string>());
        public static string IDfunction => GetResourceString("IDfunction", Array.Empty<string>());
        public static string IDGeogExtent => GetResourceString("IDGeogExtent", Array.Empty<string>());
        public static string IDgeographicIdentifier => GetResourceString("IDgeographicIdentifier", Array.Empty<string>());
        public static string IDgeometricObjectCount => GetResourceString("IDgeometricObjectCount", Array.Empty<string>());
        public static string IDgeometricObjectType => GetResourceString("IDgeometricObjectType", Array.Empty<string>());
        public static string IDGeometry => GetResourceString("IDGeometry", Array.Empty<string>());
        public static string IDgeoreferencedParameters => GetResourceString("IDgeoreferencedParameters", Array.Empty<string>());
        /// <summary>
        /// Adjacent entries such as idGraphicOverview and IDgraphicsFile differ in prefix casing as
        /// well as wording. Keep each literal tied to its own property name rather than to its
        /// neighbours.
        /// </summary>
        public static string idGraphicOverview => GetResourceString("idGraphicOverview", Array.Empty<string>());
        public static string IDgraphicsFile => GetResourceString("IDgraphicsFile", Array.Empty<string>());
        public static string idGrdSampleDist => GetResourceString("idGrdSampleDist", Array.Empty<string>());
        public static string IDhoursOfService => GetResourceString("IDhoursOfService", Array.Empty<string>());
        public static string idHowResUsed => GetResourceString("idHowResUsed", Array.Empty<string>());
        /// <summary>
        /// idHowResUsed and idHowToResUsed are two distinct keys. A caller reading one gets only
        /// the value for that exact string.
        /// </summary>
        public static string idHowToResUsed => GetResourceString("idHowToResUsed", Array.Empty<string>());
        public static string idHrs => GetResourceString("idHrs", Array.Empty<string>());
        public static string IDidentifier => GetResourceString("IDidentifier", Array.Empty<string>());
        public static string IDilluminationAzimuthAngle => GetResourceString("IDilluminationAzimuthAngle", Array.Empty<string>());
        public static string IDilluminationElevationAngle => GetResourceString("IDilluminationElevationAngle", Array.Empty<string>());
        public static string IDimageQualityCode => GetResourceString("IDimageQualityCode", Array.Empty<string>());
        public static string IDimagingCondition => GetResourceString("IDimagingCondition", Array.Empty<string>());
        public static string IDincludedWithDataset => GetResourceString("IDincludedWithDataset", Array.Empty<string>());
        public static string IDindividualName => GetResourceString("IDindividualName", Array.Empty<string>());
        /// <summary>
        /// After the prefix, IDISBN and IDISSN are all capitals. The literal keeps that casing
        /// exactly, so it matches the property name.
        /// </summary>
        public static string IDISBN => GetResourceString("IDISBN", Array.Empty<string>());
        public static string IDISSN => GetResourceString("IDISSN", Array.Empty<string>());
        public static string IDIssue => GetResourceString("IDIssue", Array.Empty<string>());
        public static string idKeywords => GetResourceString("idKeywords", Array.Empty<string>());
        public static string IDlanguage => GetResourceString("IDlanguage", Array.Empty<string>());
        public static string idLastUpdate => GetResourceString("idLastUpdate", Array.Empty<string>());
        public static string idLegConst => GetResourceString("idLegConst", Array.Empty<string>());
        /// <summary>
        /// idUserNote sits among the idL entries. The order of declaration has no effect on any
        /// lookup, so a new entry can go anywhere in the class body.
        /// </summary>
        public static string idUserNote => GetResourceString("idUserNote", Array.Empty<string>());
        public static string IDlensDistortionInformationAvailability => GetResourceString("IDlensDistortionInformationAvailability", Array.Empty<string>());
        public static string IDlevel => GetResourceString("IDlevel", Array.Empty<string>());
        public static string idLimOfUse => GetResourceString("idLimOfUse", Array.Empty<string>());
        public static string IDlinkage => GetResourceString("IDlinkage", Array.Empty<string>());
        /// <summary>
        /// The four IDLI_ entries run through IDLI_SourceData. Each is an independent lookup, and
        /// the underscore is part of every key.
        /// </summary>
        public static string IDLI_Lineage => GetResourceString("IDLI_Lineage", Array.Empty<string>());
        public static string IDLI_ProcessStep => GetResourceString("IDLI_ProcessStep", Array.Empty<string>());
        public static string IDLI_Source => GetResourceString("IDLI_Source", Array.Empty<string>());
        public static string IDLI_SourceData => GetResourceString("IDLI_SourceData", Array.Empty<string>());
        public static string IDLongWavelength => GetResourceString("IDLongWavelength", Array.Empty<string>());
        public static string idMaint => GetResourceString("idMaint", Array.Empty<string>());
        public static string IDmaximumOccurrence => GetResourceString("IDmaximumOccurrence", Array.Empty<string>());
        public static string IDmaximumValue => GetResourceString("IDmaximumValue", Array.Empty<string>());
        /// <summary>
        /// The four idMD keys use a lowercase prefix. The eight IDMD_ keys that follow use an
        /// uppercase prefix and an underscore. Both forms are passed exactly as written.
        /// </summary>
        public static string idMDCharSet => GetResourceString("idMDCharSet", Array.Empty<string>());
        public static string idMDConstraints => GetResourceString("idMDConstraints", Array.Empty<string>());
        public static string idMDIdent => GetResourceString("idMDIdent", Array.Empty<string>());
        public static string idMDLang => GetResourceString("idMDLang", Array.Empty<string>());
        public static string IDMD_Band => GetResourceString("IDMD_Band", Array.Empty<string>());
        public static string IDMD_DigitalTransferOptions => GetResourceString("IDMD_DigitalTransferOptions", Array.Empty<string>());
        public static string IDMD_Distributor => GetResourceString("IDMD_Distributor", Array.Empty<string>());
        public static string IDMD_ExtendedElementInformation => GetResourceString("IDMD_ExtendedElementInformation", Array.Empty<string>());
        public static string IDMD_GeometricObjects => GetResourceString("IDMD_GeometricObjects", Array.Empty<string>());
        public static string IDMD_Medium => GetResourceString("IDMD_Medium", Array.Empty<string>());
        public static string IDMD_RangeDimension => GetResourceString("IDMD_RangeDimension", Array.Empty<string>());
        public static string IDMD_StandardOrderProcess => GetResourceString("IDMD_StandardOrderProcess", Array.Empty<string>());
        public static string IDmeasureDescription => GetResourceString("IDmeasureDescription", Array.Empty<string>());
        public static string IDmeasureIdentification => GetResourceString("IDmeasureIdentification", Array.Empty<string>());
        public static string IDmediumFormat => GetResourceString("IDmediumFormat", Array.Empty<string>());
        public static string IDmediumNote => GetResourceString("IDmediumNote", Array.Empty<string>());
        /// <summary>
        /// idMin and IDminimumValue share letters but not casing or wording. Each getter requests
        /// only its own key, so they never collide.
        /// </summary>
        public static string idMin => GetResourceString("idMin", Array.Empty<string>());
        public static string IDminimumValue => GetResourceString("IDminimumValue", Array.Empty<string>());
        public static string idMths => GetResourceString("idMths", Array.Empty<string>());
        /// <summary>
        /// IDname, IDname2 and IDName3 are three separate keys. The third capitalises the N while
        /// the first two do not, so each literal must follow its own property name exactly.
        /// </summary>
        public static string IDname => GetResourceString("IDname", Array.Empty<string>());
        public static string IDname2 => GetResourceString("IDname2", Array.Empty<string>());
        public static string IDName3 => GetResourceString("IDName3", Array.Empty<string>());
        public static string idNameMDStand => GetResourceString("idNameMDStand", Array.Empty<string>());
        public static string IDnameOfMeasure => GetResourceString("IDnameOfMeasure", Array.Empty<string>());
        public static string IDnorthBoundLatitude => GetResourceString("IDnorthBoundLatitude", Array.Empty<string>());
        public static string idNumDim => GetResourceString("idNumDim", Array.Empty<string>());
        public static string IDObligation => GetResourceString("IDObligation", Array.Empty<string>());
        public static string IDoffset => GetResourceString("IDoffset", Array.Empty<string>());
        public static string IDorderingInstructions => GetResourceString("IDorderingInstructions", Array.Empty<string>());
        public static string IDorganisationName => GetResourceString("IDorganisationName", Array.Empty<string>());
        public static string IDorientationParameterAvailability => GetResourceString("IDorientationParameterAvailability", Array.Empty<string>());
        public static string IDorientationParameterDescription => GetResourceString("IDorientationParameterDescription", Array.Empty<string>());
        /// <summary>
        /// idOther, idOtherConst and idOtherMaintReq are independent. The longer names do not
        /// extend or include the value returned for idOther.
        /// </summary>
        public static string idOther => GetResourceString("idOther", Array.Empty<string>());
        public static string IDotherCitationDetails => GetResourceString("IDotherCitationDetails", Array.Empty<string>());
        public static string idOtherConst => GetResourceString("idOtherConst", Array.Empty<string>());
        public static string idOtherMaintReq => GetResourceString("idOtherMaintReq", Array.Empty<string>());
        public static string IDPage => GetResourceString("IDPage", Array.Empty<string>());
        public static string IDparameterCitation => GetResourceString("IDparameterCitation", Array.Empty<string>());
        public static string IDparentEntity => GetResourceString("IDparentEntity", Array.Empty<string>());
        public static string idParIdent => GetResourceString("idParIdent", Array.Empty<string>());
        /// <summary>
        /// Short keys such as IDpass work the same way as long ones: the literal equals the name,
        /// and the empty array is the only other argument.
        /// </summary>
        public static string IDpass => GetResourceString("IDpass", Array.Empty<string>());
        public static string IDpeakResponse => GetResourceString("IDpeakResponse", Array.Empty<string>());
        public static string idPlaceKeywords => GetResourceString("idPlaceKeywords", Array.Empty<string>());
        public static string IDplannedAvailableDateTime => GetResourceString("IDplannedAvailableDateTime", Array.Empty<string>());
        public static string IDportrayalCatalogueCitation => GetResourceString("IDportrayalCatalogueCitation", Array.Empty<string>());
        public static string IDpositionName => GetResourceString("IDpositionName", Array.Empty<string>());
        public static string IDpostalCode => GetResourceString("IDpostalCode", Array.Empty<string>());
        public static string IDpresentationForm => GetResourceString("IDpresentationForm", Array.Empty<string>());
        public static string idProcEnv => GetResourceString("idProcEnv", Array.Empty<string>());
        public static string IDprocessingLevelCode => GetResourceString("IDprocessingLevelCode", Array.Empty<string>());
        public static string IDprotocol => GetResourceString("IDprotocol", Array.Empty<string>());
        public static string idPurpose => GetResourceString("idPurpose", Array.Empty<string>());
        public static string IDradiometricCalibrationDataAvailability => GetResourceString("IDradiometricCalibrationDataAvailability", Array.Empty<string>());
        /// <summary>
        /// IDRationale and IDrationale2 differ in the casing of the letter after "ID" as well as
        /// the trailing digit. Each literal has to match its own property name.
        /// </summary>
        public static string IDRationale => GetResourceString("IDRationale", Array.Empty<string>());
        public static string IDrationale2 => GetResourceString("IDrationale2", Array.Empty<string>());
        public static string IDreferenceSystemIdentifier => GetResourceString("IDreferenceSystemIdentifier", Array.Empty<string>());
        public static string idResConst => GetResourceString("idResConst", Array.Empty<string>());
        public static string idResMaint => GetResourceString("idResMaint", Array.Empty<string>());
        public static string IDresolution => GetResourceString("IDresolution", Array.Empty<string>());
        public static string IDresourceFormat => GetResourceString("IDresourceFormat", Array.Empty<string>());
        /// <summary>
        /// IDResvalue is a single key with this exact casing. The getter returns the text found for
        /// it, not a computed value.
        /// </summary>
        public static string IDResvalue => GetResourceString("IDResvalue", Array.Empty<string>());
        public static string IDrule => GetResourceString("IDrule", Array.Empty<string>());
        public static string idScaleDem => GetResourceString("idScaleDem", Array.Empty<string>());
        public static string IDscaleFactor => GetResourceString("IDscaleFactor", Array.Empty<string>());
        public static string IDschemaAscii => GetResourceString("IDschemaAscii", Array.Empty<string>());
        public static string IDschemaLanguage => GetResourceString("IDschemaLanguage", Array.Empty<string>());
        /// <summary>
        /// IDScope and the three idScope entries that follow are separate lookups. Their shared
        /// stem is part of each key's text and is not used for matching by prefix.
        /// </summary>
        public static string IDScope => GetResourceString("IDScope", Array.Empty<string>());
        public static string idScopeDesc => GetResourceString("idScopeDesc", Array.Empty<string>());
        public static string idScopeName => GetResourceString("idScopeName", Array.Empty<string>());
        /// <summary>
        /// Like every entry above, this getter reads no instance data and stores nothing. The order
        /// in which properties are read, and how often, has no effect on what any of them request.
        /// </summary>
        public static string idScopeOfMDDesc => GetResourceString("idScopeOfMDDesc", Array.Empty<string>());
    }
}
