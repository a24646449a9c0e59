/*
 * Builds one shared, static table that maps each MetaDataUID to a MetaDataDefinition record
 * describing one metadata element: its tag, its names and keys under the LDS, ESD and UDS naming
 * schemes, its display units, its encoded format, the .NET type its value takes and a short name.
 * The constructor only copies its eleven arguments and derives a display description from the
 * first non-null name. The private builder initDefinitions creates every record in one pass. It
 * runs once, when the static field DEFINITIONS is initialised on first use of the class. Callers
 * read a definition by indexing DEFINITIONS with a MetaDataUID; there is no per-instance state
 * beyond the record fields.
 */
using System.Collections.Generic;
using System;

namespace AvDLL
{
    //Encapsulation of the metaData spec.
    internal class MetaDataDefinition
    {
        //Item 1 is an ISO 646(0-255) character only
        public string tag;
        //e.g. Mission ID
        public string ldsName;
        //the UDS mapping of a an LDS field name where there is no EG0104MISBKey
        public string mappedUds;
        //the EG0104MISB key for the LDS field.
        public string esd;
        //e.g. Platform Tail Number
        public string esdName;
        //Complete key we use to refer to this metadata element.
        public string uds;
        //UDS name for this metadata tag.  e.g. Device Designation
        public string udsName;

        //displayed in an editor
        public string units;
        //formatting definition.
        public string format;
        //system type of data when run through .Net.
        public System.Type systemType;
        //used in our Key creation class
        public string shortName;
        /// <summary>
        /// Display text for the element. It has no constructor parameter and is filled only by the
        /// fallback chain at the end of the constructor. It stays null when ldsName, udsName and
        /// esdName are all null, so code that shows it must handle null.
        /// </summary>
        public string description;

        /// <summary>
        /// All eleven parameters are positional and ten of them are strings, so a call that shifts
        /// one value by a slot still compiles and silently stores, for example, a name in a key
        /// field. The table below must keep this exact order: tag, ldsName, mappedUds, esd,
        /// esdName, uds, udsName, units, format, systemType, shortName. In the MISSION ID row, for
        /// instance, "Mn" lands in esd and "Mission Number" in esdName. No argument is checked, so
        /// null is accepted anywhere and simply stored.
        /// </summary>
        public MetaDataDefinition(
            string _tag,
            string _ldsName,
            string _mappedUds,
            string _esd,
            string _esdName,
            string _uds,
            string _udsName,
            string _units,
            string _format,
            System.Type _systemType,
            string _shortName)
        {
            // The tag is kept as a string and compared as text, so "01" and "1" are different
            // tags. In the table the first group uses "1" upward and the security group starts
            // again at "1", while the last four rows pass null. A tag alone therefore does not
            // identify a row; the MetaDataUID key does.
            tag = _tag;
            // In the table this is null only for the last four rows (start date time, sensor roll,
            // angle to north, obliquity). Every other row sets it, which makes it the value
            // description normally takes.
            ldsName = _ldsName;
            // Not always a key: most first-group rows pass a hex key string, but SLANT RANGE and
            // TARGET WIDTH pass the text "UseEG0104UDSKey" and carry their key in uds instead. The
            // RVT and VMTI rows pass a sentence naming another key, and all security rows and the
            // last four pass null. Code that parses this as a key must check for these cases
            // first.
            mappedUds = _mappedUds;
            // A short two-letter code such as "Mn" or "Pt", or null. It is not tied to esdName
            // being null: the EVENT START TIME UTC row has esd null but esdName set.
            esd = _esd;
            // Third and last fallback for description. It is consulted only when both ldsName and
            // udsName are null.
            esdName = _esdName;
            // May be null: rows such as CHECKSUM, PLATFORM TAIL NUMBER and the weather and
            // target-location rows pass null here. Every security row and the last four set it.
            // Several first-group rows (UNIX TIME STAMP, PLATFORM HEADING ANGLE and others) pass
            // the same string here as in mappedUds.
            uds = _uds;
            // Second fallback for description. For the four rows without an ldsName, this is the
            // text that description ends up holding, even where an esdName is also given.
            udsName = _udsName;
            // Free text meant for display, not a unit code. Every row sets it, using "None" rather
            // than null when there is no unit. Spellings are not uniform ("Meters/Second" and
            // "Meters/Sec" both appear), so matching on this string needs care.
            units = _units;
            // Describes the encoded form of the value, such as "uint16", "int32", "float32", "ISO
            // 646", "Set", "Pack" or "raw", which is independent of systemType. For example,
            // PLATFORM HEADING ANGLE is "uint16" here while its systemType is Double, and UNIX
            // TIME STAMP is "uint64" while its systemType is DateTime, so a conversion separates
            // the encoded value from the .NET one.
            format = _format;
            // The Type a value of this element is given in .NET. The rows use Int32, Int64,
            // Double, String, DateTime and byte[]. typeof(byte[]) and typeof(System.Byte[]) name
            // the same Type, so rows written either way compare equal here.
            systemType = _systemType;
            // A lowercase identifier such as "plt_heading". Every row in the table sets it,
            // including the four rows that have no tag.
            shortName = _shortName;

            // The description is picked by fixed priority: ldsName first, then udsName, then
            // esdName. Only null counts as missing, so an empty ldsName of "" would still be
            // chosen and would hide a non-empty udsName. Reordering these branches changes the
            // description of every row that sets more than one name.
            if (ldsName != null)
            {
                // Example: PLATFORM HEADING ANGLE has ldsName "Platform Heading Angle", udsName
                // "Platform Heading Angle" and esdName "UAV Heading (INS)"; this branch wins, so
                // description is "Platform Heading Angle".
                description = ldsName;
            }
            else if (udsName != null)
            {
                // Example: START DATE TIME UTC passes ldsName null, udsName "Start Date Time -
                // UTC" and esdName "Date of Collection, Time of Collection". This branch is taken,
                // so description is "Start Date Time - UTC" and the esdName is ignored.
                description = udsName;
            }
            else if (esdName != null)
            {
                // Reached only when ldsName and udsName are both null. If esdName is null too,
                // none of the three branches runs and description keeps its default of null.
                description = esdName;
            }
        }

        /// <summary>
        /// Creates every definition in one sequence of Add calls and returns the filled dictionary.
        /// Dictionary.Add throws ArgumentException if the same MetaDataUID is added twice. Because
        /// this runs from a static field initialiser, that throw, or any other, surfaces as a
        /// TypeInitializationException, and the class stays unusable for the rest of the process.
        /// To add an element, give it a MetaDataUID value and add one Add call here with arguments
        /// in the constructor's order.
        /// </summary>
        private static Dictionary<MetaDataUID, MetaDataDefinition> initDefinitions()
        {
            // A fresh dictionary is built on each call, keyed by the MetaDataUID enum with the
            // default comparer. Rows are added in source order, but code should not depend on the
            // order in which entries come back when the dictionary is enumerated.
            Dictionary<MetaDataUID, MetaDataDefinition> definitions = new Dictionary<MetaDataUID, MetaDataDefinition>();

            // CHECKSUM
            definitions.Add(MetaDataUID.UID_MISB0601CHECKSUM, new MetaDataDefinition("1", "Checksum", "060E2B34010101010E01020301000000", null, null, null, null, "None", "uint16", typeof(System.Int32), "checksum"));

            // UNIX TIME STAMP
            definitions.Add(MetaDataUID.UID_UNIX_TIME_STAMP, new MetaDataDefinition("2", "UNIX Time Stamp", "060E2B34010101030702010101050000", null, null, "060E2B34010101030702010101050000", "User Defined Time Stamp - microseconds since 1970", "Microseconds", "uint64", typeof(System.DateTime), "timestamp"));

            // MISSION ID
            definitions.Add(MetaDataUID.UID_MISSION_ID, new MetaDataDefinition("3", "Mission ID", "060E2B34010101010E01040103000000", "Mn", "Mission Number", "060E2B34010101010105050000000000", "Episode Number", "String", "ISO 646", typeof(System.String), "m_number"));

            // PLATFORM TAIL NUMBER
            definitions.Add(MetaDataUID.UID_PLATFORM_TAIL_NUMBER, new MetaDataDefinition("4", "Platform Tail Number", "060E2B34010101010E01040102000000", "Pt", "Platform Tail Number", null, null, "String", "ISO 646", typeof(System.String), "plt_tail"));

            // PLATFORM HEADING ANGLE
            definitions.Add(MetaDataUID.UID_PLATFORM_HEADING_ANGLE, new MetaDataDefinition("5", "Platform Heading Angle", "060E2B34010101070701100106000000", "Ih", "UAV Heading (INS)", "060E2B34010101070701100106000000", "Platform Heading Angle", "Degrees", "uint16", typeof(System.Double), "plt_heading"));

            // PLATFORM PITCH ANGLE
            definitions.Add(MetaDataUID.UID_PLATFORM_PITCH_ANGLE, new MetaDataDefinition("6", "Platform Pitch Angle", "060E2B34010101070701100105000000", "Ip", "UAV Pitch (INS)", "060E2B34010101070701100105000000", "Platform Pitch Angle", "Degrees", "int16", typeof(System.Double), "plt_pitch"));

            // PLATFORM ROLL ANGLE
            definitions.Add(MetaDataUID.UID_PLATFORM_ROLL_ANGLE, new MetaDataDefinition("7", "Platform Roll Angle", "060E2B34010101070701100104000000", "Ir", "UAV Roll (INS)", "060E2B34010101070701100104000000", "Platform Roll Angle", "Degrees", "int16", typeof(System.Double), "plt_roll"));

            // PLATFORM TRUE AIR SPEED
            definitions.Add(MetaDataUID.UID_PLATFORM_TRUE_AIR_SPEED, new MetaDataDefinition("8", "Platform True Airspeed", "060E2B34010101010E0101010A000000", "As", "True Airspeed", null, null, "Meters/Second", "uint8", typeof(System.Double), "plt_spd_t"));

            // PLATFORM INDICATED AIR SPEED
            definitions.Add(MetaDataUID.UID_PLATFORM_INDICATED_AIR_SPEED, new MetaDataDefinition("9", "Platform Indicated Airspeed", "060E2B34010101010E0101010B000000", "Ai", "Indicated Airspeed", null, null, "Meters/Second", "uint8", typeof(System.Double), "plt_spd_i"));

            // PLATFORM DESIGNATION
            definitions.Add(MetaDataUID.UID_PLATFORM_DESIGNATION, new MetaDataDefinition("10", "Platform Designation", "060E2B34010101010101200100000000", "Pc", "Project ID Code", "060E2B34010101010101200100000000", "Device Designation", "String", "ISO 646", typeof(System.String), "m_platform"));

            // IMAGE SOURCE SENSOR
            definitions.Add(MetaDataUID.UID_IMAGE_SOURCE_SENSOR, new MetaDataDefinition("11", "Image Source Sensor", "060E2B34010101010420010201010000", "Sn", "Sensor Name", "060E2B34010101010420010201010000", "Image Source Device", "String", "ISO 646", typeof(System.String), "img_src_dev"));

            // IMAGE COORDINATE SYSTEM
            definitions.Add(MetaDataUID.UID_IMAGE_COORDINATE_SYSTEM, new MetaDataDefinition("12", "Image Coordinate System", "060E2B34010101010701010100000000", "Ic", "Image Coordinate System", "060E2B34010101010701010100000000", "Image Coordinate System", "String", "ISO 646", typeof(System.String), "coord_sys"));

            // SENSOR LATITUDE
            definitions.Add(MetaDataUID.UID_SENSOR_LATITUDE, new MetaDataDefinition("13", "Sensor Latitude", "060E2B34010101030701020102040200", "Sa", "Sensor Latitude", "060E2B34010101030701020102040200", "Device Latitude", "Degrees", "int32", typeof(System.Double), "sen_y"));

            // SENSOR LONGITUDE
            definitions.Add(MetaDataUID.UID_SENSOR_LONGITUDE, new MetaDataDefinition("14", "Sensor Longitude", "060E2B34010101030701020102060200", "So", "Sensor Longitude", "060E2B34010101030701020102060200", "Device Longitude", "Degrees", "int32", typeof(System.Double), "sen_x"));

            // SENSOR TRUE ALTITUDE
            definitions.Add(MetaDataUID.UID_SENSOR_TRUE_ALTITUDE, new MetaDataDefinition("15", "Sensor True Altitude", "060E2B34010101010701020102020000", "Sl", "Sensor Altitude", "060E2B34010101010701020102020000", "Device Altitude", "Meters", "uint16", typeof(System.Double), "sen_z"));

            // SENSOR HORIZONTAL FIELD OF VIEW
            definitions.Add(MetaDataUID.UID_SENSOR_HORIZONTAL_FIELD_OF_VIEW, new MetaDataDefinition("16", "Sensor Horizontal Field of View", "060E2B34010101020420020101080000", "Fv", "Field of View", "060E2B34010101020420020101080000", "Field of View (FOVHorizontal)", "Degrees", "uint16", typeof(System.Double), "fov_horizontal"));

            // SENSOR VERTICAL FIELD OF VIEW
            definitions.Add(MetaDataUID.UID_SENSOR_VERTICAL_FIELD_OF_VIEW, new MetaDataDefinition("17", "Sensor Vertical Field of View", "060E2B340101010704200201010A0100", "Vv", "Vertical Field of View", null, null, "Degrees", "uint16", typeof(System.Double), "fov_vertical"));

            // SENSOR RELATIVE AZIMUTH ANGLE
            definitions.Add(MetaDataUID.UID_SENSOR_RELATIVE_AZIMUTH_ANGLE, new MetaDataDefinition("18", "Sensor Relative Azimuth Angle", "060E2B34010101010E01010204000000", "Az", "Sensor Relative Azimuth Angle", null, null, "Degrees", "uint32", typeof(System.Double), "sen_azm_ang"));

            // SENSOR RELATIVE ELEVATION ANGLE
            definitions.Add(MetaDataUID.UID_SENSOR_RELATIVE_ELEVATION_ANGLE, new MetaDataDefinition("19", "Sensor Relative Elevation Angle", "060E2B34010101010E01010205000000", "De", "Sensor Relative Elevation Angle", null, null, "Degrees", "int32", typeof(System.Double), "sen_ele_ang"));

            // SENSOR RELATIVE ROLL ANGLE
            definitions.Add(MetaDataUID.UID_SENSOR_RELATIVE_ROLL_ANGLE, new MetaDataDefinition("20", "Sensor Relative Roll Angle", "060E2B34010101010E01010206000000", "Ro", "Sensor Relative Roll Angle", null, null, "Degrees", "uint32", typeof(System.Double), "sen_roll_ang"));

            // SLANT RANGE
            definitions.Add(MetaDataUID.UID_SLANT_RANGE, new MetaDataDefinition("21", "Slant Range", "UseEG0104UDSKey", "Sr", "Slant Range", "060E2B34010101010701080101000000", "Slant Range", "Meters", "uint32", typeof(System.Double), "slant_range"));

            // TARGET WIDTH
            definitions.Add(MetaDataUID.UID_TARGET_WIDTH, new MetaDataDefinition("22", "Target Width", "UseEG0104UDSKey", "Tw", "Target Width", "060E2B34010101010701090201000000", "Target Width", "Meters", "uint16", typeof(System.Double), "target_w"));

            // FRAME CENTER LATITUDE
            definitions.Add(MetaDataUID.UID_FRAME_CENTER_LATITUDE, new MetaDataDefinition("23", "Frame Center Latitude", "060E2B34010101010701020103020000", "Ta", "Target Latitude", "060E2B34010101010701020103020000", "Frame Center Latitude", "Degrees", "int32", typeof(System.Double), "frm_y"));

            // FRAME CENTER LONGITUDE
            definitions.Add(MetaDataUID.UID_FRAME_CENTER_LONGITUDE, new MetaDataDefinition("24", "Frame Center Longitude", "060E2B34010101010701020103040000", "To", "Target Longitude", "060E2B34010101010701020103040000", "Frame Center Longitude", "Degrees", "int32", typeof(System.Double), "frm_x"));

            // FRAME CENTER ELEVATION
            definitions.Add(MetaDataUID.UID_FRAME_CENTER_ELEVATION, new MetaDataDefinition("25", "Frame Center Elevation", "060E2B340101010A0701020103160000", "Te", "Frame Center Elevation", null, null, "Meters", "uint16", typeof(System.Double), "frm_z"));

            // CORNER LATITUDE POINT 1
            definitions.Add(MetaDataUID.UID_CORNER_LATITUDE_POINT_1, new MetaDataDefinition("26", "Corner Latitude Point 1", "060E2B34010101030701020103070100", "Rg", "SAR Latitude 4", "060E2B34010101030701020103070100", "Corner Latitude Point 1 (Decimal Degrees)", "Degrees", "int16", typeof(System.Double), "frm_ul_dy"));

            // CORNER LONGITUDE POINT 1
            definitions.Add(MetaDataUID.UID_CORNER_LONGITUDE_POINT_1, new MetaDataDefinition("27", "Corner Longitude Point 1", "060E2B340101010307010201030B0100", "Rh", "SAR Longitude 4", "060E2B340101010307010201030B0100", "Corner Longitude Point 1 (Decimal Degrees)", "Degrees", "int16", typeof(System.Double), "frm_ul_dx"));

            // CORNER LATITUDE POINT 2
            definitions.Add(MetaDataUID.UID_CORNER_LATITUDE_POINT_2, new MetaDataDefinition("28", "Corner Latitude Point 2", "060E2B34010101030701020103080100", "Ra", "SAR Latitude 1", "060E2B34010101030701020103080100", "Corner Latitude Point 2 (Decimal Degrees)", "Degrees", "int16", typeof(System.Double), "frm_ur_dy"));

            // CORNER LONGITUDE POINT 2
            definitions.Add(MetaDataUID.UID_CORNER_LONGITUDE_POINT_2, new MetaDataDefinition("29", "Corner Longitude Point 2", "060E2B340101010307010201030C0100", "Rb", "SAR Longitude 1", "060E2B340101010307010201030C0100", "Corner Longitude Point 2 (Decimal Degrees)", "Degrees", "int16", typeof(System.Double), "frm_ur_dx"));

            // CORNER LATITUDE POINT 3
            definitions.Add(MetaDataUID.UID_CORNER_LATITUDE_POINT_3, new MetaDataDefinition("30", "Corner Latitude Point 3", "060E2B34010101030701020103090100", "Rc", "SAR Latitude 2", "060E2B34010101030701020103090100", "Corner Latitude Point 3 (Decimal Degrees)", "Degrees", "int16", typeof(System.Double), "frm_lr_dy"));

            // CORNER LONGITUDE POINT 3
            definitions.Add(MetaDataUID.UID_CORNER_LONGITUDE_POINT_3, new MetaDataDefinition("31", "Corner Longitude Point 3", "060E2B340101010307010201030D0100", "Rd", "SAR Longitude 2", "060E2B340101010307010201030D0100", "Corner Longitude Point 3 (Decimal Degrees)", "Degrees", "int16", typeof(System.Double), "frm_lr_dx"));

            // CORNER LATITUDE POINT 4
            definitions.Add(MetaDataUID.UID_CORNER_LATITUDE_POINT_4, new MetaDataDefinition("32", "Corner Latitude Point 4", "060E2B340101010307010201030A0100", "Re", "SAR Latitude 3", "060E2B340101010307010201030A0100", "Corner Latitude Point 4 (Decimal Degrees)", "Degrees", "int16", typeof(System.Double), "frm_ll_dy"));

            // CORNER LONGITUDE POINT 4
            definitions.Add(MetaDataUID.UID_CORNER_LONGITUDE_POINT_4, new MetaDataDefinition("33", "Corner Longitude Point 4", "060E2B340101010307010201030E0100", "Rf", "SAR Longitude 3", "060E2B340101010307010201030E0100", "Corner Longitude Point 4 (Decimal Degrees)", "Degrees", "int16", typeof(System.Double), "frm_ll_dx"));

            // ICING DETECTED
            definitions.Add(MetaDataUID.UID_ICING_DETECTED, new MetaDataDefinition("34", "Icing Detected", "060E2B34010101010E0101010C000000", "Id", "Icing Detected", null, null, "Icing Code", "uint8", typeof(System.Int32), "met_icing"));

            // WIND DIRECTION
            definitions.Add(MetaDataUID.UID_WIND_DIRECTION, new MetaDataDefinition("35", "Wind Direction", "060E2B34010101010E0101010D000000", "Wd", "Wind Direction", null, null, "Degrees", "uint16", typeof(System.Double), "wind_dir"));

            // WIND SPEED
            definitions.Add(MetaDataUID.UID_WIND_SPEED, new MetaDataDefinition("36", "Wind Speed", "060E2B34010101010E0101010E000000", "Ws", "Wind Speed", null, null, "Meters/Second", "uint8", typeof(System.Double), "wind_spd"));

            // STATIC PRESSURE
            definitions.Add(MetaDataUID.UID_STATIC_PRESSURE, new MetaDataDefinition("37", "Static Pressure", "060E2B34010101010E0101010F000000", "Ps", "Static Pressure", null, null, "Millibar", "uint16", typeof(System.Double), "met_pressure"));

            // DENSITY ALTITUDE
            definitions.Add(MetaDataUID.UID_DENSITY_ALTITUDE, new MetaDataDefinition("38", "Density Altitude", "060E2B34010101010E01010110000000", "Da", "Density Altitude", null, null, "Meters", "uint16", typeof(System.Double), "met_altitude"));

            // OUTSIDE AIR TEMPERATURE
            definitions.Add(MetaDataUID.UID_OUTSIDE_AIR_TEMPERATURE, new MetaDataDefinition("39", "Outside Air Temperature", "060E2B34010101010E01010111000000", "At", "Air Temperature", null, null, "Celcius", "int8", typeof(System.Double), "met_temp"));

            // TARGET LOCATION LATITUDE
            definitions.Add(MetaDataUID.UID_TARGET_LOCATION_LATITUDE, new MetaDataDefinition("40", "Target Location Latitude", "060E2B34010101010E01010302000000", null, null, null, null, "Degrees", "int32", typeof(System.Double), "tgt_y"));

            // TARGET LOCATION LONGITUDE
            definitions.Add(MetaDataUID.UID_TARGET_LOCATION_LONGITUDE, new MetaDataDefinition("41", "Target Location Longitude", "060E2B34010101010E01010303000000", null, null, null, null, "Degrees", "int32", typeof(System.Double), "tgt_x"));

            // TARGET LOCATION ELEVATION
            definitions.Add(MetaDataUID.UID_TARGET_LOCATION_ELEVATION, new MetaDataDefinition("42", "Target Location Elevation", "060E2B34010101010E01010304000000", null, null, null, null, "Meters", "uint16", typeof(System.Double), "tgt_z"));

            // TARGET TRACK GATE WIDTH
            definitions.Add(MetaDataUID.UID_TARGET_TRACK_GATE_WIDTH, new MetaDataDefinition("43", "Target Track Gate Width", "060E2B34010101010E01010305000000", null, null, null, null, "Pixels", "uint8", typeof(System.Double), "tgt_width"));

            // TARGET TRACK GATE HEIGHT
            definitions.Add(MetaDataUID.UID_TARGET_TRACK_GATE_HEIGHT, new MetaDataDefinition("44", "Target Track Gate Height", "060E2B34010101010E01010306000000", null, null, null, null, "Pixels", "uint8", typeof(System.Double), "tgt_height"));

            // TARGET ERROR ESTIMATE CE90
            definitions.Add(MetaDataUID.UID_TARGET_ERROR_ESTIMATE_CE90, new MetaDataDefinition("45", "Target Error Estimate - CE90", "060E2B34010101010E01010307000000", null, null, null, null, "Meters", "uint16", typeof(System.Double), "tgt_err_x"));

            // TARGET ERROR ESTIMATE LE90
            definitions.Add(MetaDataUID.UID_TARGET_ERROR_ESTIMATE_LE90, new MetaDataDefinition("46", "Target Error Estimate - LE90", "060E2B34010101010E01010308000000", null, null, null, null, "Meters", "uint16", typeof(System.Double), "tgt_err_y"));

            // GENERIC FLAG DATA 01
            definitions.Add(MetaDataUID.UID_GENERIC_FLAG_DATA_01, new MetaDataDefinition("47", "Generic Flag Data", "060E2B34010101010E01010301000000", null, null, null, null, "None", "uint8", typeof(System.Int32), "meta_flags"));

            // DIFFERENTIAL PRESSURE
            definitions.Add(MetaDataUID.UID_DIFFERENTIAL_PRESSURE, new MetaDataDefinition("49", "Differential Pressure", "060E2B34010101010E01010101000000", null, null, null, null, "Millibar", "uint16", typeof(System.Double), "met_dif_pres"));

            // PLATFORM ANGLE OF ATTACK
            definitions.Add(MetaDataUID.UID_PLATFORM_ANGLE_OF_ATTACK, new MetaDataDefinition("50", "Platform Angle of Attack", "060E2B34010101010E01010102000000", null, null, null, null, "Degrees", "int16", typeof(System.Double), "plt_attack"));

            // PLATFORM VERTICAL SPEED
            definitions.Add(MetaDataUID.UID_PLATFORM_VERTICAL_SPEED, new MetaDataDefinition("51", "Platform Vertical Speed", "060E2B34010101010E01010103000000", null, null, null, null, "Meters/Second", "int16", typeof(System.Double), "plt_dz"));

            // PLATFORM SIDESLIP ANGLE
            definitions.Add(MetaDataUID.UID_PLATFORM_SIDESLIP_ANGLE, new MetaDataDefinition("52", "Platform Sideslip Angle", "060E2B34010101010E01010104000000", null, null, null, null, "Degrees", "int16", typeof(System.Double), "plt_slide"));

            // AIRFIELD BAROMETRIC PRESSURE
            definitions.Add(MetaDataUID.UID_AIRFIELD_BAROMETRIC_PRESSURE, new MetaDataDefinition("53", "Airfield Barometric Pressure", "060E2B34010101010E01010202000000", null, null, null, null, "Millibar", "uint16", typeof(System.Double), "af_pressure"));

            // AIRFIELD ELEVATION
            definitions.Add(MetaDataUID.UID_AIRFIELD_ELEVATION, new MetaDataDefinition("54", "Airfield Elevation", "060E2B34010101010E01010203000000", null, null, null, null, "Meters", "uint16", typeof(System.Double), "af_z"));

            // RELATIVE HUMIDITY
            definitions.Add(MetaDataUID.UID_RELATIVE_HUMIDITY, new MetaDataDefinition("55", "Relative Humidity", "060E2B34010101010E01010109000000", null, null, null, null, "Percent", "uint8", typeof(System.Double), "met_humidify"));

            // PLATFORM GROUND SPEED
            definitions.Add(MetaDataUID.UID_PLATFORM_GROUND_SPEED, new MetaDataDefinition("56", "Platform Ground Speed", "060E2B34010101010E01010105000000", "Gv", "Platform Ground Speed", null, null, "Meters/Second", "uint8", typeof(System.Double), "plt_gspeed"));

            // GROUND RANGE
            definitions.Add(MetaDataUID.UID_GROUND_RANGE, new MetaDataDefinition("57", "Ground Range", "060E2B34010101010E01010106000000", "Gr", "Ground Range", null, null, "Meters", "uint32", typeof(System.Double), "ground_range"));

            // PLATFORM FUEL REMAINING
            definitions.Add(MetaDataUID.UID_PLATFORM_FUEL_REMAINING, new MetaDataDefinition("58", "Platform Fuel Remaining", "060E2B34010101010E01010107000000", "Fr", "Platform Fuel Remaining", null, null, "Kilogram", "uint16", typeof(System.Double), "plt_fuel"));

            // PLATFORM CALL SIGN
            definitions.Add(MetaDataUID.UID_PLATFORM_CALL_SIGN, new MetaDataDefinition("59", "Platform Call Sign", "060E2B34010101010E01040101000000", "Cs", "Platform Call Sign", null, null, "String", "ISO 646", typeof(System.String), "plt_callsign"));

            // WEAPON LOAD
            definitions.Add(MetaDataUID.UID_WEAPON_LOAD, new MetaDataDefinition("60", "Weapon Load", "060E2B34010101010E01010112000000", "Wl", "Weapon Load", null, null, "uint16", "nibble", typeof(System.Int32), "weap_load"));

            // WEAPON FIRED
            definitions.Add(MetaDataUID.UID_WEAPON_FIRED, new MetaDataDefinition("61", "Weapon Fired", "060E2B34010101010E01010113000000", "Wf", "Weapon Fired", null, null, "uint8", "nibble", typeof(System.Int32), "weap_fire"));

            // LASER PRF CODE
            definitions.Add(MetaDataUID.UID_LASER_PRF_CODE, new MetaDataDefinition("62", "Laser PRF Code", "060E2B34010101010E01020201000000", "Lc", "Laser PRF Code", null, null, "None", "uint16", typeof(System.Int32), "weap_prf"));

            // SENSOR FIELD OF VIEW NAME
            definitions.Add(MetaDataUID.UID_SENSOR_FIELD_OF_VIEW_NAME, new MetaDataDefinition("63", "Sensor Field of View Name", "060E2B34010101010E01020202000000", "Vn", "Sensor Field of View Name", null, null, "List", "uint8", typeof(System.String), "fov_name"));

            // PLATFORM MAGNETIC HEADING
            definitions.Add(MetaDataUID.UID_PLATFORM_MAGNETIC_HEADING, new MetaDataDefinition("64", "Platform Magnetic Heading", "060E2B34010101010E01010108000000", "Mh", "Platform Magnetic Heading", null, null, "Degrees", "uint16", typeof(System.Double), "plt_head_m"));

            // UASLDS VERSION NUMBER
            definitions.Add(MetaDataUID.UID_UASLDS_VERSION_NUMBER, new MetaDataDefinition("65", "UAS LDS Version Number", "060E2B34010101010E01020303000000", "Iv", "ESD ICD Version", null, null, "Number", "uint8", typeof(System.Int32), "uas_version"));

            // TARGET LOCATION COVARIANCE MATRIX
            definitions.Add(MetaDataUID.UID_TARGET_LOCATION_COVARIANCE_MATRIX, new MetaDataDefinition("66", "Target Location Covariance Matrix", "060E2B34020501010E01030314000000", null, null, null, null, "TBD", "TBD", typeof(byte[]), "tgt_lcm"));
            // ALTERNAT PLATFORM LATITUDE
            definitions.Add(MetaDataUID.UID_ALT_PLATFORM_LATITUDE, new MetaDataDefinition("67", "Alternate Platform Latitude", "060E2B34010101010E01010114000000", null, null, null, null, "Degrees", "int32", typeof(System.Double), "plt2_y"));

            // ALTERNATE PLATFORM LONGITUDE
            definitions.Add(MetaDataUID.UID_ALT_PLATFORM_LONGITUDE, new MetaDataDefinition("68", "Alternate Platform Longitude", "060E2B34010101010E01010115000000", null, null, null, null, "Degrees", "int32", typeof(System.Double), "plt2_x"));

            // ALTERNATE PLATFORM ALTITUDE
            definitions.Add(MetaDataUID.UID_ALT_PLATFORM_ALTITUDE, new MetaDataDefinition("69", "Alternate Platform Altitude", "060E2B34010101010E01010116000000", null, null, null, null, "Meters", "uint16", typeof(System.Double), "plt2_z"));

            // ALTERNATE PLATFORM NAME
            definitions.Add(MetaDataUID.UID_ALT_PLATFORM_NAME, new MetaDataDefinition("70", "Alternate Platform Name", "060E2B34010101010E01010117000000", null, null, null, null, "String", "ISO 646", typeof(System.String), "plt2_name"));

            // ALTERNATE PLATFORM HEADING
            definitions.Add(MetaDataUID.UID_ALT_PLATFORM_HEADING, new MetaDataDefinition("71", "Alternate Platform Heading", "060E2B34010101010E01010118000000", null, null, null, null, "Degrees", "uint16", typeof(System.Double), "plt2_heading"));

            // EVENT START TIME UTC
            definitions.Add(MetaDataUID.UID_EVENT_START_TIME_UTC, new MetaDataDefinition("72", "Event Start Time - UTC", "060E2B34010101010702010207010000", null, "Mission Start Time, Date, and Date of Collection", "060E2B34010101010702010207010000", "Event Start Date Time - UTC", "Microseconds", "uint64", typeof(System.DateTime), "m_end_date"));

            // RVT LOCAL DATA SET (64)
            definitions.Add(MetaDataUID.UID_RVT_LOCAL_DATASET, new MetaDataDefinition("73", "RVT Local Data Set", "UseEG0806RVTLDS16-byteKey.", null, null, "060E2B34020B01010E01030102000000", "Remote Video Terminal Local Data Set", "None", "Set", typeof(System.Byte[]), "rvt"));

            // VMTI LOCAL DATA SET (64)
            definitions.Add(MetaDataUID.UID_VMTI_LOCAL_DATASET, new MetaDataDefinition("74", "VMTI Local Data Set", "UseEG0903VMTILDS16-byteKey.", null, null, "060E2B34020B01010E01030306000000", "Video Moving Target Indicator Local Data Set", "None", "Set", typeof(System.Byte[]), "vmti"));

            // SENSOR ELLIPSOID HEIGHT
            definitions.Add(MetaDataUID.UID_SENSOR_ELLIPSOID_HEIGHT, new MetaDataDefinition("75", "Sensor Ellipsoid Height", "060E2B34010101010E01020182470000", null, null, null, null, "Meters", "uint16", typeof(System.Double), "sen_ze"));

            // ALTERNATE PLATFORM ELLIPSOID HEIGHT
            definitions.Add(MetaDataUID.UID_ALTERNATE_PLATFORM_ELLIPSOID_HEIGHT, new MetaDataDefinition("76", "Alternate Platform Ellipsoid Height", "060E2B34010101010E01020182480000", null, null, null, null, "Meters", "uint16", typeof(System.Double), "plt2_ze"));

            // OPERATIONAL MODE
            definitions.Add(MetaDataUID.UID_OPERATIONAL_MODE, new MetaDataDefinition("77", "Operational Mode", "060E2B34010101010E01010321000000", null, null, null, null, "None", "uint8", typeof(System.Int32), "op_mode"));

            // FRAME CENTER HEIGHT ABOVE ELLIPSOID
            definitions.Add(MetaDataUID.UID_FRAME_CENTER_HEIGHT_ABOVE_ELLIPSOID, new MetaDataDefinition("78", "Frame Center Height Above Ellipsoid", "060E2B34010101010E01020348000000", null, null, null, null, "Meters", "uint16", typeof(System.Double), "frm_ze"));

            // SENSOR NORTH VELOCITY
            definitions.Add(MetaDataUID.UID_SENSOR_NORTH_VELOCITY, new MetaDataDefinition("79", "Sensor North Velocity", "060E2B34010101010E0102027E000000", null, null, null, null, "Meters/Sec", "int16", typeof(System.Double), "sen_dy"));

            // SENSOR EAST VELOCITY
            definitions.Add(MetaDataUID.UID_SENSOR_EAST_VELOCITY, new MetaDataDefinition("80", "Sensor East Velocity", "060E2B34010101010E0102027F000000", null, null, null, null, "Meters/Sec", "int16", typeof(System.Double), "sen_dx"));

            // IMAGE HORIZON PIXEL PACK
            definitions.Add(MetaDataUID.UID_IMAGE_HORIZON_PIXEL_PACK, new MetaDataDefinition("81", "Image Horizon Pixel Pack", "060E2B34020501010E01030208000000", null, null, null, null, "Pack", "Pack", typeof(System.Byte[]), "img_hor"));

            // MIIS CORE IDENTIFIER
            definitions.Add(MetaDataUID.UID_MIIS_CORE_IDENTIFIER, new MetaDataDefinition("94", "MIIS Core Identifier", "060E2B34010101010E01040503000000", null, null, null, null, "Set", "Set", typeof(System.Byte[]), "miis_core"));

            // SAR MOTION IMAGERY METADATA
            definitions.Add(MetaDataUID.UID_SAR_MOTION_IMAGERY_METADATA, new MetaDataDefinition("95", "SAR Motion Imagery Metadata", "060E2B34020B01010E0103030D000000", null, null, null, null, "Set", "Set", typeof(System.Byte[]), "sar_meta"));

            /***********************
             * Security MetaData - UIDs below are not related to MISB 0601, but are used when running MISB 0102
             **********************/
            // SECURITY CLASSIFICATION
            definitions.Add(MetaDataUID.UID_SECURITY_CLASSIFICATION, new MetaDataDefinition("1", "Security Classification", null, "Cl", "Security Classification", "060E2B34010101030208020100000000", "Security Classification", "None", "ISO 646", typeof(System.String), "sec_clas"));

            // CLASSIFYING COUNTRY AND RELEASING INSTRUCTIONS COUNTRY CODING METHOD
            definitions.Add(MetaDataUID.UID_CLASSIFYING_COUNTRY_AND_RELEASING_INSTRUCTIONS_COUNTRY_CODING_METHOD, new MetaDataDefinition("2", "Classifying Country and Releasing Instructions Country Coding Method", null, null, null, "060E2B34010101030701200102070000", "Classifying Country and Releasing Instructions Country Coding Method", "None", "ISO 646", typeof(System.String), "sec_method"));

            // CLASSIFYING COUNTRY
            definitions.Add(MetaDataUID.UID_CLASSIFYING_COUNTRY, new MetaDataDefinition("3", "Classifying Country", null, null, null, "060E2B34010101030701200102080000", "Classifying Country", "None", "ISO 646", typeof(System.String), "sec_country"));

            // SECURITY - SCI/SHI INFORMATION
            definitions.Add(MetaDataUID.UID_SECURITY_SCISHI_INFORMATION, new MetaDataDefinition("4", "Security-SCI/SHI Information", null, null, null, "060E2B34010101010E01020302000000", "Security-SCI/SHI Information", "None", "ISO 646", typeof(System.String), "sec_info"));

            // CAVEATS
            definitions.Add(MetaDataUID.UID_CAVEATS, new MetaDataDefinition("5", "Caveats", null, null, null, "060E2B34010101030208020200000000", "Caveats", "None", "ISO 646", typeof(System.String), "sec_caveats"));

            // RELEASING INSTRUCTIONS
            definitions.Add(MetaDataUID.UID_RELEASING_INSTRUCTIONS, new MetaDataDefinition("6", "Releasing Instructions", null, null, null, "060E2B34010101030701200102090000", "Releasing Instructions", "None", "ISO 646", typeof(System.String), "sec_rel"));

            // CLASSIFIED BY
            definitions.Add(MetaDataUID.UID_CLASSIFIED_BY, new MetaDataDefinition("7", "Classified By", null, null, null, "060E2B34010101030208020300000000", "Classified By", "None", "ISO 646", typeof(System.String), "sec_auth"));

            // DERIVED FROM
            definitions.Add(MetaDataUID.UID_DERIVED_FROM, new MetaDataDefinition("8", "Derived From", null, null, null, "060E2B34010101030208020600000000", "Derived From", "None", "ISO 646", typeof(System.String), "sec_derived"));

            // CLASSIFICATION REASON
            definitions.Add(MetaDataUID.UID_CLASSIFICATION_REASON, new MetaDataDefinition("9", "Classification Reason", null, null, null, "060E2B34010101030208020400000000", "Classification Reason", "None", "ISO 646", typeof(System.String), "sec_reason"));

            // DECLASSIFICATION DATE
            definitions.Add(MetaDataUID.UID_DECLASSIFICATION_DATE, new MetaDataDefinition("10", "Declassification Date", null, null, null, "060E2B34010101030208020500000000", "Declassification Date", "None", "ISO 646", typeof(System.String), "sec_declass_date"));

            // CLASSIFICATION AND MARKING SYSTEM
            definitions.Add(MetaDataUID.UID_CLASSIFICATION_AND_MARKING_SYSTEM, new MetaDataDefinition("11", "Classification and Marking System", null, null, null, "060E2B34010101030208020800000000", "Classification and Marking System", "None", "ISO 646", typeof(System.String), "sec_sys"));

            // OBJECT COUNTRY CODING METHOD
            definitions.Add(MetaDataUID.UID_OBJECT_COUNTRY_CODING_METHOD, new MetaDataDefinition("12", "Object Country Coding Method", null, null, null, "060E2B34010101030701200102060000", "Object Country Coding Method", "None", "ISO 646", typeof(System.String), "sec_obj_method"));

            // OBJECT COUNTRY CODES
            definitions.Add(MetaDataUID.UID_OBJECT_COUNTRY_CODES, new MetaDataDefinition("13", "Object Country Codes", null, null, null, "060E2B34010101030701200102010100", "Object Country Codes", "None", "ISO 646", typeof(System.String), "sec_obj_codes"));

            // CLASSIFICATION COMMENTS
            definitions.Add(MetaDataUID.UID_CLASSIFICATION_COMMENTS, new MetaDataDefinition("14", "Classification Comments", null, null, null, "060E2B34010101030208020700000000", "Classification Comments", "None", "ISO 646", typeof(System.String), "sec_comments"));

            // UMID VIDEO
            definitions.Add(MetaDataUID.UID_UMID_VIDEO, new MetaDataDefinition("15", "UMID Video", null, null, null, "060A2B34010101010101011000000000", "UMID Video", "None", "uint32", typeof(System.Int64), "umid_v"));

            // UMID AUDIO
            definitions.Add(MetaDataUID.UID_UMID_AUDIO, new MetaDataDefinition("16", "UMID Audio", null, null, null, "060A2B34010101010101021000000000", "UMID Audio", "None", "uint32", typeof(System.Int64), "umid_a"));

            // UMID DATA
            definitions.Add(MetaDataUID.UID_UMID_DATA, new MetaDataDefinition("17", "UMID Data", null, null, null, "060A2B34010101010101031000000000", "UMID Data", "None", "uint32", typeof(System.Int64), "umid_d"));

            // UMID SYSTEM
            definitions.Add(MetaDataUID.UID_UMID_SYSTEM, new MetaDataDefinition("18", "UMID System", null, null, null, "060A2B34010101010101041000000000", "UMID System", "None", "uint32", typeof(System.Int64), "umid_s"));

            // STREAM ID
            definitions.Add(MetaDataUID.UID_STREAM_ID, new MetaDataDefinition("19", "Stream ID", null, null, null, "060E2B34010101030103040200000000", "Stream ID", "None", "uint8", typeof(System.Int32), "stream_id"));

            // TRANSPORT STREAM ID
            definitions.Add(MetaDataUID.UID_TRANSPORT_STREAM_ID, new MetaDataDefinition("20", "Transport Stream ID", null, null, null, "060E2B34010101030103040300000000", "Transport Stream ID", "None", "uint16", typeof(System.Int32), "ts_id"));

            // ITEM DESIGNATOR ID
            definitions.Add(MetaDataUID.UID_ITEM_DESIGNATOR_ID, new MetaDataDefinition("21", "Item Designator ID", null, null, null, "060E2B34010101030103060100000000", "Item Designator ID", "None", "raw", typeof(System.Byte[]), "item_id"));

            // Version
            definitions.Add(MetaDataUID.UID_MISB0102VERSION, new MetaDataDefinition("22", "Version", null, null, null, "060E2B34010101010E01020504000000", "Version", "None", "ISO 646", typeof(System.Int32), "sec_version"));

            // START DATE TIME UTC
            definitions.Add(MetaDataUID.UID_START_DATE_TIME_UTC, new MetaDataDefinition(null,
                                                                                        null,
                                                                                        null,
                                                                                        null,
                                                                                        "Date of Collection, Time of Collection",
                                                                                        "060E2B34010101010702010201010000",
                                                                                        "Start Date Time - UTC",
                                                                                        "Microseconds",
                                                                                        "ISO 646",
                                                                                        typeof(System.DateTime),
                                                                                        "m_start_date"));


            // SENSOR ROLL ANGLE
            definitions.Add(MetaDataUID.UID_SENSOR_ROLL_ANGLE, new MetaDataDefinition(
                                                               null,
                                                               null,
                                                               null,
                                                               null,
                                                               null,
                                                               "060E2B34010101010701100101000000",
                                                               "Sensor Roll Angle",
                                                               "Degrees",
                                                               "float32",
                                                               typeof(System.Double),
                                                               "sen_roll"));

            // ANGLE TO NORTH
            definitions.Add(MetaDataUID.UID_ANGLE_TO_NORTH, new MetaDataDefinition(
                                                            null,
                                                            null,
                                                            null,
                                                            "Sp",
                                                            "Sensor Pointing Azimuth",
                                                            "060E2B34010101010701100102000000",
                                                            "Angle to North",
                                                            "Degrees",
                                                            "float32",
                                                            typeof(System.Double),
                                                            "sen_heading"));

            // OBLIQUITY ANGLE
            definitions.Add(MetaDataUID.UID_OBLIQUITY_ANGLE, new MetaDataDefinition(
                                                             null,
                                                             null,
                                                             null,
                                                             "Se",
                                                             "Sensor Elevation Angle",
                                                             "060E2B34010101010701100103000000",
                                                             "Sensor Elevation Angle",
                                                             "Degrees",
                                                             "float32",
                                                             typeof(System.Double),
                                                             "obliquity"));

            // The caller gets the dictionary holding every row added above. No other code in this
            // class adds to it afterwards, so this set of rows is what DEFINITIONS contains once
            // initialised.
            return definitions;
        }
        /// <summary>
        /// Filled once, during type initialisation, by calling initDefinitions; it is the only
        /// static field, so no other initialiser order is involved. The field is public, static and
        /// not readonly, and the records have public mutable fields, so any code in the assembly
        /// that reassigns it or edits an entry changes what every later caller sees. Indexing with
        /// a MetaDataUID that has no row throws KeyNotFoundException; TryGetValue returns false
        /// instead.
        /// </summary>
        public static Dictionary<MetaDataUID, MetaDataDefinition> DEFINITIONS = initDefinitions();
    }
}
