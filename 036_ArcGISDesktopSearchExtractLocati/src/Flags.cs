/*
 * Bit-flag enums that name families of coordinate, grid-reference, date and XY text layouts, plus
 * group constants that OR related members into masks. Within each enum every member is a distinct
 * power of two, so values can be combined with | and tested with &, as the group constants below
 * do. Bit positions belong to each enum alone: a member name shared by two enums can sit on
 * different bits, so a value must not be cast from one enum type to another. A mask such as a
 * group constant lets a caller test whether a value holds any member of that group.
 */
using System;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  internal class Flags
  {
        /// <summary>
        /// Fourteen members on bits 0x1 through 0x2000; the three DD group constants below split
        /// them with no overlap.
        /// </summary>
        public enum REG_DD_flags
        {
            pp_latlon = 0x1,
            pp_lonlat = 0x2,
            ss_latlon = 0x4,
            ss_lonlat = 0x8,
            ps_latlon = 0x10,
            ps_lonlat = 0x20,
            sp_latlon = 0x40,
            sp_lonlat = 0x80,
            dd_latlon = 0x100,
            dd_lonlat = 0x200,
            dd_naked_latlon = 0x400,
            dd_naked_lonlat = 0x800,
            /// <summary>
            /// Here ll takes 0x1000 and 0x2000, whereas REG_DM_flags gives the same names 0x400 and
            /// 0x800.
            /// </summary>
            ll_latlon = 0x1000,
            ll_lonlat = 0x2000
        };

        /// <summary>
        /// Same bit layout as REG_DD_flags, with dms and dms_sep in the places of dd and dd_naked.
        /// </summary>
        public enum REG_DMS_flags
        {
            pp_latlon = 0x1,
            pp_lonlat = 0x2,
            ss_latlon = 0x4,
            ss_lonlat = 0x8,
            ps_latlon = 0x10,
            ps_lonlat = 0x20,
            sp_latlon = 0x40,
            sp_lonlat = 0x80,
            dms_latlon = 0x100,
            dms_lonlat = 0x200,
            dms_sep_latlon = 0x400,
            dms_sep_lonlat = 0x800,
            ll_latlon = 0x1000,
            ll_lonlat = 0x2000
        };

        /// <summary>
        /// Twenty members up to 0x80000, so combined values pass 16 bits but still fit the default
        /// int backing type.
        /// </summary>
        public enum REG_DM_flags
        {
            pp_latlon = 0x1,
            pp_lonlat = 0x2,
            ss_latlon = 0x4,
            ss_lonlat = 0x8,
            ps_latlon = 0x10,
            ps_lonlat = 0x20,
            sp_latlon = 0x40,
            sp_lonlat = 0x80,
            dm_latlon = 0x100,
            dm_lonlat = 0x200,
            ll_latlon = 0x400,
            ll_lonlat = 0x800,
            /// <summary>
            /// The _dot variants repeat the first eight prefixes on bits 0x1000 through 0x80000.
            /// </summary>
            pp_latlon_dot = 0x1000,
            pp_lonlat_dot = 0x2000,
            ss_latlon_dot = 0x4000,
            ss_lonlat_dot = 0x8000,
            ps_latlon_dot = 0x10000,
            ps_lonlat_dot = 0x20000,
            sp_latlon_dot = 0x40000,
            sp_lonlat_dot = 0x80000
        };

        /// <summary>
        /// With this attribute, ToString on a combined value lists member names, such as "D_MMM_Y,
        /// M_D_Y" for 0x5; the enums without it print a combined value as a number.
        /// </summary>
        [FlagsAttribute]
        public enum REG_Date_flags
        {
            D_MMM_Y = 0x1,
            D_hhmm_MMM_Y = 0x2,
            M_D_Y = 0x4,
            MMM_D_Y = 0x8,
            YYYYMMDD = 0x10,
            YYYYMMDDTHmsz = 0x20,
            /// <summary>
            /// JJJ_Time is in none of the REG_DATE group constants below.
            /// </summary>
            JJJ_Time = 0x40,
            YYMMDD = 0x80,
            Y_JJJ = 0x100,
            hhmm_D_MMM_Y = 0x200,
            YYYY_MMM_D = 0x400,
            D_M_Y = 0x800,
            YYYY_M_D = 0x1000,
            Y_M_D = 0x2000,
        };

        public enum REG_MGRS_flags
        {
            MGRS_1_4 = 0x1,
            MGRS_2_5 = 0x2,
            MGRS_3_6 = 0x4,
            UPS_Y = 0x8,
            UPS_Z = 0x10,
            UPS_A = 0x20,
            UPS_B = 0x40,
            /// <summary>
            /// MGRS_part, UPS_part and the three digit-error members (0x80 through 0x800) are in
            /// none of the MGRS group constants.
            /// </summary>
            MGRS_part = 0x80,
            UPS_part = 0x100,
            MGRS_digit_errors = 0x200,
            UPS_North_digit_errors = 0x400,
            UPS_South_digit_errors = 0x800
        };

        public enum REG_UTM_flags
        {
            UTM_N = 0x1,
            UTM_S = 0x2,
            UPS_N = 0x4,
            UPS_S = 0x8,
            UTM_N_comma = 0x10,
            UTM_S_comma = 0x20,
            UPS_N_comma = 0x40,
            UPS_S_comma = 0x80
        };

        [FlagsAttribute]
        public enum REG_XY_flags
        {
            xy_units = 0x1,
            yx_units = 0x2,
            xy_units_ambg = 0x4,
            xy_plain = 0x8,
            yx_plain = 0x10,
            xy_plain_ambg = 0x20
        };

        /// <summary>
        /// XYUNITS is 0x7 and XYPLAIN is 0x38, so the two groups cover all six XY members without
        /// overlap.
        /// </summary>
        public const REG_XY_flags REG_XY_FLAG_GROUP_XYUNITS = REG_XY_flags.xy_units | REG_XY_flags.yx_units | REG_XY_flags.xy_units_ambg;
        public const REG_XY_flags REG_XY_FLAG_GROUP_XYPLAIN = REG_XY_flags.xy_plain | REG_XY_flags.yx_plain | REG_XY_flags.xy_plain_ambg;

        /// <summary>
        /// Worked value: 0xFF from the first eight members plus 0x1000 and 0x2000 gives 0x30FF;
        /// with XYDEG 0x300 and XYPLAIN 0xC00 the three groups sum to 0x3FFF, every DD member once.
        /// </summary>
        public const REG_DD_flags REG_DD_FLAG_GROUP_LATLON = REG_DD_flags.pp_latlon | REG_DD_flags.pp_lonlat | REG_DD_flags.ss_latlon | REG_DD_flags.ss_lonlat | REG_DD_flags.ps_latlon | REG_DD_flags.ps_lonlat | REG_DD_flags.sp_latlon | REG_DD_flags.sp_lonlat | REG_DD_flags.ll_latlon | REG_DD_flags.ll_lonlat;
        public const REG_DD_flags REG_DD_FLAG_GROUP_XYDEG = REG_DD_flags.dd_latlon | REG_DD_flags.dd_lonlat;
        public const REG_DD_flags REG_DD_FLAG_GROUP_XYPLAIN = REG_DD_flags.dd_naked_latlon | REG_DD_flags.dd_naked_lonlat;

        /// <summary>
        /// Equals 0xFF | 0xC00 | 0xFF000 = 0xFFCFF; together with XYMIN 0x300 it covers all twenty
        /// DM bits, 0xFFFFF.
        /// </summary>
        public const REG_DM_flags REG_DM_FLAG_GROUP_LATLON = REG_DM_flags.pp_latlon | REG_DM_flags.pp_lonlat | REG_DM_flags.ss_latlon | REG_DM_flags.ss_lonlat | REG_DM_flags.ps_latlon | REG_DM_flags.ps_lonlat | REG_DM_flags.sp_latlon | REG_DM_flags.sp_lonlat | REG_DM_flags.ll_latlon | REG_DM_flags.ll_lonlat | REG_DM_flags.pp_latlon_dot | REG_DM_flags.pp_lonlat_dot | REG_DM_flags.ss_latlon_dot | REG_DM_flags.ss_lonlat_dot | REG_DM_flags.ps_latlon_dot | REG_DM_flags.ps_lonlat_dot | REG_DM_flags.sp_latlon_dot | REG_DM_flags.sp_lonlat_dot;
        public const REG_DM_flags REG_DM_FLAG_GROUP_XYMIN = REG_DM_flags.dm_latlon | REG_DM_flags.dm_lonlat;

        /// <summary>
        /// LATLON 0x30FF, XYSEC 0x300 and XYSEP 0xC00 partition the fourteen DMS bits, as for
        /// REG_DD.
        /// </summary>
        public const REG_DMS_flags REG_DMS_FLAG_GROUP_LATLON = REG_DMS_flags.pp_latlon | REG_DMS_flags.pp_lonlat | REG_DMS_flags.ss_latlon | REG_DMS_flags.ss_lonlat | REG_DMS_flags.ps_latlon | REG_DMS_flags.ps_lonlat | REG_DMS_flags.sp_latlon | REG_DMS_flags.sp_lonlat | REG_DMS_flags.ll_latlon | REG_DMS_flags.ll_lonlat;
        public const REG_DMS_flags REG_DMS_FLAG_GROUP_XYSEC = REG_DMS_flags.dms_latlon | REG_DMS_flags.dms_lonlat;
        public const REG_DMS_flags REG_DMS_FLAG_GROUP_XYSEP = REG_DMS_flags.dms_sep_latlon | REG_DMS_flags.dms_sep_lonlat;

        /// <summary>
        /// MAINWORLD 0x33, NORTHPOLAR 0x44 and SOUTHPOLAR 0x88 partition all eight UTM bits, each
        /// group taking a plain member and its _comma twin.
        /// </summary>
        public const REG_UTM_flags REG_UTM_FLAG_GROUP_MAINWORLD = REG_UTM_flags.UTM_N | REG_UTM_flags.UTM_S | REG_UTM_flags.UTM_N_comma | REG_UTM_flags.UTM_S_comma;
        public const REG_UTM_flags REG_UTM_FLAG_GROUP_NORTHPOLAR = REG_UTM_flags.UPS_N | REG_UTM_flags.UPS_N_comma;
        public const REG_UTM_flags REG_UTM_FLAG_GROUP_SOUTHPOLAR = REG_UTM_flags.UPS_S | REG_UTM_flags.UPS_S_comma;

        /// <summary>
        /// MAINWORLD 0x7, NORTHPOLAR 0x18 and SOUTHPOLAR 0x60 together cover only 0x7F of the
        /// twelve MGRS bits.
        /// </summary>
        public const REG_MGRS_flags REG_MGRS_FLAG_GROUP_MAINWORLD = REG_MGRS_flags.MGRS_1_4 | REG_MGRS_flags.MGRS_2_5 | REG_MGRS_flags.MGRS_3_6;
        public const REG_MGRS_flags REG_MGRS_FLAG_GROUP_NORTHPOLAR = REG_MGRS_flags.UPS_Y | REG_MGRS_flags.UPS_Z;
        public const REG_MGRS_flags REG_MGRS_FLAG_GROUP_SOUTHPOLAR = REG_MGRS_flags.UPS_A | REG_MGRS_flags.UPS_B;

        /// <summary>
        /// MONTHNAME is 0x1 | 0x2 | 0x8 | 0x200 | 0x400 = 0x60B; the seven date groups together
        /// give 0x3FBF, every date bit but JJJ_Time's 0x40.
        /// </summary>
        public const REG_Date_flags REG_DATE_FLAG_GROUP_MONTHNAME = REG_Date_flags.D_MMM_Y | REG_Date_flags.D_hhmm_MMM_Y | REG_Date_flags.MMM_D_Y | REG_Date_flags.hhmm_D_MMM_Y | REG_Date_flags.YYYY_MMM_D;
        public const REG_Date_flags REG_DATE_FLAG_GROUP_MDY = REG_Date_flags.M_D_Y;
        public const REG_Date_flags REG_DATE_FLAG_GROUP_DMY = REG_Date_flags.D_M_Y;
        public const REG_Date_flags REG_DATE_FLAG_GROUP_YMD = REG_Date_flags.Y_M_D;
        public const REG_Date_flags REG_DATE_FLAG_GROUP_YYYYMMDD = REG_Date_flags.YYYYMMDD | REG_Date_flags.YYYYMMDDTHmsz | REG_Date_flags.YYYY_M_D;
        public const REG_Date_flags REG_DATE_FLAG_GROUP_YYMMDD = REG_Date_flags.YYMMDD;
        public const REG_Date_flags REG_DATE_FLAG_GROUP_YYJJJ = REG_Date_flags.Y_JJJ;
    }
}
