/*
 * Declares string constants that give code a named identifier for each stored field or key string,
 * in place of a bare literal. There is no state, no method and no call order: every member is a
 * const string fixed when the code is compiled. In the first and largest block, each value repeats
 * its identifier exactly. The later blocks, grouped under short heading comments, break that rule:
 * values drop identifier prefixes, switch to mixed case, move digits, or are shortened. The exact
 * value, not the identifier, is the text that any comparison or lookup sees.
 */
namespace ArcGIS.Desktop.Aviation
{
  /// <summary>
  /// Every member is a const string, and C# treats const fields as static, so they are read through
  /// the type name and never through an instance. Constants from another assembly are copied into
  /// the caller when it is built. If a value here changes, callers built against the old value keep
  /// using it until they are rebuilt. Renaming an identifier changes no stored text; changing a
  /// value changes what gets matched. Const strings can also be used as switch case labels and
  /// attribute arguments.
  /// </summary>
  public class AeroFieldNames
  {
    /// <summary>
    /// From here through DATASOURCE_TXT, each value repeats its identifier letter for letter, in
    /// upper case, so the identifier can be read as the stored text. Most names end in a suffix
    /// such as _CODE, _TXT, _ID, _VAL, _UOM, _DATE or _TYPE, and related names share a stem. For
    /// example, ALTITUDE_CODE, ALTITUDE_UOM and ALTITUDE_VAL all begin with ALTITUDE. A few names,
    /// such as GFID, MID, RID, SHAPE and OBJECTID, carry no suffix, so the suffix alone cannot be
    /// relied on to group names.
    /// </summary>
    public const string ABANDONED_CODE = "ABANDONED_CODE";
    public const string ABBRIT = "ABBRIT";
    public const string ACFTCAP_CODE = "ACFTCAP_CODE";
    public const string ACLDESCR_TXT = "ACLDESCR_TXT";
    public const string ACTIVITY_CODE = "ACTIVITY_CODE";
    public const string ADDITIONALEQUIP_CODE = "ADDITIONALEQUIP_CODE";
    public const string ADDRESSCITY_TXT = "ADDRESSCITY_TXT";
    public const string ADDRESSCOUNTRY_TXT = "ADDRESSCOUNTRY_TXT";
    public const string ADDRESSEE_CODE = "ADDRESSEE_CODE";
    public const string ADDRESSEE_ID = "ADDRESSEE_ID";
    public const string ADDRESSSTATEPROVINCE_TXT = "ADDRESSSTATEPROVINCE_TXT";
    public const string ADDRESS_ID = "ADDRESS_ID";
    public const string ADDRESS_TXT = "ADDRESS_TXT";
    public const string ADHPOPERATIONTYPE_CODE = "ADHPOPERATIONTYPE_CODE";
    public const string ADHPSURFACEAREA_ID = "ADHPSURFACEAREA_ID";
    public const string ADHPSURFACELINE_ID = "ADHPSURFACELINE_ID";
    public const string ADHPSURFACEPOINT_ID = "ADHPSURFACEPOINT_ID";
    /// <summary>
    /// ADHPTHRESHOLD1_ID, ADHPTHRESHOLD2_ID and ADHPTHRESHOLD_ID are three separate strings. The
    /// digit sits inside the stem, before _ID, so removing the digit from one of them gives the
    /// third name, not a shared one.
    /// </summary>
    public const string ADHPTHRESHOLD1_ID = "ADHPTHRESHOLD1_ID";
    public const string ADHPTHRESHOLD2_ID = "ADHPTHRESHOLD2_ID";
    public const string ADHPTHRESHOLD_ID = "ADHPTHRESHOLD_ID";
    public const string ADHPUSAGELIM_ID = "ADHPUSAGELIM_ID";
    public const string ADHP_ID = "ADHP_ID";
    public const string ADIZ_CODE = "ADIZ_CODE";
    public const string ADMINNAME_TXT = "ADMINNAME_TXT";
    public const string AIRCRAFTCATEGORY_CODE = "AIRCRAFTCATEGORY_CODE";
    public const string AIRCRAFTCHARACTERISTIC_ID = "AIRCRAFTCHARACTERISTIC_ID";
    public const string AIRSPACE_ID = "AIRSPACE_ID";
    public const string AIRSPACEDESC_ID = "AIRSPACEDESC_ID";
    public const string ALTERNATE_CODE = "ALTERNATE_CODE";
    public const string ALTITUDEDESC_TXT = "ALTITUDEDESC_TXT";
    /// <summary>
    /// The ALTITUDE stem has _CODE, _UOM and _VAL forms, and ALTITUDEREFERENCE_CODE and
    /// ALTITUDEDESC_TXT are also separate strings. Matching on the stem prefix "ALTITUDE" alone
    /// would catch all five names.
    /// </summary>
    public const string ALTITUDEREFERENCE_CODE = "ALTITUDEREFERENCE_CODE";
    public const string ALTITUDE_CODE = "ALTITUDE_CODE";
    public const string ALTITUDE_UOM = "ALTITUDE_UOM";
    public const string ALTITUDE_VAL = "ALTITUDE_VAL";
    /// <summary>
    /// ANGLEFM_VAL and ANGLETO_VAL are a pair that differ only in the FM/TO part. Swapping them
    /// changes which stored value is read, and no type check would catch that, because both are
    /// plain strings.
    /// </summary>
    public const string ANGLEFM_VAL = "ANGLEFM_VAL";
    public const string ANGLETO_VAL = "ANGLETO_VAL";
    public const string ANGULAR_UOM = "ANGULAR_UOM";
    public const string APPROACHCOURSE_VAL = "APPROACHCOURSE_VAL";
    public const string APPROACHDISTFTHRESHOLD_VAL = "APPROACHDISTFTHRESHOLD_VAL";
    public const string APPROACHDIVERGENCE_VAL = "APPROACHDIVERGENCE_VAL";
    public const string APPROACHEXTENDEDLENGTH_VAL = "APPROACHEXTENDEDLENGTH_VAL";
    public const string APPROACHLENGTHFINEDGE_VAL = "APPROACHLENGTHFINEDGE_VAL";
    public const string APPROACHLENGTH_VAL = "APPROACHLENGTH_VAL";
    public const string APPROACHSLOPE_VAL = "APPROACHSLOPE_VAL";
    public const string APPROACHTYPE_CODE = "APPROACHTYPE_CODE";
    public const string APPROACH_TXT = "APPROACH_TXT";
    public const string ARCDIRECTION_CODE = "ARCDIRECTION_CODE";
    public const string ARROWDIRECTION_CODE = "ARROWDIRECTION_CODE";
    public const string ARSTDVCDESCRIPTION_TXT = "ARSTDVCDESCRIPTION_TXT";
    public const string ATSROUTE_ID = "ATSROUTE_ID";
    public const string AUWWEIGHT_UOM = "AUWWEIGHT_UOM";
    public const string AUWWEIGHT_VAL = "AUWWEIGHT_VAL";
    public const string AVAILABILITY_ID = "AVAILABILITY_ID";
    public const string AWYSTRUCTURE_CODE = "AWYSTRUCTURE_CODE";
    public const string AXISBEARING_VAL = "AXISBEARING_VAL";
    public const string BALKEDLANDINGDISTFTHRSHLD_VAL = "BALKEDLANDINGDISTFTHRSHLD_VAL";
    public const string BALKEDLANDINGDIVERGENCE_VAL = "BALKEDLANDINGDIVERGENCE_VAL";
    public const string BALKEDLANDINGLENGTH_VAL = "BALKEDLANDINGLENGTH_VAL";
    public const string BALKEDLANDINGSLOPE_VAL = "BALKEDLANDINGSLOPE_VAL";
    public const string BANKANGLE_VAL = "BANKANGLE_VAL";
    public const string BEARINGANGLE_TYPE = "BEARINGANGLE_TYPE";
    public const string BEARING_CODE = "BEARING_CODE";
    public const string BEARING_VAL = "BEARING_VAL";
    public const string BOTTOMLABEL_TXT = "BOTTOMLABEL_TXT";
    public const string CALLSIGN_TXT = "CALLSIGN_TXT";
    /// <summary>
    /// CARDINALDIRECTION_CODE and CARDINALDIR_CODE are two separate strings with the same _CODE
    /// suffix. One is not an alias of the other, so code written for one will not match data stored
    /// under the other.
    /// </summary>
    public const string CARDINALDIRECTION_CODE = "CARDINALDIRECTION_CODE";
    public const string CARDINALDIR_CODE = "CARDINALDIR_CODE";
    public const string CARTOANGLE_VAL = "CARTOANGLE_VAL";
    public const string CARTOMODIFIED_CODE = "CARTOMODIFIED_CODE";
    public const string CARTONOTES_TXT = "CARTONOTES_TXT";
    public const string CARTOROTATION_VAL = "CARTOROTATION_VAL";
    public const string CATEGORYTYPE_CODE = "CATEGORYTYPE_CODE";
    public const string CATEGORY_CODE = "CATEGORY_CODE";
    public const string CATREFERENCE_CODE = "CATREFERENCE_CODE";
    public const string CAT_CODE = "CAT_CODE";
    public const string CDR_TXT = "CDR_TXT";
    public const string CERTIFICATIONEXPIRATION_DATE = "CERTIFICATIONEXPIRATION_DATE";
    public const string CERTIFICATION_DATE = "CERTIFICATION_DATE";
    public const string CERTIFIEDICAO_CODE = "CERTIFIEDICAO_CODE";
    public const string CERTIFIEDICAO_TXT = "CERTIFIEDICAO_TXT";
    public const string CHANNEL_TXT = "CHANNEL_TXT";
    public const string CHANNEL_VAL = "CHANNEL_VAL";
    /// <summary>
    /// CHAR1_TXT, CHAR2_TXT and CHAR3_TXT form a numbered series with the digit before the suffix.
    /// Building one with string concatenation needs "CHAR" + n + "_TXT"; adding the digit at the
    /// end, as in "CHAR_TXT1", gives none of these values.
    /// </summary>
    public const string CHAR1_TXT = "CHAR1_TXT";
    public const string CHAR2_TXT = "CHAR2_TXT";
    public const string CHAR3_TXT = "CHAR3_TXT";
    public const string CHARACTERISTICDESCRIPTION_TXT = "CHARACTERISTICDESCRIPTION_TXT";
    public const string CHARTPROFILE_CODE = "CHARTPROFILE_CODE";
    public const string CHARTTYPE_CODE = "CHARTTYPE_CODE";
    public const string CHARTID_TXT = "CHARTID_TXT";
    public const string CHILD_ID = "CHILD_ID";
    public const string CIRCLINGIDENT_TXT = "CIRCLINGIDENT_TXT";
    public const string CIVILROUTE_CODE = "CIVILROUTE_CODE";
    public const string CLASSACFT_CODE = "CLASSACFT_CODE";
    public const string CLASSWINGSPAN_CODE = "CLASSWINGSPAN_CODE";
    public const string CLASS_CODE = "CLASS_CODE";
    public const string CLEARANCETYPE_CODE = "CLEARANCETYPE_CODE";
    public const string CLEARANCE_UOM = "CLEARANCE_UOM";
    public const string CLEARANCE_VAL = "CLEARANCE_VAL";
    public const string CLIENTKEY_ID = "CLIENTKEY_ID";
    public const string CLIMBGRADIENT_VAL = "CLIMBGRADIENT_VAL";
    public const string CODE_ID = "CODE_ID";
    public const string CODINGSTANDARD_CODE = "CODINGSTANDARD_CODE";
    public const string COLLOCATEDGROUP_CODE = "COLLOCATEDGROUP_CODE";
    public const string COLOR_CODE = "COLOR_CODE";
    public const string COLUMNREMARKS_TXT = "COLUMNREMARKS_TXT";
    public const string COMBTIL_CODE = "COMBTIL_CODE";
    public const string COMBWEF_CODE = "COMBWEF_CODE";
    public const string COMFAILDESCRIPTION_TXT = "COMFAILDESCRIPTION_TXT";
    public const string COMMEQUIPMENT_CODE = "COMMEQUIPMENT_CODE";
    public const string COMNAME_TXT = "COMNAME_TXT";
    public const string COMPASSROTATE_VAL = "COMPASSROTATE_VAL";
    public const string COMPONENT_CODE = "COMPONENT_CODE";
    public const string COMPOSITION_CODE = "COMPOSITION_CODE";
    public const string CONDITION_CODE = "CONDITION_CODE";
    public const string CONICALHEIGHT_VAL = "CONICALHEIGHT_VAL";
    public const string CONICALOFFSET_VAL = "CONICALOFFSET_VAL";
    public const string CONICALSLOPE_VAL = "CONICALSLOPE_VAL";
    public const string CONTROLLINGAGENCY_TXT = "CONTROLLINGAGENCY_TXT";
    public const string COPDIST_VAL = "COPDIST_VAL";
    public const string COPTERTRACK_VAL = "COPTERTRACK_VAL";
    public const string CORRIDORFLAG_CODE = "CORRIDORFLAG_CODE";
    public const string COUNTRY_TXT = "COUNTRY_TXT";
    public const string COURSEREVERSEINSTRUC_TXT = "COURSEREVERSEINSTRUC_TXT";
    public const string COURSEWIDTH_VAL = "COURSEWIDTH_VAL";
    public const string COURSE_VAL = "COURSE_VAL";
    public const string CRC_TXT = "CRC_TXT";
    public const string CREATION_DATE = "CREATION_DATE";
    public const string CRUISELEVELFLIPPED_CODE = "CRUISELEVELFLIPPED_CODE";
    public const string CRUISELEVEL_CODE = "CRUISELEVEL_CODE";
    public const string DATESTAMP_DATE = "DATESTAMP_DATE";
    public const string DATUM_CODE = "DATUM_CODE";
    public const string DAYPERIOD_CODE = "DAYPERIOD_CODE";
    public const string DAYSAVINGS_CODE = "DAYSAVINGS_CODE";
    public const string DAYTIL_CODE = "DAYTIL_CODE";
    public const string DAY_CODE = "DAY_CODE";
    public const string DAY_DATE = "DAY_DATE";
    public const string DECLAREDDISTANCETYPE_CODE = "DECLAREDDISTANCETYPE_CODE";
    public const string DECLINATION_VAL = "DECLINATION_VAL";
    public const string DEGREESPACING_CODE = "DEGREESPACING_CODE";
    public const string DERIVED_CODE = "DERIVED_CODE";
    public const string DESCRDISTVERT_CODE = "DESCRDISTVERT_CODE";
    public const string DESCRIPTION_TXT = "DESCRIPTION_TXT";
    public const string DESCRTYPE_TXT = "DESCRTYPE_TXT";
    public const string DESCR_TXT = "DESCR_TXT";
    public const string DESIGNATEDPOINT_ID = "DESIGNATEDPOINT_ID";
    public const string DESIGNATOR_TXT = "DESIGNATOR_TXT";
    public const string DESIGNCRITERIA_CODE = "DESIGNCRITERIA_CODE";
    public const string DESIGPNTFLOVER_CODE = "DESIGPNTFLOVER_CODE";
    public const string DESIGPNTMCA_CODE = "DESIGPNTMCA_CODE";
    public const string DESIGPNTMRA_CODE = "DESIGPNTMRA_CODE";
    public const string DIMENSION_UOM = "DIMENSION_UOM";
    public const string DIRECTIONIDENT_TXT = "DIRECTIONIDENT_TXT";
    public const string DIRECTION_CODE = "DIRECTION_CODE";
    public const string DIRTURN_CODE = "DIRTURN_CODE";
    public const string DISPLACED_CODE = "DISPLACED_CODE";
    public const string DISPLACEMENT_UOM = "DISPLACEMENT_UOM";
    public const string DISPLACEMENT_VAL = "DISPLACEMENT_VAL";
    /// <summary>
    /// DISTANCE1_VAL and DISTANCE2_VAL place their digit before _VAL, like the CHAR series, and sit
    /// beside DISTANCE_VAL, which has no digit. Together they are three distinct strings.
    /// </summary>
    public const string DISTANCE1_VAL = "DISTANCE1_VAL";
    public const string DISTANCE2_VAL = "DISTANCE2_VAL";
    public const string DISTANCEALONGCENTERLINE_VAL = "DISTANCEALONGCENTERLINE_VAL";
    public const string DISTANCETOCENTERLINE_VAL = "DISTANCETOCENTERLINE_VAL";
    public const string DISTANCE_TYPE = "DISTANCE_TYPE";
    public const string DISTANCE_UOM = "DISTANCE_UOM";
    public const string DISTANCE_VAL = "DISTANCE_VAL";
    /// <summary>
    /// DISTHORIZ_UOM and DISTHORZ_UOM are both defined and differ by a single letter, I. Only
    /// DISTHORZ has a matching _VAL entry, DISTHORZ_VAL, so pairing by stem links DISTHORZ_VAL with
    /// DISTHORZ_UOM and leaves DISTHORIZ_UOM without a _VAL sibling.
    /// </summary>
    public const string DISTHORIZ_UOM = "DISTHORIZ_UOM";
    public const string DISTHORZ_UOM = "DISTHORZ_UOM";
    public const string DISTHORZ_VAL = "DISTHORZ_VAL";
    public const string DISTINNER_VAL = "DISTINNER_VAL";
    public const string DISTLENCOP_UOM = "DISTLENCOP_UOM";
    public const string DISTOUTER_VAL = "DISTOUTER_VAL";
    /// <summary>
    /// From here through DISTVERT_VAL, eight stems each appear as a _CODE, _UOM and _VAL triple, 24
    /// constants in all. The stems are DISTVERTLOWERLIMIT, DISTVERTLOWER, DISTVERTLOWOVRDE,
    /// DISTVERTMAX, DISTVERTMIN, DISTVERTUPPERLIMIT, DISTVERTUPPER and DISTVERT. Because
    /// DISTVERTLOWER is a prefix of DISTVERTLOWERLIMIT, a StartsWith test on "DISTVERTLOWER"
    /// matches both stems; telling them apart needs the full value.
    /// </summary>
    public const string DISTVERTLOWERLIMIT_CODE = "DISTVERTLOWERLIMIT_CODE";
    public const string DISTVERTLOWERLIMIT_UOM = "DISTVERTLOWERLIMIT_UOM";
    public const string DISTVERTLOWERLIMIT_VAL = "DISTVERTLOWERLIMIT_VAL";
    public const string DISTVERTLOWER_CODE = "DISTVERTLOWER_CODE";
    public const string DISTVERTLOWER_UOM = "DISTVERTLOWER_UOM";
    public const string DISTVERTLOWER_VAL = "DISTVERTLOWER_VAL";
    public const string DISTVERTLOWOVRDE_CODE = "DISTVERTLOWOVRDE_CODE";
    public const string DISTVERTLOWOVRDE_UOM = "DISTVERTLOWOVRDE_UOM";
    public const string DISTVERTLOWOVRDE_VAL = "DISTVERTLOWOVRDE_VAL";
    public const string DISTVERTMAX_CODE = "DISTVERTMAX_CODE";
    public const string DISTVERTMAX_UOM = "DISTVERTMAX_UOM";
    public const string DISTVERTMAX_VAL = "DISTVERTMAX_VAL";
    public const string DISTVERTMIN_CODE = "DISTVERTMIN_CODE";
    public const string DISTVERTMIN_UOM = "DISTVERTMIN_UOM";
    public const string DISTVERTMIN_VAL = "DISTVERTMIN_VAL";
    public const string DISTVERTUPPERLIMIT_CODE = "DISTVERTUPPERLIMIT_CODE";
    public const string DISTVERTUPPERLIMIT_UOM = "DISTVERTUPPERLIMIT_UOM";
    public const string DISTVERTUPPERLIMIT_VAL = "DISTVERTUPPERLIMIT_VAL";
    public const string DISTVERTUPPER_CODE = "DISTVERTUPPER_CODE";
    public const string DISTVERTUPPER_UOM = "DISTVERTUPPER_UOM";
    public const string DISTVERTUPPER_VAL = "DISTVERTUPPER_VAL";
    public const string DISTVERT_CODE = "DISTVERT_CODE";
    public const string DISTVERT_UOM = "DISTVERT_UOM";
    public const string DISTVERT_VAL = "DISTVERT_VAL";
    /// <summary>
    /// DIST_VAL, DISTANCE_VAL and DMEDIST_VAL are different strings even though they share letters.
    /// Only an exact, full-string comparison tells them apart.
    /// </summary>
    public const string DIST_VAL = "DIST_VAL";
    public const string DME_CODE = "DME_CODE";
    public const string DMEDIST_VAL = "DMEDIST_VAL";
    public const string DMELEAD_VAL = "DMELEAD_VAL";
    public const string DMEMILEAGE_VAL = "DMEMILEAGE_VAL";
    public const string DMESTYLE_CODE = "DMESTYLE_CODE";
    /// <summary>
    /// DOCKINGAVALIABLE_CODE, GNDPWRAVALIABLE_CODE, JETWAYAVALIABLE_CODE and TOWINGAVALIABLE_CODE
    /// share the letter sequence AVALIABLE. That differs from the AVAILABLE in
    /// LANDINGRIGHTSAVAILABLE_CODE, ROUTEAVAILABLE_CODE and VOICEAVAILABLE_CODE. A text search for
    /// one spelling finds only its own group of names.
    /// </summary>
    public const string DOCKINGAVALIABLE_CODE = "DOCKINGAVALIABLE_CODE";
    public const string DUR_UOM = "DUR_UOM";
    public const string DUR_VAL = "DUR_VAL";
    /// <summary>
    /// EFFECTIVE_DATE, EFFECTIVESTART_DATE and EFFECTIVEEND_DATE are separate _DATE strings, and
    /// the start and end times are kept as separate _TXT strings. Date and time of day for one
    /// boundary therefore sit under two names: EFFECTIVESTART_DATE with EFFECTIVESTARTTIME_TXT, and
    /// EFFECTIVEEND_DATE with EFFECTIVEENDTIME_TXT.
    /// </summary>
    public const string EFFECTIVE_DATE = "EFFECTIVE_DATE";
    public const string EFFECTIVEENDTIME_TXT = "EFFECTIVEENDTIME_TXT";
    public const string EFFECTIVEEND_DATE = "EFFECTIVEEND_DATE";
    public const string EFFECTIVESTARTTIME_TXT = "EFFECTIVESTARTTIME_TXT";
    public const string EFFECTIVESTART_DATE = "EFFECTIVESTART_DATE";
    public const string ELEVACCURACY_VAL = "ELEVACCURACY_VAL";
    public const string ELEV_VAL = "ELEV_VAL";
    public const string EMAIL_TXT = "EMAIL_TXT";
    public const string EMERGENCYDESCRIPTION_TXT = "EMERGENCYDESCRIPTION_TXT";
    public const string EMISSION_CODE = "EMISSION_CODE";
    public const string ENDCONDITION_CODE = "ENDCONDITION_CODE";
    public const string ENDDESIGPNTANNOSTYLE_CODE = "ENDDESIGPNTANNOSTYLE_CODE";
    public const string ENDMBP_CODE = "ENDMBP_CODE";
    public const string ENDMCA_UOM = "ENDMCA_UOM";
    public const string ENDMCA_VAL = "ENDMCA_VAL";
    public const string ENDMRA_UOM = "ENDMRA_UOM";
    public const string ENDMRA_VAL = "ENDMRA_VAL";
    public const string ENDPOINTCLASS_CODE = "ENDPOINTCLASS_CODE";
    public const string ENDPOINT_ID = "ENDPOINT_ID";
    public const string ENERGYABSORB_TXT = "ENERGYABSORB_TXT";
    public const string ENGAGINGDEVICE_TXT = "ENGAGINGDEVICE_TXT";
    public const string ENGINENUM_CODE = "ENGINENUM_CODE";
    public const string ENGINE_CODE = "ENGINE_CODE";
    public const string ENROUTEINFORMATION_ID = "ENROUTEINFORMATION_ID";
    public const string EVENTTIL_CODE = "EVENTTIL_CODE";
    public const string EVENTWEF_CODE = "EVENTWEF_CODE";
    public const string EXCLUSIONAREA_CODE = "EXCLUSIONAREA_CODE";
    public const string FAANAME_TXT = "FAANAME_TXT";
    public const string FACFINDICATOR_CODE = "FACFINDICATOR_CODE";
    public const string FACILITYARROW_CODE = "FACILITYARROW_CODE";
    public const string FACILITYBOAT_CODE = "FACILITYBOAT_CODE";
    public const string FACILITYDESCRIPTION_TXT = "FACILITYDESCRIPTION_TXT";
    public const string FACSIMILE_TXT = "FACSIMILE_TXT";
    public const string FEATURECLASS_ID = "FEATURECLASS_ID";
    public const string FEATURECLASS_TXT = "FEATURECLASS_TXT";
    public const string FEATURE_ID = "FEATURE_ID";
    public const string FIRSTCOLOR_CODE = "FIRSTCOLOR_CODE";
    public const string FIRSTMEMBER_ID = "FIRSTMEMBER_ID";
    public const string FIRSTSECTIONLENGTH_VAL = "FIRSTSECTIONLENGTH_VAL";
    public const string FIRSTSECTIONSLOPE_VAL = "FIRSTSECTIONSLOPE_VAL";
    public const string FLAGANGLE_VAL = "FLAGANGLE_VAL";
    public const string FLAGCOLOR_CODE = "FLAGCOLOR_CODE";
    public const string FLAGTYPE_CODE = "FLAGTYPE_CODE";
    public const string FLASHDESC_TXT = "FLASHDESC_TXT";
    public const string FLIGHTCHARACTERISTIC_ID = "FLIGHTCHARACTERISTIC_ID";
    public const string FLIGHTCHECKED_CODE = "FLIGHTCHECKED_CODE";
    public const string FLTRULE_CODE = "FLTRULE_CODE";
    public const string FLYBY_CODE = "FLYBY_CODE";
    public const string FRANGIBLE_CODE = "FRANGIBLE_CODE";
    public const string FREQREC_VAL = "FREQREC_VAL";
    public const string FREQTRANS_VAL = "FREQTRANS_VAL";
    public const string FREQUENCYCLASS_CODE = "FREQUENCYCLASS_CODE";
    public const string FREQUENCY_ID = "FREQUENCY_ID";
    public const string FREQUENCY_UOM = "FREQUENCY_UOM";
    public const string FREQUENCY_VAL = "FREQUENCY_VAL";
    public const string GEOACCURACY_UOM = "GEOACCURACY_UOM";
    public const string GEOACCURACY_VAL = "GEOACCURACY_VAL";
    public const string GEOIDUNDULATION_VAL = "GEOIDUNDULATION_VAL";
    /// <summary>
    /// GFID is a bare value with no underscore suffix. The mixed-case SourceGFID_Id further down is
    /// a different string, so neither one stands in for the other.
    /// </summary>
    public const string GFID = "GFID";
    public const string GHOSTFREQUENCY_UOM = "GHOSTFREQUENCY_UOM";
    public const string GHOSTFREQUENCY_VAL = "GHOSTFREQUENCY_VAL";
    public const string GLIDESLOPEINTERCEPTALT_VAL = "GLIDESLOPEINTERCEPTALT_VAL";
    public const string GNDPWRAVALIABLE_CODE = "GNDPWRAVALIABLE_CODE";
    public const string GNSSCHANNEL_VAL = "GNSSCHANNEL_VAL";
    public const string GRADESEPARATION_TYPE = "GRADESEPARATION_TYPE";
    public const string GRIDANGLEFROM_VAL = "GRIDANGLEFROM_VAL";
    public const string GRIDANGLETO_VAL = "GRIDANGLETO_VAL";
    public const string GROUP_CODE = "GROUP_CODE";
    public const string GSANGLE_VAL = "GSANGLE_VAL";
    public const string GUIDANCETYPE_CODE = "GUIDANCETYPE_CODE";
    public const string HEIGHTREFERENCE_CODE = "HEIGHTREFERENCE_CODE";
    public const string HEIGHT_CODE = "HEIGHT_CODE";
    public const string HEIGHT_UOM = "HEIGHT_UOM";
    public const string HEIGHT_VAL = "HEIGHT_VAL";
    public const string HELICOPTERCLASS_CODE = "HELICOPTERCLASS_CODE";
    public const string HOLDINGPATTERN_ID = "HOLDINGPATTERN_ID";
    public const string HOLDINGPROCEDURE_ID = "HOLDINGPROCEDURE_ID";
    public const string HORIZACCDISTRIBUTION_CODE = "HORIZACCDISTRIBUTION_CODE";
    /// <summary>
    /// HORIZACC_VAL and VERTACC_VAL get their _UOM siblings, HORIZACC_UOM and VERTACC_UOM, in a
    /// later block rather than here. Searching this block for a unit name by stem therefore finds
    /// nothing for these two.
    /// </summary>
    public const string HORIZACC_VAL = "HORIZACC_VAL";
    public const string HORIZBIAS_VAL = "HORIZBIAS_VAL";
    public const string HORIZCONFIDENCE_VAL = "HORIZCONFIDENCE_VAL";
    public const string HORIZONTALSECTIONLENGTH_VAL = "HORIZONTALSECTIONLENGTH_VAL";
    public const string HORIZRES_VAL = "HORIZRES_VAL";
    public const string HORIZSTNDDEV_VAL = "HORIZSTNDDEV_VAL";
    public const string HOSTED_ID = "HOSTED_ID";
    public const string HOSTING_ID = "HOSTING_ID";
    public const string HPENTRY_CODE = "HPENTRY_CODE";
    public const string IATA_TXT = "IATA_TXT";
    public const string ICAOACFTTYPE_TXT = "ICAOACFTTYPE_TXT";
    public const string ICAO_TXT = "ICAO_TXT";
    public const string IDENTCONCAT_TXT = "IDENTCONCAT_TXT";
    /// <summary>
    /// IDENT_TXT, IDENTCONCAT_TXT, IDENTSTACKING_VAL and MULTIPLEIDENT_TXT all contain IDENT. The
    /// later upper-case values WPT_IDENT, NAV_IDENT and ATS_IDENT contain it too. A substring test
    /// on "IDENT" would match all seven.
    /// </summary>
    public const string IDENTSTACKING_VAL = "IDENTSTACKING_VAL";
    public const string IDENT_TXT = "IDENT_TXT";
    public const string ILSPOSITION_CODE = "ILSPOSITION_CODE";
    public const string ILS_ID = "ILS_ID";
    public const string INBOUNDCOURSE_VAL = "INBOUNDCOURSE_VAL";
    public const string INCLUSIONNOTE_TXT = "INCLUSIONNOTE_TXT";
    public const string INDICATIONDIRECTION_TYPE = "INDICATIONDIRECTION_TYPE";
    public const string INNERAPPROACHDISTFTHRSHLD_VAL = "INNERAPPROACHDISTFTHRSHLD_VAL";
    public const string INNERAPPROACHLENGTH_VAL = "INNERAPPROACHLENGTH_VAL";
    public const string INNERAPPROACHSLOPE_VAL = "INNERAPPROACHSLOPE_VAL";
    public const string INNERAPPROACHWIDTH_VAL = "INNERAPPROACHWIDTH_VAL";
    public const string INNERHORIZONTALHEIGHT_VAL = "INNERHORIZONTALHEIGHT_VAL";
    public const string INNERHORIZONTALRADIUS_VAL = "INNERHORIZONTALRADIUS_VAL";
    public const string INNERTRANSITIONALSLOPE_VAL = "INNERTRANSITIONALSLOPE_VAL";
    public const string INSTRUCTION_TXT = "INSTRUCTION_TXT";
    public const string INTEGRITY_VAL = "INTEGRITY_VAL";
    public const string INTENSITY_CODE = "INTENSITY_CODE";
    public const string INTERSECTRWYCUT_CODE = "INTERSECTRWYCUT_CODE";
    public const string INTERVAL_VAL = "INTERVAL_VAL";
    public const string INTLROUTE_CODE = "INTLROUTE_CODE";
    /// <summary>
    /// ISVISIBLE and SHOWIT have no underscore suffix, unlike most entries here. Their values are
    /// exactly these upper-case words.
    /// </summary>
    public const string ISVISIBLE = "ISVISIBLE";
    public const string JETWAYAVALIABLE_CODE = "JETWAYAVALIABLE_CODE";
    public const string JULIANDATE_TXT = "JULIANDATE_TXT";
    public const string LABELSTATUS_CODE = "LABELSTATUS_CODE";
    public const string LABEL_TXT = "LABEL_TXT";
    public const string LANDINGCATEGORY_CODE = "LANDINGCATEGORY_CODE";
    public const string LANDINGRIGHTSAVAILABLE_CODE = "LANDINGRIGHTSAVAILABLE_CODE";
    public const string LANGUAGE_CODE = "LANGUAGE_CODE";
    public const string LASTMOD_DATE = "LASTMOD_DATE";
    public const string LATERALWIDTH_UOM = "LATERALWIDTH_UOM";
    public const string LATERALWIDTH_VAL = "LATERALWIDTH_VAL";
    public const string LAT_TXT = "LAT_TXT";
    public const string LAYER_TXT = "LAYER_TXT";
    public const string LCN_VAL = "LCN_VAL";
    public const string LDIDESCR_TXT = "LDIDESCR_TXT";
    public const string LEFTCOVERANGLE_VAL = "LEFTCOVERANGLE_VAL";
    public const string LEFTLABEL_TXT = "LEFTLABEL_TXT";
    public const string LEFTPROPANGLE_VAL = "LEFTPROPANGLE_VAL";
    public const string LENGTH_VAL = "LENGTH_VAL";
    public const string LEN_UOM = "LEN_UOM";
    public const string LEN_VAL = "LEN_VAL";
    public const string LEVEL_CODE = "LEVEL_CODE";
    public const string LIGHTED_CODE = "LIGHTED_CODE";
    public const string LIGHTED_ID = "LIGHTED_ID";
    public const string LIGHTINGACTIVATION_CODE = "LIGHTINGACTIVATION_CODE";
    public const string LIGHTINGDESCR_TXT = "LIGHTINGDESCR_TXT";
    public const string LIGHTINGICAO_CODE = "LIGHTINGICAO_CODE";
    public const string LIGHTINGTYPE_CODE = "LIGHTINGTYPE_CODE";
    public const string LIGHTING_TXT = "LIGHTING_TXT";
    public const string LIGHTSPACINGLEN_VAL = "LIGHTSPACINGLEN_VAL";
    public const string LIGHTSPACINGWID_VAL = "LIGHTSPACINGWID_VAL";
    public const string LIGHTSYSCLASS_CODE = "LIGHTSYSCLASS_CODE";
    public const string LIGHTSYS_ID = "LIGHTSYS_ID";
    public const string LIMITATIONTYPE_CODE = "LIMITATIONTYPE_CODE";
    public const string LINEAR_UOM = "LINEAR_UOM";
    public const string LINEOBSTACLE_ID = "LINEOBSTACLE_ID";
    public const string LINESYMBOL_TXT = "LINESYMBOL_TXT";
    public const string LINETYPE_CODE = "LINETYPE_CODE";
    public const string LINKAGE_TXT = "LINKAGE_TXT";
    public const string LOCALTYPE_TXT = "LOCALTYPE_TXT";
    public const string LOCATIONDESIGNATOR_TXT = "LOCATIONDESIGNATOR_TXT";
    public const string LOCATIONIND_TXT = "LOCATIONIND_TXT";
    public const string LOCATION_CODE = "LOCATION_CODE";
    public const string LOCATION_TXT = "LOCATION_TXT";
    public const string LONG_TXT = "LONG_TXT";
    public const string LOWERLIMIT_VAL = "LOWERLIMIT_VAL";
    public const string LOWESTTEMP_UOM = "LOWESTTEMP_UOM";
    public const string LOWESTTEMP_VAL = "LOWESTTEMP_VAL";
    public const string MAGNETICBEARINGTOOBSTACLE_VAL = "MAGNETICBEARINGTOOBSTACLE_VAL";
    public const string MAGNETICBEARING_VAL = "MAGNETICBEARING_VAL";
    public const string MAGNETICVARIATIONACCURACY_VAL = "MAGNETICVARIATIONACCURACY_VAL";
    public const string MAGNETICVARIATIONCHANGE_VAL = "MAGNETICVARIATIONCHANGE_VAL";
    public const string MAGNETICVARIATION_DATE = "MAGNETICVARIATION_DATE";
    public const string MAGNETICVARIATION_VAL = "MAGNETICVARIATION_VAL";
    public const string MAGTRACK_VAL = "MAGTRACK_VAL";
    /// <summary>
    /// MAG_CRS ends in _CRS, a suffix that appears on no other name in this block. Code that
    /// branches on the suffix of a value will find no other entry that shares it.
    /// </summary>
    public const string MAG_CRS = "MAG_CRS";
    public const string MANDATORYRVR_CODE = "MANDATORYRVR_CODE";
    /// <summary>
    /// MAPID_TXT and MAPID are both defined, and CHARTCHANGES_MAPID further down is "MapID". The
    /// last two differ only in letter case, and an ordinal comparison treats "MAPID" and "MapID" as
    /// unequal.
    /// </summary>
    public const string MAPID_TXT = "MAPID_TXT";
    public const string MAPID = "MAPID";
    public const string MAPROCEDURE_CODE = "MAPROCEDURE_CODE";
    public const string MARKINGDESCR_TXT = "MARKINGDESCR_TXT";
    public const string MARKINGICAO_CODE = "MARKINGICAO_CODE";
    public const string MARKINGPATTERN_CODE = "MARKINGPATTERN_CODE";
    public const string MARKING_TXT = "MARKING_TXT";
    public const string MASTER_ID = "MASTER_ID";
    public const string MAXELEVATION_VAL = "MAXELEVATION_VAL";
    public const string MAXIMUMAUTHALT_UOM = "MAXIMUMAUTHALT_UOM";
    public const string MAXIMUMAUTHALT_VAL = "MAXIMUMAUTHALT_VAL";
    public const string MAXIMUMCROSSING_UOM = "MAXIMUMCROSSING_UOM";
    public const string MAXIMUMCROSSING_VAL = "MAXIMUMCROSSING_VAL";
    public const string MAXPASSENGERS_VAL = "MAXPASSENGERS_VAL";
    public const string MAXWEIGHT_UOM = "MAXWEIGHT_UOM";
    public const string MAXWEIGHT_VAL = "MAXWEIGHT_VAL";
    public const string MAXWINGSPAN_UOM = "MAXWINGSPAN_UOM";
    public const string MAXWINGSPAN_VAL = "MAXWINGSPAN_VAL";
    public const string MEHT_UOM = "MEHT_UOM";
    public const string MEHT_VAL = "MEHT_VAL";
    /// <summary>
    /// MID, like RID below, is a three-letter value with no suffix. It is compared as that exact
    /// text.
    /// </summary>
    public const string MID = "MID";
    public const string MILEAGEBREAKDOWN_CODE = "MILEAGEBREAKDOWN_CODE";
    public const string MILITARYHEIGHT_UOM = "MILITARYHEIGHT_UOM";
    public const string MILITARYHEIGHT_VAL = "MILITARYHEIGHT_VAL";
    public const string MILITARYVISIBILITY_UOM = "MILITARYVISIBILITY_UOM";
    public const string MILITARYVISIBILITY_VAL = "MILITARYVISIBILITY_VAL";
    public const string MILITARY_CODE = "MILITARY_CODE";
    public const string MIL_CODE = "MIL_CODE";
    public const string MINELEVATION_VAL = "MINELEVATION_VAL";
    public const string MINIMAAPPROACH_ID = "MINIMAAPPROACH_ID";
    public const string MINIMA_ID = "MINIMA_ID";
    public const string MINIMUMALTEASTGNSS_UOM = "MINIMUMALTEASTGNSS_UOM";
    public const string MINIMUMALTEASTGNSS_VAL = "MINIMUMALTEASTGNSS_VAL";
    public const string MINIMUMALTEAST_UOM = "MINIMUMALTEAST_UOM";
    public const string MINIMUMALTEAST_VAL = "MINIMUMALTEAST_VAL";
    public const string MINIMUMALTWESTGNSS_UOM = "MINIMUMALTWESTGNSS_UOM";
    public const string MINIMUMALTWESTGNSS_VAL = "MINIMUMALTWESTGNSS_VAL";
    public const string MINIMUMALTWEST_UOM = "MINIMUMALTWEST_UOM";
    public const string MINIMUMALTWEST_VAL = "MINIMUMALTWEST_VAL";
    public const string MINIMUMANGLE_VAL = "MINIMUMANGLE_VAL";
    public const string MINIMUMCROSSING_UOM = "MINIMUMCROSSING_UOM";
    public const string MINIMUMCROSSING_VAL = "MINIMUMCROSSING_VAL";
    public const string MINIMUMRECEPTIONALT_UOM = "MINIMUMRECEPTIONALT_UOM";
    public const string MINIMUMRECEPTIONALT_VAL = "MINIMUMRECEPTIONALT_VAL";
    public const string MLS_ID = "MLS_ID";
    public const string MOBILE_CODE = "MOBILE_CODE";
    public const string MSAGROUP_ID = "MSAGROUP_ID";
    public const string MULTIAIRSPACE_TXT = "MULTIAIRSPACE_TXT";
    public const string MULTIFEATURE_ID = "MULTIFEATURE_ID";
    public const string MULTIPLEIDENT_TXT = "MULTIPLEIDENT_TXT";
    /// <summary>
    /// NAME_TXT is "NAME_TXT", while NAME, SUMMARYTABLE_NAME and CHANGEREPORTERSESSION_NAME are
    /// "NAME", "NAME" and "Name". That gives three distinct strings across four identifiers.
    /// </summary>
    public const string NAME_TXT = "NAME_TXT";
    public const string NAVAIDCOMPONENT_ID = "NAVAIDCOMPONENT_ID";
    public const string NAVAIDLIMITATION_ID = "NAVAIDLIMITATION_ID";
    public const string NAVAIDROLE_CODE = "NAVAIDROLE_CODE";
    public const string NAVAIDSYSTEM_ID = "NAVAIDSYSTEM_ID";
    public const string NAVAID_ID = "NAVAID_ID";
    public const string NAVEQUIPMENT_CODE = "NAVEQUIPMENT_CODE";
    public const string NAVSPECIFICATION_CODE = "NAVSPECIFICATION_CODE";
    public const string NAVSYSCHECKPT_ID = "NAVSYSCHECKPT_ID";
    public const string NETWORK_CODE = "NETWORK_CODE";
    public const string NEXTPOINT_ID = "NEXTPOINT_ID";
    public const string NOCIRCLINGGROUP_ID = "NOCIRCLINGGROUP_ID";
    public const string NOCIRCLING_ID = "NOCIRCLING_ID";
    public const string NOMINALANGLE_VAL = "NOMINALANGLE_VAL";
    public const string NONSTANDARDHOLDINGREASON_TXT = "NONSTANDARDHOLDINGREASON_TXT";
    public const string NORTHTYPE_CODE = "NORTHTYPE_CODE";
    public const string NOTES_ID = "NOTES_ID";
    public const string NOTE_TXT = "NOTE_TXT";
    public const string NRANNOSTYLE_CODE = "NRANNOSTYLE_CODE";
    public const string NUMLIGHTSLEN_VAL = "NUMLIGHTSLEN_VAL";
    public const string NUMLIGHTSWID_VAL = "NUMLIGHTSWID_VAL";
    public const string NUMSEQ_VAL = "NUMSEQ_VAL";
    public const string NUMVASISBOX_VAL = "NUMVASISBOX_VAL";
    /// <summary>
    /// OBJECTID carries no suffix. Its value is exactly this upper-case word.
    /// </summary>
    public const string OBJECTID = "OBJECTID";
    public const string OBSTACLEAREA_ID = "OBSTACLEAREA_ID";
    public const string OBSTACLESTRUCTURE_ID = "OBSTACLESTRUCTURE_ID";
    public const string OBSTACLETYPE_CODE = "OBSTACLETYPE_CODE";
    public const string OBSTACLE_ID = "OBSTACLE_ID";
    public const string OCTYPE_CODE = "OCTYPE_CODE";
    public const string OC_VAL = "OC_VAL";
    public const string OFFSETLENGTH_VAL = "OFFSETLENGTH_VAL";
    public const string OFFSETWIDTH_VAL = "OFFSETWIDTH_VAL";
    public const string OFFSET_TXT = "OFFSET_TXT";
    public const string ONSHORE_CODE = "ONSHORE_CODE";
    public const string ONTERMINALS_CODE = "ONTERMINALS_CODE";
    public const string OPERATIONSAFFECTED_CODE = "OPERATIONSAFFECTED_CODE";
    public const string OPERATIONSTATUS_CODE = "OPERATIONSTATUS_CODE";
    public const string OPRAUTHIDENT_TXT = "OPRAUTHIDENT_TXT";
    public const string OPR_CODE = "OPR_CODE";
    public const string ORDER_VAL = "ORDER_VAL";
    public const string ORGAUTH_ID = "ORGAUTH_ID";
    public const string ORIGIN_CODE = "ORIGIN_CODE";
    public const string OUTBOUNDCOURSETYPE_CODE = "OUTBOUNDCOURSETYPE_CODE";
    public const string OUTBOUNDCOURSE_VAL = "OUTBOUNDCOURSE_VAL";
    public const string OUTERWIDTH_UOM = "OUTERWIDTH_UOM";
    public const string OUTERWIDTH_VAL = "OUTERWIDTH_VAL";
    public const string PAGECNTRLAT_VAL = "PAGECNTRLAT_VAL";
    public const string PAGECNTRLONG_VAL = "PAGECNTRLONG_VAL";
    public const string PAGE_ID = "PAGE_ID";
    public const string PARENT_ID = "PARENT_ID";
    public const string PATHLEG_CODE = "PATHLEG_CODE";
    public const string PCNEVALMETHOD_CODE = "PCNEVALMETHOD_CODE";
    public const string PCNMAXTIREPRESSURE_CODE = "PCNMAXTIREPRESSURE_CODE";
    public const string PCNMAXTIREPRESSURE_UOM = "PCNMAXTIREPRESSURE_UOM";
    public const string PCNMAXTIREPRESSURE_VAL = "PCNMAXTIREPRESSURE_VAL";
    public const string PCNNOTE_TXT = "PCNNOTE_TXT";
    public const string PCNPAVETYPE_CODE = "PCNPAVETYPE_CODE";
    public const string PCNPAVSUBGRADE_CODE = "PCNPAVSUBGRADE_CODE";
    public const string PCN_VAL = "PCN_VAL";
    public const string PHASE_CODE = "PHASE_CODE";
    public const string POINTOBSTACLE_ID = "POINTOBSTACLE_ID";
    public const string POINTTYPE_CODE = "POINTTYPE_CODE";
    public const string POINT_ID = "POINT_ID";
    public const string POLYGONALOBSTACLE_ID = "POLYGONALOBSTACLE_ID";
    public const string POSAUG_ID = "POSAUG_ID";
    public const string POSITION_CODE = "POSITION_CODE";
    public const string POSTAL_CODE = "POSTAL_CODE";
    public const string PREDEFINEDLEVELCOLUMN_ID = "PREDEFINEDLEVELCOLUMN_ID";
    public const string PREDICATEDCLASS_CODE = "PREDICATEDCLASS_CODE";
    public const string PREDICATEDTYPE_CODE = "PREDICATEDTYPE_CODE";
    public const string PREDICATED_CODE = "PREDICATED_CODE";
    public const string PREDICATED_ID = "PREDICATED_ID";
    public const string PREFERENCE_TXT = "PREFERENCE_TXT";
    public const string PREPARATION_CODE = "PREPARATION_CODE";
    public const string PRIMARYCONNECTIONLENGTH_VAL = "PRIMARYCONNECTIONLENGTH_VAL";
    public const string PRIMARYCONNECTIONWIDTH_VAL = "PRIMARYCONNECTIONWIDTH_VAL";
    public const string PRIMARYLENGTH_VAL = "PRIMARYLENGTH_VAL";
    public const string PRIMARYNAVAIDSYSTEM_CODE = "PRIMARYNAVAIDSYSTEM_CODE";
    public const string PRIMARYSYSTEMCOMPONENT_CODE = "PRIMARYSYSTEMCOMPONENT_CODE";
    public const string PRIMARYWIDTH_VAL = "PRIMARYWIDTH_VAL";
    public const string PRIORPERMISSION_TXT = "PRIORPERMISSION_TXT";
    public const string PRIVATEUSE_CODE = "PRIVATEUSE_CODE";
    public const string PRIVATE_CODE = "PRIVATE_CODE";
    public const string PROCEDURELEGPOINT_ID = "PROCEDURELEGPOINT_ID";
    public const string PROCEDURELEG_ID = "PROCEDURELEG_ID";
    public const string PROCEDURETURN_CODE = "PROCEDURETURN_CODE";
    public const string PROCEDURE_ID = "PROCEDURE_ID";
    public const string PROFILE_TXT = "PROFILE_TXT";
    public const string PROTECTIONDISTHORZ_UOM = "PROTECTIONDISTHORZ_UOM";
    public const string PROTECTIONDISTHORZ_VAL = "PROTECTIONDISTHORZ_VAL";
    public const string PROTECTIONDISTVERT_UOM = "PROTECTIONDISTVERT_UOM";
    public const string PROTECTIONDISTVERT_VAL = "PROTECTIONDISTVERT_VAL";
    public const string PROTECTIONENDWIDTH_VAL = "PROTECTIONENDWIDTH_VAL";
    public const string PROTECTIONLENGTH_VAL = "PROTECTIONLENGTH_VAL";
    public const string PROTECTIONSLOPE_VAL = "PROTECTIONSLOPE_VAL";
    public const string PROTECTIONSTARTWIDTH_VAL = "PROTECTIONSTARTWIDTH_VAL";
    public const string PROTOCOL_TXT = "PROTOCOL_TXT";
    public const string PURPOSE_CODE = "PURPOSE_CODE";
    public const string PURPOSE_TYPE = "PURPOSE_TYPE";
    public const string QUANTITY_VAL = "QUANTITY_VAL";
    public const string RADARGUIDANCE_CODE = "RADARGUIDANCE_CODE";
    public const string RADAR_CODE = "RADAR_CODE";
    public const string RADIALLEAD_VAL = "RADIALLEAD_VAL";
    public const string RADIAL_VAL = "RADIAL_VAL";
    public const string RADIOHEIGHT_UOM = "RADIOHEIGHT_UOM";
    public const string RADIOHEIGHT_VAL = "RADIOHEIGHT_VAL";
    public const string RADIUS_UOM = "RADIUS_UOM";
    public const string RADIUS_VAL = "RADIUS_VAL";
    public const string RANGETYPE_CODE = "RANGETYPE_CODE";
    public const string RANGE_VAL = "RANGE_VAL";
    public const string RATE60_UOM = "RATE60_UOM";
    public const string RATE60_VAL = "RATE60_VAL";
    public const string RATEFINAL_UOM = "RATEFINAL_UOM";
    public const string RATEFINAL_VAL = "RATEFINAL_VAL";
    public const string REFANGLE_CODE = "REFANGLE_CODE";
    public const string REFDATUMHEIGHT_UOM = "REFDATUMHEIGHT_UOM";
    public const string REFDATUMHEIGHT_VAL = "REFDATUMHEIGHT_VAL";
    public const string REFERENCECLASS_CODE = "REFERENCECLASS_CODE";
    public const string REFERENCECLASS_TXT = "REFERENCECLASS_TXT";
    public const string REFERENCEFEATURE_ID = "REFERENCEFEATURE_ID";
    public const string REFERENCEPOINTCLASS_CODE = "REFERENCEPOINTCLASS_CODE";
    public const string REFERENCEPOINT_ID = "REFERENCEPOINT_ID";
    public const string REFERENCE_ID = "REFERENCE_ID";
    public const string REFERENCE_TXT = "REFERENCE_TXT";
    public const string REFPTDESCR_TXT = "REFPTDESCR_TXT";
    public const string REFTEMP_VAL = "REFTEMP_VAL";
    public const string RELEVENTTILTIME_TXT = "RELEVENTTILTIME_TXT";
    public const string RELEVENTWEFTIME_TXT = "RELEVENTWEFTIME_TXT";
    public const string REMARKS_TXT = "REMARKS_TXT";
    public const string REMOTEALTIMETERMINIMA_CODE = "REMOTEALTIMETERMINIMA_CODE";
    public const string REPATCEND_CODE = "REPATCEND_CODE";
    public const string REPATCSTART_CODE = "REPATCSTART_CODE";
    public const string REPATC_CODE = "REPATC_CODE";
    public const string REVERSEMAGTRACK_VAL = "REVERSEMAGTRACK_VAL";
    public const string REVERSETRUETRACK_VAL = "REVERSETRUETRACK_VAL";
    public const string REVISIONTIME_TXT = "REVISIONTIME_TXT";
    public const string REVISION_DATE = "REVISION_DATE";
    public const string RHO_VAL = "RHO_VAL";
    /// <summary>
    /// RID has no suffix; its value is exactly these three letters.
    /// </summary>
    public const string RID = "RID";
    public const string RIGHTCOVERANGLE_VAL = "RIGHTCOVERANGLE_VAL";
    public const string RIGHTLABEL_TXT = "RIGHTLABEL_TXT";
    public const string RIGHTPROPANGLE_VAL = "RIGHTPROPANGLE_VAL";
    public const string RNAV_CODE = "RNAV_CODE";
    /// <summary>
    /// RNP and RNP_VAL are two separate values. A lookup using one will not find data stored under
    /// the other.
    /// </summary>
    public const string RNP = "RNP";
    public const string RNP_VAL = "RNP_VAL";
    public const string ROLEFIX_CODE = "ROLEFIX_CODE";
    public const string ROSESIZE_CODE = "ROSESIZE_CODE";
    public const string ROSESTATUS_CODE = "ROSESTATUS_CODE";
    public const string ROUTEAVAILABLE_CODE = "ROUTEAVAILABLE_CODE";
    public const string ROUTEOFFSET_VAL = "ROUTEOFFSET_VAL";
    public const string ROUTEPORTION_ID = "ROUTEPORTION_ID";
    public const string ROUTETYPE_CODE = "ROUTETYPE_CODE";
    public const string RTEREPORTEXC_CODE = "RTEREPORTEXC_CODE";
    public const string RULE_CODE = "RULE_CODE";
    public const string RUNWAYCLASS_TXT = "RUNWAYCLASS_TXT";
    public const string RVRDESCRIPTION_TXT = "RVRDESCRIPTION_TXT";
    public const string RVSMEND_CODE = "RVSMEND_CODE";
    public const string RVSMSTART_CODE = "RVSMSTART_CODE";
    public const string SCALLOPANGLE_VAL = "SCALLOPANGLE_VAL";
    public const string SECONDARYTYPE_CODE = "SECONDARYTYPE_CODE";
    public const string SECONDCOLOR_CODE = "SECONDCOLOR_CODE";
    public const string SECONDMEMBER_ID = "SECONDMEMBER_ID";
    public const string SECONDSECTIONLENGTH_VAL = "SECONDSECTIONLENGTH_VAL";
    public const string SECONDSECTIONSLOPE_VAL = "SECONDSECTIONSLOPE_VAL";
    public const string SECTOR_TXT = "SECTOR_TXT";
    public const string SELCAL_CODE = "SELCAL_CODE";
    public const string SEQUENCEDFLASH_CODE = "SEQUENCEDFLASH_CODE";
    public const string SERVICETYPE_CODE = "SERVICETYPE_CODE";
    public const string SERVICE_ID = "SERVICE_ID";
    public const string SERVICINGCITY_TXT = "SERVICINGCITY_TXT";
    public const string SETNAME_TXT = "SETNAME_TXT";
    public const string SET_ID = "SET_ID";
    /// <summary>
    /// SHAPE has no suffix, and its value is exactly this upper-case word.
    /// </summary>
    public const string SHAPE = "SHAPE";
    public const string SHOWIT = "SHOWIT";
    public const string SITEDESCR_TXT = "SITEDESCR_TXT";
    public const string SIWLTIREPRESSURE_UOM = "SIWLTIREPRESSURE_UOM";
    public const string SIWLTIREPRESSURE_VAL = "SIWLTIREPRESSURE_VAL";
    public const string SIWLWEIGHT_VAL = "SIWLWEIGHT_VAL";
    public const string SLAVEDVARIATION_DATE = "SLAVEDVARIATION_DATE";
    public const string SLAVEDVARIATION_VAL = "SLAVEDVARIATION_VAL";
    public const string SLOPEANGLE_VAL = "SLOPEANGLE_VAL";
    public const string SLOPE_VAL = "SLOPE_VAL";
    public const string SOURCE_CODE = "SOURCE_CODE";
    public const string SOURCE_TXT = "SOURCE_TXT";
    public const string SPANANGLE_VAL = "SPANANGLE_VAL";
    public const string SPECIALNAVSYSTEM_ID = "SPECIALNAVSYSTEM_ID";
    public const string SPECIALVFR_CODE = "SPECIALVFR_CODE";
    public const string SPECIFICATION_TXT = "SPECIFICATION_TXT";
    public const string SPEEDINTERP_CODE = "SPEEDINTERP_CODE";
    public const string SPEEDLIMIT_UOM = "SPEEDLIMIT_UOM";
    public const string SPEEDLIMIT_VAL = "SPEEDLIMIT_VAL";
    public const string SPEEDREF_CODE = "SPEEDREF_CODE";
    public const string SPEED_UOM = "SPEED_UOM";
    public const string SPEED_VAL = "SPEED_VAL";
    public const string SRYPWRDESCR_TXT = "SRYPWRDESCR_TXT";
    public const string STARTDESIGPNTANNOSTYLE_CODE = "STARTDESIGPNTANNOSTYLE_CODE";
    public const string STARTMBP_CODE = "STARTMBP_CODE";
    public const string STARTMCA_UOM = "STARTMCA_UOM";
    public const string STARTMCA_VAL = "STARTMCA_VAL";
    public const string STARTMRA_UOM = "STARTMRA_UOM";
    public const string STARTMRA_VAL = "STARTMRA_VAL";
    public const string STARTPOINTCLASS_CODE = "STARTPOINTCLASS_CODE";
    public const string STARTPOINT_ID = "STARTPOINT_ID";
    public const string STATUS_CODE = "STATUS_CODE";
    public const string STRIPDIMENSION_UOM = "STRIPDIMENSION_UOM";
    public const string STRIPLENGTH_VAL = "STRIPLENGTH_VAL";
    public const string STRIPWIDTH_VAL = "STRIPWIDTH_VAL";
    public const string SUBTYPE_CODE = "SUBTYPE_CODE";
    public const string SURFACECHARACTERISTIC_ID = "SURFACECHARACTERISTIC_ID";
    public const string SURFACECONDITION_CODE = "SURFACECONDITION_CODE";
    public const string SURFACETYPE_TXT = "SURFACETYPE_TXT";
    public const string SURVEQUIPMENT_CODE = "SURVEQUIPMENT_CODE";
    public const string SYMBOL_CODE = "SYMBOL_CODE";
    public const string SYMBOLSIZE_VAL = "SYMBOLSIZE_VAL";
    public const string SYMMETRY_CODE = "SYMMETRY_CODE";
    public const string SYNCLIGHTING_CODE = "SYNCLIGHTING_CODE";
    public const string TABLEDESCRIPTION_TXT = "TABLEDESCRIPTION_TXT";
    public const string TABLEIDENT_TXT = "TABLEIDENT_TXT";
    public const string TABLEREMARKS_TXT = "TABLEREMARKS_TXT";
    public const string TAKEOFFCLIMBDISTFINEDGE_VAL = "TAKEOFFCLIMBDISTFINEDGE_VAL";
    public const string TAKEOFFCLIMBDISTFRWYEND_VAL = "TAKEOFFCLIMBDISTFRWYEND_VAL";
    public const string TAKEOFFCLIMBDIVERGENCE_VAL = "TAKEOFFCLIMBDIVERGENCE_VAL";
    public const string TAKEOFFCLIMBFINALWIDTH_VAL = "TAKEOFFCLIMBFINALWIDTH_VAL";
    public const string TAKEOFFCLIMBLENGTH_VAL = "TAKEOFFCLIMBLENGTH_VAL";
    public const string TAKEOFFCLIMBSLOPE_VAL = "TAKEOFFCLIMBSLOPE_VAL";
    public const string TAKEOFFMIN_CODE = "TAKEOFFMIN_CODE";
    public const string TAXIDURATION_TXT = "TAXIDURATION_TXT";
    public const string TAXIWAYHOLDING_ID = "TAXIWAYHOLDING_ID";
    public const string TAXIWAYINTERSECTION_ID = "TAXIWAYINTERSECTION_ID";
    public const string TAXIWAY_ID = "TAXIWAY_ID";
    public const string TDZELEVACCURACY_VAL = "TDZELEVACCURACY_VAL";
    public const string TDZELEV_UOM = "TDZELEV_UOM";
    public const string TDZELEV_VAL = "TDZELEV_VAL";
    public const string TEMP_UOM = "TEMP_UOM";
    public const string TERMINALPROCEDURE_CODE = "TERMINALPROCEDURE_CODE";
    public const string TERMINALPROCEDURE_ID = "TERMINALPROCEDURE_ID";
    public const string TFLAG_CODE = "TFLAG_CODE";
    public const string THETA_VAL = "THETA_VAL";
    public const string THRESHOLDCROSSINGHEIGHT_VAL = "THRESHOLDCROSSINGHEIGHT_VAL";
    public const string THRESHOLDDISTANCE_VAL = "THRESHOLDDISTANCE_VAL";
    public const string TILTIME_TXT = "TILTIME_TXT";
    public const string TIMEREF_CODE = "TIMEREF_CODE";
    public const string TIMESOFUSE_TXT = "TIMESOFUSE_TXT";
    public const string TIMETABLE_ID = "TIMETABLE_ID";
    public const string TITLE_TXT = "TITLE_TXT";
    public const string TLOF_ID = "TLOF_ID";
    public const string TOGGLE_TXT = "TOGGLE_TXT";
    public const string TOPLABEL_TXT = "TOPLABEL_TXT";
    public const string TOWINGAVALIABLE_CODE = "TOWINGAVALIABLE_CODE";
    public const string TRANSID_TXT = "TRANSID_TXT";
    public const string TRANSITIONALSLOPE_VAL = "TRANSITIONALSLOPE_VAL";
    public const string TRANSITIONALT_UOM = "TRANSITIONALT_UOM";
    public const string TRANSITIONALT_VAL = "TRANSITIONALT_VAL";
    public const string TRANSITIONIDENT_TXT = "TRANSITIONIDENT_TXT";
    public const string TRANSITIONLEVEL_UOM = "TRANSITIONLEVEL_UOM";
    public const string TRANSITIONLEVEL_VAL = "TRANSITIONLEVEL_VAL";
    public const string TRUEBEARING_VAL = "TRUEBEARING_VAL";
    public const string TRUETRACK_VAL = "TRUETRACK_VAL";
    public const string TURNVALID_CODE = "TURNVALID_CODE";
    public const string TYPEANGLE_CODE = "TYPEANGLE_CODE";
    public const string TYPECOURSE_CODE = "TYPECOURSE_CODE";
    public const string TYPEMSAPRED_CODE = "TYPEMSAPRED_CODE";
    public const string TYPEPROC_CODE = "TYPEPROC_CODE";
    public const string TYPE_CODE = "TYPE_CODE";
    public const string UNIT_ID = "UNIT_ID";
    public const string USAGELIMITATION_CODE = "USAGELIMITATION_CODE";
    public const string USEBACKCOURSE_CODE = "USEBACKCOURSE_CODE";
    public const string USERESTRICTION_TXT = "USERESTRICTION_TXT";
    public const string VALIDTIL_DATE = "VALIDTIL_DATE";
    public const string VALIDWEF_DATE = "VALIDWEF_DATE";
    public const string VASISGLIDEPATH_VAL = "VASISGLIDEPATH_VAL";
    public const string VASISPORTABLE_CODE = "VASISPORTABLE_CODE";
    public const string VASISPOSITION_CODE = "VASISPOSITION_CODE";
    public const string VASISTYPE_CODE = "VASISTYPE_CODE";
    public const string VERTACCDISTRIBUTION_CODE = "VERTACCDISTRIBUTION_CODE";
    public const string VERTACC_VAL = "VERTACC_VAL";
    public const string VERTBIAS_VAL = "VERTBIAS_VAL";
    public const string VERTCONFIDENCE_VAL = "VERTCONFIDENCE_VAL";
    public const string VERTDATUM_TXT = "VERTDATUM_TXT";
    public const string VERTDIST_UOM = "VERTDIST_UOM";
    public const string VERTICALANGLE_VAL = "VERTICALANGLE_VAL";
    public const string VERTLIMITS_TXT = "VERTLIMITS_TXT";
    public const string VERTRES_VAL = "VERTRES_VAL";
    public const string VERTSTNDDEV_VAL = "VERTSTNDDEV_VAL";
    public const string VFRPATTERN_CODE = "VFRPATTERN_CODE";
    public const string VISIBILITY_UOM = "VISIBILITY_UOM";
    public const string VISIBILITY_VAL = "VISIBILITY_VAL";
    public const string VOICEAVAILABLE_CODE = "VOICEAVAILABLE_CODE";
    public const string VOICE_CODE = "VOICE_CODE";
    public const string VOICE_TXT = "VOICE_TXT";
    public const string WAASRELIABLE_CODE = "WAASRELIABLE_CODE";
    public const string WARNING_CODE = "WARNING_CODE";
    public const string WDIDESCR_TXT = "WDIDESCR_TXT";
    public const string WEATHERRESTRICTIONS_CODE = "WEATHERRESTRICTIONS_CODE";
    public const string WEFTIME_TXT = "WEFTIME_TXT";
    public const string WEIGHT_UOM = "WEIGHT_UOM";
    public const string WIDTHLEFT_VAL = "WIDTHLEFT_VAL";
    public const string WIDTHRIGHT_VAL = "WIDTHRIGHT_VAL";
    public const string WIDTH_UOM = "WIDTH_UOM";
    public const string WIDTH_VAL = "WIDTH_VAL";
    public const string WORKHRRMK_TXT = "WORKHRRMK_TXT";
    public const string WORKHR_CODE = "WORKHR_CODE";
    public const string WPTNAVFLG_CODE = "WPTNAVFLG_CODE";
    /// <summary>
    /// DMEIRUMEA_VAL, ONROUTE_CODE, TONOTE_TXT and DATASOURCE_TXT follow the W names instead of
    /// sitting with the other names of the same first letter. A scan of the D, O or T names above
    /// will miss them. They still repeat their identifiers as values.
    /// </summary>
    public const string DMEIRUMEA_VAL = "DMEIRUMEA_VAL";
    public const string ONROUTE_CODE = "ONROUTE_CODE";
    public const string TONOTE_TXT = "TONOTE_TXT";
    public const string DATASOURCE_TXT = "DATASOURCE_TXT";

    /// <summary>
    /// From here the identifier no longer equals its value. The SUMMARYTABLE_ prefix is dropped, so
    /// SUMMARYTABLE_NAME is "NAME", the same text as NAME further down. Two case labels in one
    /// switch that used both constants would fail to compile with a duplicate-label error, because
    /// both resolve to the same constant. SUMMARYTABLE_ID, SUMMARYTABLE_PANEL and
    /// SUMMARYTABLE_PANELS likewise store the short words "ID", "PANEL" and "PANELS".
    /// </summary>
    public const string SUMMARYTABLE_NAME = "NAME";
    public const string SUMMARYTABLE_ID = "ID";
    public const string SUMMARYTABLE_PANEL = "PANEL";
    public const string SUMMARYTABLE_PANELS = "PANELS";
    /// <summary>
    /// These three values are mixed case, "Identifier", "Latitude" and "Longitude". Under an
    /// ordinal comparison they do not equal LAT_TXT, LONG_TXT or an upper-case form of the same
    /// word.
    /// </summary>
    public const string SUMMARYTABLE_Identifier = "Identifier";
    public const string SUMMARYTABLE_Latitude = "Latitude";
    public const string SUMMARYTABLE_Longitude = "Longitude";
    public const string SUMMARYTABLE_CRP = "CRP";
    /// <summary>
    /// SUMMARYTABLE_Only holds the single word "Only", and SUMMARYTABLE_CRP holds "CRP". Both are
    /// short enough to appear inside longer values, so a substring search would match far more than
    /// these two entries.
    /// </summary>
    public const string SUMMARYTABLE_Only = "Only";
    public const string SUMMARYTABLE_TABLE_TYPE = "TABLE_TYPE";
    /// <summary>
    /// SUMMARYTABLE_Altitude_Range holds "Altitude_Range", mixing capitals and an underscore. It
    /// matches none of the upper-case ALTITUDE names above.
    /// </summary>
    public const string SUMMARYTABLE_Altitude_Range = "Altitude_Range";
    /// <summary>
    /// PANEL_TXT and PANELID_TXT keep their _TXT suffix while PANEL and PANELS above do not. All
    /// four are distinct strings.
    /// </summary>
    public const string SUMMARYTABLE_PANEL_TXT = "PANEL_TXT";
    public const string SUMMARYTABLE_PANELID_TXT = "PANELID_TXT";
    /// <summary>
    /// The trailing underscore is part of the value. "NUMBER_" is seven characters, and a
    /// comparison against "NUMBER" (six) fails.
    /// </summary>
    public const string SUMMARYTABLE_NUMBER = "NUMBER_";
    /// <summary>
    /// These values match the stems of TIMESOFUSE_TXT, WEATHERRESTRICTIONS_CODE and
    /// CONTROLLINGAGENCY_TXT but drop the suffix. For example, "TIMESOFUSE" is not equal to
    /// "TIMESOFUSE_TXT", so the summary-table names and the first-block names cannot be swapped.
    /// </summary>
    public const string SUMMARYTABLE_EFFECTIVEALTITUDE = "EFFECTIVEALTITUDE";
    public const string SUMMARYTABLE_TIMESOFUSE = "TIMESOFUSE";
    public const string SUMMARYTABLE_WEATHERRESTRICTIONS = "WEATHERRESTRICTIONS";
    public const string SUMMARYTABLE_CONTROLLINGAGENCY = "CONTROLLINGAGENCY";
    /// <summary>
    /// SUMMARYTABLE_ORIGINALNAME, SUMMARYTABLE_STYLE and SUMMARYTABLE_FIELDDATA store the bare
    /// upper-case words "ORIGINALNAME", "STYLE" and "FIELDDATA", without a prefix or suffix.
    /// </summary>
    public const string SUMMARYTABLE_ORIGINALNAME = "ORIGINALNAME";
    public const string SUMMARYTABLE_STYLE = "STYLE";
    public const string SUMMARYTABLE_FIELDDATA = "FIELDDATA";

    /// <summary>
    /// These Source names keep mixed case with a capitalised suffix such as _Id or _Txt.
    /// SourceFieldName_Txt, for instance, differs from an all-caps "SOURCEFIELDNAME_TXT" under
    /// ordinal comparison, and from SOURCE_TXT entirely.
    /// </summary>
    public const string SourceGFID_Id = "SourceGFID_Id";
    public const string SourceTableName_Txt = "SourceTableName_Txt";
    public const string SourceFieldName_Txt = "SourceFieldName_Txt";
    public const string SourceElementName_Txt = "SourceElementName_Txt";
    /// <summary>
    /// FreqDescPrefix_Txt and FreqDescSuffix_Txt are a mixed-case pair that differ only in Prefix
    /// versus Suffix.
    /// </summary>
    public const string FreqDescPrefix_Txt = "FreqDescPrefix_Txt";
    public const string FreqDescSuffix_Txt = "FreqDescSuffix_Txt";
    /// <summary>
    /// ALTMIN_CODE and ALTMIN_TXT have upper-case identifiers but mixed-case values, "AltMin_Code"
    /// and "AltMin_Txt". Writing the identifier text as a literal gives a string that, under
    /// ordinal comparison, does not match these values.
    /// </summary>
    public const string ALTMIN_CODE = "AltMin_Code";
    public const string ALTMIN_TXT = "AltMin_Txt";
    /// <summary>
    /// PROPERTYNAME, FOLDERNAME, FOLDERID and PROPERTYBLOBVALUE again repeat their identifiers
    /// exactly, in upper case and without a suffix.
    /// </summary>
    public const string PROPERTYNAME = "PROPERTYNAME";
    public const string FOLDERNAME = "FOLDERNAME";
    public const string FOLDERID = "FOLDERID";
    public const string PROPERTYBLOBVALUE = "PROPERTYBLOBVALUE";
    /// <summary>
    /// HORIZACC_UOM and VERTACC_UOM complete the stems of HORIZACC_VAL and VERTACC_VAL in the first
    /// block. Each value again equals its identifier.
    /// </summary>
    public const string HORIZACC_UOM = "HORIZACC_UOM";
    public const string VERTACC_UOM = "VERTACC_UOM";

    /// <summary>
    /// RWYDESG, DESCRIP and NAME repeat their identifiers. NAME shares the text "NAME" with
    /// SUMMARYTABLE_NAME, so code that compares with these values cannot tell which constant
    /// produced the match.
    /// </summary>
    public const string RWYDESG = "RWYDESG";
    public const string DESCRIP = "DESCRIP";
    public const string NAME = "NAME";
    
    //AeroObstracleProfiler
    public const string ProfileJSON = "ProfileJSON";
    /// <summary>
    /// ProfileJSON and ObstacleJSON hold mixed-case values equal to their identifiers. The two
    /// ShapeFile_ constants that follow are shortened forms of these same values.
    /// </summary>
    public const string ObstacleJSON = "ObstacleJSON";
    /// <summary>
    /// The value is ProfileJSON cut to its first ten characters: "ProfileJSON" has 11, and dropping
    /// the final N gives "ProfileJSO". Ten characters is the field-name limit of the dBASE table
    /// that sits beside a shapefile. A longer name would be shortened by the format, so the full
    /// name would not match the stored one.
    /// </summary>
    public const string ShapeFile_ProfileJSON = "ProfileJSO";
    /// <summary>
    /// "ObstacleJSON" has 12 characters; its first ten are "ObstacleJS", so both JSON suffix
    /// letters O and N are lost. This keeps the value within the same ten-character dBASE
    /// field-name limit.
    /// </summary>
    public const string ShapeFile_ObstacleJSON = "ObstacleJS";
    //DoD Digital Aeronautical Flight Info
    
    //DoD_DAFIFW_Wp Field Names
    public const string DoD_Client_Key = "CLIENT_KEY";
    /// <summary>
    /// The DoD_ prefix is in the identifiers only. DoD_Client_Key is "CLIENT_KEY", which differs
    /// from CLIENTKEY_ID above, and DoD_WPT1_Key and DoD_WPT2_Key are "WPT1_KEY" and "WPT2_KEY",
    /// with the digit inside the stem.
    /// </summary>
    public const string DoD_WPT1_Key = "WPT1_KEY";
    public const string DoD_WPT2_Key = "WPT2_KEY";
    /// <summary>
    /// DoD_Direction is the bare "DIRECTION", distinct from DIRECTION_CODE, CARDINALDIRECTION_CODE
    /// and ARROWDIRECTION_CODE above. Only an exact comparison selects it alone.
    /// </summary>
    public const string DoD_Direction = "DIRECTION";
    public const string DoD_WPT_IDENT = "WPT_IDENT";
    public const string DoD_NAV_IDENT = "NAV_IDENT";
    public const string DoD_ATS_IDENT = "ATS_IDENT";
    /// <summary>
    /// "FC_SUBTYPE" is a different string from SUBTYPE_CODE. It also ends in _SUBTYPE, a suffix the
    /// first block does not use.
    /// </summary>
    public const string DoD_FC_SUBTYPE = "FC_SUBTYPE";
    /// <summary>
    /// "MASTEROID" is neither MASTER_ID nor OBJECTID, though it contains the letters of both. An
    /// exact comparison keeps all three apart.
    /// </summary>
    public const string DoD_MASTEROID = "MASTEROID";

    //ObstacleNames
    public const string SEARCH_TEXT = "SEARCH_TEXT";
    /// <summary>
    /// SEARCH_TEXT and ABBREVIATION_TEXT end in _TEXT rather than the _TXT used elsewhere. A name
    /// built by appending "_TXT" to "SEARCH" gives "SEARCH_TXT", which matches neither value.
    /// </summary>
    public const string ABBREVIATION_TEXT = "ABBREVIATION_TEXT";
    public const string ACTION_CODE = "ACTION_CODE";
    public const string VISUALSIGNIFICANCE_TXT = "VISUALSIGNIFICANCE_TXT";
    public const string OBSTACLEGROUP_ID = "OBSTACLEGROUP_ID";
    /// <summary>
    /// HEIGHT1_VAL and HEIGHT2_VAL, and LIGHT1_TXT and LIGHT2_TXT, put the digit before the suffix.
    /// They sit apart from HEIGHT_VAL and LIGHTING_TXT, which are different strings.
    /// </summary>
    public const string HEIGHT1_VAL = "HEIGHT1_VAL";
    public const string HEIGHT2_VAL = "HEIGHT2_VAL";
    public const string LIGHT1_TXT = "LIGHT1_TXT";
    public const string LIGHT2_TXT = "LIGHT2_TXT";
    /// <summary>
    /// SEARCHRADIUS_VAL does not contain "RADIUS_VAL" at its start. It is a separate value from
    /// RADIUS_VAL and RADIUS_UOM above.
    /// </summary>
    public const string SEARCHRADIUS_VAL = "SEARCHRADIUS_VAL";
    public const string WINDTURBINE_CODE = "WINDTURBINE_CODE";
    /// <summary>
    /// GROUPSTATUS_CODE is a separate value from STATUS_CODE and GROUP_CODE, though it combines the
    /// stems of both.
    /// </summary>
    public const string GROUPSTATUS_CODE = "GROUPSTATUS_CODE";
    /// <summary>
    /// ELEV1_VAL and ELEV2_VAL follow the same digit-before-suffix pattern and stay separate from
    /// ELEV_VAL. OBSTACLEGROUPAREA_ID, two lines down, is likewise distinct from OBSTACLEAREA_ID.
    /// </summary>
    public const string ELEV1_VAL = "ELEV1_VAL";
    public const string ELEV2_VAL = "ELEV2_VAL";
    public const string OBSTACLEGROUPAREA_ID = "OBSTACLEGROUPAREA_ID";

    //TerminalProcedures
    public const string ROUTEIDENT_TXT = "ROUTEIDENT_TXT";
    /// <summary>
    /// STARTPOINTNAME_TXT, STARTPOINTIDENT_TXT and STARTPOINTTYPE_CODE extend the STARTPOINT stem
    /// beside STARTPOINT_ID and STARTPOINTCLASS_CODE. STARTPOINTTYPE_CODE and STARTPOINTCLASS_CODE
    /// are two different values.
    /// </summary>
    public const string STARTPOINTNAME_TXT = "STARTPOINTNAME_TXT";
    public const string STARTPOINTIDENT_TXT = "STARTPOINTIDENT_TXT";
    public const string STARTPOINTTYPE_CODE = "STARTPOINTTYPE_CODE";
    /// <summary>
    /// The ENDPOINT names mirror the STARTPOINT names one for one. Replacing START with END in any
    /// of the three values gives the matching value: STARTPOINTNAME_TXT becomes ENDPOINTNAME_TXT.
    /// </summary>
    public const string ENDPOINTNAME_TXT = "ENDPOINTNAME_TXT";
    public const string ENDPOINTIDENT_TXT = "ENDPOINTIDENT_TXT";
    public const string ENDPOINTTYPE_CODE = "ENDPOINTTYPE_CODE";

    //PointDoglegCalc & LineArcCeneter
    public const string DOGLEGPOINT_ID = "DoglegPoint_Id";

    //PointDoglegCalc
    public const string AIRWAY_ID = "Airway_ID";
    /// <summary>
    /// AIRWAY_ID is "Airway_ID", with a capital A, a lower-case stem and an upper-case ID.
    /// AIRWAYCLASS_CODE is "AirwayClass_Code". Neither equals its identifier, so writing the
    /// identifier as a literal misses the value.
    /// </summary>
    public const string AIRWAYCLASS_CODE = "AirwayClass_Code";
    /// <summary>
    /// DESCVERTUPPER_CODE and DESCVERTLOWER_CODE differ from DISTVERTUPPER_CODE and
    /// DISTVERTLOWER_CODE only in DESC versus DIST at the start. They are four distinct strings.
    /// </summary>
    public const string DESCVERTUPPER_CODE = "DESCVERTUPPER_CODE";
    public const string DESCVERTLOWER_CODE = "DESCVERTLOWER_CODE";

    //DST_Query_Names
    public const string DST_Code = "DST_Code";
    /// <summary>
    /// DST_Code, GMTOffset_Val and LCLOffset_Val use mixed case. An upper-case comparison string
    /// such as "GMTOFFSET_VAL" does not equal GMTOffset_Val under ordinal comparison.
    /// </summary>
    public const string GMTOffset_Val = "GMTOffset_Val";
    public const string LCLOffset_Val = "LCLOffset_Val";

    //LineArcCenter
    public const string DOGLEGPOINT_ID_2 = "DOGLEGPOINT_ID_2";
    /// <summary>
    /// These three are all upper case, unlike DOGLEGPOINT_ID ("DoglegPoint_Id"). Appending "_2" to
    /// that value gives "DoglegPoint_Id_2", which does not equal "DOGLEGPOINT_ID_2" under ordinal
    /// comparison, so each numbered name has to be used as its own constant.
    /// </summary>
    public const string DOGLEGPOINT_ID_3 = "DOGLEGPOINT_ID_3";
    public const string DOGLEGPOINT_ID_4 = "DOGLEGPOINT_ID_4";

    /// <summary>
    /// The identifiers end in VAL2, but the values place the 2 before the suffix. TRUETRACK_VAL2 is
    /// "TRUETRACK2_VAL", so appending "2" to TRUETRACK_VAL's value gives "TRUETRACK_VAL2", which is
    /// not the stored text.
    /// </summary>
    public const string TRUETRACK_VAL2 = "TRUETRACK2_VAL";
    /// <summary>
    /// The same digit placement holds for the reverse and magnetic forms: "REVERSETRUETRACK2_VAL",
    /// "MAGTRACK2_VAL" and "REVERSEMAGTRACK2_VAL" each insert 2 before _VAL.
    /// </summary>
    public const string REVERSETRUETRACK_VAL2 = "REVERSETRUETRACK2_VAL";
    public const string MAGTRACK_VAL2 = "MAGTRACK2_VAL";
    public const string REVERSEMAGTRACK_VAL2 = "REVERSEMAGTRACK2_VAL";

    /// <summary>
    /// ANGLEINDICATION_ID and DISTANCEINDICATION_ID repeat their identifiers and share the
    /// INDICATION stem. INDICATIONDIRECTION_TYPE above has the stem at the front, not the end, and
    /// is a distinct value.
    /// </summary>
    public const string ANGLEINDICATION_ID = "ANGLEINDICATION_ID";
    public const string DISTANCEINDICATION_ID = "DISTANCEINDICATION_ID";
    /// <summary>
    /// FREQUSAGE_CODE is a separate value from FREQUENCY_ID, FREQUENCY_VAL and FREQUENCYCLASS_CODE,
    /// because FREQ is followed by USAGE rather than UENCY.
    /// </summary>
    public const string FREQUSAGE_CODE = "FREQUSAGE_CODE";

    /// <summary>
    /// ALTDISTVERTLOWER_VAL and ALTDISTLOWER_UOM do not share a stem: VERT is present in one and
    /// absent in the other. Pairing _VAL and _UOM names by removing the suffix will not link these
    /// two.
    /// </summary>
    public const string ALTDISTVERTLOWER_VAL = "ALTDISTVERTLOWER_VAL";
    public const string ALTDISTLOWER_UOM = "ALTDISTLOWER_UOM";
    /// <summary>
    /// VERSION is the bare upper-case word. It is distinct from the mixed-case ComparisonVersion
    /// and BaseVersion values further down.
    /// </summary>
    public const string VERSION = "VERSION";

  

    //ProceduresChartingReporter
    //Table Field Names
    public const string STATUS = "STATUS";
    /// <summary>
    /// STATUS is the upper-case "STATUS", while CHARTCHANGES_STATUS further down is "Status". The
    /// mixed-case values from here on, such as "NFDName_Txt", also do not equal their upper-case
    /// identifiers.
    /// </summary>
    public const string NFDNAME_TXT = "NFDName_Txt";
    /// <summary>
    /// "FAAClass_Txt" and "FAACenter_Txt" use mixed case. FAANAME_TXT in the first block is all
    /// upper case, so the three do not follow one letter-case rule.
    /// </summary>
    public const string FAACLASS_TXT = "FAAClass_Txt";
    public const string FAACENTER_TXT = "FAACenter_Txt";
    public const string NFDCENTER_TXT = "NFDCenter_Txt";
    public const string DOCKETACTIONS_TXT = "DocketActions_Txt";
    //Complex Graphic Field Names
    public const string LEGALDESCRIPTION_TXT = "LegalDescription_Txt";
    /// <summary>
    /// FBGeometryProperties holds just "Properties". It matches no FB or Geometry text, so a lookup
    /// must use this constant rather than text built from the identifier.
    /// </summary>
    public const string FBGeometryProperties = "Properties";

    /// <summary>
    /// STATE_TXT and CITY_TXT are separate from ADDRESSSTATEPROVINCE_TXT and ADDRESSCITY_TXT, and
    /// each holds the exact upper-case text of its identifier.
    /// </summary>
    public const string STATE_TXT = "STATE_TXT";
    public const string CITY_TXT = "CITY_TXT";
    //Airspace Query Names
    
    public const string AIRSPACESUMMARY = "AirspaceSummary";

    //ChangeReporter
    public const string CHANGEREPORTERSESSION_SESSION_ID = "SessionID";
    /// <summary>
    /// The CHANGEREPORTERSESSION_ prefix is absent from these values. They are short mixed-case
    /// words such as "SessionID", "Preference" and "Name", where "Name" differs only in case from
    /// NAME's "NAME".
    /// </summary>
    public const string CHANGEREPORTERSESSION_PREFERENCE = "Preference";
    /// <summary>
    /// ComparisonVersion and BaseVersion are two separate values that both end in "Version".
    /// Neither equals VERSION, which is upper case.
    /// </summary>
    public const string CHANGEREPORTERSESSION_COMPARISON_VERSION = "ComparisonVersion";
    public const string CHANGEREPORTERSESSION_BASE_VERSION = "BaseVersion";
    public const string CHANGEREPORTERSESSION_NAME = "Name";

    /// <summary>
    /// The CHARTCHANGES_ prefix is dropped: "MapID", "Source", "Source_OID", "Status", "ChangeType"
    /// and "ExtendedInformation". "MapID" and "Status" differ only in letter case from MAPID and
    /// STATUS.
    /// </summary>
    public const string CHARTCHANGES_MAPID = "MapID";
    public const string CHARTCHANGES_SOURCE = "Source";
    /// <summary>
    /// "Source_OID" contains "Source" as a prefix. A StartsWith test on CHARTCHANGES_SOURCE
    /// therefore matches both of these values; telling them apart needs an equality test.
    /// </summary>
    public const string CHARTCHANGES_SOURCE_OID = "Source_OID";
    public const string CHARTCHANGES_STATUS = "Status";
    public const string CHARTCHANGES_CHANGETYPE = "ChangeType";
    public const string CHARTCHANGES_EXTENDEDINFORMATION = "ExtendedInformation";

    /// <summary>
    /// The EXTRACTIONQUERY_ prefix is dropped, leaving "WhereClause", "TableName", "FromClause",
    /// "Tag" and "Description". "Description" is not DESCRIPTION_TXT or DESCRIP, and an ordinal
    /// comparison keeps the three apart.
    /// </summary>
    public const string EXTRACTIONQUERY_WHERECLAUSE = "WhereClause";
    public const string EXTRACTIONQUERY_TABLENAME = "TableName";
    public const string EXTRACTIONQUERY_FROMCLAUSE = "FromClause";
    public const string EXTRACTIONQUERY_TAG = "Tag";
    public const string EXTRACTIONQUERY_DESCRIPTION = "Description";
    /// <summary>
    /// PREFERENCES_JSON holds only "JSON". It shares no text with CHANGEREPORTERSESSION_PREFERENCE
    /// ("Preference") or PREFERENCE_TXT, so neither of those values can be derived from this one.
    /// </summary>
    public const string PREFERENCES_JSON = "JSON";


	}
}
