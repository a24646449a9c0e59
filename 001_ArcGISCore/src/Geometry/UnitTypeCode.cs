
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Linear unit type code for CreateUnit and SetUnitsCode. Includes units that are not available in the Coordinate Systems tool box, including units that have been supplemental to EPSG as well as some additional units that were asked for by ESRI customers.<br />
  /// </summary>
  [GISEnum]
	public enum UnitTypeCode
  {             
		/// <summary>
    /// 1 Arc second = 4.84813681109536E-06 Radians. 
		/// </summary>
		MilliArcSecond = 1031,

		/// <summary>
    /// 0.001 Meters. 
		/// </summary>
		Millimeters = 1025,

		/// <summary>
    /// 0.01 Meters. 
		/// </summary>
		Centimeters = 1033,
    
    /// <summary>
    /// Unit of measure. (In the UK, the metre is used in preference to m or 'metre'.) 
    /// </summary>
    Meters = 9001,    
 
    /// <summary>
    /// Unit of measure. (equals 1200/3937 metres). 
    /// </summary>
    Feet = 9002,    
   
    /// <summary>
    /// Unit of measure. (US survey foot = 1200/3937 metres). 
    /// </summary>
    FeetUS = 9003,    

    /// <summary>
    /// 0.3047972651151100 Meters. 
    /// </summary>
    Foot_Clarke = 9005,    
    
    /// <summary>
    /// Unit of measure. (equals 1828.8 m). 
    /// </summary>
    Fathom = 9014,    
   
    /// <summary>
    /// Unit of measure. (equals 1852 m) 
    /// </summary>
    NauticalMiles = 9030,    
    
    /// <summary>
    /// Unit of measure equaling 1.0000135965. To be used in combination with sq. 
    /// </summary>
    Meter_German = 9031,    

    /// <summary>
    /// 20.116684023368047 Meters. 
    /// </summary>
    Chain_US = 9033,    
    
    /// <summary>
    /// 1/100. Chain_US. 
    /// </summary>
    Link_US = 9034,    

    /// <summary>
    /// statute mile = 5280 * 12 * 2.54 / 100. 
    /// </summary>
    Mile_US = 9035,    
    
    /// <summary>
    /// 1000 Meters. 
    /// </summary>
    Kilometers = 9036,    
    
    /// <summary>
    /// 0.9143992000365280 Meters. 
    /// </summary>
    Yard_Clarke = 9037,    

    /// <summary>
    /// 20.116822014392875 Meters. 
    /// </summary>
    Chain_Clarke = 9038,    
   
    /// <summary>
    /// 1/100. Chain_Clarke. 
    /// </summary>
    Link_Clarke = 9039,    

    /// <summary>
    /// 0.9143984146160287 Meters. 
    /// </summary>
    Yard_Sears = 9040,    
   
    /// <summary>
    /// 0.3047994715386762 Meters. 
    /// </summary>
    Foot_Sears = 9041,    
   
    /// <summary>
    /// 20.116755750461800 Meters. 
    /// </summary>
    Chain_Sears = 9042,    
    
    /// <summary>
    /// 1/100. Chain_Sears. 
    /// </summary>
    Link_Sears = 9043,    

    /// <summary>
    /// 0.914396662860096 Meters. 
    /// </summary>
    Yard_Benoit_1895_A = 9050,    
    
    /// <summary>
    /// 1/3. Yard_Benoit_1895_A. 
    /// </summary>
    Foot_Benoit_1895_A = 9051,    

    /// <summary>
    /// 20.11667324722104 Meters. 
    /// </summary>
    Chain_Benoit_1895_A = 9052,    
    
    /// <summary>
    /// 1/100. Chain_Benoit_1895_A. 
    /// </summary>
    Link_Benoit_1895_A = 9053,    

    /// <summary>
    /// 0.914398414698687 Meters. (SIC! This value seems to be off by 0.0001 m.) 
    /// </summary>
    Yard_Benoit_1895_B = 9060,    
    
    /// <summary>
    /// 1/3. Yard_Benoit_1895_B. 
    /// </summary>
    Foot_Benoit_1895_B = 9061,    

    /// <summary>
    /// 20.11680526032145 Meters. 
    /// </summary>
    Chain_Benoit_1895_B = 9062,    
   
    /// <summary>
    /// 1/100. Chain_Benoit_1895_B. 
    /// </summary>
    Link_Benoit_1895_B = 9063,    

    /// <summary>
    /// 0.3048006096012192 Meters. 
    /// </summary>
    Foot_1865 = 9070,    
    
    /// <summary>
    /// 0.3047995 Meters. 
    /// </summary>
    Foot_Indian = 9080,    

    /// <summary>
    /// 0.30479841 Meters. Old value, written in DMA Tech.Man.No.5.1 (out of date) and included in OGP Epsg 1.2.0 and before. 
    /// </summary>
    Foot_Indian_1937 = 9081,    

    /// <summary>
    /// 0.30479951 Meters. Old value, written in DMA Tech.Man.No.5.1 (out of date) and included in OGP Epsg 1.2.0 and before. 
    /// </summary>
    Foot_Indian_1962 = 9082,    

    /// <summary>
    /// 0.3047995141 Meters. Current value, written in DMA Tech.Man.No.11 and included in OGP Epsg 1.2.1 and after. 
    /// </summary>
    Foot_Indian_1975 = 9083,    
    
    /// <summary>
    /// 0.9143985 Meters. 
    /// </summary>
    Yard_Indian = 9084,    
    
    /// <summary>
    /// 0.91439523 Meters. Old value, written in DMA Tech.Man.No.5.1 (out of date). 
    /// </summary>
    Yard_Indian_1937 = 9085,    

    /// <summary>
    /// 0.91439853 Meters. Old value, written in DMA Tech.Man.No.5.1 (out of date). 
    /// </summary>
    Yard_Indian_1962 = 9086,    

    /// <summary>
    /// 0.9143985 Meters. Current value, written in DMA Tech.Man.No.11. 
    /// </summary>
    Yard_Indian_1975 = 9087,    
    
    /// <summary>
    /// Unit of measure. (equals 1609.344 m). 
    /// </summary>
    Miles = 9093,    
    
    /// <summary>    
    /// 0.30479971 Meters 
    /// </summary>
    Foot_Gold_Coast = 9094,
    
    /// <summary>
    /// Foot (1936) for Great Britain associated with the system OSGB 1936 Great Britain. Equals 0.3048008 Meters. 
    /// </summary>
    Foot_British_1936 = 9095,    
   
    /// <summary>
    /// Name = Yard. Code = 9096. Alias = used in DHDN. 
    /// </summary>
    Yards = 9096,    
   
    /// <summary>
    /// 20.1168 Meters. Name = Chain. Code = 9097. Alias = used in DHDN. 
    /// </summary>
    Chain = 9097,    
    
    /// <summary>
    /// 20.1168 /100 Meters. 1/100. Name = Link. Code = 9098. Alias = used in DHDN. 
    /// </summary>
    Link = 9098,    

    /// <summary>
    /// 0.9144018 Meters. 
    /// </summary>
    Yard_Sears_1922_Truncated = 9099,    

    /// <summary>
    /// Angular unit. 
    /// </summary>
    Radians = 9101,    
    
    /// <summary>
    /// Angular unit. 
    /// </summary>
    Degrees = 9102,    	                                    

    /// <summary>
    /// Angular unit. Sometimes called minutes of arc. 
    /// </summary>
    ArcMinutes = 9103,    

    /// <summary>
    /// Angular unit. Sometimes called Arcsec, seconds of arc. 
    /// 1 Arc second = 4.84813681109536E-06 Radians. 
    /// </summary>
    Seconds = 9104,    
   
    /// <summary>
    /// Angular unit. (Formerly called grade.) 
    /// </summary>
    Gradians = 9105,    
    
    /// <summary>
    /// Angular unit. 
    /// 1/63662 Radians. 
    /// </summary>
    Gon = 9106,    
   
    /// <summary>
    /// Angular unit. 1/1000 mille. 
    /// 1 Microradian = 1E-06 Radians. 
    /// </summary>
    MicroRadian = 9109,    

    /// <summary>
    /// (Centesimal) Angular unit. 
    /// 1/1000 centesimal second. Swiss military unit. 
    /// </summary>
    MinuteCentesimal = 9112,    

    /// <summary>
    /// (Centesimal) Angular unit. 
    /// 1/1000 centesimal second. Swiss military unit. 
    /// </summary>
    SecondCentesimal = 9113,    

    /// <summary>
    /// Angular unit. Brazilian usage; 6400*mille. 
    /// </summary>
    Mil6400 = 9114,    

    /// <summary>
    /// 0.3047997333 Meters. 
    /// </summary>
    Foot_Sears_1922_Truncated = 9300,    

    /// <summary>
    /// 20.11668 Meters. 
    /// </summary>
    Chain_Sears_1922_Truncated = 9301,    
    
    /// <summary>
    /// 1/100. Chain_Sears_1922_Truncated. 
    /// </summary>
    Link_Sears_1922_Truncated = 9302,    

    /// <summary>
    /// 0.1 Meters. 
    /// </summary>
    Decimeters = 109005,    

    /// <summary>
    /// 254/10000 Meters. 
    /// </summary>
    Inches = 109008,    

    /// <summary>
    /// 1/12 Foot_US. 
    /// </summary>
    Inch_US = 109009,    

    /// <summary>
    /// 20.1168 Meters. 
    /// </summary>
    Rod = 109010,    

    /// <summary>
    /// Foot_US * 16.5. 
    /// </summary>
    Rod_US = 109011,    
   
    /// <summary>
    /// 1852 Meters. 
    /// </summary>
    Nautical_Mile_US = 109012,    
    
    /// <summary>
    /// 6080 Foot_International. 
    /// </summary>
    Nautical_Mile_UK = 109013,    
   
    /// <summary>
    /// 1.7018 Meters. 
    /// </summary>
    Smoot = 109014,    
    
    /// <summary>
    /// 0.91439 Meters. 
    /// </summary>
    Vara_TX = 109015,    

    /// <summary>
    /// 0.0254 * Foot_US/72. 
    /// </summary>
    Points = 109016,    

    /// <summary>
    /// 1E-06 Meters. 
    /// </summary>
    Micrometer = 109017,    
    
    /// <summary>
    /// 1E-09 Meters. 
    /// </summary>
    Nanometer = 109018,    

    /// <summary>
    /// 50000 Meters. 
    /// </summary>
    Kilometers_50 = 109030,    
    
    /// <summary>
    /// 150000 Meters. 
    /// </summary>
    Kilometers_150 = 109031,    

    /// <summary>
    /// Area unit. 10000 * SqMeters. 
    /// </summary>
    Hectares = 109401,    

    /// <summary>
    /// Area unit. 4046.8564224 * SqMeters. Defined to be exactly (66 * 660)/6.18421052631579 SqFeet. 
    /// </summary>
    Acres = 109402,    

    /// <summary>
    /// Area unit. 4046.87261 * SqMeters. Defined as (66 * 660) SqFeet_US. 
    /// </summary>
    Acres_US = 109403,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqMeters = 109404,    
    
    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFeet = 109405,    

    /// <summary>
    /// Area unit. Foot_US * Foot_US. 
    /// </summary>
    SqFeetUS = 109406,    

    /// <summary>
    /// Area unit. 0.09290341161 SqMeters. 
    /// </summary>
    SqFeetClarke = 109407,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFathom = 109408,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqNauticalMile = 109409,    
    
    /// <summary>
    /// Area unit. 
    /// </summary>
    SqMetersGerman = 109410,    
    
    /// <summary>
    /// Area unit. 404.6864162 SqMeters. 
    /// </summary>
    SqChainUS = 109411,    
    
    /// <summary>
    /// Area unit. 
    /// </summary>
    SqLinkUS = 109412,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqMileUS = 109413,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqKilometers = 109414,    
    
    /// <summary>
    /// Area unit. 
    /// </summary>
    SqYardClarke = 109415,    

    /// <summary>
    /// Area unit. 404.6854228 SqMeters. 
    /// </summary>
    SqChainClarke = 109416,    
    
    /// <summary>
    /// Area unit. 0.04046854228 SqMeters. 
    /// </summary>
    SqLinkClarke = 109417,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqYardSears = 109418,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFeetSears = 109419,    
    
    /// <summary>
    /// Area unit. 404.6860567 SqMeters. 
    /// </summary>
    SqChainSears = 109420,    
    
    /// <summary>
    /// Area unit. 0.04046860567 SqMeters. 
    /// </summary>
    SqLinkSears = 109421,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqYardBenoit_1895_A = 109422,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFeetBenoit_1895_A = 109423,    
   
    /// <summary>
    /// Area unit. 404.6869482 SqMeters. 
    /// </summary>
    SqChainBenoit_1895_A = 109424,    
   
    /// <summary>
    /// Area unit. 0.04046869482 SqMeters. 
    /// </summary>
    SqLinkBenoit_1895_A = 109425,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqYardBenoit_1895_B = 109426,    
   
    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFeetBenoit_1895_B = 109427,    
   
    /// <summary>
    /// Area unit. 404.686827 SqMeters. 
    /// </summary>
    SqChainBenoit_1895_B = 109428,    
   
    /// <summary>
    /// Area unit. 0.0404686827 SqMeters. 
    /// </summary>
    SqLinkBenoit_1895_B = 109429,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFeet_1865 = 109430,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFeetIndian = 109431,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFeetIndian_1937 = 109432,    
    
    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFeetIndian_1962 = 109433,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFeetIndian_1975 = 109434,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqYardIndian = 109435,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqYardIndian_1937 = 109436,    
    
    /// <summary>
    /// Area unit. 
    /// </summary>
    SqYardIndian_1962 = 109437,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqYardIndian_1975 = 109438,    
   
    /// <summary>
    /// Area unit. 2589988.110336 SqMeters. 
    /// </summary>
    SqMiles = 109439,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFootGoldCoast = 109440,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFootBritish_1936 = 109441,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqYards = 109442,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqYardUS = 109443,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqChain = 109444,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqLink = 109445,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqYardSears_1922_Truncated = 109446,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqFootSears_1922_Truncated = 109447,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqChainSears_1922_Truncated = 109448,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqLinkSears_1922_Truncated = 109449,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqDecimeters = 109450,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqCentimeters = 109451,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqMillimeters = 109452,    
   
    /// <summary>
    /// Area unit. 
    /// </summary>
    SqInches = 109453,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqInchUS = 109454,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqRod = 109455,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqRodUS = 109456,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqNauticalMileUS = 109457,    
   
    /// <summary>
    /// Area unit. 
    /// </summary>
    SqNauticalMileUK = 109458,    

    /// <summary>
    /// Area unit. 754.578144 SqMeters. 
    /// </summary>
    SqSmoot = 109459,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqKilometers_50 = 109460,    

    /// <summary>
    /// Area unit. 
    /// </summary>
    SqKilometers_150 = 109461,    
   
    /// <summary>
    /// Area unit. 
    /// </summary>
    SqVaraTX = 109462,    
    
    /// <summary>
    /// Area unit. 100 SqMeters. 
    /// </summary>
    Ares = 109463,    

    /// <summary>
    /// Grid Unit. 
    /// </summary>
    MGRS = 909000,    

    /// <summary>
    /// Grid Unit. 
    /// </summary>
    USNG = 909001,    

    /// <summary>
    /// Grid Unit. 
    /// </summary>
    UTM = 909002,    

    /// <summary>
    /// Grid Unit. 
    /// </summary>
    DecimalDegree = 909003,    

    /// <summary>
    /// Grid Unit. 
    /// </summary>
    DMS = 909004,    

    /// <summary>
    /// Grid Unit. 
    /// </summary>
    DegreeDecimalMinute = 909005,

		/// <summary>
		/// International Yard (1959) = 3 * Foot_International/39.37
		/// </summary>
	  InternationalYard = 109001,
    Meter = Meters,
    Centimeter = Centimeters,
    Foot = Feet,
    Inch = Inches,
    Kilometer = Kilometers,
    Mile = Miles,
    Yard = Yards,
    UsSurveyFoot = FeetUS,
    UsSurveyInch = Inch_US,
    UsSurveyMile = Mile_US
  }
}
