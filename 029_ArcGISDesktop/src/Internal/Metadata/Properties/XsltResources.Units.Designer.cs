namespace ArcGIS.Desktop.Internal.Metadata.Properties {
    internal partial class XsltResources {
        public static string idSquareRod {
            get {
                return GetResourceString("idSquareRod", System.Array.Empty<string>());
            }
        }
        
        public static string idSquareMile {
            get {
                return GetResourceString("idSquareMile", System.Array.Empty<string>());
            }
        }
        
        public static string idSection {
            get {
                return GetResourceString("idSection", System.Array.Empty<string>());
            }
        }
        
        public static string idTownship {
            get {
                return GetResourceString("idTownship", System.Array.Empty<string>());
            }
        }
        
        public static string idMil_auxUCUM {
            get {
                return GetResourceString("idMil_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idInch_auxUCUM_0 {
            get {
                return GetResourceString("idInch_auxUCUM_0", System.Array.Empty<string>());
            }
        }
        
        public static string idFoot_auxUCUM_0 {
            get {
                return GetResourceString("idFoot_auxUCUM_0", System.Array.Empty<string>());
            }
        }
        
        public static string idRod_auxUCUM {
            get {
                return GetResourceString("idRod_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idGunterChain {
            get {
                return GetResourceString("idGunterChain", System.Array.Empty<string>());
            }
        }
        
        public static string idGunterChainLink_auxUCUM {
            get {
                return GetResourceString("idGunterChainLink_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idFathom_auxUCUM_0 {
            get {
                return GetResourceString("idFathom_auxUCUM_0", System.Array.Empty<string>());
            }
        }
        
        public static string idPace {
            get {
                return GetResourceString("idPace", System.Array.Empty<string>());
            }
        }
        
        public static string idYard_auxUCUM_0 {
            get {
                return GetResourceString("idYard_auxUCUM_0", System.Array.Empty<string>());
            }
        }
        
        public static string idMile_auxUCUM {
            get {
                return GetResourceString("idMile_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idNauticalMile_auxUCUM {
            get {
                return GetResourceString("idNauticalMile_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idKnot_auxUCUM {
            get {
                return GetResourceString("idKnot_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idAcre_auxUCUM {
            get {
                return GetResourceString("idAcre_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idQueenAnneWineGallon {
            get {
                return GetResourceString("idQueenAnneWineGallon", System.Array.Empty<string>());
            }
        }
        
        public static string idBarrel {
            get {
                return GetResourceString("idBarrel", System.Array.Empty<string>());
            }
        }
        
        public static string idQuart {
            get {
                return GetResourceString("idQuart", System.Array.Empty<string>());
            }
        }
        
        public static string idPint {
            get {
                return GetResourceString("idPint", System.Array.Empty<string>());
            }
        }
        
        public static string idGill {
            get {
                return GetResourceString("idGill", System.Array.Empty<string>());
            }
        }
        
        public static string idFluidOunce {
            get {
                return GetResourceString("idFluidOunce", System.Array.Empty<string>());
            }
        }
        
        public static string idFluidDram {
            get {
                return GetResourceString("idFluidDram", System.Array.Empty<string>());
            }
        }
        
        public static string idMinim {
            get {
                return GetResourceString("idMinim", System.Array.Empty<string>());
            }
        }
        
        public static string idCord_auxUCUM {
            get {
                return GetResourceString("idCord_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idBushel {
            get {
                return GetResourceString("idBushel", System.Array.Empty<string>());
            }
        }
        
        public static string idHistWinchesterGallon {
            get {
                return GetResourceString("idHistWinchesterGallon", System.Array.Empty<string>());
            }
        }
        
        public static string idPeck {
            get {
                return GetResourceString("idPeck", System.Array.Empty<string>());
            }
        }
        
        public static string idDryQuart {
            get {
                return GetResourceString("idDryQuart", System.Array.Empty<string>());
            }
        }
        
        public static string idDryPint {
            get {
                return GetResourceString("idDryPint", System.Array.Empty<string>());
            }
        }
        
        public static string idTablespoon {
            get {
                return GetResourceString("idTablespoon", System.Array.Empty<string>());
            }
        }
        
        public static string idTeaspoon {
            get {
                return GetResourceString("idTeaspoon", System.Array.Empty<string>());
            }
        }
        
        public static string idCup {
            get {
                return GetResourceString("idCup", System.Array.Empty<string>());
            }
        }
        
        public static string idGallon {
            get {
                return GetResourceString("idGallon", System.Array.Empty<string>());
            }
        }
        
        public static string idPeck_auxUCUM {
            get {
                return GetResourceString("idPeck_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idBushel_auxUCUM {
            get {
                return GetResourceString("idBushel_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idQuart_auxUCUM {
            get {
                return GetResourceString("idQuart_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idPint_auxUCUM {
            get {
                return GetResourceString("idPint_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idGill_auxUCUM {
            get {
                return GetResourceString("idGill_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idFluidOunce_auxUCUM {
            get {
                return GetResourceString("idFluidOunce_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idFluidDram_auxUCUM {
            get {
                return GetResourceString("idFluidDram_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idMinim_auxUCUM {
            get {
                return GetResourceString("idMinim_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idGrain {
            get {
                return GetResourceString("idGrain", System.Array.Empty<string>());
            }
        }
        
        public static string idPound {
            get {
                return GetResourceString("idPound", System.Array.Empty<string>());
            }
        }
        
        public static string idOunce {
            get {
                return GetResourceString("idOunce", System.Array.Empty<string>());
            }
        }
        
        public static string idDram {
            get {
                return GetResourceString("idDram", System.Array.Empty<string>());
            }
        }
        
        public static string idShortUSHundredweight {
            get {
                return GetResourceString("idShortUSHundredweight", System.Array.Empty<string>());
            }
        }
        
        public static string idLongBritishHundredweight {
            get {
                return GetResourceString("idLongBritishHundredweight", System.Array.Empty<string>());
            }
        }
        
        public static string idShortUSTon {
            get {
                return GetResourceString("idShortUSTon", System.Array.Empty<string>());
            }
        }
        
        public static string idLongBritishTon {
            get {
                return GetResourceString("idLongBritishTon", System.Array.Empty<string>());
            }
        }
        
        public static string idBritishStone {
            get {
                return GetResourceString("idBritishStone", System.Array.Empty<string>());
            }
        }
        
        public static string idPennyweight {
            get {
                return GetResourceString("idPennyweight", System.Array.Empty<string>());
            }
        }
        
        public static string idOunce_auxUCUM {
            get {
                return GetResourceString("idOunce_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idPound_auxUCUM {
            get {
                return GetResourceString("idPound_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idScruple {
            get {
                return GetResourceString("idScruple", System.Array.Empty<string>());
            }
        }
        
        public static string idDramDrachm {
            get {
                return GetResourceString("idDramDrachm", System.Array.Empty<string>());
            }
        }
        
        public static string idOunce_auxUCUM_0 {
            get {
                return GetResourceString("idOunce_auxUCUM_0", System.Array.Empty<string>());
            }
        }
        
        public static string idPound_auxUCUM_0 {
            get {
                return GetResourceString("idPound_auxUCUM_0", System.Array.Empty<string>());
            }
        }
        
        public static string idLine {
            get {
                return GetResourceString("idLine", System.Array.Empty<string>());
            }
        }
        
        public static string idPoint_auxUCUM {
            get {
                return GetResourceString("idPoint_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idPica {
            get {
                return GetResourceString("idPica", System.Array.Empty<string>());
            }
        }
        
        public static string idPrinterPoint {
            get {
                return GetResourceString("idPrinterPoint", System.Array.Empty<string>());
            }
        }
        
        public static string idPrinterPica {
            get {
                return GetResourceString("idPrinterPica", System.Array.Empty<string>());
            }
        }
        
        public static string idPiedFrenchFoot {
            get {
                return GetResourceString("idPiedFrenchFoot", System.Array.Empty<string>());
            }
        }
        
        public static string idPouceFrenchInch {
            get {
                return GetResourceString("idPouceFrenchInch", System.Array.Empty<string>());
            }
        }
        
        public static string idLigneFrenchLine {
            get {
                return GetResourceString("idLigneFrenchLine", System.Array.Empty<string>());
            }
        }
        
        public static string idDidotPoint {
            get {
                return GetResourceString("idDidotPoint", System.Array.Empty<string>());
            }
        }
        
        public static string idCiceroDidotPica {
            get {
                return GetResourceString("idCiceroDidotPica", System.Array.Empty<string>());
            }
        }
        
        public static string idDegreeFahrenheit {
            get {
                return GetResourceString("idDegreeFahrenheit", System.Array.Empty<string>());
            }
        }
        
        public static string idCalorieAt15C {
            get {
                return GetResourceString("idCalorieAt15C", System.Array.Empty<string>());
            }
        }
        
        public static string idCalorieAt20C {
            get {
                return GetResourceString("idCalorieAt20C", System.Array.Empty<string>());
            }
        }
        
        public static string idMeanCalorie {
            get {
                return GetResourceString("idMeanCalorie", System.Array.Empty<string>());
            }
        }
        
        public static string idIntlTableCalorie {
            get {
                return GetResourceString("idIntlTableCalorie", System.Array.Empty<string>());
            }
        }
        
        public static string idThermochemCalorie {
            get {
                return GetResourceString("idThermochemCalorie", System.Array.Empty<string>());
            }
        }
        
        public static string idCalorie {
            get {
                return GetResourceString("idCalorie", System.Array.Empty<string>());
            }
        }
        
        public static string idNutritionLabelCalories {
            get {
                return GetResourceString("idNutritionLabelCalories", System.Array.Empty<string>());
            }
        }
        
        public static string idBTUAt39F {
            get {
                return GetResourceString("idBTUAt39F", System.Array.Empty<string>());
            }
        }
        
        public static string idBTUAt59F {
            get {
                return GetResourceString("idBTUAt59F", System.Array.Empty<string>());
            }
        }
        
        public static string idBTUAt60F {
            get {
                return GetResourceString("idBTUAt60F", System.Array.Empty<string>());
            }
        }
        
        public static string idMeanBTU {
            get {
                return GetResourceString("idMeanBTU", System.Array.Empty<string>());
            }
        }
        
        public static string idIntlTableBTU {
            get {
                return GetResourceString("idIntlTableBTU", System.Array.Empty<string>());
            }
        }
        
        public static string idThermochemBTU {
            get {
                return GetResourceString("idThermochemBTU", System.Array.Empty<string>());
            }
        }
        
        public static string idBTU {
            get {
                return GetResourceString("idBTU", System.Array.Empty<string>());
            }
        }
        
        public static string idHorsepower {
            get {
                return GetResourceString("idHorsepower", System.Array.Empty<string>());
            }
        }
        
        public static string idMeterOfWaterColumn {
            get {
                return GetResourceString("idMeterOfWaterColumn", System.Array.Empty<string>());
            }
        }
        
        public static string idMeterOfMercuryColumn {
            get {
                return GetResourceString("idMeterOfMercuryColumn", System.Array.Empty<string>());
            }
        }
        
        public static string idInchOfWaterColumn {
            get {
                return GetResourceString("idInchOfWaterColumn", System.Array.Empty<string>());
            }
        }
        
        public static string idInchOfMercuryColumn {
            get {
                return GetResourceString("idInchOfMercuryColumn", System.Array.Empty<string>());
            }
        }
        
        public static string idPeripheralVascularResistanceUnit {
            get {
                return GetResourceString("idPeripheralVascularResistanceUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idDiopter {
            get {
                return GetResourceString("idDiopter", System.Array.Empty<string>());
            }
        }
        
        public static string idPrismDiopter {
            get {
                return GetResourceString("idPrismDiopter", System.Array.Empty<string>());
            }
        }
        
        public static string idPercentOfSlope {
            get {
                return GetResourceString("idPercentOfSlope", System.Array.Empty<string>());
            }
        }
        
        public static string idMesh {
            get {
                return GetResourceString("idMesh", System.Array.Empty<string>());
            }
        }
        
        public static string idCharriereFrench {
            get {
                return GetResourceString("idCharriereFrench", System.Array.Empty<string>());
            }
        }
        
        public static string idDrop {
            get {
                return GetResourceString("idDrop", System.Array.Empty<string>());
            }
        }
        
        public static string idHounsfieldUnit {
            get {
                return GetResourceString("idHounsfieldUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idMetabolicEquivalent {
            get {
                return GetResourceString("idMetabolicEquivalent", System.Array.Empty<string>());
            }
        }
        
        public static string idHomeopathicPotencyOfDecimalSeries {
            get {
                return GetResourceString("idHomeopathicPotencyOfDecimalSeries", System.Array.Empty<string>());
            }
        }
        
        public static string idHomeopathicPotencyOfCentesimalSeries {
            get {
                return GetResourceString("idHomeopathicPotencyOfCentesimalSeries", System.Array.Empty<string>());
            }
        }
        
        public static string idEquivalents {
            get {
                return GetResourceString("idEquivalents", System.Array.Empty<string>());
            }
        }
        
        public static string idOsmole {
            get {
                return GetResourceString("idOsmole", System.Array.Empty<string>());
            }
        }
        
        public static string idPh {
            get {
                return GetResourceString("idPh", System.Array.Empty<string>());
            }
        }
        
        public static string idGramPercent {
            get {
                return GetResourceString("idGramPercent", System.Array.Empty<string>());
            }
        }
        
        public static string idSvedbergUnit {
            get {
                return GetResourceString("idSvedbergUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idHighPowerField {
            get {
                return GetResourceString("idHighPowerField", System.Array.Empty<string>());
            }
        }
        
        public static string idLowPowerField {
            get {
                return GetResourceString("idLowPowerField", System.Array.Empty<string>());
            }
        }
        
        public static string idKatal {
            get {
                return GetResourceString("idKatal", System.Array.Empty<string>());
            }
        }
        
        public static string idUnit {
            get {
                return GetResourceString("idUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idIntlUnit {
            get {
                return GetResourceString("idIntlUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idArbitaryUnit {
            get {
                return GetResourceString("idArbitaryUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idUnitedStatesPharmacopeiaUnit {
            get {
                return GetResourceString("idUnitedStatesPharmacopeiaUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idGPLUnit {
            get {
                return GetResourceString("idGPLUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idMPLUnit {
            get {
                return GetResourceString("idMPLUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idAPLUnit {
            get {
                return GetResourceString("idAPLUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idBethesdaUnit {
            get {
                return GetResourceString("idBethesdaUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idToddUnit {
            get {
                return GetResourceString("idToddUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idDyeUnit {
            get {
                return GetResourceString("idDyeUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idSomogyiUnit {
            get {
                return GetResourceString("idSomogyiUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idBodanskyUnit {
            get {
                return GetResourceString("idBodanskyUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idKingArmstrongUnit {
            get {
                return GetResourceString("idKingArmstrongUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idKunkelUnit {
            get {
                return GetResourceString("idKunkelUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idMacLaganUnit {
            get {
                return GetResourceString("idMacLaganUnit", System.Array.Empty<string>());
            }
        }
        
        public static string idTuberculinUnit {
            get {
                return GetResourceString("idTuberculinUnit", System.Array.Empty<string>());
            }
        }
        
        public static string id50PctCellCultureInfectiousDose {
            get {
                return GetResourceString("id50PctCellCultureInfectiousDose", System.Array.Empty<string>());
            }
        }
        
        public static string id50PctTissueCultureInfectiousDose {
            get {
                return GetResourceString("id50PctTissueCultureInfectiousDose", System.Array.Empty<string>());
            }
        }
        
        public static string idPlaqueFormingUnits {
            get {
                return GetResourceString("idPlaqueFormingUnits", System.Array.Empty<string>());
            }
        }
        
        public static string idImmunofocusFormingUnits {
            get {
                return GetResourceString("idImmunofocusFormingUnits", System.Array.Empty<string>());
            }
        }
        
        public static string idColonyFormingUnits {
            get {
                return GetResourceString("idColonyFormingUnits", System.Array.Empty<string>());
            }
        }
        
        public static string idNeper {
            get {
                return GetResourceString("idNeper", System.Array.Empty<string>());
            }
        }
        
        public static string idBel {
            get {
                return GetResourceString("idBel", System.Array.Empty<string>());
            }
        }
        
        public static string idBelSoundPressure {
            get {
                return GetResourceString("idBelSoundPressure", System.Array.Empty<string>());
            }
        }
        
        public static string idBelVolt {
            get {
                return GetResourceString("idBelVolt", System.Array.Empty<string>());
            }
        }
        
        public static string idBelMillivolt {
            get {
                return GetResourceString("idBelMillivolt", System.Array.Empty<string>());
            }
        }
        
        public static string idBelMicrovolt {
            get {
                return GetResourceString("idBelMicrovolt", System.Array.Empty<string>());
            }
        }
        
        public static string idBelWatt {
            get {
                return GetResourceString("idBelWatt", System.Array.Empty<string>());
            }
        }
        
        public static string idBelKilowatt {
            get {
                return GetResourceString("idBelKilowatt", System.Array.Empty<string>());
            }
        }
        
        public static string idStere {
            get {
                return GetResourceString("idStere", System.Array.Empty<string>());
            }
        }
        
        public static string idAngstrom {
            get {
                return GetResourceString("idAngstrom", System.Array.Empty<string>());
            }
        }
        
        public static string idBarn {
            get {
                return GetResourceString("idBarn", System.Array.Empty<string>());
            }
        }
        
        public static string idTechAtmo {
            get {
                return GetResourceString("idTechAtmo", System.Array.Empty<string>());
            }
        }
        
        public static string idMho {
            get {
                return GetResourceString("idMho", System.Array.Empty<string>());
            }
        }
        
        public static string idPoundPerSqareInch {
            get {
                return GetResourceString("idPoundPerSqareInch", System.Array.Empty<string>());
            }
        }
        
        public static string idCircle {
            get {
                return GetResourceString("idCircle", System.Array.Empty<string>());
            }
        }
        
        public static string idSpere {
            get {
                return GetResourceString("idSpere", System.Array.Empty<string>());
            }
        }
        
        public static string idMetricCarat {
            get {
                return GetResourceString("idMetricCarat", System.Array.Empty<string>());
            }
        }
        
        public static string idCaratOfGoldAlloys {
            get {
                return GetResourceString("idCaratOfGoldAlloys", System.Array.Empty<string>());
            }
        }
        
        public static string idSmoot {
            get {
                return GetResourceString("idSmoot", System.Array.Empty<string>());
            }
        }
        
        public static string idBit {
            get {
                return GetResourceString("idBit", System.Array.Empty<string>());
            }
        }
        
        public static string idBit_auxUCUM {
            get {
                return GetResourceString("idBit_auxUCUM", System.Array.Empty<string>());
            }
        }
        
        public static string idByte {
            get {
                return GetResourceString("idByte", System.Array.Empty<string>());
            }
        }
        
        public static string idBaud {
            get {
                return GetResourceString("idBaud", System.Array.Empty<string>());
            }
        }
        
        public static string idKibi {
            get {
                return GetResourceString("idKibi", System.Array.Empty<string>());
            }
        }
        
        public static string idMebi {
            get {
                return GetResourceString("idMebi", System.Array.Empty<string>());
            }
        }
        
        public static string idGibi {
            get {
                return GetResourceString("idGibi", System.Array.Empty<string>());
            }
        }
        
        public static string idTebi {
            get {
                return GetResourceString("idTebi", System.Array.Empty<string>());
            }
        }
        
        public static string idMetaFmtUnkn {
            get {
                return GetResourceString("idMetaFmtUnkn", System.Array.Empty<string>());
            }
        }
        
        public static string idViewSrcForDoctype {
            get {
                return GetResourceString("idViewSrcForDoctype", System.Array.Empty<string>());
            }
        }
        
        public static string aggrDSIdent {
            get {
                return GetResourceString("aggrDSIdent", System.Array.Empty<string>());
            }
        }
        
        public static string aggrDSName {
            get {
                return GetResourceString("aggrDSName", System.Array.Empty<string>());
            }
        }
        
        public static string aggrInfo {
            get {
                return GetResourceString("aggrInfo", System.Array.Empty<string>());
            }
        }
        
        public static string ElraVofile {
            get {
                return GetResourceString("ElraVofile", System.Array.Empty<string>());
            }
        }
        
        public static string ArcGISstyle {
            get {
                return GetResourceString("ArcGISstyle", System.Array.Empty<string>());
            }
        }
        
        public static string assocType {
            get {
                return GetResourceString("assocType", System.Array.Empty<string>());
            }
        }
        
        public static string attExtentSearch {
            get {
                return GetResourceString("attExtentSearch", System.Array.Empty<string>());
            }
        }
        
        public static string attrdefs {
            get {
                return GetResourceString("attrdefs", System.Array.Empty<string>());
            }
        }
        
        public static string attrva {
            get {
                return GetResourceString("attrva", System.Array.Empty<string>());
            }
        }
        
        public static string attrvae {
            get {
                return GetResourceString("attrvae", System.Array.Empty<string>());
            }
        }
        
        public static string attrvai {
            get {
                return GetResourceString("attrvai", System.Array.Empty<string>());
            }
        }
        
        public static string axisDimension {
            get {
                return GetResourceString("axisDimension", System.Array.Empty<string>());
            }
        }
        
        public static string axisDimension_type {
            get {
                return GetResourceString("axisDimension_type", System.Array.Empty<string>());
            }
        }
        
        public static string axisUnits {
            get {
                return GetResourceString("axisUnits", System.Array.Empty<string>());
            }
        }
        
        public static string aziAngle {
            get {
                return GetResourceString("aziAngle", System.Array.Empty<string>());
            }
        }
        
        public static string aziPtLong {
            get {
                return GetResourceString("aziPtLong", System.Array.Empty<string>());
            }
        }
        
        public static string boolFalse {
            get {
                return GetResourceString("boolFalse", System.Array.Empty<string>());
            }
        }
        
        public static string boolTrue {
            get {
                return GetResourceString("boolTrue", System.Array.Empty<string>());
            }
        }
        
        public static string catLang_charset {
            get {
                return GetResourceString("catLang_charset", System.Array.Empty<string>());
            }
        }
        
        public static string dataSetFn {
            get {
                return GetResourceString("dataSetFn", System.Array.Empty<string>());
            }
        }
        
        public static string datum {
            get {
                return GetResourceString("datum", System.Array.Empty<string>());
            }
        }
        
        public static string datumID {
            get {
                return GetResourceString("datumID", System.Array.Empty<string>());
            }
        }
        
        public static string denFlatRat {
            get {
                return GetResourceString("denFlatRat", System.Array.Empty<string>());
            }
        }
        
        public static string descKeys_other {
            get {
                return GetResourceString("descKeys_other", System.Array.Empty<string>());
            }
        }
        
        public static string duration {
            get {
                return GetResourceString("duration", System.Array.Empty<string>());
            }
        }
        
        public static string edomvds {
            get {
                return GetResourceString("edomvds", System.Array.Empty<string>());
            }
        }
        
        public static string edom_attr {
            get {
                return GetResourceString("edom_attr", System.Array.Empty<string>());
            }
        }
        
        public static string ellipsoid {
            get {
                return GetResourceString("ellipsoid", System.Array.Empty<string>());
            }
        }
        
        public static string ellParas {
            get {
                return GetResourceString("ellParas", System.Array.Empty<string>());
            }
        }
        
        public static string enttypd {
            get {
                return GetResourceString("enttypd", System.Array.Empty<string>());
            }
        }
        
        public static string enttypds {
            get {
                return GetResourceString("enttypds", System.Array.Empty<string>());
            }
        }
        
        public static string ESRIISOFormat {
            get {
                return GetResourceString("ESRIISOFormat", System.Array.Empty<string>());
            }
        }
        
        public static string ESRISpatial {
            get {
                return GetResourceString("ESRISpatial", System.Array.Empty<string>());
            }
        }
        
        public static string exterior {
            get {
                return GetResourceString("exterior", System.Array.Empty<string>());
            }
        }
        
        public static string falEastng {
            get {
                return GetResourceString("falEastng", System.Array.Empty<string>());
            }
        }
        
        public static string falENUnits {
            get {
                return GetResourceString("falENUnits", System.Array.Empty<string>());
            }
        }
        
        public static string falNorthng {
            get {
                return GetResourceString("falNorthng", System.Array.Empty<string>());
            }
        }
        
        public static string geoDesc_0 {
            get {
                return GetResourceString("geoDesc_0", System.Array.Empty<string>());
            }
        }
        
        public static string GeographicCoordinateSystem {
            get {
                return GetResourceString("GeographicCoordinateSystem", System.Array.Empty<string>());
            }
        }
        
        public static string gmlAttributes {
            get {
                return GetResourceString("gmlAttributes", System.Array.Empty<string>());
            }
        }
        
        public static string gmlDesc {
            get {
                return GetResourceString("gmlDesc", System.Array.Empty<string>());
            }
        }
        
        public static string gmlDescRef {
            get {
                return GetResourceString("gmlDescRef", System.Array.Empty<string>());
            }
        }
        
        public static string gmlID {
            get {
                return GetResourceString("gmlID", System.Array.Empty<string>());
            }
        }
        
        public static string gmlIdent {
            get {
                return GetResourceString("gmlIdent", System.Array.Empty<string>());
            }
        }
        
        public static string gmlIdent_codespace {
            get {
                return GetResourceString("gmlIdent_codespace", System.Array.Empty<string>());
            }
        }
        
        public static string gmlName {
            get {
                return GetResourceString("gmlName", System.Array.Empty<string>());
            }
        }
        
        public static string gmlName_codespace {
            get {
                return GetResourceString("gmlName_codespace", System.Array.Empty<string>());
            }
        }
        
        public static string gmlRemarks {
            get {
                return GetResourceString("gmlRemarks", System.Array.Empty<string>());
            }
        }
        
        public static string hgtProsPt {
            get {
                return GetResourceString("hgtProsPt", System.Array.Empty<string>());
            }
        }
        
        public static string HighPrecision {
            get {
                return GetResourceString("HighPrecision", System.Array.Empty<string>());
            }
        }
        
        public static string idAllowedCompressions {
            get {
                return GetResourceString("idAllowedCompressions", System.Array.Empty<string>());
            }
        }
        
        public static string idAllowedFields {
            get {
                return GetResourceString("idAllowedFields", System.Array.Empty<string>());
            }
        }
        
        public static string idAllowedItemMetadata {
            get {
                return GetResourceString("idAllowedItemMetadata", System.Array.Empty<string>());
            }
        }
        
        public static string idAllowedMosaicMethods {
            get {
                return GetResourceString("idAllowedMosaicMethods", System.Array.Empty<string>());
            }
        }
        
        public static string idAvailableCompressionMethods {
            get {
                return GetResourceString("idAvailableCompressionMethods", System.Array.Empty<string>());
            }
        }
        
        public static string idAvailableItemMetadataLevels {
            get {
                return GetResourceString("idAvailableItemMetadataLevels", System.Array.Empty<string>());
            }
        }
        
        public static string idAvailableMosaicMethods {
            get {
                return GetResourceString("idAvailableMosaicMethods", System.Array.Empty<string>());
            }
        }
        
        public static string idAvailableVisibleFields {
            get {
                return GetResourceString("idAvailableVisibleFields", System.Array.Empty<string>());
            }
        }
        
        public static string idCouplLoose {
            get {
                return GetResourceString("idCouplLoose", System.Array.Empty<string>());
            }
        }
        
        public static string idCouplMixed {
            get {
                return GetResourceString("idCouplMixed", System.Array.Empty<string>());
            }
        }
        
        public static string idCouplTight {
            get {
                return GetResourceString("idCouplTight", System.Array.Empty<string>());
            }
        }
        
        public static string idDcpCom {
            get {
                return GetResourceString("idDcpCom", System.Array.Empty<string>());
            }
        }
        
        public static string idDcpCorba {
            get {
                return GetResourceString("idDcpCorba", System.Array.Empty<string>());
            }
        }
        
        public static string idDcpJava {
            get {
                return GetResourceString("idDcpJava", System.Array.Empty<string>());
            }
        }
        
        public static string idDcpSql {
            get {
                return GetResourceString("idDcpSql", System.Array.Empty<string>());
            }
        }
        
        public static string idDcpWebSvc {
            get {
                return GetResourceString("idDcpWebSvc", System.Array.Empty<string>());
            }
        }
        
        public static string idDcpXml {
            get {
                return GetResourceString("idDcpXml", System.Array.Empty<string>());
            }
        }
        
        public static string idDefaultCompressionQuality {
            get {
                return GetResourceString("idDefaultCompressionQuality", System.Array.Empty<string>());
            }
        }
        
        public static string idDefaultResamplingMethod {
            get {
                return GetResourceString("idDefaultResamplingMethod", System.Array.Empty<string>());
            }
        }
        
        public static string idDirIn {
            get {
                return GetResourceString("idDirIn", System.Array.Empty<string>());
            }
        }
        
        public static string idDirInOut {
            get {
                return GetResourceString("idDirInOut", System.Array.Empty<string>());
            }
        }
        
        public static string idDirOut {
            get {
                return GetResourceString("idDirOut", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomAny {
            get {
                return GetResourceString("idGeomAny", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomBag {
            get {
                return GetResourceString("idGeomBag", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomBez {
            get {
                return GetResourceString("idGeomBez", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomCircArc {
            get {
                return GetResourceString("idGeomCircArc", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomEllArc {
            get {
                return GetResourceString("idGeomEllArc", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomEnv {
            get {
                return GetResourceString("idGeomEnv", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomLine {
            get {
                return GetResourceString("idGeomLine", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomMultipt {
            get {
                return GetResourceString("idGeomMultipt", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomMultiptch {
            get {
                return GetResourceString("idGeomMultiptch", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomNull {
            get {
                return GetResourceString("idGeomNull", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomPath {
            get {
                return GetResourceString("idGeomPath", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomPolygn {
            get {
                return GetResourceString("idGeomPolygn", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomPolyln {
            get {
                return GetResourceString("idGeomPolyln", System.Array.Empty<string>());
            }
        }
        
        public static string idGeomPt {
            get {
                return GetResourceString("idGeomPt", System.Array.Empty<string>());
            }
        }
    }
}
