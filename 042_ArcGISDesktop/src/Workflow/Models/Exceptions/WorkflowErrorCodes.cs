/*
 * Holds integer error codes, most built by GetErrorCode in the COM HRESULT layout: error severity
 * in the sign bit, facility 4 (FACILITY_ITF) from bit 16 up, and the specific code in the low 16
 * bits.
 */
namespace ArcGIS.Desktop.Workflow.Models.Exceptions
{
    class WorkflowErrorCodes
    {
        private const int SEVERITY_ERROR = 1;
        private const int FACILITY_ITF = 4;

        private static int GetErrorCode(int code)
        {
            // Both the 0x80000000 literal and SEVERITY_ERROR << 31 set the sign bit, and
            // FACILITY_ITF << 16 adds 0x40000. For example, 0xB22 gives 0x80040B22, which is
            // -2147218654 as an int. A code above 0xFFFF would spill into the facility bits.
            return unchecked((int)0x80000000) | (SEVERITY_ERROR << 31) | (FACILITY_ITF <<16) | code;
        }

        internal static int FDO_E_SE_NO_PERMISSIONS = GetErrorCode(0x151C); //5404

        /// <summary>
        /// Written out directly instead of through GetErrorCode, but in the same 0x8004xxxx form.
        /// </summary>
        internal static int E_NO_VERSIONS = unchecked ((int)0x8004021A);

        internal static int E_NOT_CONNECTED = GetErrorCode(0xB22); //2850

        internal static int E_INVALID_JOBTYPE_ID = GetErrorCode(0xB23); //2851

        internal static int E_UNKNOWN_NEXT_STEP = GetErrorCode(0xB24); //2852

        internal static int E_INVALID_QUERY = GetErrorCode(0xB25); //2853

        internal static int E_UNKNOWN_USER = GetErrorCode(0xB26); //2854

        internal static int E_IMPORT_CONFLICTS = GetErrorCode(0xB27); //2855

        internal static int E_INVALID_OFFLINE_REPOSITORY = GetErrorCode(0xB28); //2856

        internal static int E_LOI_OVERLAP = GetErrorCode(0xB29); //2857

        internal static int E_CANNOT_FIND_SCRATCH_LOI = GetErrorCode(0xB2A); //2858

        internal static int E_EXT_PROP_NOT_FOUND = GetErrorCode(0x0B2B); //2859

        internal static int E_TASK_ALREADY_EXISTS = GetErrorCode(0xB2C); //2860

        internal static int E_INVALID_TASK_FILE_PATH = GetErrorCode(0xB2D); //2861

        internal static int E_TASK_DOES_NOT_EXIST = GetErrorCode(0xB2E); //2862

        internal static int E_MAP_ALREADY_EXISTS = GetErrorCode(0xB2F); //2863

        internal static int E_CANCELLED_JOB_CREATE = GetErrorCode(0xB30); //2864

        /// <summary>
        /// The trailing decimals give only the low 16-bit code, not the full value.
        /// </summary>
        internal static int E_JTXCORE_ERR_RECORD_NOT_EXIST = GetErrorCode(0x9FF);   //2559

        internal static int E_JTXCORE_ERR_RUNSTEP_JOBDEPENDS = GetErrorCode(0xA59);  //2649

        internal static int E_JTXCORE_NEW_SCHEMA_NOT_SUPPORTED = GetErrorCode(0xAF7);//2807

        internal static int E_JTXCORE_OLD_SCHEMA_NOT_SUPPORTED = GetErrorCode(0xA3C);//2620

        internal static int E_JTXCORE_ERR_JOB_NOT_FOUND = GetErrorCode(0xA67);  //2663

        internal static int E_JTXCORE_ERR_OTHER_USER_NAME = GetErrorCode(0x0A34);//2612
    }
}
