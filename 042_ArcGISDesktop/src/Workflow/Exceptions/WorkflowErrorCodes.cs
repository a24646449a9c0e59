namespace ArcGIS.Desktop.Workflow.Exceptions
{
    class WorkflowErrorCodes
    {
        const int SEVERITY_ERROR = 1;
        const int FACILITY_ITF = 4;

        /// <summary>
        /// Builds an HRESULT-style failure code: the high bit marks failure, facility 4 goes in
        /// bits 16 and up, and the code sits in the low 16 bits. For example, 0xB22 gives
        /// 0x80040B22, which is -2147218654 as an int.
        /// </summary>
        static int GetErrorCode(int code)
        {
           // unchecked is needed because 0x80000000 does not fit in a positive int.
           return unchecked((int)0x80000000) | (FACILITY_ITF << 16) | code;
        }

        internal static int FDO_E_SE_NO_PERMISSIONS = GetErrorCode(0x151c);                 //5404
        /// <summary>
        /// Written as a literal rather than through GetErrorCode, but the value has the same
        /// facility-4 failure layout.
        /// </summary>
        internal static int E_NO_VERSIONS = unchecked((int)0x8004021A); //-2147220966
        internal static int E_NOT_CONNECTED = GetErrorCode(0xB22);
        internal static int E_INVALID_JOBTYPE_ID = GetErrorCode(0xB23);                  //The job id specified does not exist 
        internal static int E_UNKNOWN_NEXT_STEP = GetErrorCode(0xB24);                  //The next step is is  not found
        internal static int E_INVALID_QUERY = GetErrorCode(0xB25);                  //Query
        internal static int E_UNKNOWN_USER = GetErrorCode(0xB26);                  //The user was not found in the MDSYS
        internal static int E_IMPORT_CONFLICTS = GetErrorCode(0xB27);                  //There were conflicts dude to the name of the job, jobid, task name, template name
        internal static int E_INVALID_OFFLINE_REPOSITORY = GetErrorCode(0xB28);                  //Invalid offline repository
        internal static int E_LOI_OVERLAP = GetErrorCode(0xB29);                  //Job extent overalps with other jobs
        internal static int E_CANNOT_FIND_SCRATCH_LOI = GetErrorCode(0xB2A);                  //Job extent not inside scratch area
        internal static int E_EXT_PROP_NOT_FOUND = GetErrorCode(0xB2B);                  //cant find external property
        internal static int E_TASK_ALREADY_EXISTS = GetErrorCode(0xB2C);                  //Task name already exists
        internal static int E_INVALID_TASK_FILE_PATH = GetErrorCode(0xB2D);
        internal static int E_TASK_DOES_NOT_EXIST = GetErrorCode(0xB2E);
        internal static int E_MAP_ALREADY_EXISTS = GetErrorCode(0xB2F);
        internal static int E_CANCELLED_JOB_CREATE = GetErrorCode(0xB30);

        // JTXCore errors.

        internal static int E_JTXCORE_ERR_RECORD_NOT_EXIST = GetErrorCode(0x9FF);  //2559
        /// <summary>
        /// The trailing numbers give the low 16-bit code in decimal, not the full value.
        /// </summary>
        internal static int E_JTXCORE_ERR_RUNSTEP_JOBDEPENDS = GetErrorCode(0xA59);  //2649
        internal static int E_JTXCORE_NEW_SCHEMA_NOT_SUPPORTED = GetErrorCode(0xAF7);  //2807
        internal static int E_JTXCORE_OLD_SCHEMA_NOT_SUPPORTED = GetErrorCode(0xA3C);  //2620
        internal static int E_JTXCORE_ERR_JOB_NOT_FOUND = GetErrorCode(0xA67);  //2663
        internal static int E_JTXCORE_ERR_OTHER_USER_NAME = GetErrorCode(0xA34);  //2612
        internal static int E_JTXCORE_ERR_OTHER_NAME = GetErrorCode(0xA38);  //2616
        
    }


}
