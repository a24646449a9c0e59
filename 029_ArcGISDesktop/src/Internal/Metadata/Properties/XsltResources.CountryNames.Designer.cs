namespace ArcGIS.Desktop.Internal.Metadata.Properties
{
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class XsltResources {
        /// <summary>
        ///   Looks up a localized string similar to Raster Format: .
        /// </summary>
        public static string idRasterFmt {
            get {
                return GetResourceString("idRasterFmt", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramids: .
        /// </summary>
        public static string idHasPyramids {
            get {
                return GetResourceString("idHasPyramids", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Type: .
        /// </summary>
        public static string idSrcType {
            get {
                return GetResourceString("idSrcType", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pixel Type: .
        /// </summary>
        public static string idPixType {
            get {
                return GetResourceString("idPixType", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Data Value: .
        /// </summary>
        public static string idNoDataVal {
            get {
                return GetResourceString("idNoDataVal", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tools in this Toolset: .
        /// </summary>
        public static string idToolsets {
            get {
                return GetResourceString("idToolsets", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toolset: .
        /// </summary>
        public static string idToolset {
            get {
                return GetResourceString("idToolset", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary: .
        /// </summary>
        public static string idSummary {
            get {
                return GetResourceString("idSummary", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Illustration: .
        /// </summary>
        public static string idIllus {
            get {
                return GetResourceString("idIllus", Array.Empty<string>());
            }
        }        
        
        /// <summary>
        ///   Looks up a localized string similar to Illustration: .
        /// </summary>
        public static string idIllus_geoprocessing {
            get {
                return GetResourceString("idIllus_geoprocessing", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usage: .
        /// </summary>
        public static string idUsage {
            get {
                return GetResourceString("idUsage", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Syntax: .
        /// </summary>
        public static string idSyntax {
            get {
                return GetResourceString("idSyntax", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameters: .
        /// </summary>
        public static string idParam {
            get {
                return GetResourceString("idParam", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code Examples: .
        /// </summary>
        public static string idExpl {
            get {
                return GetResourceString("idExpl", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Type: .
        /// </summary>
        public static string idDataType_geoprocessing {
            get {
                return GetResourceString("idDataType_geoprocessing", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code Samples: .
        /// </summary>
        public static string idCodeSamples {
            get {
                return GetResourceString("idCodeSamples", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Script Example: .
        /// </summary>
        public static string idScriptExample {
            get {
                return GetResourceString("idScriptExample", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Environment Settings: .
        /// </summary>
        public static string idEnvs {
            get {
                return GetResourceString("idEnvs", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model Element Reference: .
        /// </summary>
        public static string idModel_geoprocessing {
            get {
                return GetResourceString("idModel_geoprocessing", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elements: .
        /// </summary>
        public static string idElements {
            get {
                return GetResourceString("idElements", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name: .
        /// </summary>
        public static string idName_geoprocessing {
            get {
                return GetResourceString("idName_geoprocessing", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description: .
        /// </summary>
        public static string idExpl_geoprocessing {
            get {
                return GetResourceString("idExpl_geoprocessing", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item Description: .
        /// </summary>
        public static string idItemDesc {
            get {
                return GetResourceString("idItemDesc", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tags: .
        /// </summary>
        public static string idTags {
            get {
                return GetResourceString("idTags", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary: .
        /// </summary>
        public static string idSummary_ItemDescription {
            get {
                return GetResourceString("idSummary_ItemDescription", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description: .
        /// </summary>
        public static string idDesc_ItemDescription {
            get {
                return GetResourceString("idDesc_ItemDescription", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abstract (Purpose): .
        /// </summary>
        public static string idAbstract_ItemDescription {
            get {
                return GetResourceString("idAbstract_ItemDescription", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credits: .
        /// </summary>
        public static string idCredits_ItemDescription {
            get {
                return GetResourceString("idCredits_ItemDescription", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item (No Title).
        /// </summary>
        public static string idNoTitle {
            get {
                return GetResourceString("idNoTitle", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thumbnail Not Available.
        /// </summary>
        public static string idThumbnailNotAvail {
            get {
                return GetResourceString("idThumbnailNotAvail", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no tags defined for this item.
        /// </summary>
        public static string idNoTagsForItem {
            get {
                return GetResourceString("idNoTagsForItem", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no summary defined for this item.
        /// </summary>
        public static string idNoSummaryForItem {
            get {
                return GetResourceString("idNoSummaryForItem", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no item description for this item.
        /// </summary>
        public static string idNoDescForItem {
            get {
                return GetResourceString("idNoDescForItem", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no item credits defined for this item.
        /// </summary>
        public static string idNoCreditsForItem {
            get {
                return GetResourceString("idNoCreditsForItem", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Afghanistan.
        /// </summary>
        public static string idCountryName_AFG {
            get {
                return GetResourceString("idCountryName_AFG", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Aland Islands.
        /// </summary>
        public static string idCountryName_ALA {
            get {
                return GetResourceString("idCountryName_ALA", Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Albania.
        /// </summary>
        public static string idCountryName_ALB {
            get {
                return GetResourceString("idCountryName_ALB", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Algeria.
        /// </summary>
        public static string idCountryName_DZA {
            get {
                return GetResourceString("idCountryName_DZA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to American Samoa.
        /// </summary>
        public static string idCountryName_ASM {
            get {
                return GetResourceString("idCountryName_ASM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Andorra.
        /// </summary>
        public static string idCountryName_AND {
            get {
                return GetResourceString("idCountryName_AND", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angola.
        /// </summary>
        public static string idCountryName_AGO {
            get {
                return GetResourceString("idCountryName_AGO", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Anguilla.
        /// </summary>
        public static string idCountryName_AIA {
            get {
                return GetResourceString("idCountryName_AIA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Antarctica.
        /// </summary>
        public static string idCountryName_ATA {
            get {
                return GetResourceString("idCountryName_ATA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Antigua and Barbuda.
        /// </summary>
        public static string idCountryName_ATG {
            get {
                return GetResourceString("idCountryName_ATG", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Argentina.
        /// </summary>
        public static string idCountryName_ARG {
            get {
                return GetResourceString("idCountryName_ARG", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Armenia.
        /// </summary>
        public static string idCountryName_ARM {
            get {
                return GetResourceString("idCountryName_ARM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aruba.
        /// </summary>
        public static string idCountryName_ABW {
            get {
                return GetResourceString("idCountryName_ABW", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Australia.
        /// </summary>
        public static string idCountryName_AUS {
            get {
                return GetResourceString("idCountryName_AUS", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Austria.
        /// </summary>
        public static string idCountryName_AUT {
            get {
                return GetResourceString("idCountryName_AUT", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azerbaijan.
        /// </summary>
        public static string idCountryName_AZE {
            get {
                return GetResourceString("idCountryName_AZE", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bahamas.
        /// </summary>
        public static string idCountryName_BHS {
            get {
                return GetResourceString("idCountryName_BHS", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bahrain.
        /// </summary>
        public static string idCountryName_BHR {
            get {
                return GetResourceString("idCountryName_BHR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bangladesh.
        /// </summary>
        public static string idCountryName_BGD {
            get {
                return GetResourceString("idCountryName_BGD", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Barbados.
        /// </summary>
        public static string idCountryName_BRB {
            get {
                return GetResourceString("idCountryName_BRB", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Belarus.
        /// </summary>
        public static string idCountryName_BLR {
            get {
                return GetResourceString("idCountryName_BLR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Belgium.
        /// </summary>
        public static string idCountryName_BEL {
            get {
                return GetResourceString("idCountryName_BEL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Belize.
        /// </summary>
        public static string idCountryName_BLZ {
            get {
                return GetResourceString("idCountryName_BLZ", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Benin.
        /// </summary>
        public static string idCountryName_BEN {
            get {
                return GetResourceString("idCountryName_BEN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bermuda.
        /// </summary>
        public static string idCountryName_BMU {
            get {
                return GetResourceString("idCountryName_BMU", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bhutan.
        /// </summary>
        public static string idCountryName_BTN {
            get {
                return GetResourceString("idCountryName_BTN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bolivia.
        /// </summary>
        public static string idCountryName_BOL {
            get {
                return GetResourceString("idCountryName_BOL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bosnia and Herzegovina.
        /// </summary>
        public static string idCountryName_BIH {
            get {
                return GetResourceString("idCountryName_BIH", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Botswana.
        /// </summary>
        public static string idCountryName_BWA {
            get {
                return GetResourceString("idCountryName_BWA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bouvet Island.
        /// </summary>
        public static string idCountryName_BVT {
            get {
                return GetResourceString("idCountryName_BVT", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brazil.
        /// </summary>
        public static string idCountryName_BRA {
            get {
                return GetResourceString("idCountryName_BRA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to British Indian Ocean Territory.
        /// </summary>
        public static string idCountryName_IOT {
            get {
                return GetResourceString("idCountryName_IOT", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brunei Darussalam.
        /// </summary>
        public static string idCountryName_BRN {
            get {
                return GetResourceString("idCountryName_BRN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bulgaria.
        /// </summary>
        public static string idCountryName_BGR {
            get {
                return GetResourceString("idCountryName_BGR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Burkina Faso.
        /// </summary>
        public static string idCountryName_BFA {
            get {
                return GetResourceString("idCountryName_BFA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Burundi.
        /// </summary>
        public static string idCountryName_BDI {
            get {
                return GetResourceString("idCountryName_BDI", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cambodia.
        /// </summary>
        public static string idCountryName_KHM {
            get {
                return GetResourceString("idCountryName_KHM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cameroon.
        /// </summary>
        public static string idCountryName_CMR {
            get {
                return GetResourceString("idCountryName_CMR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canada.
        /// </summary>
        public static string idCountryName_CAN {
            get {
                return GetResourceString("idCountryName_CAN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cape Verde.
        /// </summary>
        public static string idCountryName_CPV {
            get {
                return GetResourceString("idCountryName_CPV", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cayman Islands.
        /// </summary>
        public static string idCountryName_CYM {
            get {
                return GetResourceString("idCountryName_CYM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Central African Republic.
        /// </summary>
        public static string idCountryName_CAF {
            get {
                return GetResourceString("idCountryName_CAF", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chad.
        /// </summary>
        public static string idCountryName_TCD {
            get {
                return GetResourceString("idCountryName_TCD", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chile.
        /// </summary>
        public static string idCountryName_CHL {
            get {
                return GetResourceString("idCountryName_CHL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to China.
        /// </summary>
        public static string idCountryName_CHN {
            get {
                return GetResourceString("idCountryName_CHN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Christmas Island.
        /// </summary>
        public static string idCountryName_CXR {
            get {
                return GetResourceString("idCountryName_CXR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cocos (Keeling) Islands.
        /// </summary>
        public static string idCountryName_CCK {
            get {
                return GetResourceString("idCountryName_CCK", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Colombia.
        /// </summary>
        public static string idCountryName_COL {
            get {
                return GetResourceString("idCountryName_COL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comoros.
        /// </summary>
        public static string idCountryName_COM {
            get {
                return GetResourceString("idCountryName_COM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Congo.
        /// </summary>
        public static string idCountryName_COG {
            get {
                return GetResourceString("idCountryName_COG", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Democratic Republic of the Congo.
        /// </summary>
        public static string idCountryName_COD {
            get {
                return GetResourceString("idCountryName_COD", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cook Islands.
        /// </summary>
        public static string idCountryName_COK {
            get {
                return GetResourceString("idCountryName_COK", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Costa Rica.
        /// </summary>
        public static string idCountryName_CRI {
            get {
                return GetResourceString("idCountryName_CRI", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Côte d'Ivoire.
        /// </summary>
        public static string idCountryName_CIV {
            get {
                return GetResourceString("idCountryName_CIV", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Croatia.
        /// </summary>
        public static string idCountryName_HRV {
            get {
                return GetResourceString("idCountryName_HRV", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cuba.
        /// </summary>
        public static string idCountryName_CUB {
            get {
                return GetResourceString("idCountryName_CUB", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cyprus.
        /// </summary>
        public static string idCountryName_CYP {
            get {
                return GetResourceString("idCountryName_CYP", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Czech Republic.
        /// </summary>
        public static string idCountryName_CZE {
            get {
                return GetResourceString("idCountryName_CZE", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Denmark.
        /// </summary>
        public static string idCountryName_DNK {
            get {
                return GetResourceString("idCountryName_DNK", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Djibouti.
        /// </summary>
        public static string idCountryName_DJI {
            get {
                return GetResourceString("idCountryName_DJI", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dominica.
        /// </summary>
        public static string idCountryName_DMA {
            get {
                return GetResourceString("idCountryName_DMA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dominican Republic.
        /// </summary>
        public static string idCountryName_DOM {
            get {
                return GetResourceString("idCountryName_DOM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ecuador.
        /// </summary>
        public static string idCountryName_ECU {
            get {
                return GetResourceString("idCountryName_ECU", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Egypt.
        /// </summary>
        public static string idCountryName_EGY {
            get {
                return GetResourceString("idCountryName_EGY", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to El Salvador.
        /// </summary>
        public static string idCountryName_SLV {
            get {
                return GetResourceString("idCountryName_SLV", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Equatorial Guinea.
        /// </summary>
        public static string idCountryName_GNQ {
            get {
                return GetResourceString("idCountryName_GNQ", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eritrea.
        /// </summary>
        public static string idCountryName_ERI {
            get {
                return GetResourceString("idCountryName_ERI", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Estonia.
        /// </summary>
        public static string idCountryName_EST {
            get {
                return GetResourceString("idCountryName_EST", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ethiopia.
        /// </summary>
        public static string idCountryName_ETH {
            get {
                return GetResourceString("idCountryName_ETH", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Falkland Islands (Malvinas).
        /// </summary>
        public static string idCountryName_FLK {
            get {
                return GetResourceString("idCountryName_FLK", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Faroe Islands.
        /// </summary>
        public static string idCountryName_FRO {
            get {
                return GetResourceString("idCountryName_FRO", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fiji.
        /// </summary>
        public static string idCountryName_FJI {
            get {
                return GetResourceString("idCountryName_FJI", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finland.
        /// </summary>
        public static string idCountryName_FIN {
            get {
                return GetResourceString("idCountryName_FIN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to France.
        /// </summary>
        public static string idCountryName_FRA {
            get {
                return GetResourceString("idCountryName_FRA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to French Guiana.
        /// </summary>
        public static string idCountryName_GUF {
            get {
                return GetResourceString("idCountryName_GUF", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to French Polynesia.
        /// </summary>
        public static string idCountryName_PYF {
            get {
                return GetResourceString("idCountryName_PYF", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to French Southern Territories.
        /// </summary>
        public static string idCountryName_ATF {
            get {
                return GetResourceString("idCountryName_ATF", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gabon.
        /// </summary>
        public static string idCountryName_GAB {
            get {
                return GetResourceString("idCountryName_GAB", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gambia.
        /// </summary>
        public static string idCountryName_GMB {
            get {
                return GetResourceString("idCountryName_GMB", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Georgia.
        /// </summary>
        public static string idCountryName_GEO {
            get {
                return GetResourceString("idCountryName_GEO", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Germany.
        /// </summary>
        public static string idCountryName_DEU {
            get {
                return GetResourceString("idCountryName_DEU", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ghana.
        /// </summary>
        public static string idCountryName_GHA {
            get {
                return GetResourceString("idCountryName_GHA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gibraltar.
        /// </summary>
        public static string idCountryName_GIB {
            get {
                return GetResourceString("idCountryName_GIB", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Greece.
        /// </summary>
        public static string idCountryName_GRC {
            get {
                return GetResourceString("idCountryName_GRC", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Greenland.
        /// </summary>
        public static string idCountryName_GRL {
            get {
                return GetResourceString("idCountryName_GRL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grenada.
        /// </summary>
        public static string idCountryName_GRD {
            get {
                return GetResourceString("idCountryName_GRD", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guadeloupe.
        /// </summary>
        public static string idCountryName_GLP {
            get {
                return GetResourceString("idCountryName_GLP", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guam.
        /// </summary>
        public static string idCountryName_GUM {
            get {
                return GetResourceString("idCountryName_GUM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guatemala.
        /// </summary>
        public static string idCountryName_GTM {
            get {
                return GetResourceString("idCountryName_GTM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guernsey.
        /// </summary>
        public static string idCountryName_GGY {
            get {
                return GetResourceString("idCountryName_GGY", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guinea.
        /// </summary>
        public static string idCountryName_GIN {
            get {
                return GetResourceString("idCountryName_GIN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guinea-Bissau.
        /// </summary>
        public static string idCountryName_GNB {
            get {
                return GetResourceString("idCountryName_GNB", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guyana.
        /// </summary>
        public static string idCountryName_GUY {
            get {
                return GetResourceString("idCountryName_GUY", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Haiti.
        /// </summary>
        public static string idCountryName_HTI {
            get {
                return GetResourceString("idCountryName_HTI", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Heard Island and McDonald Islands.
        /// </summary>
        public static string idCountryName_HMD {
            get {
                return GetResourceString("idCountryName_HMD", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Holy See (Vatican City State).
        /// </summary>
        public static string idCountryName_VAT {
            get {
                return GetResourceString("idCountryName_VAT", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Honduras.
        /// </summary>
        public static string idCountryName_HND {
            get {
                return GetResourceString("idCountryName_HND", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hong Kong.
        /// </summary>
        public static string idCountryName_HKG {
            get {
                return GetResourceString("idCountryName_HKG", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hungary.
        /// </summary>
        public static string idCountryName_HUN {
            get {
                return GetResourceString("idCountryName_HUN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Iceland.
        /// </summary>
        public static string idCountryName_ISL {
            get {
                return GetResourceString("idCountryName_ISL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to India.
        /// </summary>
        public static string idCountryName_IND {
            get {
                return GetResourceString("idCountryName_IND", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indonesia.
        /// </summary>
        public static string idCountryName_IDN {
            get {
                return GetResourceString("idCountryName_IDN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Iran.
        /// </summary>
        public static string idCountryName_IRN {
            get {
                return GetResourceString("idCountryName_IRN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Iraq.
        /// </summary>
        public static string idCountryName_IRQ {
            get {
                return GetResourceString("idCountryName_IRQ", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ireland.
        /// </summary>
        public static string idCountryName_IRL {
            get {
                return GetResourceString("idCountryName_IRL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isle of Man.
        /// </summary>
        public static string idCountryName_IMN {
            get {
                return GetResourceString("idCountryName_IMN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Israel.
        /// </summary>
        public static string idCountryName_ISR {
            get {
                return GetResourceString("idCountryName_ISR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Italy.
        /// </summary>
        public static string idCountryName_ITA {
            get {
                return GetResourceString("idCountryName_ITA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jamaica.
        /// </summary>
        public static string idCountryName_JAM {
            get {
                return GetResourceString("idCountryName_JAM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Japan.
        /// </summary>
        public static string idCountryName_JPN {
            get {
                return GetResourceString("idCountryName_JPN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jersey.
        /// </summary>
        public static string idCountryName_JEY {
            get {
                return GetResourceString("idCountryName_JEY", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jordan.
        /// </summary>
        public static string idCountryName_JOR {
            get {
                return GetResourceString("idCountryName_JOR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kazakhstan.
        /// </summary>
        public static string idCountryName_KAZ {
            get {
                return GetResourceString("idCountryName_KAZ", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kenya.
        /// </summary>
        public static string idCountryName_KEN {
            get {
                return GetResourceString("idCountryName_KEN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kiribati.
        /// </summary>
        public static string idCountryName_KIR {
            get {
                return GetResourceString("idCountryName_KIR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to North Korea.
        /// </summary>
        public static string idCountryName_PRK {
            get {
                return GetResourceString("idCountryName_PRK", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to South Korea.
        /// </summary>
        public static string idCountryName_KOR {
            get {
                return GetResourceString("idCountryName_KOR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kuwait.
        /// </summary>
        public static string idCountryName_KWT {
            get {
                return GetResourceString("idCountryName_KWT", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kyrgyzstan.
        /// </summary>
        public static string idCountryName_KGZ {
            get {
                return GetResourceString("idCountryName_KGZ", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Laos.
        /// </summary>
        public static string idCountryName_LAO {
            get {
                return GetResourceString("idCountryName_LAO", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Latvia.
        /// </summary>
        public static string idCountryName_LVA {
            get {
                return GetResourceString("idCountryName_LVA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lebanon.
        /// </summary>
        public static string idCountryName_LBN {
            get {
                return GetResourceString("idCountryName_LBN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lesotho.
        /// </summary>
        public static string idCountryName_LSO {
            get {
                return GetResourceString("idCountryName_LSO", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Liberia.
        /// </summary>
        public static string idCountryName_LBR {
            get {
                return GetResourceString("idCountryName_LBR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Libyan Arab Jamahiriya.
        /// </summary>
        public static string idCountryName_LBY {
            get {
                return GetResourceString("idCountryName_LBY", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Liechtenstein.
        /// </summary>
        public static string idCountryName_LIE {
            get {
                return GetResourceString("idCountryName_LIE", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lithuania.
        /// </summary>
        public static string idCountryName_LTU {
            get {
                return GetResourceString("idCountryName_LTU", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Luxembourg.
        /// </summary>
        public static string idCountryName_LUX {
            get {
                return GetResourceString("idCountryName_LUX", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Macao.
        /// </summary>
        public static string idCountryName_MAC {
            get {
                return GetResourceString("idCountryName_MAC", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Macedonia.
        /// </summary>
        public static string idCountryName_MKD {
            get {
                return GetResourceString("idCountryName_MKD", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Madagascar.
        /// </summary>
        public static string idCountryName_MDG {
            get {
                return GetResourceString("idCountryName_MDG", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Malawi.
        /// </summary>
        public static string idCountryName_MWI {
            get {
                return GetResourceString("idCountryName_MWI", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Malaysia.
        /// </summary>
        public static string idCountryName_MYS {
            get {
                return GetResourceString("idCountryName_MYS", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maldives.
        /// </summary>
        public static string idCountryName_MDV {
            get {
                return GetResourceString("idCountryName_MDV", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mali.
        /// </summary>
        public static string idCountryName_MLI {
            get {
                return GetResourceString("idCountryName_MLI", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Malta.
        /// </summary>
        public static string idCountryName_MLT {
            get {
                return GetResourceString("idCountryName_MLT", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marshall Islands.
        /// </summary>
        public static string idCountryName_MHL {
            get {
                return GetResourceString("idCountryName_MHL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Martinique.
        /// </summary>
        public static string idCountryName_MTQ {
            get {
                return GetResourceString("idCountryName_MTQ", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mauritania.
        /// </summary>
        public static string idCountryName_MRT {
            get {
                return GetResourceString("idCountryName_MRT", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mauritius.
        /// </summary>
        public static string idCountryName_MUS {
            get {
                return GetResourceString("idCountryName_MUS", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mayotte.
        /// </summary>
        public static string idCountryName_MYT {
            get {
                return GetResourceString("idCountryName_MYT", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mexico.
        /// </summary>
        public static string idCountryName_MEX {
            get {
                return GetResourceString("idCountryName_MEX", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Micronesia.
        /// </summary>
        public static string idCountryName_FSM {
            get {
                return GetResourceString("idCountryName_FSM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moldova.
        /// </summary>
        public static string idCountryName_MDA {
            get {
                return GetResourceString("idCountryName_MDA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monaco.
        /// </summary>
        public static string idCountryName_MCO {
            get {
                return GetResourceString("idCountryName_MCO", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mongolia.
        /// </summary>
        public static string idCountryName_MNG {
            get {
                return GetResourceString("idCountryName_MNG", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Montenegro.
        /// </summary>
        public static string idCountryName_MNE {
            get {
                return GetResourceString("idCountryName_MNE", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Montserrat.
        /// </summary>
        public static string idCountryName_MSR {
            get {
                return GetResourceString("idCountryName_MSR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Morocco.
        /// </summary>
        public static string idCountryName_MAR {
            get {
                return GetResourceString("idCountryName_MAR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mozambique.
        /// </summary>
        public static string idCountryName_MOZ {
            get {
                return GetResourceString("idCountryName_MOZ", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Myanmar.
        /// </summary>
        public static string idCountryName_MMR {
            get {
                return GetResourceString("idCountryName_MMR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Namibia.
        /// </summary>
        public static string idCountryName_NAM {
            get {
                return GetResourceString("idCountryName_NAM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nauru.
        /// </summary>
        public static string idCountryName_NRU {
            get {
                return GetResourceString("idCountryName_NRU", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nepal.
        /// </summary>
        public static string idCountryName_NPL {
            get {
                return GetResourceString("idCountryName_NPL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Netherlands.
        /// </summary>
        public static string idCountryName_NLD {
            get {
                return GetResourceString("idCountryName_NLD", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Caledonia.
        /// </summary>
        public static string idCountryName_NCL {
            get {
                return GetResourceString("idCountryName_NCL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Zealand.
        /// </summary>
        public static string idCountryName_NZL {
            get {
                return GetResourceString("idCountryName_NZL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nicaragua.
        /// </summary>
        public static string idCountryName_NIC {
            get {
                return GetResourceString("idCountryName_NIC", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Niger.
        /// </summary>
        public static string idCountryName_NER {
            get {
                return GetResourceString("idCountryName_NER", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nigeria.
        /// </summary>
        public static string idCountryName_NGA {
            get {
                return GetResourceString("idCountryName_NGA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Niue.
        /// </summary>
        public static string idCountryName_NIU {
            get {
                return GetResourceString("idCountryName_NIU", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Norfolk Island.
        /// </summary>
        public static string idCountryName_NFK {
            get {
                return GetResourceString("idCountryName_NFK", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Northern Mariana Islands.
        /// </summary>
        public static string idCountryName_MNP {
            get {
                return GetResourceString("idCountryName_MNP", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Norway.
        /// </summary>
        public static string idCountryName_NOR {
            get {
                return GetResourceString("idCountryName_NOR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Oman.
        /// </summary>
        public static string idCountryName_OMN {
            get {
                return GetResourceString("idCountryName_OMN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pakistan.
        /// </summary>
        public static string idCountryName_PAK {
            get {
                return GetResourceString("idCountryName_PAK", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Palau.
        /// </summary>
        public static string idCountryName_PLW {
            get {
                return GetResourceString("idCountryName_PLW", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Palestine.
        /// </summary>
        public static string idCountryName_PSE {
            get {
                return GetResourceString("idCountryName_PSE", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Panama.
        /// </summary>
        public static string idCountryName_PAN {
            get {
                return GetResourceString("idCountryName_PAN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Papua New Guinea.
        /// </summary>
        public static string idCountryName_PNG {
            get {
                return GetResourceString("idCountryName_PNG", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paraguay.
        /// </summary>
        public static string idCountryName_PRY {
            get {
                return GetResourceString("idCountryName_PRY", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peru.
        /// </summary>
        public static string idCountryName_PER {
            get {
                return GetResourceString("idCountryName_PER", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Philippines.
        /// </summary>
        public static string idCountryName_PHL {
            get {
                return GetResourceString("idCountryName_PHL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pitcairn.
        /// </summary>
        public static string idCountryName_PCN {
            get {
                return GetResourceString("idCountryName_PCN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Poland.
        /// </summary>
        public static string idCountryName_POL {
            get {
                return GetResourceString("idCountryName_POL", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portugal.
        /// </summary>
        public static string idCountryName_PRT {
            get {
                return GetResourceString("idCountryName_PRT", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Puerto Rico.
        /// </summary>
        public static string idCountryName_PRI {
            get {
                return GetResourceString("idCountryName_PRI", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Qatar.
        /// </summary>
        public static string idCountryName_QAT {
            get {
                return GetResourceString("idCountryName_QAT", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reunion.
        /// </summary>
        public static string idCountryName_REU {
            get {
                return GetResourceString("idCountryName_REU", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Romania.
        /// </summary>
        public static string idCountryName_ROU {
            get {
                return GetResourceString("idCountryName_ROU", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Russia.
        /// </summary>
        public static string idCountryName_RUS {
            get {
                return GetResourceString("idCountryName_RUS", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rwanda.
        /// </summary>
        public static string idCountryName_RWA {
            get {
                return GetResourceString("idCountryName_RWA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saint Barthelemy.
        /// </summary>
        public static string idCountryName_BLM {
            get {
                return GetResourceString("idCountryName_BLM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saint Helena.
        /// </summary>
        public static string idCountryName_SHN {
            get {
                return GetResourceString("idCountryName_SHN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saint Kitts and Nevis.
        /// </summary>
        public static string idCountryName_KNA {
            get {
                return GetResourceString("idCountryName_KNA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saint Lucia.
        /// </summary>
        public static string idCountryName_LCA {
            get {
                return GetResourceString("idCountryName_LCA", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saint Martin.
        /// </summary>
        public static string idCountryName_MAF {
            get {
                return GetResourceString("idCountryName_MAF", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saint Pierre and Miquelon.
        /// </summary>
        public static string idCountryName_SPM {
            get {
                return GetResourceString("idCountryName_SPM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saint Vincent and the Grenadines.
        /// </summary>
        public static string idCountryName_VCT {
            get {
                return GetResourceString("idCountryName_VCT", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Samoa.
        /// </summary>
        public static string idCountryName_WSM {
            get {
                return GetResourceString("idCountryName_WSM", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to San Marino.
        /// </summary>
        public static string idCountryName_SMR {
            get {
                return GetResourceString("idCountryName_SMR", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sao Tome and Principe.
        /// </summary>
        public static string idCountryName_STP {
            get {
                return GetResourceString("idCountryName_STP", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saudi Arabia.
        /// </summary>
        public static string idCountryName_SAU {
            get {
                return GetResourceString("idCountryName_SAU", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Senegal.
        /// </summary>
        public static string idCountryName_SEN {
            get {
                return GetResourceString("idCountryName_SEN", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serbia.
        /// </summary>
        public static string idCountryName_SRB {
            get {
                return GetResourceString("idCountryName_SRB", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seychelles.
        /// </summary>
        public static string idCountryName_SYC {
            get {
                return GetResourceString("idCountryName_SYC", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sierra Leone.
        /// </summary>
        public static string idCountryName_SLE {
            get {
                return GetResourceString("idCountryName_SLE", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Singapore.
        /// </summary>
        public static string idCountryName_SGP {
            get {
                return GetResourceString("idCountryName_SGP", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slovakia.
        /// </summary>
        public static string idCountryName_SVK {
            get {
                return GetResourceString("idCountryName_SVK", Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slovenia.
        /// </summary>
        public static string idCountryName_SVN {
            get {
                return GetResourceString("idCountryName_SVN", Array.Empty<string>());
            }
        }
    }
}
