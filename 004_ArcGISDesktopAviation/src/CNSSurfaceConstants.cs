/*
 * Stores default dimension values for CNS facility types, keyed by the facility's display name.
 * Each name string is both the text shown and the lookup key. listCNSSpecification and
 * dictCNSClassification group the omnidirectional names by category. listOmniClassification and
 * listDirectionalClassification split all names by surface shape, and dictCNSMeasurement maps each
 * of its 19 names to a list of numbers. Omnidirectional entries carry five values and directional
 * entries nine, so the list length depends on which shape list holds the name. Every collection is
 * built once, from the fields declared above it, when the class is first used, and nothing here
 * rebuilds them afterwards.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Aviation
{
    /// <summary>
    /// Static field initializers run in textual order on first use of the class, so every
    /// collection below sees the string and double fields already set; a collection moved above a
    /// field it references would capture null or 0 for that field instead.
    /// </summary>
    static class CNSSurfaceConstants
    {
        #region CNS Non Directional Constants Default Values
        /*        Measurement
                  Radius of the Primary Cylinder
                  Cone Angle Primary (CNS)
                  Radius at the bottom of the Cone (CNS)
                  Radius of the Secondary Cylinder (CNS)
                  Height of the Secondary Cylinder (CNS)
        */
        public static string CNS_DESCRIP = "DESCRIP";
        /// <summary>
        /// CNS_DESCRIP and this field appear in none of the collections below; the classification
        /// and measurement collections use only the names declared from here down.
        /// </summary>
        public static string CNS_DESCRIPTION = "DESCRIPTION";

        /// <summary>
        /// These three category names are, in this order, the items of listCNSSpecification and the
        /// keys of dictCNSClassification; both read the fields rather than literals, so changing a
        /// text here changes it in both places at once.
        /// </summary>
        public static string CNS_COMMUNICATION = "Communication";
        public static string CNS_NAVIGATIONAL = "Navigational";
        public static string CNS_SURVEILLANCE = "Surveillance";

        /// <summary>
        /// Facility names double as dictionary keys, and the default string comparer is ordinal and
        /// case-sensitive, so a lookup must use exactly this text, for example "VHF Communication
        /// Tx" and not "VHF communication tx".
        /// </summary>
        public static string CNS_VHF_COMMUNICATION_TX = "VHF Communication Tx";
        public static string CNS_VHF_COMMUNICATION_RX = "VHF Communication Rx";

        /// <summary>
        /// These nine names form the Navigational category and, together with the VHF and radar
        /// names, make up listOmniClassification; each has a five-value entry in
        /// dictCNSMeasurement.
        /// </summary>
        public static string CNS_DMEN = "DME N";
        public static string CNS_CVOR = "CVOR";
        public static string CNS_DVOR = "DVOR";
        /// <summary>
        /// The key text is "Direction Finder", not the abbreviation in the field name, so lookups
        /// must go through the field or use the full text.
        /// </summary>
        public static string CNS_DF = "Direction Finder";
        public static string CNS_MARKERS = "Markers";
        public static string CNS_NDB = "NDB";
        public static string CNS_GBAS_REFERENCE_RECEIVER = "GBAS Ground Reference Receiver";
        public static string CNS_GBAS_VDB_STATION = "GBAS VDB Station";
        /// <summary>
        /// Field name and text differ in wording; code refers to the field, while the collections
        /// use the text as the key.
        /// </summary>
        public static string CNS_VDB_MONOTPRONG_STATION = "VDB Station Monitoring Station";

        /// <summary>
        /// The six directional names appear in listDirectionalClassification and in
        /// dictCNSMeasurement with nine values each, but in no category of dictCNSClassification.
        /// </summary>
        public static string CNS_ILS_LLZ_SINGLE_FREQUENCY = "ILS LLZ Medium Aperture Single Frequency";
        public static string CNS_ILS_LLZ_DUAL_FREQUENCY = "ILS LLZ Medium Aperture Dual Frequency";
        public static string CNS_ILS_GP_M_TYPE = "ILS GP M-Type Dual Frequency";
        public static string CNS_MLS_AZ = "MLS AZ";
        public static string CNS_MLS_EL = "MLS EL";
        public static string CNS_DME = "DME Directional Antennas";
        public static string CNS_PSR = "PSR";
        public static string CNS_SSR = "SSR";

        /// <summary>
        /// Each omnidirectional facility has five values in the order of the block comment above:
        /// primary cylinder radius, cone angle, radius at the bottom of the cone, secondary
        /// cylinder radius and secondary cylinder height; for VHF Tx that gives the list {300, 1,
        /// 2000, 0, 0}.
        /// </summary>
        public static double C_VHF_COMMUNICATION_TX_R_RCYLINDER = 300;
        public static double C_VHF_COMMUNICATION_TX_A_CONE = 1;
        public static double C_VHF_COMMUNICATION_TX_R_CONE = 2000;
        /// <summary>
        /// A zero secondary cylinder value is stored like any other number, and nothing in this
        /// class treats it specially; only CVOR, DVOR and Direction Finder have nonzero secondary
        /// cylinder values.
        /// </summary>
        public static double C_VHF_COMMUNICATION_TX_R_JCYLINDER = 0;
        public static double C_VHF_COMMUNICATION_TX_H_JCYLINDER = 0;

        /// <summary>
        /// The Rx values equal the Tx values but live in separate fields, so either set can be
        /// changed without touching the other.
        /// </summary>
        public static double C_VHF_COMMUNICATION_RX_R_RCYLINDER = 300;
        public static double C_VHF_COMMUNICATION_RX_A_CONE = 1;
        public static double C_VHF_COMMUNICATION_RX_R_CONE = 2000;
        public static double C_VHF_COMMUNICATION_RX_R_JCYLINDER = 0;
        public static double C_VHF_COMMUNICATION_RX_H_JCYLINDER = 0;

        /// <summary>
        /// DME N keeps the VHF primary radius and cone angle (300 and 1) but widens the cone radius
        /// from 2000 to 3000.
        /// </summary>
        public static double N_DMEN_R_RCYLINDER = 300;
        public static double N_DMEN_A_CONE = 1;
        public static double N_DMEN_R_CONE = 3000;
        public static double N_DMEN_R_JCYLINDER = 0;
        public static double N_DMEN_H_JCYLINDER = 0;

        /// <summary>
        /// These fields are public static and not readonly, so code may reassign one, but
        /// dictCNSMeasurement has already copied the double at initialization; setting
        /// N_CVOR_R_RCYLINDER later leaves dictCNSMeasurement[CNS_CVOR][0] at 600.
        /// </summary>
        public static double N_CVOR_R_RCYLINDER = 600;
        public static double N_CVOR_A_CONE = 1;
        public static double N_CVOR_R_CONE = 3000;
        /// <summary>
        /// CVOR and DVOR differ only in this value, 15000 against 10000; their other four values
        /// (600, 1, 3000, 52) match.
        /// </summary>
        public static double N_CVOR_R_JCYLINDER = 15000;
        public static double N_CVOR_H_JCYLINDER = 52;

        public static double N_DVOR_R_RCYLINDER = 600;
        public static double N_DVOR_A_CONE = 1;
        public static double N_DVOR_R_CONE = 3000;
        public static double N_DVOR_R_JCYLINDER = 10000;
        public static double N_DVOR_H_JCYLINDER = 52;

        /// <summary>
        /// Direction Finder matches DVOR except for a primary cylinder radius of 500 instead of
        /// 600.
        /// </summary>
        public static double N_DF_R_RCYLINDER = 500;
        public static double N_DF_A_CONE = 1;
        public static double N_DF_R_CONE = 3000;
        public static double N_DF_R_JCYLINDER = 10000;
        public static double N_DF_H_JCYLINDER = 52;

        public static double N_MARKERS_R_RCYLINDER = 50;
        /// <summary>
        /// Markers have the largest cone angle of any omnidirectional entry, 20, together with the
        /// smallest radii, 50 and 200.
        /// </summary>
        public static double N_MARKERS_A_CONE = 20;
        public static double N_MARKERS_R_CONE = 200;
        public static double N_MARKERS_R_JCYLINDER = 0;
        public static double N_MARKERS_H_JCYLINDER = 0;

        /// <summary>
        /// NDB uses a cone angle of 5 with radii 200 and 1000 and no secondary cylinder, giving
        /// {200, 5, 1000, 0, 0}.
        /// </summary>
        public static double N_NDB_R_RCYLINDER = 200;
        public static double N_NDB_A_CONE = 5;
        public static double N_NDB_R_CONE = 1000;
        public static double N_NDB_R_JCYLINDER = 0;
        public static double N_NDB_H_JCYLINDER = 0;

        public static double N_GBAS_REFERENCE_RECEIVER_R_RCYLINDER = 400;
        /// <summary>
        /// The GBAS reference receiver and the VDB monitoring station hold identical values {400,
        /// 3, 3000, 0, 0}, yet each keeps its own fields.
        /// </summary>
        public static double N_GBAS_REFERENCE_RECEIVER_A_CONE = 3;
        public static double N_GBAS_REFERENCE_RECEIVER_R_CONE = 3000;
        public static double N_GBAS_REFERENCE_RECEIVER_R_JCYLINDER = 0;
        public static double N_GBAS_REFERENCE_RECEIVER_H_JCYLINDER = 0;

        public static double N_GBAS_VDB_STATION_R_RCYLINDER = 300;
        /// <summary>
        /// Besides the radar entries, this 0.9 is the only fractional omnidirectional value; every
        /// measurement is a double, so fractions need no special handling.
        /// </summary>
        public static double N_GBAS_VDB_STATION_A_CONE = 0.9;
        public static double N_GBAS_VDB_STATION_R_CONE = 3000;
        public static double N_GBAS_VDB_STATION_R_JCYLINDER = 0;
        public static double N_GBAS_VDB_STATION_H_JCYLINDER = 0;

        public static double N_VDB_MONOTPRONG_STATION_R_RCYLINDER = 400;
        public static double N_VDB_MONOTPRONG_STATION_A_CONE = 3;
        public static double N_VDB_MONOTPRONG_STATION_R_CONE = 3000;
        public static double N_VDB_MONOTPRONG_STATION_R_JCYLINDER = 0;
        public static double N_VDB_MONOTPRONG_STATION_H_JCYLINDER = 0;

        /// <summary>
        /// Directional facilities have nine values, stored in dictCNSMeasurement in the order
        /// DEGREE, A, B, FIRSTH_DIRECTIONAL, R, D, SECONDH_DIRECTIONAL, L, ALPHA; for the
        /// single-frequency LLZ that is {0, 0, 500, 70, 6000, 500, 10, 2300, 30}. DEGREE,
        /// FIRSTH_DIRECTIONAL and R are 0, 70 and 6000 for all six directional entries.
        /// </summary>
        public static double N_CNS_ILS_LLZ_SINGLE_FREQUENCY_DEGREE = 0;
        /// <summary>
        /// A is 0 for four of the six directional entries; only ILS GP M-Type (800) and MLS EL
        /// (300) have a nonzero A, and those two names are exactly the members of
        /// listDirectionalNoThresholdClassification.
        /// </summary>
        public static double N_CNS_ILS_LLZ_SINGLE_FREQUENCY_A = 0;
        public static double N_CNS_ILS_LLZ_SINGLE_FREQUENCY_B = 500;
        public static double N_CNS_ILS_LLZ_SINGLE_FREQUENCY_FIRSTH_DIRECTIONAL = 70;
        public static double N_CNS_ILS_LLZ_SINGLE_FREQUENCY_R = 6000;
        public static double N_CNS_ILS_LLZ_SINGLE_FREQUENCY_D = 500;
        public static double N_CNS_ILS_LLZ_SINGLE_FREQUENCY_SECONDH_DIRECTIONAL = 10;
        public static double N_CNS_ILS_LLZ_SINGLE_FREQUENCY_L = 2300;
        public static double N_CNS_ILS_LLZ_SINGLE_FREQUENCY_ALPHA = 30;

        public static double N_CNS_ILS_LLZ_DUAL_FREQUENCY_DEGREE = 0;
        public static double N_CNS_ILS_LLZ_DUAL_FREQUENCY_A = 0;
        public static double N_CNS_ILS_LLZ_DUAL_FREQUENCY_B = 500;
        public static double N_CNS_ILS_LLZ_DUAL_FREQUENCY_FIRSTH_DIRECTIONAL = 70;
        public static double N_CNS_ILS_LLZ_DUAL_FREQUENCY_R = 6000;
        public static double N_CNS_ILS_LLZ_DUAL_FREQUENCY_D = 500;
        /// <summary>
        /// Dual frequency differs from single frequency only in SECONDH_DIRECTIONAL (20 against
        /// 10), L (1500 against 2300) and ALPHA (20 against 30).
        /// </summary>
        public static double N_CNS_ILS_LLZ_DUAL_FREQUENCY_SECONDH_DIRECTIONAL = 20;
        public static double N_CNS_ILS_LLZ_DUAL_FREQUENCY_L = 1500;
        public static double N_CNS_ILS_LLZ_DUAL_FREQUENCY_ALPHA = 20;

        public static double N_CNS_ILS_GP_M_TYPE_DEGREE = 0;
        /// <summary>
        /// The glide path entry has the largest A of the directional set (800) and the smallest
        /// SECONDH_DIRECTIONAL, L and ALPHA values (5, 325 and 10).
        /// </summary>
        public static double N_CNS_ILS_GP_M_TYPE_A = 800;
        public static double N_CNS_ILS_GP_M_TYPE_B = 50;
        public static double N_CNS_ILS_GP_M_TYPE_FIRSTH_DIRECTIONAL = 70;
        public static double N_CNS_ILS_GP_M_TYPE_R = 6000;
        public static double N_CNS_ILS_GP_M_TYPE_D = 250;
        public static double N_CNS_ILS_GP_M_TYPE_SECONDH_DIRECTIONAL = 5;
        public static double N_CNS_ILS_GP_M_TYPE_L = 325;
        public static double N_CNS_ILS_GP_M_TYPE_ALPHA = 10;

        /// <summary>
        /// MLS AZ and DME Directional Antennas hold identical nine values in separate fields, so
        /// editing one leaves the other as it is.
        /// </summary>
        public static double N_CNS_MLS_AZ_DEGREE = 0;
        public static double N_CNS_MLS_AZ_A = 0;
        public static double N_CNS_MLS_AZ_B = 20;
        public static double N_CNS_MLS_AZ_FIRSTH_DIRECTIONAL = 70;
        public static double N_CNS_MLS_AZ_R = 6000;
        public static double N_CNS_MLS_AZ_D = 600;
        public static double N_CNS_MLS_AZ_SECONDH_DIRECTIONAL = 20;
        public static double N_CNS_MLS_AZ_L = 1500;
        public static double N_CNS_MLS_AZ_ALPHA = 40;

        public static double N_CNS_MLS_EL_DEGREE = 0;
        /// <summary>
        /// MLS EL differs from MLS AZ only in A (300 against 0) and D (200 against 600).
        /// </summary>
        public static double N_CNS_MLS_EL_A = 300;
        public static double N_CNS_MLS_EL_B = 20;
        public static double N_CNS_MLS_EL_FIRSTH_DIRECTIONAL = 70;
        public static double N_CNS_MLS_EL_R = 6000;
        public static double N_CNS_MLS_EL_D = 200;
        public static double N_CNS_MLS_EL_SECONDH_DIRECTIONAL = 20;
        public static double N_CNS_MLS_EL_L = 1500;
        public static double N_CNS_MLS_EL_ALPHA = 40;

        public static double N_CNS_DME_DEGREE = 0;
        public static double N_CNS_DME_A = 0;
        public static double N_CNS_DME_B = 20;
        public static double N_CNS_DME_FIRSTH_DIRECTIONAL = 70;
        public static double N_CNS_DME_R = 6000;
        public static double N_CNS_DME_D = 600;
        public static double N_CNS_DME_SECONDH_DIRECTIONAL = 20;
        public static double N_CNS_DME_L = 1500;
        public static double N_CNS_DME_ALPHA = 40;

        /// <summary>
        /// PSR and SSR share the values {500, 0.25, 15000, 0, 0}, which are the smallest cone angle
        /// and the largest cone radius of any omnidirectional entry.
        /// </summary>
        public static double S_PSR_R_RCYLINDER = 500;
        public static double S_PSR_A_CONE = 0.25;
        public static double S_PSR_R_CONE = 15000;
        public static double S_PSR_R_JCYLINDER = 0;
        public static double S_PSR_H_JCYLINDER = 0;

        /// <summary>
        /// SSR has its own fields, so its values can diverge from PSR without affecting it.
        /// </summary>
        public static double S_SSR_R_RCYLINDER = 500;
        public static double S_SSR_A_CONE = 0.25;
        public static double S_SSR_R_CONE = 15000;
        public static double S_SSR_R_JCYLINDER = 0;
        public static double S_SSR_H_JCYLINDER = 0;
        #endregion

        /// <summary>
        /// Category names in display order; the same three strings are the keys of
        /// dictCNSClassification, so iterating this list and indexing the dictionary finds every
        /// key.
        /// </summary>
        public static List<string> listCNSSpecification = new List<string>() { CNS_COMMUNICATION,
                                                                                CNS_NAVIGATIONAL,
                                                                                CNS_SURVEILLANCE };

        /// <summary>
        /// Maps each category to its omnidirectional names: 2 communication, 9 navigational and 2
        /// surveillance, 13 in all, which are exactly the names in listOmniClassification.
        /// Directional names belong to no category here, so searching the values for one of them
        /// finds nothing. A duplicate key in this initializer would throw during type
        /// initialization, which surfaces as TypeInitializationException on first use of the class.
        /// </summary>
        public static Dictionary<string, List<string>> dictCNSClassification = new Dictionary<string, List<string>>() {
             { CNS_COMMUNICATION, new List<string> { CNS_VHF_COMMUNICATION_TX,
                                                     CNS_VHF_COMMUNICATION_RX} },
            { CNS_NAVIGATIONAL, new List<string> { CNS_DMEN,
                                                    CNS_CVOR,
                                                    CNS_DVOR,
                                                    CNS_DF,
                                                    CNS_MARKERS,
                                                    CNS_NDB,
                                                    CNS_GBAS_REFERENCE_RECEIVER,
                                                    CNS_GBAS_VDB_STATION,
                                                    CNS_VDB_MONOTPRONG_STATION} },
            { CNS_SURVEILLANCE, new List<string> { CNS_PSR,
                                                    CNS_SSR } }
        };

        /// <summary>
        /// Names whose measurement lists have nine values; listOmniClassification holds the
        /// five-value names, and the two lists share no entry, so together they cover all 19 keys
        /// of dictCNSMeasurement.
        /// </summary>
        public static List<string> listDirectionalClassification = new List<string>() {
                                                    CNS_ILS_LLZ_SINGLE_FREQUENCY,
                                                    CNS_ILS_LLZ_DUAL_FREQUENCY,
                                                    CNS_ILS_GP_M_TYPE,
                                                    CNS_MLS_AZ,
                                                    CNS_MLS_EL,
                                                    CNS_DME};

        /// <summary>
        /// A subset of listDirectionalClassification whose two members are the only directional
        /// entries with a nonzero A value.
        /// </summary>
        public static List<string> listDirectionalNoThresholdClassification = new List<string>() {
                                                    CNS_ILS_GP_M_TYPE,
                                                    CNS_MLS_EL};

        /// <summary>
        /// Holds the same 13 names as the values of dictCNSClassification, in a different order:
        /// navigational first, then communication, then surveillance.
        /// </summary>
        public static List<string> listOmniClassification = new List<string>()  {
                                                    CNS_DMEN,
                                                    CNS_CVOR,
                                                    CNS_DVOR,
                                                    CNS_DF,
                                                    CNS_MARKERS,
                                                    CNS_NDB,
                                                    CNS_GBAS_REFERENCE_RECEIVER,
                                                    CNS_GBAS_VDB_STATION,
                                                    CNS_VDB_MONOTPRONG_STATION,
                                                    CNS_VHF_COMMUNICATION_TX,
                                                    CNS_VHF_COMMUNICATION_RX,
                                                    CNS_PSR,
                                                    CNS_SSR };

        /// <summary>
        /// Each list holds copies of the field values taken at initialization. The lists themselves
        /// are mutable and shared by all callers, so changing an element changes it for everyone
        /// while the named field keeps its old value. Indexing with a name that is not a key throws
        /// KeyNotFoundException, which TryGetValue avoids; for example,
        /// dictCNSMeasurement[CNS_DVOR][3] is 10000.
        /// </summary>
        public static Dictionary<string, List<double>> dictCNSMeasurement = new Dictionary<string, List<double>>() {
            { CNS_VHF_COMMUNICATION_TX, new List<double> {
                                                                   C_VHF_COMMUNICATION_TX_R_RCYLINDER,
                                                                   C_VHF_COMMUNICATION_TX_A_CONE,
                                                                   C_VHF_COMMUNICATION_TX_R_CONE,
                                                                   C_VHF_COMMUNICATION_TX_R_JCYLINDER,
                                                                   C_VHF_COMMUNICATION_TX_H_JCYLINDER}
                                                                   },

            { CNS_VHF_COMMUNICATION_RX, new List<double> {
                                                                   C_VHF_COMMUNICATION_RX_R_RCYLINDER,
                                                                   C_VHF_COMMUNICATION_RX_A_CONE,
                                                                   C_VHF_COMMUNICATION_RX_R_CONE,
                                                                   C_VHF_COMMUNICATION_RX_R_JCYLINDER,
                                                                   C_VHF_COMMUNICATION_RX_H_JCYLINDER}
                                                                   },

            { CNS_DMEN, new List<double> {
                                                                   N_DMEN_R_RCYLINDER,
                                                                   N_DMEN_A_CONE,
                                                                   N_DMEN_R_CONE,
                                                                   N_DMEN_R_JCYLINDER,
                                                                   N_DMEN_H_JCYLINDER}
                                                                   },

            { CNS_CVOR, new List<double> {
                                                                   N_CVOR_R_RCYLINDER,
                                                                   N_CVOR_A_CONE,
                                                                   N_CVOR_R_CONE,
                                                                   N_CVOR_R_JCYLINDER,
                                                                   N_CVOR_H_JCYLINDER}
                                                                   },

            { CNS_DVOR, new List<double> {
                                                                   N_DVOR_R_RCYLINDER,
                                                                   N_DVOR_A_CONE,
                                                                   N_DVOR_R_CONE,
                                                                   N_DVOR_R_JCYLINDER,
                                                                   N_DVOR_H_JCYLINDER}
                                                                   },

            { CNS_DF, new List<double> {
                                                                   N_DF_R_RCYLINDER,
                                                                   N_DF_A_CONE,
                                                                   N_DF_R_CONE,
                                                                   N_DF_R_JCYLINDER,
                                                                   N_DF_H_JCYLINDER}
                                                                   },

            { CNS_MARKERS, new List<double> {
                                                                   N_MARKERS_R_RCYLINDER,
                                                                   N_MARKERS_A_CONE,
                                                                   N_MARKERS_R_CONE,
                                                                   N_MARKERS_R_JCYLINDER,
                                                                   N_MARKERS_H_JCYLINDER}
                                                                   },

            { CNS_NDB, new List<double> {
                                                                   N_NDB_R_RCYLINDER,
                                                                   N_NDB_A_CONE,
                                                                   N_NDB_R_CONE,
                                                                   N_NDB_R_JCYLINDER,
                                                                   N_NDB_H_JCYLINDER}
                                                                   },

            { CNS_GBAS_REFERENCE_RECEIVER, new List<double> {
                                                                   N_GBAS_REFERENCE_RECEIVER_R_RCYLINDER,
                                                                   N_GBAS_REFERENCE_RECEIVER_A_CONE,
                                                                   N_GBAS_REFERENCE_RECEIVER_R_CONE,
                                                                   N_GBAS_REFERENCE_RECEIVER_R_JCYLINDER,
                                                                   N_GBAS_REFERENCE_RECEIVER_H_JCYLINDER}
                                                                   },

            { CNS_GBAS_VDB_STATION, new List<double> {
                                                                   N_GBAS_VDB_STATION_R_RCYLINDER,
                                                                   N_GBAS_VDB_STATION_A_CONE,
                                                                   N_GBAS_VDB_STATION_R_CONE,
                                                                   N_GBAS_VDB_STATION_R_JCYLINDER,
                                                                   N_GBAS_VDB_STATION_H_JCYLINDER}
                                                                   },

            { CNS_VDB_MONOTPRONG_STATION, new List<double> {
                                                                   N_VDB_MONOTPRONG_STATION_R_RCYLINDER,
                                                                   N_VDB_MONOTPRONG_STATION_A_CONE,
                                                                   N_VDB_MONOTPRONG_STATION_R_CONE,
                                                                   N_VDB_MONOTPRONG_STATION_R_JCYLINDER,
                                                                   N_VDB_MONOTPRONG_STATION_H_JCYLINDER}
                                                                   },



            { CNS_ILS_LLZ_SINGLE_FREQUENCY, new List<double> {
                                                                   N_CNS_ILS_LLZ_SINGLE_FREQUENCY_DEGREE,
                                                                   N_CNS_ILS_LLZ_SINGLE_FREQUENCY_A,
                                                                   N_CNS_ILS_LLZ_SINGLE_FREQUENCY_B,
                                                                   N_CNS_ILS_LLZ_SINGLE_FREQUENCY_FIRSTH_DIRECTIONAL,
                                                                   N_CNS_ILS_LLZ_SINGLE_FREQUENCY_R,
                                                                   N_CNS_ILS_LLZ_SINGLE_FREQUENCY_D,
                                                                   N_CNS_ILS_LLZ_SINGLE_FREQUENCY_SECONDH_DIRECTIONAL,
                                                                   N_CNS_ILS_LLZ_SINGLE_FREQUENCY_L,
                                                                   N_CNS_ILS_LLZ_SINGLE_FREQUENCY_ALPHA}
                                                                   },

            { CNS_ILS_LLZ_DUAL_FREQUENCY, new List<double> {
                                                                   N_CNS_ILS_LLZ_DUAL_FREQUENCY_DEGREE,
                                                                   N_CNS_ILS_LLZ_DUAL_FREQUENCY_A,
                                                                   N_CNS_ILS_LLZ_DUAL_FREQUENCY_B,
                                                                   N_CNS_ILS_LLZ_DUAL_FREQUENCY_FIRSTH_DIRECTIONAL,
                                                                   N_CNS_ILS_LLZ_DUAL_FREQUENCY_R,
                                                                   N_CNS_ILS_LLZ_DUAL_FREQUENCY_D,
                                                                   N_CNS_ILS_LLZ_DUAL_FREQUENCY_SECONDH_DIRECTIONAL,
                                                                   N_CNS_ILS_LLZ_DUAL_FREQUENCY_L,
                                                                   N_CNS_ILS_LLZ_DUAL_FREQUENCY_ALPHA}
                                                                   },

            { CNS_ILS_GP_M_TYPE, new List<double> {
                                                                   N_CNS_ILS_GP_M_TYPE_DEGREE,
                                                                   N_CNS_ILS_GP_M_TYPE_A,
                                                                   N_CNS_ILS_GP_M_TYPE_B,
                                                                   N_CNS_ILS_GP_M_TYPE_FIRSTH_DIRECTIONAL,
                                                                   N_CNS_ILS_GP_M_TYPE_R,
                                                                   N_CNS_ILS_GP_M_TYPE_D,
                                                                   N_CNS_ILS_GP_M_TYPE_SECONDH_DIRECTIONAL,
                                                                   N_CNS_ILS_GP_M_TYPE_L,
                                                                   N_CNS_ILS_GP_M_TYPE_ALPHA}
                                                                   },

            { CNS_MLS_AZ, new List<double> {
                                                                   N_CNS_MLS_AZ_DEGREE,
                                                                   N_CNS_MLS_AZ_A,
                                                                   N_CNS_MLS_AZ_B,
                                                                   N_CNS_MLS_AZ_FIRSTH_DIRECTIONAL,
                                                                   N_CNS_MLS_AZ_R,
                                                                   N_CNS_MLS_AZ_D,
                                                                   N_CNS_MLS_AZ_SECONDH_DIRECTIONAL,
                                                                   N_CNS_MLS_AZ_L,
                                                                   N_CNS_MLS_AZ_ALPHA}
                                                                   },

            { CNS_MLS_EL, new List<double> {
                                                                   N_CNS_MLS_EL_DEGREE,
                                                                   N_CNS_MLS_EL_A,
                                                                   N_CNS_MLS_EL_B,
                                                                   N_CNS_MLS_EL_FIRSTH_DIRECTIONAL,
                                                                   N_CNS_MLS_EL_R,
                                                                   N_CNS_MLS_EL_D,
                                                                   N_CNS_MLS_EL_SECONDH_DIRECTIONAL,
                                                                   N_CNS_MLS_EL_L,
                                                                   N_CNS_MLS_EL_ALPHA}
                                                                   },

            { CNS_DME, new List<double> {
                                                                   N_CNS_DME_DEGREE,
                                                                   N_CNS_DME_A,
                                                                   N_CNS_DME_B,
                                                                   N_CNS_DME_FIRSTH_DIRECTIONAL,
                                                                   N_CNS_DME_R,
                                                                   N_CNS_DME_D,
                                                                   N_CNS_DME_SECONDH_DIRECTIONAL,
                                                                   N_CNS_DME_L,
                                                                   N_CNS_DME_ALPHA}
                                                                   },

             { CNS_PSR, new List<double> {
                                                                   S_PSR_R_RCYLINDER,
                                                                   S_PSR_A_CONE,
                                                                   S_PSR_R_CONE,
                                                                   S_PSR_R_JCYLINDER,
                                                                   S_PSR_H_JCYLINDER}
                                                                   },

              { CNS_SSR, new List<double> {
                                                                   S_SSR_R_RCYLINDER,
                                                                   S_SSR_A_CONE,
                                                                   S_SSR_R_CONE,
                                                                   S_SSR_R_JCYLINDER,
                                                                   S_SSR_H_JCYLINDER}
                                                                   }
        };
    }
}
