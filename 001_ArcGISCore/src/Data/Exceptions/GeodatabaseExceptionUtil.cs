/*
 * Defines the integer error codes of the geodatabase layer as compile-time constants, plus one
 * static field typed as a read-only map from an error code to its message text. The codes are
 * grouped into categories, and most codes sit inside a BEGIN_/END_ pair whose values equal the
 * first and last code declared in that block, so an inclusive test begin <= code <= end covers the
 * block. Each value is a hex literal, mostly followed by a decimal form in a trailing comment; the
 * hex literal is what the compiler uses. Blocks are not declared in ascending numeric order, and
 * some blocks skip values.
 */
using System.Collections.Generic;

namespace ArcGIS.Core.Data.Exceptions
{
  // In contrast to other languages, in .NET you can get the message from the error code
  internal sealed partial class GeodatabaseExceptionUtil
  {
    /// <summary>
    /// Starts as null, the default for a static reference field with no initializer, until
    /// something assigns it. Because its type is IReadOnlyDictionary&lt;int, string&gt;, code that
    /// reads it can look up a message by integer code, for example key 515, the value of
    /// FDO_E_NOT_SUPPORTED, but cannot add or remove entries through this reference. Keys are plain
    /// ints, so any constant declared below works as a key with no cast.
    /// </summary>
    private static IReadOnlyDictionary<int, string> _errorCodeToMessageLookupTable;

    // General errors
    // WARNING: CHANGE 16408 to (16407 + COUNT - 1) when added a new value.
    internal const int BEGIN_GENERAL_ERROR_CODE_1 = 0x00000201; //513;
    /// <summary>
    /// With BEGIN_GENERAL_ERROR_CODE_1 this spans 513 to 563 inclusive, which is 563 - 513 + 1 = 51
    /// codes, and every value in between is declared below, from FDO_E_LOADING_RESOURCE to
    /// FDO_E_UNSUPPORTED_SQL, with none skipped. A new code appended at 0x234 falls outside this
    /// range unless this bound moves to 0x234 as well.
    /// </summary>
    internal const int END_GENERAL_ERROR_CODE_1 = 0x00000233; //563;
    /// <summary>
    /// The second general block starts far above the first, at 0x3051. That is just past the domain
    /// block, which ends at 0x301B, and below the first utility network block, which starts at
    /// 0x3101. The general category is therefore split across three separate numeric ranges, and a
    /// code must be tested against all three pairs to cover every general constant.
    /// </summary>
    internal const int BEGIN_GENERAL_ERROR_CODE_2 = 0x00003051; // 12369;
    /// <summary>
    /// General range 2 runs from 12369 to 12392, which is 24 codes.
    /// </summary>
    internal const int END_GENERAL_ERROR_CODE_2 = 0x00003068; // 12392;
    /// <summary>
    /// The third general block starts at 0x4007. That is above every other block in this class
    /// except the tin block at 0x5400, so its codes cannot collide with the SDE, topology, utility
    /// network or attribute rule blocks.
    /// </summary>
    internal const int BEGIN_GENERAL_ERROR_CODE_3 = 0x00004007; // 16407;
    /// <summary>
    /// This bound equals FDO_E_LOADING_EXCELTOSQLITE, the last of the two codes in the third
    /// general block, 0x4007 and 0x4008. If a code is appended at 0x4009, this constant must become
    /// 0x4009 too; otherwise an inclusive test against BEGIN_GENERAL_ERROR_CODE_3 and this bound
    /// leaves the new code out.
    /// </summary>
    internal const int END_GENERAL_ERROR_CODE_3 = 0x00004008; // 16408;

    /// <summary>
    /// Shares the value 0x201 with BEGIN_GENERAL_ERROR_CODE_1. In every block of this class the
    /// BEGIN_ constant equals the first code declared beneath it and the END_ constant equals the
    /// last one, so moving a block's first or last code means moving its bound too.
    /// </summary>
    internal const int FDO_E_LOADING_RESOURCE = 0x00000201; //513
    /// <summary>
    /// Similar names under different prefixes carry different values: FDO_E_INDEX_OUT_OF_RANGE is
    /// 0x202 while TIN_E_INDEX_OUT_OF_RANGE is 0x541E. A comparison or dictionary lookup keyed by
    /// the integer keeps them apart.
    /// </summary>
    internal const int FDO_E_INDEX_OUT_OF_RANGE = 0x00000202; //514.
    /// <summary>
    /// One of several codes whose names say something is not supported, each with its own value:
    /// FDO_E_NOT_SUPPORTED_ON_VIEW is 0x368 and TIN_E_OPERATION_NOT_SUPPORTED is 0x540D. A test
    /// against this constant matches only 515, not those.
    /// </summary>
    internal const int FDO_E_NOT_SUPPORTED = 0x00000203; //515
    internal const int FDO_E_NOT_ENOUGH_SPACE = 0x00000204; //516
    internal const int FDO_E_NO_PERMISSION = 0x00000205; //517.
    internal const int FDO_E_IMPLEMENTATION = 0x00000206; //518.
    /// <summary>
    /// SQL-related codes are spread over several blocks: FDO_E_INVALID_SQL at 0x207,
    /// FDO_E_INVALID_SQLQUERY at 0x22B and FDO_E_UNSUPPORTED_SQL at 0x233 in this block,
    /// FDO_E_SE_INVALID_SQL at 0x152F in the SDE block, and the SQL parsing block at 0x3201 to
    /// 0x3206.
    /// </summary>
    internal const int FDO_E_INVALID_SQL = 0x00000207; //519.
    internal const int FDO_E_NETWORK = 0x00000208; //520
    internal const int FDO_E_DATE_CONVERSION = 0x00000209; //521
    internal const int FDO_E_OBJECT_IS_DELETED = 0x0000020A; //522
    internal const int FDO_E_WORKSPACE_NOT_COMPATIBLE = 0x0000020B; //523
    internal const int FDO_E_OBJECT_IS_READONLY = 0x0000020C; //524
    internal const int FDO_E_OBJECT_IN_USE = 0x0000020D; //525
    internal const int FDO_E_OBJECT_MAX_REACHED = 0x0000020E; //526.
    /// <summary>
    /// FDO_E_OBJECT_IS_LOCKED (0x20F) and FDO_E_OBJECT_NOT_LOCKED (0x218) read as opposites but are
    /// nine values apart, 0x218 - 0x20F = 9. Their values are not paired by any arithmetic rule, so
    /// neither can be derived from the other.
    /// </summary>
    internal const int FDO_E_OBJECT_IS_LOCKED = 0x0000020F; //527
    internal const int FDO_E_INVALID_ENVELOPE = 0x00000210; //528
    internal const int FDO_E_FILE_IO = 0x00000211; //529
    /// <summary>
    /// Licence codes appear in more than one place: this one at 0x212, FDO_E_NO_EDIT_LICENSE to
    /// FDO_E_NO_OPERATION_LICENSE at 0x21F to 0x221, FDO_E_LICENSE_NOT_INITIALIZED at 0x228, and
    /// FDO_E_SE_LICENSE_FAILURE at 0x152B in the SDE block.
    /// </summary>
    internal const int FDO_E_LICENSE_FAILURE = 0x00000212; //530
    internal const int FDO_E_DBMS_ERROR = 0x00000213; //531.
    internal const int FDO_E_COERCING = 0x00000214; //532.
    internal const int FDO_E_BINDING = 0x00000215; //533
    /// <summary>
    /// Lock conflicts also come in several codes: FDO_E_SCHEMA_LOCK_CONFLICT here at 0x216,
    /// FDO_E_LOCK_CONFLICT at 0x22D, FDO_E_SE_LOCK_CONFLICT at 0x1536 and
    /// FDO_E_TOPOLOGY_SCHEMA_LOCK_CONFLICT at 0x197C. Each falls in a different block.
    /// </summary>
    internal const int FDO_E_SCHEMA_LOCK_CONFLICT = 0x00000216; //534
    internal const int FDO_E_MUST_BE_OWNER = 0x00000217; //535
    internal const int FDO_E_OBJECT_NOT_LOCKED = 0x00000218; //536
    internal const int FDO_E_ESRI_PROVIDER_CONNECT_INVALID = 0x00000219; //537
    internal const int FDO_E_CONNECTION_CANCELLED = 0x0000021A; //538
    internal const int FDO_E_INVALID_RELEASE = 0x0000021B; //539
    internal const int FDO_E_NO_SYSTEM_TABLES = 0x0000021C; //540
    internal const int FDO_E_CONNECT_PARAMETERS_CONFLICT = 0x0000021D; //541

    /// <summary>
    /// The blank lines only group the declarations for reading; the values run on from 0x21D to
    /// 0x21E, so the block stays unbroken across them.
    /// </summary>
    internal const int FDO_E_FIELDINFO_SYSTEM_TABLE_INCONSISTENCY = 0x0000021E; //542
    internal const int FDO_E_NO_EDIT_LICENSE = 0x0000021F; //543
    internal const int FDO_E_NO_SCHEMA_LICENSE = 0x00000220; //544
    internal const int FDO_E_NO_OPERATION_LICENSE = 0x00000221; //545
    /// <summary>
    /// FDO_E_OPERATION_CANNOT_BE_UNDONE at 0x222 and FDO_E_RECONCILE_CANNOT_BE_UNDONE at 0x224 sit
    /// two apart, with FDO_E_EDIT_OPERATION_REQUIRED between them at 0x223.
    /// </summary>
    internal const int FDO_E_OPERATION_CANNOT_BE_UNDONE = 0x00000222; //546
    internal const int FDO_E_EDIT_OPERATION_REQUIRED = 0x00000223; //547
    internal const int FDO_E_RECONCILE_CANNOT_BE_UNDONE = 0x00000224; //548
    internal const int FDO_E_OBJECT_NOT_INITIALIZED = 0x00000225; //549
    /// <summary>
    /// The block a code belongs to follows from where its value falls, not from its wording. This
    /// 64-bit code is in the general block at 0x226,
    /// FDO_E_GEODATABASE_DOES_NOT_SUPPORT_64BIT_INTEGER is in the workspace block at 0x273, and
    /// FDO_E_ROW_BIG_INTEGER_OVERFLOW is in the row block at 0x95B.
    /// </summary>
    internal const int FDO_E_INTEGER_REQUIRES_64BITS = 0x00000226; //550
    /// <summary>
    /// This general syntax code is 0x227. FDO_E_SQL_SYNTAX_ERROR is 0x3202 and
    /// FDO_E_NAME_STRING_SYNTAX is 0x2051, so three syntax codes live in three different blocks.
    /// </summary>
    internal const int FDO_E_SYNTAX_ERROR = 0x00000227; //551

    internal const int FDO_E_LICENSE_NOT_INITIALIZED = 0x00000228; //552
    internal const int FDO_E_TABLE_SIZE_EXCEEDED = 0x00000229; //553

    internal const int FDO_E_SECURED_DATA_NO_ACCESS = 0x0000022A; //554
    internal const int FDO_E_INVALID_SQLQUERY = 0x0000022B; //555
    /// <summary>
    /// A generic invalid-name code. The class also declares per-object variants such as
    /// FDO_E_DATASET_INVALID_NAME (0x302), FDO_E_TABLE_INVALID_NAME (0x352),
    /// FDO_E_FIELD_INVALID_NAME (0x652), FDO_E_TOPOLOGY_INVALID_NAME (0x197E) and
    /// TIN_E_INVALID_NAME (0x541F), each a separate value.
    /// </summary>
    internal const int FDO_E_INVALID_NAME = 0x0000022C; //556
    internal const int FDO_E_LOCK_CONFLICT = 0x0000022D; //557
    internal const int FDO_E_UPGRADE_NEEDS_WRITE_ACCESS = 0x0000022E; //558
    /// <summary>
    /// Negative-value codes are spread out: this one at 0x22F, FDO_E_VALUE_CANNOT_BE_NEGATIVE at
    /// 0x3054 in the second general block, and FDO_E_NEGATIVE_RESOLUTION at 0x120C in the spatial
    /// reference block.
    /// </summary>
    internal const int FDO_E_NEGATIVE_FID = 0x0000022F; //559
    internal const int FDO_E_INCOMPATIBLE_CLIENT_VERSION = 0x00000230; //560
    internal const int FDO_E_NEW_SCHEMA_REQUIRED = 0x00000231; //561
    internal const int FDO_E_NON_FORWARD_COMPATIBLE_CONNECTION = 0x00000232; //562
    /// <summary>
    /// Last code of the first general block and equal to END_GENERAL_ERROR_CODE_1. Its offset from
    /// the start is 0x233 - 0x201 = 0x32 = 50, which makes it the 51st code.
    /// </summary>
    internal const int FDO_E_UNSUPPORTED_SQL = 0x00000233; //563

    /// <summary>
    /// First code of the second general block, equal to BEGIN_GENERAL_ERROR_CODE_2. Subtracting
    /// 0x3051 from any code in this block gives its position, from 0 here up to 23 for the last.
    /// </summary>
    internal const int FDO_E_INVALID_NAME_OBJECT = 0x00003051; //12369
    internal const int FDO_E_VALUE_CANNOT_BE_EMPTY = 0x00003052; //12370
    internal const int FDO_E_VALUE_MUST_BE_INTEGER = 0x00003053; //12371

    /// <summary>
    /// Position 3 in the second general block: 0x3054 - 0x3051 = 3, following the three value-check
    /// codes before it at positions 0 to 2.
    /// </summary>
    internal const int FDO_E_VALUE_CANNOT_BE_NEGATIVE = 0x00003054; //12372
    internal const int FDO_E_SORT_PARAMETERS_INCOMPATIBLE_WITH_PAGINATION = 0x00003055; //12373

    internal const int FDO_E_PAGINATION_NOT_SUPPORTED = 0x00003056; //12374

    internal const int FDO_E_FIELD_GROUP_NOT_FOUND = 0x00003057; //12375

    /// <summary>
    /// The contingent value codes are not all adjacent: this one is 0x3058,
    /// FDO_E_FIELD_GROUP_NAME_ALREADY_EXISTS is 0x3059 between them, and the five contingent field
    /// value codes then run unbroken from 0x305A to 0x305E.
    /// </summary>
    internal const int FDO_E_CONTINGENT_VALUE_NOT_FOUND = 0x00003058; //12376

    internal const int FDO_E_FIELD_GROUP_NAME_ALREADY_EXISTS = 0x00003059; //12377

    internal const int FDO_E_CONTINGENT_FIELD_VALUE_TYPE_MISMATCH = 0x0000305A; //12378

    internal const int FDO_E_CONTINGENT_FIELD_VALUE_NOT_FOUND = 0x0000305B; //12379

    internal const int FDO_E_CONTINGENT_FIELD_VALUE_INVALID_RANGE_VALUE = 0x0000305C; //12380

    internal const int FDO_E_CONTINGENT_FIELD_VALUE_MIN_LIMIT = 0x0000305D; //12381

    internal const int FDO_E_CONTINGENT_FIELD_VALUE_MAX_LIMIT = 0x0000305E; //12382

    /// <summary>
    /// Global ID codes appear in several blocks: this one at 0x305F, FDO_E_TABLE_NO_GLOBALID_FIELD
    /// at 0x363, FDO_E_FIELDS_MULTIPLE_GLOBALIDS at 0x709 and FDO_E_BRANCH_REQUIRES_GLOBALID at
    /// 0x111B.
    /// </summary>
    internal const int FDO_E_MISSING_GLOBALID = 0x0000305F; //12383

    /// <summary>
    /// The three sequence codes run unbroken from 0x3060 to 0x3062.
    /// </summary>
    internal const int FDO_E_SEQUENCE_INVALID_NAME = 0x00003060; //12384

    internal const int FDO_E_SEQUENCE_ALREADY_EXISTS = 0x00003061; //12385

    internal const int FDO_E_SEQUENCE_DOES_NOT_EXIST = 0x00003062; //12386

    internal const int FDO_E_MS_PROVIDER_NOT_REGISTERED = 0x00003063; //12387

    internal const int FDO_E_INVALID_FILE_TYPE = 0x00003064; //12388

    internal const int FDO_E_PORTAL_USER_NO_LICENSE_EXTENSION = 0x00003065; //12389

    internal const int FDO_E_INVALID_REST_PARAMETER_VALUE = 0x00003066; //12390

    internal const int FDO_E_EXCEL_READING_TIMEOUT = 0x00003067; //12391

    /// <summary>
    /// Last code of the second general block and equal to END_GENERAL_ERROR_CODE_2. Its position is
    /// 0x3068 - 0x3051 = 0x17 = 23, so it is the 24th code. A new code here goes at 0x3069, and the
    /// END_ bound must follow it.
    /// </summary>
    internal const int FDO_E_PARQUET_NO_CACHE = 0x00003068; //12392

    /// <summary>
    /// First of the two codes in the third general block. It is distinct from
    /// FDO_E_FEATURE_NOT_FOUND (0x100F) and FDO_E_FEATURECLASS_NOT_FOUND (0x401) despite the
    /// similar wording.
    /// </summary>
    internal const int FDO_E_FEATURE_LAYER_NOT_FOUND = 0x00004007; // 16407

    /// <summary>
    /// Second and last code of the third general block; it fixes the value of
    /// END_GENERAL_ERROR_CODE_3.
    /// </summary>
    internal const int FDO_E_LOADING_EXCELTOSQLITE = 0x00004008; //16408

    // Workspace errors
    internal const int BEGIN_WORKSPACE_ERROR_CODE = 0x00000251; //593
    /// <summary>
    /// With BEGIN_WORKSPACE_ERROR_CODE this spans 593 to 627, which is 627 - 593 + 1 = 35 codes,
    /// and every value from 0x251 to 0x273 is declared below.
    /// </summary>
    internal const int END_WORKSPACE_ERROR_CODE = 0x00000273; //627

    /// <summary>
    /// Distinct from TIN_E_WORKSPACE_NOT_CONNECTED (0x5401) and TIN_E_WORKSPACE_ALREADY_CONNECTED
    /// (0x5402). The FDO_E_ and TIN_E_ prefixes select different blocks with unrelated values.
    /// </summary>
    internal const int FDO_E_WORKSPACE_NOT_CONNECTED = 0x00000251; //593
    internal const int FDO_E_WORKSPACE_ALREADY_CONNECTED = 0x00000252; //594
    internal const int FDO_E_SERVER_NOT_FOUND = 0x00000253; //595
    internal const int FDO_E_SERVER_NOT_AVAILABLE = 0x00000254; //596
    internal const int FDO_E_SERVER_MAX_CONNECTIONS = 0x00000255; //597
    internal const int FDO_E_USER_INVALID = 0x00000256; //598
    internal const int FDO_E_USER_NOACCESS = 0x00000257; //599
    internal const int FDO_E_DATABASE_NOT_FOUND = 0x00000258; //600
    internal const int FDO_E_DATABASE_NOT_AVAILABLE = 0x00000259; //601
    /// <summary>
    /// This workspace code is 0x25A, while TIN_E_WORKSPACE_EXISTS is 0x5400, the first code of the
    /// tin block.
    /// </summary>
    internal const int FDO_E_WORKSPACE_ALREADY_EXISTS = 0x0000025A; //602
    internal const int FDO_E_WORKSPACE_EXTENSION_CREATE_FAILED = 0x0000025B; //603
    internal const int FDO_E_WORKSPACE_EXTENSION_INIT_FAILED = 0x0000025C; //604
    internal const int FDO_E_WORKSPACE_EXTENSION_DATASET_CREATE_FAILED = 0x0000025D; //605
    internal const int FDO_E_WORKSPACE_EXTENSION_DATASET_RENAME_FAILED = 0x0000025E; //606
    internal const int FDO_E_WORKSPACE_EXTENSION_DATASET_DELETE_FAILED = 0x0000025F; //607

    /// <summary>
    /// The workspace extension codes run from 0x25B to 0x262 with no break, covering create, init,
    /// dataset create/rename/delete, duplicates and privileges. A further extension code,
    /// FDO_E_WORKSPACE_EXTENSION_DATASET_MODIFY_FAILED, comes later at 0x26A.
    /// </summary>
    internal const int FDO_E_WORKSPACE_EXTENSION_DUP_NAME = 0x00000260; //608
    internal const int FDO_E_WORKSPACE_EXTENSION_DUP_GUID = 0x00000261; //609
    internal const int FDO_E_WORKSPACE_EXTENSION_NO_REG_PRIV = 0x00000262; //610

    /// <summary>
    /// FDO_E_WORKSPACE_READONLY (0x263) and FDO_E_OBJECT_IS_READONLY (0x20C) are separate codes in
    /// separate blocks.
    /// </summary>
    internal const int FDO_E_WORKSPACE_READONLY = 0x00000263; //611
    internal const int FDO_E_DATASET_NOT_SUPPORTED_AT_WORKSPACE_LEVEL = 0x00000264; //612
    internal const int FDO_E_WORKSPACE_NO_KEYSETTABLEMANAGER = 0x00000265; //613
    internal const int FDO_E_WORKSPACE_NO_KEYSETTABLE = 0x00000266; //614
    internal const int FDO_E_WORKSPACE_INVALID_KEYSETID = 0x00000267; //615
    internal const int FDO_E_WORKSPACEFACTORY_BAD_CONNECTIONPROPERTY = 0x00000268; //616
    internal const int FDO_E_WORKSPACE_EXTENSION_NOT_SUPPORTED = 0x00000269; //617
    internal const int FDO_E_WORKSPACE_EXTENSION_DATASET_MODIFY_FAILED = 0x0000026A; //618
    internal const int FDO_E_WORKSPACE_NO_SPATIAL_TYPE = 0x0000026B; //619
    internal const int FDO_E_OLEDB_NOT_SUPPORTED_ON_LINUX = 0x0000026C; //620
    internal const int FDO_E_HISTORICAL_MARKER_ALREADY_EXISTS = 0x0000026D; //621
    internal const int FDO_E_APPLICATION_SERVER_NOT_SUPPORTED = 0x0000026E; //622
    internal const int FDO_E_RESUME_SERVICE_SESSION = 0x0000026F; //623
    internal const int FDO_E_READ_MOMENT = 0x00000270; //624
    internal const int FDO_E_NOT_SUPPORTED_IN_OFFLINE_GEODATABASE = 0x00000271; //625
    internal const int FDO_E_SETUP_ENTGDB_WRONG_SCHEMA = 0x00000272; //626
    /// <summary>
    /// Last code of the workspace block and equal to END_WORKSPACE_ERROR_CODE. A new workspace code
    /// at 0x274 requires that bound to move.
    /// </summary>
    internal const int FDO_E_GEODATABASE_DOES_NOT_SUPPORT_64BIT_INTEGER = 0x00000273; //627

    // Dataset errors
    internal const int BEGIN_DATASET_ERROR_CODE = 0x00000301; //769
    /// <summary>
    /// With BEGIN_DATASET_ERROR_CODE this spans 769 to 793, which is 25 codes, all declared from
    /// 0x301 to 0x319.
    /// </summary>
    internal const int END_DATASET_ERROR_CODE = 0x00000319; //793

    /// <summary>
    /// FDO_E_XML_EXPORT_DATASET_NOT_FOUND (0x2103) is a separate code in the import/export block.
    /// </summary>
    internal const int FDO_E_DATASET_NOT_FOUND = 0x00000301; //769
    internal const int FDO_E_DATASET_INVALID_NAME = 0x00000302; //770
    internal const int FDO_E_DATASET_ALREADY_EXISTS = 0x00000303; //771
    internal const int FDO_E_DATASET_CANNOT_RENAME = 0x00000304; //772
    internal const int FDO_E_DATASET_INVALID_TYPE = 0x00000305; //773
    internal const int FDO_E_DATASET_CANNOT_DELETE = 0x00000306; //774
    internal const int FDO_E_DATASET_EXTENSION_TYPE_NOT_FOUND = 0x00000307; //775
    internal const int FDO_E_DATASET_PASTE_NOT_SUPPORTED_IN_RELEASE = 0x00000308; //776
    internal const int FDO_E_DATASET_CANNOT_RENAME_NOT_SUPPORTED = 0x00000309; //777
    internal const int FDO_E_DATASET_EXTENSION_CREATE_FAILED = 0x0000030A; //778
    internal const int FDO_E_DATASET_EXTENSION_INIT_FAILED = 0x0000030B; //779

    /// <summary>
    /// The two precision-mismatch codes sit next to each other at 0x30C and 0x30D. The spatial
    /// reference block has a related pair, FDO_E_HIGH_PRECISION_SR_NOT_SUPPORTED at 0x1208 and
    /// FDO_E_LOW_PRECISION_SR_NOT_SUPPORTED at 0x1209.
    /// </summary>
    internal const int FDO_E_CANNOT_CREATE_LOW_PREC_DATASET_IN_HIGH_PREC_DB = 0x0000030C; //780
    internal const int FDO_E_CANNOT_CREATE_HIGH_PREC_DATASET_IN_LOW_PREC_DB = 0x0000030D; //781

    internal const int FDO_E_DATASET_TYPE_NOT_PRESENT = 0x0000030E; //782
    internal const int FDO_E_CANNOT_COPY_CLASS_WITHOUT_ALL_CONTROLLERS = 0x0000030F; //783
    internal const int FDO_E_DATASET_TYPE_NOT_SUPPORTED_IN_RELEASE = 0x00000310; //784
    internal const int FDO_E_DATASET_INVALID_DEFINITION = 0x00000311; //785
    internal const int FDO_E_DATASET_INVALID_ID = 0x00000312; //786
    internal const int FDO_E_CANNOT_RENAME_WHILE_EDITING = 0x00000313; //787
    internal const int FDO_E_CANNOT_MODIFY_SCHEMA_WHILE_EDITING = 0x00000314; //788
    internal const int FDO_E_INCOMPATIBLE_CLIENT_CANNOT_OPEN_DATASET = 0x00000315; //789
    internal const int FDO_E_DATASET_MISSING_DEFINITION = 0x00000316; //790
    internal const int FDO_E_DATASET_NOT_SUPPORTED_ON_FILE_GEODATABASES = 0x00000317; //791
    internal const int FDO_E_DATASET_IN_BETA_NOT_SUPPORTED = 0x00000318; //792
    /// <summary>
    /// Last code of the dataset block and equal to END_DATASET_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_FILEGDB_RULES_REQUIRE_EDITOR_TRACKING = 0x00000319; //793

    // Table errors
    internal const int BEGIN_TABLE_ERROR_CODE = 0x00000351; //849
    /// <summary>
    /// With BEGIN_TABLE_ERROR_CODE this spans 849 to 881, which is 33 codes, all declared from
    /// 0x351 to 0x371.
    /// </summary>
    internal const int END_TABLE_ERROR_CODE = 0x00000371; //881

    internal const int FDO_E_TABLE_NOT_FOUND = 0x00000351; //849
    internal const int FDO_E_TABLE_INVALID_NAME = 0x00000352; //850
    internal const int FDO_E_TABLE_ALREADY_EXISTS = 0x00000353; //851
    internal const int FDO_E_TABLE_NO_OID_FIELD = 0x00000354; //852
    internal const int FDO_E_TABLE_INVALID_KEYWORD = 0x00000355; //853
    /// <summary>
    /// FDO_E_TABLE_NOT_VERSIONED (0x356) and FDO_E_TABLE_VERSIONED (0x35B) read as opposites but
    /// are five values apart.
    /// </summary>
    internal const int FDO_E_TABLE_NOT_VERSIONED = 0x00000356; //854
    internal const int FDO_E_TABLE_DUPLICATE_COLUMN = 0x00000357; //855
    internal const int FDO_E_TABLE_COLUMN_NOT_FOUND = 0x00000358; //856
    internal const int FDO_E_TABLE_IN_USE = 0x00000359; //857.
    internal const int FDO_E_TABLE_RECORD_LENGTH_EXCEEDED = 0x0000035A; //858
    internal const int FDO_E_TABLE_VERSIONED = 0x0000035B; //859
    internal const int FDO_E_TABLE_MOVINGEDITSTOBASE = 0x0000035C; //860
    /// <summary>
    /// FDO_E_TABLE_ARCHIVING (0x35D) and FDO_E_TABLE_NOT_ARCHIVING (0x35E) are adjacent, unlike the
    /// versioned pair above.
    /// </summary>
    internal const int FDO_E_TABLE_ARCHIVING = 0x0000035D; //861
    internal const int FDO_E_TABLE_NOT_ARCHIVING = 0x0000035E; //862
    internal const int FDO_E_TABLE_READONLY_HISTORICAL = 0x0000035F; //863
    internal const int FDO_E_TABLE_NO_ATTACHMENTS = 0x00000360; //864
    internal const int FDO_E_TABLE_ATTACHMENTS_NOT_SUPPORTED = 0x00000361; //865
    internal const int FDO_E_TABLE_CANNOT_ANALYZE_TABLE_VIEW = 0x00000362; //866
    internal const int FDO_E_TABLE_NO_GLOBALID_FIELD = 0x00000363; //867
    internal const int FDO_E_ATTACHMENTS_ON_ATTACHMENT_TABLE_NOT_SUPPORTED = 0x00000364; //868
    /// <summary>
    /// Distinct from TIN_E_OBJECT_NOT_EMPTY (0x5418) in the tin block.
    /// </summary>
    internal const int FDO_E_TABLE_NOT_EMPTY = 0x00000365; //869
    internal const int FDO_E_ATTACHMENTS_ONLY_ON_GEODATABASES = 0x00000366; //870
    internal const int FDO_E_NON_SIMPLE_DATASET_ARCHIVING = 0x00000367; //871
    internal const int FDO_E_NOT_SUPPORTED_ON_VIEW = 0x00000368; //872
    internal const int FDO_E_DATABASE_JOIN_IMPOSSIBLE = 0x00000369; //873
    internal const int FDO_E_VIEW_NOT_FOUND = 0x0000036A; //874
    internal const int FDO_E_INVALID_PRUNE_MOMENT = 0x0000036B; //875
    internal const int FDO_E_CLASS_NOT_POLYLINE_OR_POLYGON = 0x0000036C; //876
    internal const int FDO_E_REPLICA_REQUIRES_ROWS = 0x0000036D; //877
    internal const int FDO_E_NO_ROWS_TRIMMED = 0x0000036E; //878
    internal const int FDO_E_ORDER_BY_NOT_SUPPORTED_ON_VIEW = 0x0000036F; //879
    internal const int FDO_E_TABLE_DOES_NOT_SUPPORT_BIG_OID = 0x00000370; //880
    /// <summary>
    /// Last code of the table block and equal to END_TABLE_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_TABLE_HAS_NON_COMPRESSIBLE_FIELD_TYPES = 0x00000371; //881

    // FeatureClass errors
    internal const int BEGIN_FEATURECLASS_ERROR_CODE = 0x00000401; //1025
    /// <summary>
    /// With BEGIN_FEATURECLASS_ERROR_CODE this spans 1025 to 1055, which is 31 codes, all declared
    /// from 0x401 to 0x41F.
    /// </summary>
    internal const int END_FEATURECLASS_ERROR_CODE = 0x0000041F; //1055

    internal const int FDO_E_FEATURECLASS_NOT_FOUND = 0x00000401; //1025
    internal const int FDO_E_FEATURECLASS_BAD_EXTENT = 0x00000402; //1026
    internal const int FDO_E_FEATURECLASS_INVALID_NAME = 0x00000403; //1027.
    internal const int FDO_E_FEATURECLASS_ALREADY_EXISTS = 0x00000404; //1028.
    internal const int FDO_E_FEATURECLASS_LOAD_MODE = 0x00000405; //1029.
    internal const int FDO_E_FEATURECLASS_NETWORK_CANNOT_DELETE = 0x00000406; //1030.
    internal const int FDO_E_FEATURECLASS_BAD_DEFAULT_SUBTYPE_CODE = 0x00000407; //1031.
    internal const int FDO_E_FEATURECLASS_NO_SUBTYPE_FIELD = 0x00000408; //1032.
    internal const int FDO_E_FEATURECLASS_NETWORK_CANNOT_RENAME = 0x00000409; //1033.
    internal const int FDO_E_FEATURECLASS_SUBTYPE_EXISTS = 0x0000040A; //1034.
    internal const int FDO_E_FEATURECLASS_FD_NOT_EDITABLE = 0x0000040B; //1035

    internal const int FDO_E_FEATURECLASS_SUBTYPE_FIELD_CANNOT_RENAME = 0x0000040C; //1036
    /// <summary>
    /// The subtype code checks run unbroken from 0x40D to 0x410: invalid, does not exist, null, not
    /// integer.
    /// </summary>
    internal const int FDO_E_SUBTYPE_CODE_INVALID = 0x0000040D; //1037
    internal const int FDO_E_SUBTYPE_CODE_DOES_NOT_EXIST = 0x0000040E; //1038
    internal const int FDO_E_SUBTYPE_CODE_IS_NULL = 0x0000040F; //1039

    internal const int FDO_E_SUBTYPE_CODE_NOT_INTEGER = 0x00000410; //1040
    internal const int FDO_E_FEATURECLASS_NO_SHAPE_COLUMN = 0x00000411; //1041
    internal const int FDO_E_FEATURECLASS_TOPOLOGY_CANNOT_DELETE = 0x00000412; //1042
    internal const int FDO_E_SUBTYPE_CODE_HAS_ASSOCIATED_TOPOLOGY_RULE = 0x00000413; //1043
    internal const int FDO_E_SUBTYPE_IN_USE_CANNOT_DELETE = 0x00000414; //1044

    internal const int FDO_E_SUBTYPE_CANNOT_ADD = 0x00000415; //1045
    internal const int FDO_E_SPATIAL_CACHE_EMPTY_EXTENT = 0x00000416; //1046

    internal const int FDO_E_FEATURECLASS_MEMBER_OF_CONTROLLER = 0x00000417; //1047
    internal const int FDO_E_FEATURECLASS_CANT_OPEN_GEOMETRICNETWORK = 0x00000418; //1048
    internal const int FDO_E_FEATURECLASS_CANT_OPEN_TOPOLOGY = 0x00000419; //1049

    internal const int FDO_E_FEATURECLASS_NETWORK_DATASET_CANNOT_DELETE = 0x0000041A; //1050
    internal const int FDO_E_FEATURECLASS_INSUFFICIENT_PRIVILEGE = 0x0000041B; //1051
    internal const int FDO_E_FEATURECLASS_LOCATION_REFERENCING_CANNOT_DELETE = 0x0000041C; //1052
    internal const int FDO_E_LOCATION_REFERENCING_PART_COUNT_CHANGE_NOT_ALLOWED = 0x0000041D; //1053
    internal const int FDO_E_LOCATION_REFERENCING_UNCALIBRATED_ROUTE_NOT_ALLOWED_IN_CARTOREALIGNMENT = 0x0000041E; //1054
    /// <summary>
    /// Last code of the feature class block and equal to END_FEATURECLASS_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_LOCATION_REFERENCING_GCS_TOO_LONG_POLYLINE_IN_CARTOREALIGNMENT = 0x0000041F; //1055


    // PlanarGraph errors
    internal const int BEGIN_PLANARGRAPH_ERROR_CODE = 0x00000451; //1105
    /// <summary>
    /// BEGIN and END are both 0x451, so the planar graph block holds exactly one code. An inclusive
    /// test matches only 1105; a test that excluded the end value would match nothing.
    /// </summary>
    internal const int END_PLANARGRAPH_ERROR_CODE = 0x00000451; //1105

    internal const int FDO_E_PLANARGRAPH_NOT_FOUND = 0x00000451; //1105

    // REST Errors
    internal const int BEGIN_REST_ERRORS_ERROR_CODE = 0x00000501; //1281
    /// <summary>
    /// With BEGIN_REST_ERRORS_ERROR_CODE this spans 1281 to 1286, six codes from 0x501 to 0x506.
    /// </summary>
    internal const int END_REST_ERRORS_ERROR_CODE = 0x00000506; //1286

    /// <summary>
    /// The SERVER_ERROR_ codes belong to the REST block at 0x501 and up. The server block further
    /// down (0x2501 to 0x2502) is a separate range despite the similar names.
    /// </summary>
    internal const int FDO_E_SERVER_ERROR_INVALID_URL = 0x00000501; //1281
    internal const int FDO_E_SERVER_ERROR_NO_CAPABILITY = 0x00000502; //1282
    internal const int FDO_E_SERVER_ERROR_FORMAT_NOT_SUPPORTED = 0x00000503; //1283
    internal const int FDO_E_SERVER_ERROR_OPERATION_ROLLED_BACK = 0x00000504; //1284
    internal const int FDO_E_SERVER_ERROR_NO_PRIVILEGE = 0x00000505; //1285
    internal const int FDO_E_SERVER_ERROR_JOB_NOT_FOUND = 0x00000506; //1286

    // Editing errors
    internal const int BEGIN_EDITING_ERROR_CODE = 0x00000551; //1361
    /// <summary>
    /// With BEGIN_EDITING_ERROR_CODE this spans 1361 to 1399, which is 39 codes, all declared from
    /// 0x551 to 0x577.
    /// </summary>
    internal const int END_EDITING_ERROR_CODE = 0x00000577; //1399
    internal const int FDO_E_DATASET_UNEDITABLE = 0x00000551; //1361.
    internal const int FDO_E_START_EDITING = 0x00000552; //1362
    internal const int FDO_E_SAVE_EDIT_SESSION = 0x00000553; //1363
    internal const int FDO_E_STOP_EDITING_WITH_SAVE = 0x00000554; //1364
    internal const int FDO_E_STOP_EDITING_WITH_DISCARD = 0x00000555; //1365
    internal const int FDO_E_NOT_ALLOWED_WHILE_EDITING = 0x00000556; //1366
    internal const int FDO_E_COULD_NOT_CLEAN_COVERAGE = 0x00000557; //1367
    internal const int FDO_E_NO_INTEGRATEABLE_LAYERS = 0x00000558; //1368
    internal const int FDO_E_INVALID_TOPOLOGY = 0x00000559; //1369
    /// <summary>
    /// Edit-state codes are spread out: FDO_E_NOT_ALLOWED_WHILE_EDITING at 0x556 and
    /// FDO_E_NOT_EDITING at 0x55A in this block, FDO_E_EDIT_OPERATION_REQUIRED at 0x223, and
    /// FDO_E_OPERATION_REQUIRES_EDIT_SESSION at 0x1987 in the topology block.
    /// </summary>
    internal const int FDO_E_NOT_EDITING = 0x0000055A; //1370
    internal const int FDO_E_COULD_NOT_ENCODE_INFO_ITEM = 0x0000055B; //1371
    internal const int FDO_E_NODE_NOT_ON_ARC = 0x0000055C; //1372
    internal const int FDO_E_CANNOT_REMOVE_LAST_LABEL = 0x0000055D; //1373
    internal const int FDO_E_CANNOT_MOVE_LABEL_OUT_OF_POLYGON = 0x0000055E; //1374
    internal const int FDO_E_INVALID_POLYGON_LABEL_DELETED = 0x0000055F; //1375
    internal const int FDO_E_CANNOT_BREAK_TOPOLOGY = 0x00000560; //1376
    internal const int FDO_E_CANNOT_CREATE_UNIVERSE_LABEL = 0x00000561; //1377
    internal const int FDO_E_CANNOT_MOVE_UNIVERSE_LABELS = 0x00000562; //1378
    internal const int FDO_E_INVALID_GEOMETRY = 0x00000563; //1379
    internal const int FDO_E_CORUPTED_COVERAGE = 0x00000564; //1380
    internal const int FDO_E_DUPLICATE_FIELD_NAMES = 0x00000565; //1381
    internal const int FDO_E_CANNOT_EDIT_ZS = 0x00000566; //1382
    internal const int FDO_E_NO_POLYGONS_CREATED = 0x00000567; //1383
    internal const int FDO_E_ABORT_EDITS_FAILED = 0x00000568; //1384
    internal const int FDO_E_FLUSH_EDITS_FAILED = 0x00000569; //1385
    internal const int FDO_E_CANNOT_EDIT_TABLE_WITH_UNIQ_USER_INDEX = 0x0000056A; //1386
    internal const int FDO_E_CANNOT_EDIT_DATASET_WITH_UNIQ_USER_INDEX = 0x0000056B; //1387
    internal const int FDO_E_CANNOT_REBUILD_POLYGONS = 0x0000056C; //1388
    internal const int FDO_E_USERTRANSACTION_NOT_ALLOWED = 0x0000056D; //1389
    internal const int FDO_E_NOT_EDITABLE_EDITSESSIONMODE = 0x0000056E; //1390
    /// <summary>
    /// The compressed dataset codes run from 0x56F to 0x571, then continue at 0x573 after
    /// FDO_E_INVALID_OPERATION_FOR_EDITSESSIONMODE takes 0x572.
    /// </summary>
    internal const int FDO_E_CANNOT_EDIT_COMPRESSED_DATASET = 0x0000056F; //1391
    internal const int FDO_E_CANNOT_UPDATE_COMPRESSED_DATASET = 0x00000570; //1392
    internal const int FDO_E_COMPRESSED_DATASET_NOT_SUPPORTED = 0x00000571; //1393
    internal const int FDO_E_INVALID_OPERATION_FOR_EDITSESSIONMODE = 0x00000572; //1394
    internal const int FDO_E_COMPRESSED_DATASET_NOT_INSTALLED = 0x00000573; //1395
    internal const int FDO_E_MODIFIED_GEOMETRY_MUST_BE_COPY = 0x00000574; //1396
    internal const int FDO_E_PENDING_BACKGROUND_PROCESSES = 0x00000575; //1397
    internal const int FDO_E_PENDING_GEOPROCESSING_INPUT = 0x00000576; //1398
    /// <summary>
    /// Last code of the editing block and equal to END_EDITING_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_ADDING_SERVER_MOMENT_FAILED = 0x00000577; //1399

    // Property Set errors
    internal const int BEGIN_PROPERTY_ERROR_CODE = 0x00000601; //1537
    /// <summary>
    /// With BEGIN_PROPERTY_ERROR_CODE this spans 1537 to 1538, two codes.
    /// </summary>
    internal const int END_PROPERTY_ERROR_CODE = 0x00000602; //1538

    internal const int FDO_E_PROPERTY_NO_SUBTYPE = 0x00000601; //1537
    internal const int FDO_E_PROPERTY_NOT_FOUND = 0x00000602; //1538

    // Fields errors
    internal const int BEGIN_FIELD_ERROR_CODE = 0x00000651; //1617
    /// <summary>
    /// With BEGIN_FIELD_ERROR_CODE this spans 1617 to 1649, which is 33 codes, all declared from
    /// 0x651 to 0x671.
    /// </summary>
    internal const int END_FIELD_ERROR_CODE = 0x00000671; //1649

    internal const int FDO_E_FIELD_INVALID = 0x00000651; //1617.
    internal const int FDO_E_FIELD_INVALID_NAME = 0x00000652; //1618.
    /// <summary>
    /// The single-field block (0x651 and up) and the fields-collection block (0x701 and up) are
    /// separate. FDO_E_FIELD_NOT_FOUND is 0x653, while FDO_E_FIELDS_NOT_FOUND is 0x702 and
    /// FDO_E_TABLE_COLUMN_NOT_FOUND is 0x358.
    /// </summary>
    internal const int FDO_E_FIELD_NOT_FOUND = 0x00000653; //1619
    internal const int FDO_E_FIELD_ALREADY_EXISTS = 0x00000654; //1620.
    internal const int FDO_E_FIELD_INVALID_TYPE = 0x00000655; //1621.
    internal const int FDO_E_FIELD_UNSUPPORTED_OPERATION = 0x00000656; //1622.
    internal const int FDO_E_FIELD_INVALID_GEOMETRY_TYPE = 0x00000657; //1623

    internal const int FDO_E_FIELD_NOT_EDITABLE = 0x00000658; //1624
    internal const int FDO_E_FIELD_NOT_NULLABLE = 0x00000659; //1625
    internal const int FDO_E_FIELD_CANNOT_DELETE_WEIGHT_FIELD = 0x0000065A; //1626
    internal const int FDO_E_FIELD_CANNOT_DELETE_REQUIRED_FIELD = 0x0000065B; //1627
    internal const int FDO_E_FIELD_CANNOT_DELETE_SUBTYPE_FIELD = 0x0000065C; //1628
    /// <summary>
    /// Removing the last field has its own code here at 0x65D, separate from FDO_E_FIELDS_EMPTY at
    /// 0x70A in the fields-collection block.
    /// </summary>
    internal const int FDO_E_FIELD_CANNOT_DELETE_LAST_FIELD = 0x0000065D; //1629
    internal const int FDO_E_FIELD_IS_KEYWORD = 0x0000065E; //1630
    internal const int FDO_E_FIELD_CANNOT_DELETE_RELKEY_FIELD = 0x0000065F; //1631

    internal const int FDO_E_FIELD_MISSING_GEOMETRY_DEF = 0x00000660; //1632

    internal const int FDO_E_FIELD_IS_RELKEY_FIELD = 0x00000661; //1633.
    internal const int FDO_E_FIELD_USED_BY_EDITOR_TRACKING = 0x00000662; //1634.
    internal const int FDO_E_FIELD_IS_SUBTYPE_FIELD = 0x00000663; //1635.
    internal const int FDO_E_FIELD_IS_NETWORK_ANCILLARY_FIELD = 0x00000664; //1636.
    internal const int FDO_E_FIELD_IS_WEIGHT_FIELD = 0x00000665; //1637.
    internal const int FDO_E_FIELD_IS_ENABLED_FIELD = 0x00000666; //1638.
    internal const int FDO_E_FIELD_IS_REQUIRED_FIELD = 0x00000667; //1639.
    internal const int FDO_E_FIELD_ALIAS_EXCEEDS_MAX_LENGTH = 0x00000668; //1640.
    internal const int FDO_E_FIELD_IS_ASSOCIATED_WITH_DOMAIN = 0x00000669; //1641.
    internal const int FDO_E_FIELD_HAS_DEFAULT_VALUE = 0x0000066A; //1642.
    internal const int FDO_E_FIELD_IS_ASSOCIATED_WITH_INDEX = 0x0000066B; //1643.
    internal const int FDO_E_FIELD_EXCEEDS_MAX_LENGTH = 0x0000066C; //1644.
    internal const int FDO_E_FIELD_USED_BY_ATTRIBUTE_RULE = 0x0000066D; //1645.
    internal const int FDO_E_ATTRIBUTE_RULE_REFERENCES_UNKNOWN_TABLE = 0x0000066E; //1646.
    internal const int FDO_E_FIELD_ALIAS_NOT_SUPPORTED = 0x0000066F; //1647.
    internal const int FDO_E_ATTRIBUTE_RULE_NAME_EXCEEDS_MAX_LENGTH = 0x00000670; //1648.
    /// <summary>
    /// Last code of the field block and equal to END_FIELD_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_ATTRIBUTE_RULE_DESCRIPTION_EXCEEDS_MAX_LENGTH = 0x00000671; //1649.

    // Fields collection errors
    internal const int BEGIN_FIELDS_ERROR_CODE = 0x00000701; //1793
    /// <summary>
    /// With BEGIN_FIELDS_ERROR_CODE this spans 1793 to 1802, ten codes from 0x701 to 0x70A.
    /// </summary>
    internal const int END_FIELDS_ERROR_CODE = 0x0000070A; //1802.

    internal const int FDO_E_FIELDS_INVALID = 0x00000701; //1793
    internal const int FDO_E_FIELDS_NOT_FOUND = 0x00000702; //1794
    internal const int FDO_E_FIELDS_NO_GEOMETRY = 0x00000703; //1795
    internal const int FDO_E_FIELDS_NO_OID = 0x00000704; //1796
    internal const int FDO_E_FIELDS_MULTIPLE_OIDS = 0x00000705; //1797

    internal const int FDO_E_FIELDS_MULTIPLE_GEOMETRIES = 0x00000706; //1798
    internal const int FDO_E_FIELDS_MODEL_NAME_ALREADY_EXISTS = 0x00000707; //1799
    internal const int FDO_E_FIELDS_MULTIPLE_RASTERS = 0x00000708; //1800
    internal const int FDO_E_FIELDS_MULTIPLE_GLOBALIDS = 0x00000709; //1801
    /// <summary>
    /// Last code of the fields-collection block and equal to END_FIELDS_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_FIELDS_EMPTY = 0x0000070A; //1802

    // Index errors
    internal const int BEGIN_INDEX_ERROR_CODE = 0x00000751; //1873
    /// <summary>
    /// With BEGIN_INDEX_ERROR_CODE this spans 1873 to 1879, seven codes from 0x751 to 0x757.
    /// </summary>
    internal const int END_INDEX_ERROR_CODE = 0x00000757; //1879

    internal const int FDO_E_INDEX_WRONG_TYPE = 0x00000751; //1873
    internal const int FDO_E_INDEX_ALREADY_EXISTS = 0x00000752; //1874
    internal const int FDO_E_INDEX_NOT_FOUND = 0x00000753; //1875
    internal const int FDO_E_INDEX_NOT_ALLOWED = 0x00000754; //1876
    internal const int FDO_E_SPATIAL_INDEX_NOT_FOUND = 0x00000755; //1877
    internal const int FDO_E_CORRUPT_INDEX = 0x00000756; //1878
    /// <summary>
    /// Last code of the index block and equal to END_INDEX_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_INDEX_NAME_LENGTH_EXCEEDED = 0x00000757; //1879

    // Metadata errors from FDO
    internal const int BEGIN_METADATA_ERROR_CODE = 0x00000801; //2049
    /// <summary>
    /// With BEGIN_METADATA_ERROR_CODE this spans 2049 to 2053, five codes from 0x801 to 0x805.
    /// </summary>
    internal const int END_METADATA_ERROR_CODE = 0x00000805; //2053

    internal const int FDO_E_METADATA_TABLE_NOT_FOUND = 0x00000801; //2049
    internal const int FDO_E_METADATA_FIELD_NOT_FOUND = 0x00000802; //2050
    internal const int FDO_E_METADATA_ADDING_DATASET = 0x00000803; //2051
    internal const int FDO_E_METADATA_ADDING_FEATURECLASS = 0x00000804; //2052
    internal const int FDO_E_METADATA_BAD_CLSID = 0x00000805; //2053


    // Enumeration errors
    internal const int BEGIN_ENUMERATION_ERROR_CODE = 0x00000851; //2129
    /// <summary>
    /// With BEGIN_ENUMERATION_ERROR_CODE this spans 2129 to 2138, ten codes made of five adjacent
    /// pairs. In each pair the lower value is the not-supported code and the next value the unknown
    /// code, for example 0x851 and 0x852.
    /// </summary>
    internal const int END_ENUMERATION_ERROR_CODE = 0x0000085A; //2138

    internal const int FDO_E_SPATIALREL_NOT_SUPPORTED = 0x00000851; //2129
    internal const int FDO_E_SPATIALREL_UNKNOWN = 0x00000852; //2130
    internal const int FDO_E_FEATURETYPE_NOT_SUPPORTED = 0x00000853; //2131
    internal const int FDO_E_FEATURETYPE_UNKNOWN = 0x00000854; //2132
    internal const int FDO_E_DATASETTYPE_NOT_SUPPORTED = 0x00000855; //2133
    internal const int FDO_E_DATASETTYPE_UNKNOWN = 0x00000856; //2134.
    internal const int FDO_E_DRAWSTYLE_NOT_SUPPORTED = 0x00000857; //2135.
    internal const int FDO_E_DRAWSTYLE_UNKNOWN = 0x00000858; //2136.
    internal const int FDO_E_DRAWPHASE_NOT_SUPPORTED = 0x00000859; //2137.
    /// <summary>
    /// Last code of the enumeration block and equal to END_ENUMERATION_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_DRAWPHASE_UNKNOWN = 0x0000085A; //2138.

    // Geometry errors
    internal const int BEGIN_GEOMETRY_ERROR_CODE = 0x00000901; //2305
    /// <summary>
    /// With BEGIN_GEOMETRY_ERROR_CODE this spans 2305 to 2314, ten codes from 0x901 to 0x90A.
    /// </summary>
    internal const int END_GEOMETRY_ERROR_CODE = 0x0000090A; //2314

    internal const int FDO_E_GEOMETRY_TYPE_NOT_SUPPORTED = 0x00000901; //2305

    internal const int FDO_E_MULTIPART_EDGE_FEATURE_NOT_SUPPORTED = 0x00000902; //2306

    /// <summary>
    /// The M and Z value codes run unbroken from 0x903 to 0x905.
    /// FDO_E_GEOMETRY_CANNOT_HAVE_Z_VALUES follows at 0x907, after the simplicity code at 0x906.
    /// </summary>
    internal const int FDO_E_GEOMETRY_HAS_NO_M_VALUES = 0x00000903; //2307
    internal const int FDO_E_GEOMETRY_HAS_NO_Z_VALUES = 0x00000904; //2308
    internal const int FDO_E_GEOMETRY_HAS_NULL_Z_VALUES = 0x00000905; //2309
    internal const int FDO_E_GEOMETRY_NOT_SIMPLE = 0x00000906; //2310
    internal const int FDO_E_GEOMETRY_CANNOT_HAVE_Z_VALUES = 0x00000907; //2311
    internal const int FDO_E_GEOMETRY_SPATIAL_REFERENCE = 0x00000908; //2312

    internal const int FDO_E_GEOMETRY_MISSING_SPATIAL_REFERENCE = 0x00000909; //2313
    /// <summary>
    /// Last code of the geometry block and equal to END_GEOMETRY_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_CANT_STORE_VERTICAL_SEGMENT = 0x0000090A; //2314

    // Row errors
    internal const int BEGIN_ROW_ERROR_CODE = 0x00000951; //2385
    /// <summary>
    /// With BEGIN_ROW_ERROR_CODE this spans 2385 to 2395, eleven codes from 0x951 to 0x95B.
    /// </summary>
    internal const int END_ROW_ERROR_CODE = 0x0000095B; //2395

    internal const int FDO_E_ROW_NO_SETUPINTERFACE = 0x00000951; //2385
    internal const int FDO_E_ROW_NOT_FOUND = 0x00000952; //2386
    internal const int FDO_E_ROW_NO_OID = 0x00000953; //2387
    internal const int FDO_E_ROW_NO_OBJCLASS = 0x00000954; //2388
    internal const int FDO_E_ROW_BAD_VALUE = 0x00000955; //2389
    internal const int FDO_E_ROW_ALREADY_EXISTS = 0x00000956; //2390
    internal const int FDO_E_COMPARE_TYPE_MISMATCH = 0x00000957; //2391.

    internal const int FDO_E_CANNOT_STORE_RECYCLED_ROW_IN_EDIT_SESSION = 0x00000958; //2392
    /// <summary>
    /// The three overflow codes run unbroken from 0x959 to 0x95B and end the row block.
    /// </summary>
    internal const int FDO_E_ROW_VALUE_OVERFLOW = 0x00000959; //2393
    internal const int FDO_E_ROW_OID_OVERFLOW = 0x0000095A; //2394
    internal const int FDO_E_ROW_BIG_INTEGER_OVERFLOW = 0x0000095B; //2395

    // Feature errors
    internal const int BEGIN_FEATURE_ERROR_CODE = 0x00001001; //4097
    /// <summary>
    /// With BEGIN_FEATURE_ERROR_CODE this spans 4097 to 4121, which is 25 values, but only 23 are
    /// declared because the block skips 0x100E and 0x1017. An inclusive test against the bounds
    /// still accepts 4110 and 4119 even though no constant names them.
    /// </summary>
    internal const int END_FEATURE_ERROR_CODE = 0x00001019; //4121

    internal const int FDO_E_FEATURE_NO_ANNO = 0x00001001; //4097
    internal const int FDO_E_FEATURE_BAD_SHAPE = 0x00001002; //4098
    internal const int FDO_E_FEATURE_OUTSIDE_SPATIALREF = 0x00001003; //4099.
    internal const int FDO_E_FEATURE_SHAPE_UPDATE_BLOCKED = 0x00001004; //4100
    internal const int FDO_E_FEATURE_AREA_LENGTH_UPDATE_FAILED = 0x00001005; //4101
    internal const int FDO_E_ON_DELETE_MESSAGE_FAILED = 0x00001006; //4102
    internal const int FDO_E_DELETE_PART_OBJECTS_FAILED = 0x00001007; //4103
    internal const int FDO_E_DELETE_RELATIONSHIPS_FAILED = 0x00001008; //4104
    internal const int FDO_E_ON_CHANGED_MESSAGE_FAILED = 0x00001009; //4105
    internal const int FDO_E_MOVE_RELATED_FEATURES_FAILED = 0x0000100A; //4106
    internal const int FDO_E_ROTATE_RELATED_FEATURES_FAILED = 0x0000100B; //4107
    internal const int FDO_E_FEATURE_DELETED = 0x0000100C; //4108.
    internal const int FDO_E_FEATURE_VALUE_TYPE_MISMATCH = 0x0000100D; //4109
    /// <summary>
    /// Follows 0x100D directly; the block skips 0x100E (4110).
    /// </summary>
    internal const int FDO_E_FEATURE_NOT_FOUND = 0x0000100F; //4111
    internal const int FDO_E_SPLIT_NOT_SUPPORTED_ON_GEOMETRY_TYPE = 0x00001010; //4112
    internal const int FDO_E_SPLITTING_POLYGONS_REQUIRES_POLYLINE = 0x00001011; //4113
    internal const int FDO_E_SPLITTING_POLYLINES_REQUIRES_POINT = 0x00001012; //4114


    internal const int FDO_E_SPLIT_POINT_YIELDS_ZERO_LENGTH_POLYLINE = 0x00001013; //4115
    internal const int FDO_E_CUTTER_YIELDS_ZERO_AREA_POLYGON = 0x00001014; //4116
    internal const int FDO_E_FEATURE_NO_GEOMETRY = 0x00001015; //4117
    internal const int FDO_E_REQUIRED_INTERFACE_NOT_FOUND = 0x00001016; //4118
    /// <summary>
    /// Follows 0x1016; the block skips 0x1017 (4119).
    /// </summary>
    internal const int FDO_E_INVALID_CONNECTION_POINT_GEOMETRY = 0x00001018; //4120
    /// <summary>
    /// Last code of the feature block and equal to END_FEATURE_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_FEATURE_EMPTY_GEOMETRY = 0x00001019; //4121

    // Cursor errors
    internal const int BEGIN_CURSOR_ERROR_CODE = 0x00001051; //4177
    /// <summary>
    /// With BEGIN_CURSOR_ERROR_CODE this spans 4177 to 4182, six codes from 0x1051 to 0x1056.
    /// </summary>
    internal const int END_CURSOR_ERROR_CODE = 0x00001056; //4182

    /// <summary>
    /// The cursor codes have no decimal comment. Their values run from 0x1051 = 4096 + 81 = 4177
    /// upward by one each.
    /// </summary>
    internal const int FDO_E_CURSOR_WRONG_TYPE = 0x00001051;
    internal const int FDO_E_CURSOR_INVALID = 0x00001052;
    internal const int FDO_E_CURSOR_FINISHED = 0x00001053;
    internal const int FDO_E_CURSOR_LOCKED = 0x00001054;
    internal const int FDO_E_CURSOR_INVALIDATED = 0x00001055;
    /// <summary>
    /// 0x1056 = 4096 + 86 = 4182, the last cursor code and equal to END_CURSOR_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_CURSOR_DIFF_OPENED_IN_FRACTIONAL_SECONDS = 0x00001056;

    // Version errors
    internal const int BEGIN_VERSION_ERROR_CODE = 0x00001101; //4353
    /// <summary>
    /// With BEGIN_VERSION_ERROR_CODE this spans 4353 to 4389, which is 37 codes, all declared from
    /// 0x1101 to 0x1125.
    /// </summary>
    internal const int END_VERSION_ERROR_CODE = 0x00001125; //4389

    internal const int FDO_E_VERSION_BAD_NAME = 0x00001101; //4353
    internal const int FDO_E_VERSION_UNEDITABLE = 0x00001102; //4354
    internal const int FDO_E_VERSION_HAS_CONFLICTS = 0x00001103; //4355
    internal const int FDO_E_VERSION_ALREADY_EXISTS = 0x00001104; //4356
    internal const int FDO_E_VERSION_REDEFINED = 0x00001105; //4357
    /// <summary>
    /// Separate from FDO_E_SE_VERSION_NOEXIST (0x1583) in the SDE block and from
    /// FDO_E_INVALID_VERSION_NAME (0x111A) in this block.
    /// </summary>
    internal const int FDO_E_VERSION_NOT_FOUND = 0x00001106; //4358
    internal const int FDO_E_VERSION_INVALID_STATE = 0x00001107; //4359
    internal const int FDO_E_VERSION_NOT_OWNER = 0x00001108; //4360
    internal const int FDO_E_VERSION_HAS_CHILDREN = 0x00001109; //4361
    internal const int FDO_E_VERSION_NOT_RECONCILED = 0x0000110A; //4362
    internal const int FDO_E_VERSION_IS_PROTECTED = 0x0000110B; //4363
    internal const int FDO_E_VERSION_IN_USE = 0x0000110C; //4364
    internal const int FDO_E_VERSION_BEING_EDITED = 0x0000110D; //4365
    internal const int FDO_E_VERSION_BEING_RECONCILED = 0x0000110E; //4366
    internal const int FDO_E_RECONCILE_VERSION_NOT_AVAILABLE = 0x0000110F; //4367

    internal const int FDO_E_VERSION_RECONCILE_LOST = 0x00001110; //4368


    internal const int FDO_E_FAILED_FILTERING_CONFLICTS = 0x00001111; //4369
    internal const int FDO_E_RECONCILE_VERSION_NOT_ANCESTOR = 0x00001112; //4370
    internal const int FDO_E_VERSION_CANNOT_BE_RECONCILED = 0x00001113; //4371
    internal const int FDO_E_VERSION_NOT_HISTORICAL = 0x00001114; //4372
    internal const int FDO_E_VERSION_REQUIRES_PARENT_RECONCILE = 0x00001115; //4373
    internal const int FDO_E_VERSIONING_MODEL_INCOMPATIBLE = 0x00001116; //4374
    /// <summary>
    /// Falls in the version block at 0x1117 even though its name starts with WORKSPACE; a range
    /// test classes it as a version code.
    /// </summary>
    internal const int FDO_E_WORKSPACE_MUST_BE_BRANCH_VERSION = 0x00001117; //4375
    internal const int FDO_E_CANNOT_REGISTER_IN_THE_WORKSPACE_TYPE = 0x00001118; //4376
    internal const int FDO_E_INCONSISTENT_CONFLICT_SET = 0x00001119; //4377
    internal const int FDO_E_INVALID_VERSION_NAME = 0x0000111A; //4378
    internal const int FDO_E_BRANCH_REQUIRES_GLOBALID = 0x0000111B; //4379
    internal const int FDO_E_BRANCH_REQUIRES_EDITOR_TRACKING_IN_UTC = 0x0000111C; //4380
    internal const int FDO_E_BRANCH_FORBIDS_OID_RELATIONSHIPS = 0x0000111D; //4381
    internal const int FDO_E_BRANCH_POST_CONFLICT = 0x0000111E; //4382
    internal const int FDO_E_DATASET_VERSIONING_TYPE_NOT_SUPPORTED = 0x0000111F; //4383

    internal const int FDO_E_UNSUPPORTED_ON_AGGREGATE = 0x00001120; //4384
    internal const int FDO_E_BRANCH_REFERENCED_BY_REPLICA = 0x00001121; //4385
    /// <summary>
    /// The four partial post codes run unbroken from 0x1122 to 0x1125 and end the version block.
    /// </summary>
    internal const int FDO_E_PARTIAL_POST_EXCLUDED_CLASS = 0x00001122; //4386
    internal const int FDO_E_PARTIAL_POST_RELATIONAL_INTEGRITY = 0x00001123; //4387
    internal const int FDO_E_PARTIAL_POST_UNCHANGED_ROW = 0x00001124; //4388
    internal const int FDO_E_PARTIAL_POST_MUST_BE_BRANCH = 0x00001125; //4389

    // Datasource errors
    internal const int BEGIN_DATASOURCE_ERROR_CODE = 0x00001151; //4433
    /// <summary>
    /// With BEGIN_DATASOURCE_ERROR_CODE this spans 4433 to 4435, three codes.
    /// </summary>
    internal const int END_DATASOURCE_ERROR_CODE = 0x00001153; //4435

    internal const int FDO_E_DATASOURCE_LOCK_FAILED = 0x00001151; //4433
    internal const int FDO_E_DATASOURCE_RELEASELOCK_FAILED = 0x00001152; //4434
    internal const int FDO_E_DATASOURCE_INUSE_ELSEWHERE = 0x00001153; //4435

    // Spatial reference errors
    internal const int BEGIN_SPATIAL_REFERENCE_ERROR_CODE = 0x00001201; //4609
    /// <summary>
    /// With BEGIN_SPATIAL_REFERENCE_ERROR_CODE this spans 4609 to 4625, which is 17 codes, all
    /// declared from 0x1201 to 0x1211.
    /// </summary>
    internal const int END_SPATIAL_REFERENCE_ERROR_CODE = 0x00001211; //4625

    /// <summary>
    /// Distinct from FDO_E_SE_INVALID_UNITS (0x1581) and FDO_E_SE_INVALID_SYSTEM_UNITS (0x1580) in
    /// the SDE block.
    /// </summary>
    internal const int FDO_E_INVALID_UNITS = 0x00001201; //4609
    internal const int FDO_E_INVALID_GRID_SIZE = 0x00001202; //4610
    internal const int FDO_E_SPATIALREF_MISMATCH = 0x00001203; //4611
    internal const int FDO_E_SPATIALREF_INVALID = 0x00001204; //4612
    internal const int FDO_E_INVALID_M_DOMAIN = 0x00001205; //4613
    internal const int FDO_E_CANNOT_ALTER_SPATIALREF = 0x00001206; //4614
    internal const int FDO_E_NO_SPATIALREF = 0x00001207; //4615
    internal const int FDO_E_HIGH_PRECISION_SR_NOT_SUPPORTED = 0x00001208; //4616
    internal const int FDO_E_LOW_PRECISION_SR_NOT_SUPPORTED = 0x00001209; //4617
    internal const int FDO_E_CANNOT_ALTER_PRECISION = 0x0000120A; //4618
    internal const int FDO_E_SPATIALREF_PRECISION_MISMATCH = 0x0000120B; //4619
    internal const int FDO_E_NEGATIVE_RESOLUTION = 0x0000120C; //4620
    internal const int FDO_E_RESOLUTION_DOES_NOT_MATCH_PERMISSIBLE_VALUE = 0x0000120D; //4621
    internal const int FDO_E_INVALID_XY_DOMAIN = 0x0000120E; //4622
    internal const int FDO_E_GRID_SIZE_TOO_SMALL = 0x0000120F; //4623
    internal const int FDO_E_INVALID_Z_DOMAIN = 0x00001210; //4624
    internal const int FDO_E_SPATIALREF_Z_MISMATCH = 0x00001211; //4625

    // Spatial filter errors
    internal const int BEGIN_SPATIAL_FILTER_ERROR_CODE = 0x00001251; //4689
    /// <summary>
    /// With BEGIN_SPATIAL_FILTER_ERROR_CODE this spans 4689 to 4691, three codes.
    /// </summary>
    internal const int END_SPATIAL_FILTER_ERROR_CODE = 0x00001253; //4691

    internal const int FDO_E_SPATIALFILTER_INVALID = 0x00001251; //4689
    internal const int FDO_E_SPATIALFILTER_INVALID_GEOMETRY = 0x00001252; //4690
    internal const int FDO_E_SPATIALFILTER_INVALID_SPATIAL_RELATION = 0x00001253; //4691

    // Selection errors
    internal const int BEGIN_SELECTION_ERROR_CODE = 0x00001301; //4865
    /// <summary>
    /// With BEGIN_SELECTION_ERROR_CODE this spans 4865 to 4867, three codes.
    /// </summary>
    internal const int END_SELECTION_ERROR_CODE = 0x00001303; //4867

    internal const int FDO_E_SELECTION_MISMATCH = 0x00001301; //4865
    internal const int FDO_E_SELECTION_INVALID_TYPE = 0x00001302; //4866
    internal const int FDO_E_SELECTION_NO_SELECTABLE_LAYERS = 0x00001303; //4867


    // ObjectClass errors
    internal const int BEGIN_OBJECTCLASS_ERROR_CODE = 0x00001351; //4945
    /// <summary>
    /// With BEGIN_OBJECTCLASS_ERROR_CODE this spans 4945 to 4953, nine codes from 0x1351 to 0x1359.
    /// </summary>
    internal const int END_OBJECTCLASS_ERROR_CODE = 0x00001359; //4953

    internal const int FDO_E_OBJECTCLASS_COULD_NOT_CREATE_CLASS_INSTANCE = 0x00001351; //4945
    internal const int FDO_E_OBJECTCLASS_COULD_NOT_CREATE_CLASS_EXTENSION = 0x00001352; //4946
    internal const int FDO_E_OBJECTCLASS_COULD_NOT_INITIALIZE_CLASS_EXTENSION = 0x00001353; //4947
    internal const int FDO_E_OBJECTCLASS_REQUIRES_AN_EDIT_SESSION = 0x00001354; //4948
    internal const int FDO_E_OBJECTCLASS_MODEL_NAME_ALREADY_EXISTS = 0x00001355; //4949
    /// <summary>
    /// Separate from FDO_E_FEATURECLASS_FD_NOT_EDITABLE (0x40B) in the feature class block; the two
    /// differ only in prefix.
    /// </summary>
    internal const int FDO_E_CLASS_FD_NOT_EDITABLE = 0x00001356; //4950
    internal const int FDO_E_COULD_NOT_LOAD_CLASS_EXTENSION_PROPERTIES = 0x00001357; //4951
    internal const int FDO_E_OBJECTCLASS_NOT_REGISTERED = 0x00001358; //4952
    internal const int FDO_E_OBJECTCLASS_IN_CONTROLLER_DATASET = 0x00001359; //4953


    // SDE errors
    internal const int BEGIN_SDE_ERROR_CODE = 0x00001501; //5377

    /// <summary>
    /// With BEGIN_SDE_ERROR_CODE this spans 5377 to 5663, which is 287 values. The block skips
    /// 0x1507, 0x1517, 0x1519, 0x1527, 0x152E, 0x15E4 and 0x15E5, so 280 constants are declared. An
    /// inclusive test against the bounds still accepts those seven values.
    /// </summary>
    internal const int END_SDE_ERROR_CODE = 0x0000161F; //5663

    /// <summary>
    /// First SDE code and equal to BEGIN_SDE_ERROR_CODE. Most names in this block carry the
    /// FDO_E_SE_ prefix.
    /// </summary>
    internal const int FDO_E_SE_FAILURE = 0x00001501; //5377
    internal const int FDO_E_SE_INVALID_LAYERINFO_OBJECT = 0x00001502; //5378
    internal const int FDO_E_SE_NO_ANNOTATION = 0x00001503; //5379
    internal const int FDO_E_SE_FINISHED = 0x00001504; //5380
    internal const int FDO_E_SE_SDE_NOT_STARTED = 0x00001505; //5381
    internal const int FDO_E_SE_UNCHANGED = 0x00001506; //5382

    /// <summary>
    /// Follows 0x1506 directly; the block skips 0x1507 (5383).
    /// </summary>
    internal const int FDO_E_SE_CONNECTIONS_EXCEEDED = 0x00001508; //5384
    internal const int FDO_E_SE_LOGIN_NOT_ALLOWED = 0x00001509; //5385
    internal const int FDO_E_SE_INVALID_USER = 0x0000150A; //5386
    internal const int FDO_E_SE_NET_FAILURE = 0x0000150B; //5387
    internal const int FDO_E_SE_NET_TIMEOUT = 0x0000150C; //5388
    internal const int FDO_E_SE_OUT_OF_SVMEM = 0x0000150D; //5389
    internal const int FDO_E_SE_OUT_OF_CLMEM = 0x0000150E; //5390
    internal const int FDO_E_SE_OUT_OF_CONTEXT = 0x0000150F; //5391
    internal const int FDO_E_SE_NO_ACCESS = 0x00001510; //5392
    internal const int FDO_E_SE_TOO_MANY_LAYERS = 0x00001511; //5393
    internal const int FDO_E_SE_NO_LAYER_SPECIFIED = 0x00001512; //5394
    internal const int FDO_E_SE_LAYER_LOCKED = 0x00001513; //5395
    internal const int FDO_E_SE_LAYER_EXISTS = 0x00001514; //5396
    internal const int FDO_E_SE_LAYER_NOEXIST = 0x00001515; //5397
    internal const int FDO_E_SE_LAYER_INUSE = 0x00001516; //5398

    /// <summary>
    /// Follows 0x1516; the block skips 0x1517 (5399).
    /// </summary>
    internal const int FDO_E_SE_ROW_NOEXIST = 0x00001518; //5400

    /// <summary>
    /// Follows 0x1518; the block skips 0x1519 (5401).
    /// </summary>
    internal const int FDO_E_SE_ROW_EXISTS = 0x0000151A; //5402
    internal const int FDO_E_SE_LAYER_MISMATCH = 0x0000151B; //5403
    internal const int FDO_E_SE_NO_PERMISSIONS = 0x0000151C; //5404
    internal const int FDO_E_SE_INVALID_NOT_NULL = 0x0000151D; //5405
    internal const int FDO_E_SE_INVALID_SHAPE = 0x0000151E; //5406
    internal const int FDO_E_SE_INVALID_LAYER_NUMBER = 0x0000151F; //5407
    internal const int FDO_E_SE_INVALID_ENTITY_TYPE = 0x00001520; //5408
    internal const int FDO_E_SE_INVALID_SEARCH_METHOD = 0x00001521; //5409
    internal const int FDO_E_SE_INVALID_ETYPE_MASK = 0x00001522; //5410
    internal const int FDO_E_SE_BIND_CONFLICT = 0x00001523; //5411
    internal const int FDO_E_SE_INVALID_GRIDSIZE = 0x00001524; //5412
    internal const int FDO_E_SE_INVALID_LOCK_MODE = 0x00001525; //5413
    internal const int FDO_E_SE_ETYPE_NOT_ALLOWED = 0x00001526; //5414

    /// <summary>
    /// Follows 0x1526; the block skips 0x1527 (5415).
    /// </summary>
    internal const int FDO_E_SE_INVALID_NUM_OF_PTS = 0x00001528; //5416
    internal const int FDO_E_SE_TABLE_NOEXIST = 0x00001529; //5417
    internal const int FDO_E_SE_ATTR_NOEXIST = 0x0000152A; //5418
    internal const int FDO_E_SE_LICENSE_FAILURE = 0x0000152B; //5419
    internal const int FDO_E_SE_OUT_OF_LICENSES = 0x0000152C; //5420
    internal const int FDO_E_SE_INVALID_COLUMN_VALUE = 0x0000152D; //5421

    /// <summary>
    /// Follows 0x152D; the block skips 0x152E (5422).
    /// </summary>
    internal const int FDO_E_SE_INVALID_SQL = 0x0000152F; //5423
    internal const int FDO_E_SE_LOG_NOEXIST = 0x00001530; //5424
    internal const int FDO_E_SE_LOG_NOACCESS = 0x00001531; //5425
    internal const int FDO_E_SE_LOG_NOTOPEN = 0x00001532; //5426
    internal const int FDO_E_SE_LOG_IO_ERROR = 0x00001533; //5427
    internal const int FDO_E_SE_NO_SHAPES = 0x00001534; //5428
    internal const int FDO_E_SE_NO_LOCKS = 0x00001535; //5429
    internal const int FDO_E_SE_LOCK_CONFLICT = 0x00001536; //5430
    internal const int FDO_E_SE_OUT_OF_LOCKS = 0x00001537; //5431
    internal const int FDO_E_SE_DB_IO_ERROR = 0x00001538; //5432
    internal const int FDO_E_SE_STREAM_IN_PROGRESS = 0x00001539; //5433

    internal const int FDO_E_SE_INVALID_COLUMN_TYPE = 0x0000153A; //5434
    internal const int FDO_E_SE_TOPO_ERROR = 0x0000153B; //5435

    internal const int FDO_E_SE_ATTR_CONV_ERROR = 0x0000153C; //5436
    internal const int FDO_E_SE_INVALID_COLUMN_DEF = 0x0000153D; //5437
    internal const int FDO_E_SE_INVALID_SHAPE_BUF_SIZE = 0x0000153E; //5438
    internal const int FDO_E_SE_INVALID_ENVELOPE = 0x0000153F; //5439
    internal const int FDO_E_SE_TEMP_IO_ERROR = 0x00001540; //5440
    internal const int FDO_E_SE_GSIZE_TOO_SMALL = 0x00001541; //5441
    internal const int FDO_E_SE_LICENSE_EXPIRED = 0x00001542; //5442
    internal const int FDO_E_SE_TABLE_EXISTS = 0x00001543; //5443
    internal const int FDO_E_SE_INDEX_EXISTS = 0x00001544; //5444
    internal const int FDO_E_SE_INDEX_NOEXIST = 0x00001545; //5445
    internal const int FDO_E_SE_INVALID_POINTER = 0x00001546; //5446


    internal const int FDO_E_SE_INVALID_PARAM_VALUE = 0x00001547; //5447
    internal const int FDO_E_SE_ALL_SLIVERS = 0x00001548; //5448
    internal const int FDO_E_SE_TRANS_IN_PROGRESS = 0x00001549; //5449
    internal const int FDO_E_SE_IOMGR_NO_DBMS_CONNECT = 0x0000154A; //5450
    internal const int FDO_E_SE_DUPLICATE_ARC = 0x0000154B; //5451
    internal const int FDO_E_SE_INVALID_ANNO_OBJECT = 0x0000154C; //5452
    internal const int FDO_E_SE_PT_NO_EXIST = 0x0000154D; //5453
    internal const int FDO_E_SE_PTS_NOT_ADJACENT = 0x0000154E; //5454
    internal const int FDO_E_SE_INVALID_MID_PT = 0x0000154F; //5455
    internal const int FDO_E_SE_INVALID_END_PT = 0x00001550; //5456
    internal const int FDO_E_SE_INVALID_RADIUS = 0x00001551; //5457

    internal const int FDO_E_SE_LOAD_ONLY_LAYER = 0x00001552; //5458
    internal const int FDO_E_SE_LAYERS_NOT_FOUND = 0x00001553; //5459
    internal const int FDO_E_SE_FILE_IO_ERROR = 0x00001554; //5460
    internal const int FDO_E_SE_BLOB_SIZE_TOO_LARGE = 0x00001555; //5461
    internal const int FDO_E_SE_CORRIDOR_OUT_OF_BOUNDS = 0x00001556; //5462
    internal const int FDO_E_SE_SHAPE_INTEGRITY_ERROR = 0x00001557; //5463
    internal const int FDO_E_SE_NOT_IMPLEMENTED_YET = 0x00001558; //5464

    internal const int FDO_E_SE_CAD_EXISTS = 0x00001559; //5465
    internal const int FDO_E_SE_INVALID_TRANSID = 0x0000155A; //5466
    internal const int FDO_E_SE_INVALID_LAYER_NAME = 0x0000155B; //5467
    internal const int FDO_E_SE_INVALID_LAYER_KEYWORD = 0x0000155C; //5468
    internal const int FDO_E_SE_INVALID_RELEASE = 0x0000155D; //5469
    internal const int FDO_E_SE_VERSION_TBL_EXISTS = 0x0000155E; //5470

    internal const int FDO_E_SE_COLUMN_NOT_BOUND = 0x0000155F; //5471
    internal const int FDO_E_SE_INVALID_INDICATOR_VALUE = 0x00001560; //5472

    internal const int FDO_E_SE_INVALID_CONNECTION = 0x00001561; //5473
    internal const int FDO_E_SE_INVALID_DBA_PASSWORD = 0x00001562; //5474
    internal const int FDO_E_SE_PATH_NOT_FOUND = 0x00001563; //5475
    internal const int FDO_E_SE_SDEHOME_NOT_SET = 0x00001564; //5476
    internal const int FDO_E_SE_NOT_TABLE_OWNER = 0x00001565; //5477
    internal const int FDO_E_SE_PROCESS_NOT_FOUND = 0x00001566; //5478
    internal const int FDO_E_SE_INVALID_DBMS_LOGIN = 0x00001567; //5479
    internal const int FDO_E_SE_PASSWORD_TIMEOUT = 0x00001568; //5480
    internal const int FDO_E_SE_INVALID_SERVER = 0x00001569; //5481
    internal const int FDO_E_SE_IOMGR_NOT_AVAILABLE = 0x0000156A; //5482
    internal const int FDO_E_SE_SERVICE_NOT_FOUND = 0x0000156B; //5483
    internal const int FDO_E_SE_INVALID_STATS_TYPE = 0x0000156C; //5484
    internal const int FDO_E_SE_INVALID_DISTINCT_TYPE = 0x0000156D; //5485
    internal const int FDO_E_SE_INVALID_GRANT_REVOKE = 0x0000156E; //5486
    internal const int FDO_E_SE_INVALID_SDEHOME = 0x0000156F; //5487
    internal const int FDO_E_SE_INVALID_STREAM = 0x00001570; //5488
    internal const int FDO_E_SE_TOO_MANY_STREAMS = 0x00001571; //5489
    internal const int FDO_E_SE_OUT_OF_MUTEXES = 0x00001572; //5490
    internal const int FDO_E_SE_CONNECTION_LOCKED = 0x00001573; //5491
    internal const int FDO_E_SE_CONNECTION_IN_USE = 0x00001574; //5492
    internal const int FDO_E_SE_NOT_A_SELECT_STATEMENT = 0x00001575; //5493
    internal const int FDO_E_SE_FUNCTION_SEQUENCE_ERROR = 0x00001576; //5494
    internal const int FDO_E_SE_WRONG_COLUMN_TYPE = 0x00001577; //5495
    internal const int FDO_E_SE_PTABLE_LOCKED = 0x00001578; //5496
    internal const int FDO_E_SE_PTABLE_IN_USE = 0x00001579; //5497
    internal const int FDO_E_SE_STABLE_LOCKED = 0x0000157A; //5498
    internal const int FDO_E_SE_STABLE_IN_USE = 0x0000157B; //5499
    internal const int FDO_E_SE_INVALID_FILTER_TYPE = 0x0000157C; //5500
    internal const int FDO_E_SE_NO_CAD = 0x0000157D; //5501
    internal const int FDO_E_SE_INSTANCE_NOT_AVAILABLE = 0x0000157E; //5502
    internal const int FDO_E_SE_INSTANCE_TOO_EARLY = 0x0000157F; //5503
    internal const int FDO_E_SE_INVALID_SYSTEM_UNITS = 0x00001580; //5504
    internal const int FDO_E_SE_INVALID_UNITS = 0x00001581; //5505
    internal const int FDO_E_SE_INVALID_CAD_OBJECT = 0x00001582; //5506
    internal const int FDO_E_SE_VERSION_NOEXIST = 0x00001583; //5507
    internal const int FDO_E_SE_INVALID_SPATIAL_CONSTRAINT = 0x00001584; //5508
    internal const int FDO_E_SE_INVALID_STREAM_TYPE = 0x00001585; //5509
    internal const int FDO_E_SE_INVALID_SPATIAL_COLUMN = 0x00001586; //5510
    internal const int FDO_E_SE_NO_SPATIAL_MASKS = 0x00001587; //5511
    internal const int FDO_E_SE_IOMGR_NOT_FOUND = 0x00001588; //5512
    internal const int FDO_E_SE_SYSTEM_IS_CLIENT_ONLY = 0x00001589; //5513
    internal const int FDO_E_SE_MULTIPLE_SPATIAL_COLS = 0x0000158A; //5514

    internal const int FDO_E_SE_INVALID_SHAPE_OBJECT = 0x0000158B; //5515
    internal const int FDO_E_SE_INVALID_PARTNUM = 0x0000158C; //5516
    internal const int FDO_E_SE_INCOMPATIBLE_SHAPES = 0x0000158D; //5517
    internal const int FDO_E_SE_INVALID_PART_OFFSET = 0x0000158E; //5518
    internal const int FDO_E_SE_INCOMPATIBLE_COORDREFS = 0x0000158F; //5519
    internal const int FDO_E_SE_COORD_OUT_OF_BOUNDS = 0x00001590; //5520
    internal const int FDO_E_SE_LAYER_CACHE_FULL = 0x00001591; //5521
    internal const int FDO_E_SE_INVALID_COORDREF_OBJECT = 0x00001592; //5522
    internal const int FDO_E_SE_INVALID_COORDSYS_ID = 0x00001593; //5523
    internal const int FDO_E_SE_INVALID_COORDSYS_DESC = 0x00001594; //5524
    internal const int FDO_E_SE_INVALID_ROW_ID_LAYER = 0x00001595; //5525

    internal const int FDO_E_SE_PROJECTION_ERROR = 0x00001596; //5526
    internal const int FDO_E_SE_ARRAY_BYTES_EXCEEDED = 0x00001597; //5527
    internal const int FDO_E_SE_POLY_SHELLS_OVERLAP = 0x00001598; //5528
    internal const int FDO_E_SE_TOO_FEW_POINTS = 0x00001599; //5529
    internal const int FDO_E_SE_INVALID_PART_SEPARATOR = 0x0000159A; //5530
    internal const int FDO_E_SE_INVALID_POLYGON_CLOSURE = 0x0000159B; //5531
    internal const int FDO_E_SE_INVALID_OUTER_SHELL = 0x0000159C; //5532
    internal const int FDO_E_SE_ZERO_AREA_POLYGON = 0x0000159D; //5533
    internal const int FDO_E_SE_POLYGON_HAS_VERTICAL_LINE = 0x0000159E; //5534
    internal const int FDO_E_SE_OUTER_SHELLS_OVERLAP = 0x0000159F; //5535
    internal const int FDO_E_SE_SELF_INTERSECTING = 0x000015A0; //5536
    internal const int FDO_E_SE_INVALID_EXPORT_FILE = 0x000015A1; //5537
    internal const int FDO_E_SE_READ_ONLY_SHAPE = 0x000015A2; //5538
    internal const int FDO_E_SE_INVALID_DATA_SOURCE = 0x000015A3; //5539
    internal const int FDO_E_SE_INVALID_STREAM_SPEC = 0x000015A4; //5540
    internal const int FDO_E_SE_INVALID_ALTER_OPERATION = 0x000015A5; //5541
    internal const int FDO_E_SE_INVALID_SPATIAL_COL_NAME = 0x000015A6; //5542
    internal const int FDO_E_SE_INVALID_DATABASE = 0x000015A7; //5543
    internal const int FDO_E_SE_SPATIAL_SQL_NOT_INSTALLED = 0x000015A8; //5544
    internal const int FDO_E_SE_NORM_DIM_INFO_NOT_FOUND = 0x000015A9; //5545
    internal const int FDO_E_SE_NORM_DIM_TAB_VALUE_NOT_FOUND = 0x000015AA; //5546
    internal const int FDO_E_SE_UNSUPPORTED_NORMALIZED_OPERATION = 0x000015AB; //5547
    internal const int FDO_E_SE_INVALID_REGISTERED_LAYER_OPTION = 0x000015AC; //5548
    internal const int FDO_E_SE_READ_ONLY = 0x000015AD; //5549

    internal const int FDO_E_SE_NO_SDE_ROWID_COLUMN = 0x000015AE; //5550
    internal const int FDO_E_SE_READ_ONLY_COLUMN = 0x000015AF; //5551
    internal const int FDO_E_SE_INVALID_VERSION_NAME = 0x000015B0; //5552
    internal const int FDO_E_SE_STATE_NOEXIST = 0x000015B1; //5553
    internal const int FDO_E_SE_INVALID_STATEINFO_OBJECT = 0x000015B2; //5554
    internal const int FDO_E_SE_VERSION_HAS_MOVED = 0x000015B3; //5555
    internal const int FDO_E_SE_STATE_HAS_CHILDREN = 0x000015B4; //5556
    internal const int FDO_E_SE_PARENT_NOT_CLOSED = 0x000015B5; //5557
    internal const int FDO_E_SE_VERSION_EXISTS = 0x000015B6; //5558
    internal const int FDO_E_SE_TABLE_NOT_MULTIVERSION = 0x000015B7; //5559
    internal const int FDO_E_SE_STATE_USED_BY_VERSION = 0x000015B8; //5560
    internal const int FDO_E_SE_INVALID_VERSIONINFO_OBJECT = 0x000015B9; //5561
    internal const int FDO_E_SE_INVALID_STATE_ID = 0x000015BA; //5562
    internal const int FDO_E_SE_SDETRACELOC_NOT_SET = 0x000015BB; //5563
    internal const int FDO_E_SE_ERROR_LOADING_SSA = 0x000015BC; //5564
    internal const int FDO_E_SE_TOO_MANY_STATES = 0x000015BD; //5565
    internal const int FDO_E_SE_STATES_ARE_SAME = 0x000015BE; //5566
    internal const int FDO_E_SE_NO_ROWID_COLUMN = 0x000015BF; //5567
    internal const int FDO_E_SE_NO_STATE_SET = 0x000015C0; //5568
    internal const int FDO_E_SE_SSA_FUNCTION_ERROR = 0x000015C1; //5569

    internal const int FDO_E_SE_INVALID_REGINFO_OBJECT = 0x000015C2; //5570
    internal const int FDO_E_SE_NO_COMMON_LINEAGE = 0x000015C3; //5571
    internal const int FDO_E_SE_STATE_INUSE = 0x000015C4; //5572
    internal const int FDO_E_SE_STATE_TREE_INUSE = 0x000015C5; //5573

    internal const int FDO_E_SE_INVALID_RASTER_COLUMN = 0x000015C6; //5574
    internal const int FDO_E_SE_RASTERCOLUMN_EXISTS = 0x000015C7; //5575
    internal const int FDO_E_SE_INVALID_MVTABLE_INDEX = 0x000015C8; //5576
    internal const int FDO_E_SE_INVALID_STORAGE_TYPE = 0x000015C9; //5577
    internal const int FDO_E_SE_AMBIGUOUS_NIL_SHAPE = 0x000015CA; //5578
    internal const int FDO_E_SE_INVALID_BYTE_ORDER = 0x000015CB; //5579
    internal const int FDO_E_SE_INVALID_GEOMETRY_TYPE = 0x000015CC; //5580
    internal const int FDO_E_SE_INVALID_NUM_MEASURES = 0x000015CD; //5581
    internal const int FDO_E_SE_INVALID_NUM_PARTS = 0x000015CE; //5582
    internal const int FDO_E_SE_BINARY_TOO_SMALL = 0x000015CF; //5583


    internal const int FDO_E_SE_SHAPE_TEXT_TOO_LONG = 0x000015D0; //5584
    internal const int FDO_E_SE_SHAPE_TEXT_ERROR = 0x000015D1; //5585
    internal const int FDO_E_SE_TOO_MANY_PARTS = 0x000015D2; //5586
    internal const int FDO_E_SE_TYPE_MISMATCH = 0x000015D3; //5587
    internal const int FDO_E_SE_SQL_PARENTHESIS_MISMATCH = 0x000015D4; //5588
    internal const int FDO_E_SE_NIL_SHAPE_NOT_ALLOWED = 0x000015D5; //5589
    internal const int FDO_E_SE_INSTANCE_ALREADY_RUNNING = 0x000015D6; //5590
    internal const int FDO_E_SE_UNSUPPORTED_OPERATION = 0x000015D7; //5591

    internal const int FDO_E_SE_INVALID_EXTERNAL_LAYER_OPTION = 0x000015D8; //5592
    internal const int FDO_E_SE_NORMALIZE_VALUE_NOT_FOUND = 0x000015D9; //5593

    internal const int FDO_E_SE_INVALID_QUERY_TYPE = 0x000015DA; //5594
    internal const int FDO_E_SE_NO_TRACE_LIBRARY = 0x000015DB; //5595
    internal const int FDO_E_SE_TRACE_ON = 0x000015DC; //5596

    internal const int FDO_E_SE_TRACE_OFF = 0x000015DD; //5597
    internal const int FDO_E_SE_SCL_SYNTAX_ERROR = 0x000015DE; //5598

    internal const int FDO_E_SE_TABLE_REGISTERED = 0x000015DF; //5599
    internal const int FDO_E_SE_INVALID_REGISTRATION_ID = 0x000015E0; //5600
    internal const int FDO_E_SE_TABLE_NOREGISTERED = 0x000015E1; //5601
    internal const int FDO_E_SE_TOO_MANY_REGISTRATIONS = 0x000015E2; //5602

    internal const int FDO_E_SE_DELETE_NOT_ALLOWED = 0x000015E3; //5603

    /// <summary>
    /// Follows 0x15E3; the block skips 0x15E4 and 0x15E5 (5604 and 5605).
    /// </summary>
    internal const int FDO_E_SE_RASTERCOLUMN_INUSE = 0x000015E6; //5606
    internal const int FDO_E_SE_RASTERCOLUMN_NOEXIST = 0x000015E7; //5607
    internal const int FDO_E_SE_INVALID_RASTERCOLUMN_NUMBER = 0x000015E8; //5608
    internal const int FDO_E_SE_TOO_MANY_RASTERCOLUMNS = 0x000015E9; //5609
    internal const int FDO_E_SE_INVALID_RASTER_NUMBER = 0x000015EA; //5610
    internal const int FDO_E_SE_NO_REQUEST_STATUS = 0x000015EB; //5611
    internal const int FDO_E_SE_NO_REQUEST_RESULTS = 0x000015EC; //5612
    internal const int FDO_E_SE_RASTERBAND_EXISTS = 0x000015ED; //5613
    internal const int FDO_E_SE_RASTERBAND_NOEXIST = 0x000015EE; //5614
    internal const int FDO_E_SE_RASTER_EXISTS = 0x000015EF; //5615
    internal const int FDO_E_SE_RASTER_NOEXIST = 0x000015F0; //5616
    internal const int FDO_E_SE_TOO_MANY_RASTERBANDS = 0x000015F1; //5617
    internal const int FDO_E_SE_TOO_MANY_RASTERS = 0x000015F2; //5618
    internal const int FDO_E_SE_VIEW_EXISTS = 0x000015F3; //5619
    internal const int FDO_E_SE_VIEW_NOEXIST = 0x000015F4; //5620
    internal const int FDO_E_SE_LOCK_EXISTS = 0x000015F5; //5621
    internal const int FDO_E_SE_ROWLOCK_MASK_CONFLICT = 0x000015F6; //5622
    internal const int FDO_E_SE_NOT_IN_RASTER = 0x000015F7; //5623
    internal const int FDO_E_SE_INVALID_RASBANDINFO_OBJECT = 0x000015F8; //5624
    internal const int FDO_E_SE_INVALID_RASCOLINFO_OBJECT = 0x000015F9; //5625
    internal const int FDO_E_SE_INVALID_RASTERINFO_OBJECT = 0x000015FA; //5626
    internal const int FDO_E_SE_INVALID_RASTERBAND_NUMBER = 0x000015FB; //5627
    internal const int FDO_E_SE_MULTIPLE_RASTER_COLS = 0x000015FC; //5628
    internal const int FDO_E_SE_TABLE_SCHEMA_IS_LOCKED = 0x000015FD; //5629
    internal const int FDO_E_SE_INVALID_LOGINFO_OBJECT = 0x000015FE; //5630
    internal const int FDO_E_SE_SQL_TOO_LONG = 0x000015FF; //5631

    // These are ST_SDE transient warnings.
    internal const int FDO_E_SE_UNSUPPORTED_ON_VIEW = 0x00001600; //5632
    /// <summary>
    /// The codes under the transient-warnings heading, 0x1600 to 0x1607, still sit inside the SDE
    /// range. A range test treats them like every other SDE code; nothing in their values marks
    /// them as warnings.
    /// </summary>
    internal const int FDO_E_SE_LOG_EXISTS = 0x00001601; //5633
    internal const int FDO_E_SE_SDE_WARNING = 0x00001602; //5634
    internal const int FDO_E_SE_ETYPE_CHANGED = 0x00001603; //5635
    internal const int FDO_E_SE_NO_ROWS_DELETED = 0x00001604; //5636
    internal const int FDO_E_SE_TOO_MANY_DISTINCTS = 0x00001605; //5637
    internal const int FDO_E_SE_NULL_VALUE = 0x00001606; //5638
    internal const int FDO_E_SE_NO_ROWS_UPDATED = 0x00001607; //5639

    internal const int FDO_E_SE_NO_CPGCVT = 0x00001608; //5640
    internal const int FDO_E_SE_NO_CPGHOME = 0x00001609; //5641
    internal const int FDO_E_SE_DBMS_DOES_NOT_SUPPORT = 0x0000160A; //5642
    internal const int FDO_E_SE_ROWLOCKING_ENABLED = 0x0000160B; //5643
    internal const int FDO_E_SE_ROWLOCKING_NOT_ENABLED = 0x0000160C; //5644
    internal const int FDO_E_SE_LOG_IS_OPEN = 0x0000160D; //5645
    internal const int FDO_E_SE_SPATIALREF_EXISTS = 0x0000160E; //5646
    internal const int FDO_E_SE_SPATIALREF_NOEXIST = 0x0000160F; //5647

    internal const int FDO_E_SE_SPATIALREF_IN_USE = 0x00001610; //5648
    internal const int FDO_E_SE_INVALID_SPATIALREFINFO_OBJECT = 0x00001611; //5649

    internal const int FDO_E_SE_INVALID_FUNCTION_ID = 0x00001612; //5650
    internal const int FDO_E_SE_MOSAIC_NOT_ALLOWED = 0x00001613; //5651
    internal const int FDO_E_SE_PASSWORD_EXPIRED = 0x00001614; //5652
    internal const int FDO_E_SE_NO_ARCSDE_LICENSE = 0x00001615; //5653
    internal const int FDO_E_SE_NO_ARCSDE_LICENSE_NO_PERMISSION = 0x00001616; //5654
    internal const int FDO_E_SE_NO_ARCSDE_LICENSE_SQLEXPRESS = 0x00001617; //5655


    // ST_SDE custom
    internal const int FDO_E_LOCK_REQUEST_TIMED_OUT = 0x00001618; //5656

    internal const int FDO_E_SE_UPGRADE_NOT_ALLOWED = 0x00001619; //5657

    /// <summary>
    /// Like FDO_E_LOCK_REQUEST_TIMED_OUT at 0x1618, this name lacks the SE_ part, yet its value
    /// lies inside the SDE range, so a range test classes it as SDE.
    /// </summary>
    internal const int FDO_E_VALIDATE_LOCK_REQUEST_TIMED_OUT = 0x0000161A; //5658
    internal const int FDO_E_SE_FAILED_SETUP_CHECK_UNABLE_TO_ACCESS_ST_LIB = 0x0000161B; //5659
    internal const int FDO_E_SE_FAILED_SETUP_CHECK_UNABLE_TO_LOAD_ST_DEP_LIB = 0x0000161C; //5660
    internal const int FDO_E_SE_FAILED_SETUP_CHECK_ST_LIB_MISMATCH_DB = 0x0000161D; //5661
    internal const int FDO_E_SE_FAILED_SETUP_CHECK_ST_LIB_MISMATCH_ARCGIS = 0x0000161E; //5662
    /// <summary>
    /// Last SDE code and equal to END_SDE_ERROR_CODE. A new SDE code at 0x1620 needs that bound
    /// moved.
    /// </summary>
    internal const int FDO_E_SE_FAILED_SETUP_CHECK_ST_LIB_UNKNOWN = 0x0000161F; //5663

    // Fdo SDE specific errors

    // because some Fdo SDE errors are not in the standard SDE header file;
    // did not want to impact an existing SDE DLL so put them here in Fdo
    internal const int SE_SERVER_LIB_LOAD_ERROR = 0x00000144;  //  324;
    /// <summary>
    /// This and SE_SERVER_LIB_LOAD_ERROR (0x144) lie below 513, the lowest BEGIN_ value. Neither
    /// falls in any BEGIN_/END_ pair, and both use a bare SE_ prefix.
    /// </summary>
    internal const int SE_LOST_DBMS_CONNECTION = 0x00000199; // 409;

    // DefaultValue errors
    internal const int BEGIN_DEFAULT_VALUE_ERROR_CODE = 0x00001801; //6145
    /// <summary>
    /// With BEGIN_DEFAULT_VALUE_ERROR_CODE this spans 6145 to 6146, two codes.
    /// </summary>
    internal const int END_DEFAULT_VALUE_ERROR_CODE = 0x00001802; //6146

    internal const int FDO_E_DEFAULT_VALUE_NOT_NULLABLE = 0x00001801; //6145

    internal const int FDO_E_DEFAULT_VALUE_INVALID = 0x00001802; //6146

    // Transfer errors
    internal const int BEGIN_TRANSFER_ERROR_CODE = 0x00001851; //6225
    /// <summary>
    /// With BEGIN_TRANSFER_ERROR_CODE this spans 6225 to 6226, two codes.
    /// </summary>
    internal const int END_TRANSFER_ERROR_CODE = 0x00001852; //6226

    internal const int FDO_E_OBJECT_IN_ANOTHER_FEATUREDATASET = 0x00001851; //6225
    internal const int FDO_E_ONLY_SIMPLE_FEATURES_SUPPORTED = 0x00001852; //6226

    // User Metadata errors
    internal const int BEGIN_USER_METADATA_ERROR_CODE = 0x00001901; //6401.
    /// <summary>
    /// BEGIN and END are both 0x1901, so the user metadata block holds the single code
    /// FDO_E_XML_PARSE_ERROR.
    /// </summary>
    internal const int END_USER_METADATA_ERROR_CODE = 0x00001901; //6401.

    internal const int FDO_E_XML_PARSE_ERROR = 0x00001901; //6401

    // Topology errors
    internal const int BEGIN_TOPOLOGY_ERROR_CODE = 0x00001951; //6481
    /// <summary>
    /// With BEGIN_TOPOLOGY_ERROR_CODE this spans 6481 to 6549, which is 69 codes with none skipped.
    /// The range also covers the network codes from 0x196C, FDO_E_VERSIONING_NOT_SUPPORTED at
    /// 0x1971 and FDO_E_TERRAIN_NOT_FOUND at 0x1995.
    /// </summary>
    internal const int END_TOPOLOGY_ERROR_CODE = 0x00001995; //6549

    internal const int FDO_E_TOPOLOGY_ILLEGAL_RESHAPE = 0x00001951; //6481
    internal const int FDO_E_TOPOLOGY_ALREADY_EXISTS = 0x00001952; //6482
    internal const int FDO_E_TOPOLOGY_NOT_FOUND = 0x00001953; //6483
    internal const int FDO_E_TOPOLOGY_CANNOT_RENAME = 0x00001954; //6484
    internal const int FDO_E_INVALID_FEATURE_TYPE_FOR_TOPOLOGY = 0x00001955; //6485
    internal const int FDO_E_INVALID_GEOMETRY_TYPE_FOR_TOPOLOGY = 0x00001956; //6486
    internal const int FDO_E_INVALID_TOPOLOGY_RULE = 0x00001957; //6487
    internal const int FDO_E_TOPOLOGY_WORKSPACE_EXTENSION_NOT_FOUND = 0x00001958; //6488


    internal const int FDO_E_CANNOT_RESET_CLUSTER_TOLERANCE = 0x00001959; //6489
    internal const int FDO_E_TOPOLOGIES_NOT_SUPPORTED_IN_RELEASE = 0x0000195A; //6490

    internal const int FDO_E_TOPOLOGY_INVALID_WEIGHT = 0x0000195B; //6491
    internal const int FDO_E_CANNOT_MODIFY_TOPOLOGY_ERROR_FEATURE = 0x0000195C; //6492
    internal const int FDO_E_TOPOCLASSES_SYSTEM_TABLE_INCONSISTENCY = 0x0000195D; //6493
    internal const int FDO_E_INVALID_CLUSTER_TOLERANCE = 0x0000195E; //6494
    internal const int FDO_E_INVALID_GEOMETRY_TYPE_FOR_TOPOLOGY_RULE = 0x0000195F; //6495
    internal const int FDO_E_NOT_SUPPORTED_ON_TOPOLOGY_ERROR_FEATURE = 0x00001960; //6496
    internal const int FDO_E_CANNOT_MODIFY_SYSTEM_MANAGED_TABLES = 0x00001961; //6497
    internal const int FDO_E_TOPOLOGY_EDGE_NOT_SELECTABLE = 0x00001962; //6498

    internal const int FDO_E_CLASS_ALREADY_MEMBER_OF_TOPOLOGY = 0x00001963; //6499
    internal const int FDO_E_EMPTY_ENVELOPE_FOR_CLEAN = 0x00001964; //6500
    internal const int FDO_E_INVALID_TOPOLOGY_ID = 0x00001965; //6501
    internal const int FDO_E_TOPOLOGY_ENGINE_FAILURE = 0x00001966; //6502

    internal const int FDO_E_TOPOLOGY_ENGINE_OVERPROC_FAILURE = 0x00001967; //6503
    internal const int FDO_E_INVALID_TOPOLOGY_RULE_TYPE = 0x00001968; //6504
    internal const int FDO_E_NO_PARTIAL_REBUILD = 0x00001969; //6505

    internal const int FDO_E_CANNOT_ADD_REGISTERED_CLASS_TO_TOPOLOGY = 0x0000196A; //6506


    /// <summary>
    /// The last code before the network heading. The next value, 0x196C, continues the same run,
    /// and no new BEGIN_/END_ pair starts there.
    /// </summary>
    internal const int FDO_E_TOPOLOGY_ERROR_OVERFLOW = 0x0000196B; //6507

    //Network Errors
    internal const int FDO_E_NETWORK_CANNOT_RENAME = 0x0000196C; //6508
    /// <summary>
    /// The network codes 0x196C to 0x1970 sit inside the topology range, so a range test classes
    /// them as topology codes.
    /// </summary>
    internal const int FDO_E_NETWORK_INVALID_TYPE = 0x0000196D; //6509
    internal const int FDO_E_NETWORK_ALREADY_EXISTS = 0x0000196E; //6510
    internal const int FDO_E_NETWORK_INVALID_GEOMETRY_TYPE = 0x0000196F; //6511
    /// <summary>
    /// Distinct from the general FDO_E_NETWORK at 0x208 and from FDO_E_NETWORK_INDEX_NOT_FOUND at
    /// 0x3107 in the first utility network block.
    /// </summary>
    internal const int FDO_E_NETWORK_NOT_FOUND = 0x00001970; //6512


    /// <summary>
    /// Lies in the topology range at 0x1971, not in the version block (0x1101 to 0x1125), although
    /// its name concerns versioning.
    /// </summary>
    internal const int FDO_E_VERSIONING_NOT_SUPPORTED = 0x00001971; //6513

    internal const int FDO_E_CLASS_NOT_IN_TOPOLOGIES_FEATURE_DATASET = 0x00001972; //6514
    internal const int FDO_E_TOPOLOGY_HAS_NO_CLASSES = 0x00001973; //6515
    internal const int FDO_E_TOPOLOGY_INVALID_RANK = 0x00001974; //6516
    internal const int FDO_E_OUT_OF_PHYSICAL_MEMORY = 0x00001975; //6517
    internal const int FDO_E_TOPOLOGY_OPERATION_CANCELLED = 0x00001976; //6518
    internal const int FDO_E_CLASS_NOT_IN_TOPOLOGY = 0x00001977; //6519
    internal const int FDO_E_MODIFY_EDGE_ENDPOINT = 0x00001978; //6520
    internal const int FDO_E_CANNOT_ADD_STANDALONE_CLASS_TO_TOPOLOGY = 0x00001979; //6521
    internal const int FDO_E_CLASS_IN_TOPOLOGY_REQUIRES_EDIT_SESSION = 0x0000197A; //6522
    internal const int FDO_E_CANNOT_ADD_RULE_TO_VERSIONED_TOPOLOGY = 0x0000197B; //6523
    internal const int FDO_E_TOPOLOGY_SCHEMA_LOCK_CONFLICT = 0x0000197C; //6524
    internal const int FDO_E_DIRTY_AREA_OUTSIDE_SPATIAL_DOMAIN = 0x0000197D; //6525
    internal const int FDO_E_TOPOLOGY_INVALID_NAME = 0x0000197E; //6526
    internal const int FDO_E_TOPOLOGY_ENGINE_TEMP_SPACE_EXHAUSTED = 0x0000197F; //6527
    internal const int FDO_E_INCONSISTENT_TOPOLOGY_RULE = 0x00001980; //6528
    internal const int FDO_E_UNSUPPORTED_TOPOLOGY_RULE = 0x00001981; //6529
    internal const int FDO_E_INVALID_TOPOLOGY_RULE_CLASS_ASSIGNMENT = 0x00001982; //6530
    internal const int FDO_E_OPERATION_NOT_SUPPORTED_IN_EDIT_SESSION = 0x00001983; //6531
    internal const int FDO_E_TOPOLOGY_EMPTY_GEOMETRY = 0x00001984; //6532

    internal const int FDO_E_TOPOLOGY_EXTENT_TOO_LARGE = 0x00001985; //6533
    internal const int FDO_E_Z_CLUSTER_TOLERANCE_NOT_SUPPORTED_IN_RELEASE = 0x00001986; //6534
    internal const int FDO_E_OPERATION_REQUIRES_EDIT_SESSION = 0x00001987; //6535
    internal const int FDO_E_OPERATION_NOT_SUPPORTED_IN_EDIT_OPERATION = 0x00001988; //6536
    internal const int FDO_E_TOPOGRAPH_NOT_BUILT = 0x00001989; //6537
    internal const int FDO_E_TOPOGRAPH_CORRUPT = 0x0000198A; //6538
    internal const int FDO_E_CANT_MERGE_VERTICALEDGES = 0x0000198B; //6539
    internal const int FDO_E_INCONSISTANT_MERGE_PARENTS = 0x0000198C; //6540
    internal const int FDO_E_EDGE_SET_NOT_CONNECTED = 0x0000198D; //6541
    internal const int FDO_E_TOPOLOGY_RULE_NOT_SUPPORTED_IN_RELEASE = 0x0000198E; //6542
    internal const int FDO_E_CANT_MERGE_BRANCHINGEDGES = 0x0000198F; //6543
    internal const int FDO_E_NOT_PSEUDONODE = 0x00001990; //6544
    internal const int FDO_E_CLASS_IN_NETWORK_REQUIRES_EDIT_SESSION = 0x00001991; //6545
    internal const int FDO_E_CANNOT_ADD_VERSIONED_CLASS_TO_NON_VERSIONED_TOPOLOGY = 0x00001992; //6546
    internal const int FDO_E_CANNOT_ADD_NON_VERSIONED_CLASS_TO_VERSIONED_TOPOLOGY = 0x00001993; //6547
    internal const int FDO_E_TOPOLOGIES_SCHEMA_CHANGES_NOT_SUPPORTED_IN_RELEASE = 0x00001994; //6548

    /// <summary>
    /// Last code of the topology range and equal to END_TOPOLOGY_ERROR_CODE; it extends the range
    /// past the unbroken topology run ending at 0x1994.
    /// </summary>
    internal const int FDO_E_TERRAIN_NOT_FOUND = 0x00001995; //6549

    // NameString Error
    internal const int BEGIN_NAME_STRING_ERROR_CODE = 0x00002051; //8273
    /// <summary>
    /// BEGIN and END are both 0x2051, so the name string block holds only FDO_E_NAME_STRING_SYNTAX.
    /// </summary>
    internal const int END_NAME_STRING_ERROR_CODE = 0x00002051; //8273


    internal const int FDO_E_NAME_STRING_SYNTAX = 0x00002051; //8273
    // Import/Export Error
    internal const int BEGIN_IMPORT_EXPORT_ERROR_CODE = 0x00002101; //8449
    /// <summary>
    /// With BEGIN_IMPORT_EXPORT_ERROR_CODE this spans 8449 to 8451, three codes.
    /// </summary>
    internal const int END_IMPORT_EXPORT_ERROR_CODE = 0x00002103; //8451
    internal const int FDO_E_INVALID_IMPORT_XML = 0x00002101; //8449
    internal const int FDO_E_REQUIRED_XML_ELEMENT_NOT_FOUND = 0x00002102; //8450
    internal const int FDO_E_XML_EXPORT_DATASET_NOT_FOUND = 0x00002103; //8451

    // Replica Errors
    internal const int BEGIN_REPLICATION_ERROR_CODE = 0x00002151; //8529
    /// <summary>
    /// With BEGIN_REPLICATION_ERROR_CODE this spans 8529 to 8584, which is 56 codes, all declared
    /// from 0x2151 to 0x2188.
    /// </summary>
    internal const int END_REPLICATION_ERROR_CODE = 0x00002188; //8584
    internal const int FDO_E_CLASS_NOT_REPLICABLE = 0x00002151; //8529
    internal const int FDO_E_SYNCHRONIZATION_CONFLICTS = 0x00002152; //8530
    internal const int FDO_E_CANNOT_SYNCHRONIZE = 0x00002153; //8531
    internal const int FDO_E_REPLICA_NOT_FOUND = 0x00002154; //8532 
    internal const int FDO_E_RECONCILE_FAILED = 0x00002155; //8533
    internal const int FDO_E_INVALID_REPLICA = 0x00002156; //8534
    internal const int FDO_E_GENERATION_OUT_OF_ORDER = 0x00002157; //8535
    internal const int FDO_E_SYNCHRONIZATION_HAS_CONFLICTS = 0x00002158; //8536
    internal const int FDO_E_REPLICATION_NOT_SUPPORTED_IN_RELEASE = 0x00002159; //8537
    internal const int FDO_E_REPLICATION_NOT_SUPPORTED = 0x0000215A; //8538
    internal const int FDO_E_MISSING_ACKNOWLEDGEMENT = 0x0000215B; //8539
    internal const int FDO_E_CANNOT_SEND_TRANSMISSION = 0x0000215C; //8540
    internal const int FDO_E_REPLICA_LOCKED = 0x0000215D; //8541
    internal const int FDO_E_RELATED_DATASET_IS_REFERENCED_BY_REPLICA = 0x0000215E; //8542
    internal const int FDO_E_READONLY_REPLICA = 0x0000215F; //8543
    internal const int FDO_E_OLD_MESSAGE = 0x00002160; //8544
    internal const int FDO_E_REPLICA_IN_SENDING_DATA_STATE = 0x00002161; //8545
    internal const int FDO_E_REPLICA_CAN_ONLY_IMPORT_ACKNOWLEDGMENT = 0x00002162; //8546
    internal const int FDO_E_REPLICA_NO_UNACKNOWLEDGED_GENERATIONS = 0x00002163; //8547
    internal const int FDO_E_MULTIGEN_REPLICAS_NOT_SUPPORTED_IN_WORKSPACE = 0x00002164; //8548
    internal const int FDO_E_CHECKOUTS_CANNOT_REEXPORT_CHANGES = 0x00002165; //8549
    internal const int FDO_E_REPLICA_RECEIVER_CANNOT_REEXPORT_CHANGES = 0x00002166; //8550
    internal const int FDO_E_REPLICA_RECEIVER_CANNOT_EXPORT_CHANGES = 0x00002167; //8551
    internal const int FDO_E_CANNOT_CHECKOUT_HIGH_PREC_DATA_IN_LOW_PREC_DATASET = 0x00002168; //8552
    internal const int FDO_E_CANNOT_REPLICATE_LOW_PRECISION_DATA = 0x00002169; //8553
    internal const int FDO_E_REPLICA_INVALID_OUTPUT_XML_FILE = 0x0000216A; //8554
    /// <summary>
    /// Several replica-range names start with FDO_ rather than FDO_E_, such as this one and those
    /// at 0x2178 to 0x217C, 0x217E, 0x2185, 0x2187 and 0x2188. The prefix has no effect on the
    /// value, and all of them fall inside the replica range.
    /// </summary>
    internal const int FDO_NO_MATCH_DATASETS_FOUND_FOR_REGISTER_REPLICAS = 0x0000216B; //8555
    internal const int FDO_E_NON_SIMPLE_DATASET_CANNOT_BE_REGISTERED_BY_REPLICA = 0x0000216C; //8556
    internal const int FDO_E_INVALID_REPLICA_NAME = 0x0000216D; //8557
    internal const int FDO_E_REPLICA_OLD_ACK = 0x0000216E; //8558
    internal const int FDO_E_REPLICA_SCHEMA_CHANGES_WRONG_DIRECTION = 0x0000216F; //8559
    internal const int FDO_E_CANNOT_CREATE_EMPTY_REPLICA = 0x00002170; //8560
    internal const int FDO_E_INVALID_DATA_FOR_THIS_OPERATION = 0x00002171; //8561
    internal const int FDO_E_REPLICA_SYNC_VERSION_NOT_YET_POSTED = 0x00002172; //8562
    internal const int FDO_E_CHILD_REPLICA_CANNOT_BE_CREATED_IN_PARENTDB = 0x00002173; //8563
    internal const int FDO_E_GLOBALID_FIELD_REFERENCED_BY_REPLICA_CANNOT_BE_DELETED = 0x00002174; //8564
    internal const int FDO_E_MUST_BE_REPLICA_OWNER = 0x00002175; //8565
    internal const int FDO_E_REPLICA_NAME_ALEARDY_EXISTS = 0x00002176; //8566
    internal const int FDO_E_CANNOT_REGISTER_EMPTY_REPLICA = 0x00002177; //8567
    internal const int FDO_UNREGISTER_GLOBALID_NOT_SUPPORTED = 0x00002178; //8568
    internal const int FDO_REGISTER_NULLABLE_GLOBALID_NOT_SUPPORTED = 0x00002179; //8569
    internal const int FDO_REGISTER_VERSIONED_GLOBALID_NOT_SUPPORTED = 0x0000217A; //8570
    internal const int FDO_ONEWAY_REPLICA_USING_ARCHIVING_NOT_SUPPORTED_IN_NAMED_VERSIONS = 0x0000217B; //8571
    internal const int FDO_ONEWAY_REPLICA_PARENT_READONLY_NOT_SUPPORTED_IN_LOCAL_CHILD_WORKSPACES = 0x0000217C; //8572
    internal const int FDO_E_MUST_BE_VERSION_OWNER_TO_SYNC = 0x0000217D; //8573
    internal const int FDO_DATA_CANNOT_BE_REGISTERED_AS_REPLICAS_IN_TRANSPORT_FGDB = 0x0000217E; //8574
    internal const int FDO_E_CHILD_PARENT_REPLICA_CANNOT_EXIST_IN_SAME_GEODATABASE = 0x0000217F; //8575
    internal const int FDO_E_FAILED_TO_SET_TARGET_NAME = 0x00002180; //8576
    internal const int FDO_E_PERSONAL_GEODATABASE_NOT_SUPPORTED_ON_SERVER = 0x00002181; //8577
    internal const int FDO_E_FAILED_TO_CREATE_DELTA_WORKSPACE = 0x00002182; //8578
    internal const int FDO_E_SYNC_GN_REBUILD_CONNECTIVITY_FAILED = 0x00002183; //8579
    internal const int FDO_E_SYNC_INVALID_GENERATION_NUMBER = 0x00002184; //8580
    internal const int FDO_GRAPH_CONTIAINS_CYCLES = 0x00002185; //8581
    internal const int FDO_E_REFERENCE_REPLICA_HAS_BEEN_SYNCED = 0x00002186; //8582
    internal const int FDO_SWITCHING_TO_RECEIVER_WITHOUT_EXPORTING_CHANGES_IS_PREVENTED = 0x00002187; //8583
    /// <summary>
    /// Last code of the replica block and equal to END_REPLICATION_ERROR_CODE.
    /// </summary>
    internal const int FDO_ARCHIVE_MISSING_NEEDED_HISTORY = 0x00002188; //8584

    // Cadastral Fabric Errors
    internal const int BEGIN_CADASTRAL_FABRIC_ERROR_CODE = 0x00002401; //9217
    /// <summary>
    /// With BEGIN_CADASTRAL_FABRIC_ERROR_CODE this spans 9217 to 9244, which is 28 codes from
    /// 0x2401 to 0x241c. Hex digits are case-insensitive in C#, so 0x241c and 0x241C are the same
    /// value.
    /// </summary>
    internal const int END_CADASTRAL_FABRIC_ERROR_CODE = 0x0000241c; //9244

    internal const int FDO_E_CADASTRAL_FABRIC_INVALID_NAME = 0x00002401; //9217

    internal const int FDO_E_CADASTRAL_FABRICS_NOT_SUPPORTED_IN_RELEASE = 0x00002402; //9218
    internal const int FDO_E_CADASTRAL_FABRIC_ALREADY_EXISTS = 0x00002403; //9219
    internal const int FDO_E_CADASTRAL_FABRIC_JOB_ALREADY_EXISTS = 0x00002404; //9220
    internal const int FDO_E_CADASTRAL_FABRIC_JOB_INVALID_STATUS = 0x00002405; //9221
    internal const int FDO_E_CADASTRAL_FABRIC_SCHEMA_CORRUPTION = 0x00002406; //9222
    internal const int FDO_E_CADASTRAL_FABRIC_JOB_LOCK_ALREADY_EXISTS = 0x00002407; //9223
    internal const int FDO_E_CADASTRAL_FABRIC_MISSING_SYSTEM_TABLE = 0x00002408; //9224
    internal const int FDO_E_CADASTRAL_FABRIC_DATA_CORRUPTION = 0x00002409; //9225
    /// <summary>
    /// From here the block writes hex digits in lower case, as in 0x240a; the value is the same as
    /// 0x240A, 9226.
    /// </summary>
    internal const int FDO_E_CADASTRAL_FABRIC_JOB_ALREADY_COMMITTED = 0x0000240a; //9226
    internal const int FDO_E_CADASTRAL_FABRIC_JOB_NOT_FOUND = 0x0000240b; //9227
    internal const int FDO_E_CADASTRAL_FABRIC_PACKET_LOAD_FAILED = 0x0000240c; //9228
    internal const int FDO_E_CADASTRAL_FABRIC_PACKET_MISSING_DATA = 0x0000240d; //9229
    internal const int FDO_E_JOB_DOES_NOT_BELONG_TO_FABRIC = 0x0000240e; //9230

    internal const int FDO_E_CADASTRAL_FABRIC_PACKET_POST_REQUIRES_EDIT_SESSION = 0x0000240f; //9231
    internal const int FDO_E_JOB_UNJOINED_PARCEL_PRESENT = 0x00002410; //9232

    internal const int FDO_E_CADASTRAL_FABRIC_XML_PARSER_NOT_FOUND = 0x00002411; //9233

    internal const int FDO_E_CADASTRAL_FABRIC_OBJECT_ALREADY_MODIFIED = 0x00002412; //9234

    internal const int FDO_E_CADASTRAL_FABRIC_JOB_CURRENTLY_EDITED = 0x00002413; //9235

    internal const int FDO_E_CADASTRAL_FABRIC_DATUM_MISMATCH = 0x00002414; //9236

    internal const int FDO_E_CADASTRAL_FABRIC_ILLEGAL_RECONCILE = 0x00002415; //9237

    internal const int FDO_E_CADASTRAL_FABRIC_COMMIT_NO_NAME = 0x00002416; //9238
    internal const int FDO_E_CADASTRAL_FABRIC_COMMIT_NOT_DEFAULT = 0x00002417; //9239

    internal const int FDO_E_CADASTRAL_FABRIC_COMMIT_JOB_LOCKED = 0x00002418; //9240
    internal const int FDO_E_CADASTRAL_FABRIC_JOB_NOT_COMMITTED = 0x00002419; //9241
    internal const int FDO_E_CADASTRAL_FABRIC_COPY_WITH_TOPOLOGY_NOT_SUPPORTED_IN_RELEASE = 0x0000241a; //9242
    internal const int FDO_E_CADASTRAL_FABRIC_OPERATION_CANCELLED = 0x0000241b; //9243
    /// <summary>
    /// Last code of the cadastral fabric block and equal to END_CADASTRAL_FABRIC_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_CADASTRAL_FABRIC_ALREADY_UPGRADED = 0x0000241c; //9244

    // Server Errors
    internal const int BEGIN_SERVER_ERROR_CODE = 0x00002501; //9473
    /// <summary>
    /// With BEGIN_SERVER_ERROR_CODE this spans 9473 to 9474, two codes.
    /// </summary>
    internal const int END_SERVER_ERROR_CODE = 0x00002502; //9474

    internal const int FDO_E_PERSONAL_SDE_ONE_EDITOR = 0x00002501; //9473
    internal const int FDO_E_CANNOT_CONNECT_TO_SERVER = 0x00002502; //9474

    // Item catalog Errors
    internal const int BEGIN_CATALOG_DATASET_ERROR_CODE = 0x00002601; //9729
    /// <summary>
    /// With BEGIN_CATALOG_DATASET_ERROR_CODE this spans 9729 to 9750, which is 22 codes, all
    /// declared from 0x2601 to 0x2616.
    /// </summary>
    internal const int END_CATALOG_DATASET_ERROR_CODE = 0x00002616; //9750
    internal const int FDO_E_ITEM_NOT_FOUND = 0x00002601; //9729
    internal const int FDO_E_ITEM_WITH_PATH_EXISTS = 0x00002602; //9730
    internal const int FDO_E_ITEM_DOES_NOT_HAVE_DEFINITION = 0x00002603; //9731
    internal const int FDO_E_INVALID_CATALOG_PATH = 0x00002604; //9732
    internal const int FDO_E_ITEM_RELATIONSHIP_EXISTS = 0x00002605; //9733
    internal const int FDO_E_CANNOT_CHANGE_ITEM_VISIBILITY = 0x00002606; //9734
    internal const int FDO_E_RELATIONSHIP_VISIBILITY_INVALID = 0x00002607; //9735
    internal const int FDO_E_CANNOT_CHANGE_ITEM_PROPERTY = 0x00002608; //9736
    internal const int FDO_E_RELATIONSHIP_ATTRIBUTES_INVALID = 0x00002609; //9737
    internal const int FDO_E_OTHER_ACTIVE_CONNECTIONS = 0x0000260A; //9738
    internal const int FDO_E_USER_DOES_NOT_HAVE_UPGRADE_PRIVILIGES = 0x0000260B; //9739
    internal const int FDO_E_INSTANCE_IS_NOT_UPGRADABLE = 0x0000260C; //9740
    internal const int FDO_E_INSTANCE_DOES_NOT_SUPPORT_XML_TYPE = 0x0000260D; //9741
    internal const int FDO_E_ITEM_RELATIONSHIP_NOT_FOUND = 0x0000260E; //9742
    internal const int FDO_E_ITEM_RELATIONSHIP_ITEM_NOT_FOUND = 0x0000260F; //9743
    internal const int FDO_E_DEFINITION_MISSING_CONTROLLER_MEMBERSHIP = 0x00002610; //9744
    internal const int FDO_E_UNKNOWN_CATALOG_TYPE = 0x00002611; //9745
    internal const int FDO_E_DEPENDENT_OBJECTS_EXIST = 0x00002612; //9746
    internal const int FDO_E_INSTANCE_HAS_CONNECTIONS = 0x00002613; //9747
    internal const int FDO_E_INVALID_ST_RASTER_LIB = 0x00002614; //9748
    internal const int FDO_E_INVALID_ST_RASTER_RELEASE = 0x00002615; //9749
    internal const int FDO_E_DUPLICATE_ITEM_FOUND = 0x00002616; //9750

    // Raster Errors
    internal const int BEGIN_RASTER_ERROR_CODE = 0x00002701; //9985
    /// <summary>
    /// BEGIN and END are both 0x2701, so the raster block holds only
    /// FDO_E_DOES_NOT_SUPPORT_UNMANAGED_RASTER_CATALOG.
    /// </summary>
    internal const int END_RASTER_ERROR_CODE = 0x00002701; //9985
    internal const int FDO_E_DOES_NOT_SUPPORT_UNMANAGED_RASTER_CATALOG = 0x00002701; //9985

    //QueryClass and QueryTable Errors
    internal const int BEGIN_QUERY_ERROR_CODE = 0x00002801; //10241
    /// <summary>
    /// With BEGIN_QUERY_ERROR_CODE this spans 10241 to 10258, which is 18 codes, all declared from
    /// 0x2801 to 0x2812.
    /// </summary>
    internal const int END_QUERY_ERROR_CODE = 0x00002812; //10258
    internal const int FDO_E_QUERYDESCRIPTION_NOSPATIALCOLUMN = 0x00002801; //10241
    internal const int FDO_E_QUERYDESCRIPTION_INVALIDCOLUMN = 0x00002802; //10242
    internal const int FDO_E_QUERYDESCRIPTION_OIDNOTMAPPEDCOLUMN = 0x00002803; //10243
    internal const int FDO_E_QUERYDESCRIPTION_COLUMNEXISTS = 0x00002804; //10244
    internal const int FDO_E_QUERYDESCRIPTION_INVALIDFIELDTYPE = 0x00002805; //10245
    internal const int FDO_E_QUERYTABLE_OIDMAPPEDCOLUMNHASNULL = 0x00002806; //10246
    internal const int FDO_E_QUERYDESCRIPTION_OUTOFSYNC = 0x00002807; //10247 
    internal const int FDO_E_QUERYDESCRIPTION_OIDFIELDSMISSING = 0x00002808; //10248
    internal const int FDO_E_QUERYDESCRIPTION_INVALIDGEOMETRYTYPE = 0x00002809; //10249
    internal const int FDO_E_QUERYCLASS_INVALIDWHERE = 0x0000280A; //10250
    internal const int FDO_E_QUERYCLASS_OIDUNKNOWN = 0x0000280B; //10251
    internal const int FDO_E_QUERYTABLE_QUERYMISSING = 0x0000280C; //10252
    internal const int FDO_E_QUERYTABLE_WORKSPACEMISSING = 0x0000280D; //10253
    internal const int FDO_E_QUERYTABLE_OIDCOLUMNHASNULL = 0x0000280E; //10254
    internal const int FDO_E_QUERYCLASS_NULLGEOMETRYTYPE = 0x0000280F; //10255
    internal const int FDO_E_QUERYCLASS_INVALIDSRID = 0x00002810; //10256
    internal const int FDO_E_QUERYCLASS_INVALIDSPATIALREFERENCE = 0x00002811; //10257
    internal const int FDO_E_QUERYCLASS_INVALIDNAME = 0x00002812; //10258

    // RelationshipClass Errors
    internal const int BEGIN_RELATIONSHIP_CLASS_ERROR_CODE = 0x00002851; //10321
    /// <summary>
    /// With BEGIN_RELATIONSHIP_CLASS_ERROR_CODE this spans 10321 to 10342, which is 22 values. The
    /// block skips 0x2865 (10341), so 21 constants are declared.
    /// </summary>
    internal const int END_RELATIONSHIP_CLASS_ERROR_CODE = 0x00002866; //10342
    /// <summary>
    /// The first eight relationship class codes have no decimal comment. They run from 0x2851 =
    /// 10240 + 81 = 10321 to 0x2858 = 10328.
    /// </summary>
    internal const int FDO_E_RELCLASS_COULD_NOT_GET_ORIG_PRIM_KEY = 0x00002851;
    internal const int FDO_E_RELCLASS_COULD_NOT_GET_ORIG_FOR_KEY = 0x00002852;
    internal const int FDO_E_RELCLASS_COULD_NOT_GET_DEST_PRIM_KEY = 0x00002853;
    internal const int FDO_E_RELCLASS_COULD_NOT_GET_DEST_FOR_KEY = 0x00002854;
    internal const int FDO_E_RELCLASS_INCOMPATIBLE_WITH_EXISTING_RELCLASS = 0x00002855;
    internal const int FDO_E_RELCLASS_CANNOT_RESET_FKEYS = 0x00002856;
    internal const int FDO_E_RELCLASS_INVALID_FKEY = 0x00002857;
    internal const int FDO_E_RELCLASS_INVALID_CURSOR = 0x00002858;
    internal const int FDO_E_RELATIONSHIPCLASS_NOT_FOUND = 0x00002859; //10329
    internal const int FDO_E_RELATIONSHIPCLASS_INVALID_NAME = 0x0000285a; //10330
    internal const int FDO_E_RELATIONSHIPCLASS_ALREADY_EXISTS = 0x0000285b; //10331
    internal const int FDO_E_RELATIONSHIPCLASS_INVALID_SPEC = 0x0000285c; //10332  
    internal const int FDO_E_RELATIONSHIPCLASS_ORIGIN_DEST_NOT_FOUND = 0x0000285d; //10333 
    internal const int FDO_E_MISSING_ORIGIN_OR_DESTINATION_OBJECT = 0x0000285e; //10334 Either the origin or the destination feature missing in storage while creating relationship.
    /// <summary>
    /// The remaining codes carry a description instead of a decimal. Their values run on from
    /// 0x285F = 10335 to 0x2864 = 10340.
    /// </summary>
    internal const int FDO_E_ORIGIN_AND_DESTINATION_HAVE_CUSTOM_SPLIT_POLICY = 0x0000285f; //Origin and destination have custom split policy.
    internal const int FDO_E_ORIGIN_HAS_CUSTOM_SPLIT_POLICY = 0x00002860; //Origin has custom split policy.
    internal const int FDO_E_ORIGIN_AND_DESTINATION_ARE_NOT_POLYLINE_OR_POLYGON = 0x00002861; //Origin and destination are not polyline or polygon.
    internal const int FDO_E_ORIGIN_IS_NOT_POLYLINE_OR_POLYGON = 0x00002862; //Trying to create relationship to duplicate a row or a point, but the input object is a row or a point.
    internal const int FDO_E_ORIGIN_PRIMARY_KEY_IS_NOT_GLOBALID = 0x00002863; //The primary key on the origin table is not a global id field
    internal const int FDO_E_DESTINATION_CLASS_IS_FEATURE_CLASS = 0x00002864; //The destination class of the relationship class is a feature class
    /// <summary>
    /// Follows 0x2864; the block skips 0x2865. 0x2866 = 10342 is the last code and equals
    /// END_RELATIONSHIP_CLASS_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_REL_CLASS_OBJECT_ID_SIZE_MUST_MATCH = 0x00002866; //The oid size of the origin (feature or object) must match the destination's

    // Validation and Network Errors
    internal const int BEGIN_VALIDATION_ERROR_CODE = 0x00002901; //10497
    /// <summary>
    /// With BEGIN_VALIDATION_ERROR_CODE this spans 10497 to 10508, twelve codes from 0x2901 to
    /// 0x290C.
    /// </summary>
    internal const int END_VALIDATION_ERROR_CODE = 0x0000290C; //10508
    internal const int FDO_E_INVALID_CONNECTIVITY_RULE = 0x00002901; //10497
    internal const int FDO_E_VALIDATION_NOT_SUPPORTED = 0x00002902; //10498
    internal const int FDO_E_INVALID_CARDINALITY = 0x00002903; //10499
    internal const int FDO_E_DEFAULT_JUNCTIONS_NOT_SUPPORTED_IN_RELEASE = 0x00002904; //10500
    internal const int FDO_E_ALTERING_RULE_NOT_SUPPORTED = 0x00002905; //10501
    internal const int FDO_E_CONNECTIVITY_RULES_NOT_SUPPORTED = 0x00002906; //10502
    internal const int FDO_E_CANNOT_ALTER_NON_EXISTANT_RULE = 0x00002907; //10503
    internal const int FDO_E_RULE_NOT_FOUND = 0x00002908; //10504
    internal const int FDO_E_RULE_ALREADY_EXISTS = 0x00002909; //10505
    internal const int FDO_E_INVALID_CONNECTIVITY_ASSOCIATION = 0x0000290A; //10506
    internal const int FDO_E_INVALID_CONTAINMENT_ASSOCIATION = 0x0000290B; //10507
    internal const int FDO_E_INVALID_ATTACHMENT_ASSOCIATION = 0x0000290C; //10508

    internal const int BEGIN_NETWORK_FEATURE_CLASS_ERROR_CODE = 0x00002951; //10577
    /// <summary>
    /// With BEGIN_NETWORK_FEATURE_CLASS_ERROR_CODE this spans 10577 to 10601, which is 25 values.
    /// Nineteen are declared, including the utility network and location referencing codes 0x295E
    /// to 0x2963 and 0x2969. The block skips 0x295B and 0x2964 to 0x2968.
    /// </summary>
    internal const int END_NETWORK_FEATURE_CLASS_ERROR_CODE = 0x00002969; //10601
    internal const int FDO_E_ZERO_LENGTH_POLYLINE = 0x00002951; //10577
    internal const int FDO_E_CLOSED_POLYLINE = 0x00002952; //10578
    internal const int FDO_E_NO_NETWORK_ANCILLARY_ROLE = 0x00002953; //10579
    internal const int FDO_E_FLIPPED_POLYLINE = 0x00002954; //10580
    internal const int FDO_E_CANNOT_SPLIT_JUNCTION = 0x00002955; //10581
    internal const int FDO_E_INVALID_NETWORK_ANCILLARY_ROLE = 0x00002956; //10582
    internal const int FDO_E_CANNOT_ADD_ORPHAN_JUNCTION_ON_EXISTING_JUNCTION = 0x00002957; //10583
    internal const int FDO_E_INVALID_JUNCTION_INDEX = 0x00002958; //10584
    internal const int FDO_E_CANNOT_SET_ENABLED_FIELD = 0x00002959; //10585
    internal const int FDO_E_CANNOT_SET_WEIGHT_FIELD = 0x0000295A; //10586
    /// <summary>
    /// Follows 0x295A; the block skips 0x295B (10587).
    /// </summary>
    internal const int FDO_E_INVALID_GEOMETRY_TYPE_FOR_NETWORK_FEATURE_CLASS = 0x0000295C; //10588
    internal const int FDO_E_NO_ASSOCIATED_NETWORK_ELEMENT = 0x0000295D; //10589

    // Utility network and location referencing errors
    internal const int FDO_E_IDENTICAL_FROM_TO_JUNCTIONS = 0x0000295E;//10590
    /// <summary>
    /// The codes under the utility network heading, 0x295E to 0x2963, lie inside the network
    /// feature class range, not in either utility network block that starts at 0x3101 or 0x3251.
    /// </summary>
    internal const int FDO_E_EDGE_MISSING_ENDPOINT_JUNCTION = 0x0000295F;  //10591
    internal const int FDO_E_CONNECTED_EDGE_INVALID_CONNECTIVITY = 0x00002960; //10592
    internal const int FDO_E_INVALID_CONNECTIVITY_CANNOT_BE_CORRECTED = 0x00002961; //10593
    internal const int FDO_E_INVALID_NETWORK_FEATURE_CLASS = 0x00002962; //10594
    internal const int FDO_E_INVALID_NETWORK_FEATURE_CLASS_USAGE_TYPE = 0x00002963; //10595

    /// <summary>
    /// Follows 0x2963; the block skips five values, 0x2964 to 0x2968 (10596 to 10600). This last
    /// code equals END_NETWORK_FEATURE_CLASS_ERROR_CODE.
    /// </summary>
    internal const int FDO_E_EXTENSION_NETWORK_FEATURE_CLASS_CANNOT_BE_EDITED = 0x00002969; //10601

    // Domain errors
    internal const int BEGIN_DOMAIN_ERROR_CODE = 0x00003001; //12289
    /// <summary>
    /// With BEGIN_DOMAIN_ERROR_CODE this spans 12289 to 12315, which is 27 codes, all declared from
    /// 0x3001 to 0x301B.
    /// </summary>
    internal const int END_DOMAIN_ERROR_CODE = 0x0000301B; //12315

    internal const int FDO_E_DOMAIN_NOT_FOUND = 0x00003001; //12289
    internal const int FDO_E_DOMAIN_USED_BY_ATTRIBUTE_RULE = 0x00003002; //12290
    internal const int FDO_E_DOMAIN_USED_AS_DEFAULT_DOMAIN = 0x00003003; //12291
    internal const int FDO_E_DOMAIN_NAME_ALREADY_EXISTS = 0x00003004; //12292
    internal const int FDO_E_DOMAIN_VALUE_EXCEEDS_FIELD_LENGTH = 0x00003005; //12293
    internal const int FDO_E_DOMAIN_OWNER_DOESNT_MATCH = 0x00003006; //12294
    internal const int FDO_E_DOMAIN_FIELD_TYPE_DOESNT_MATCH = 0x00003007; //12295
    internal const int FDO_E_DOMAIN_TYPE_NOT_SUPPORTED = 0x00003008; //12296
    internal const int FDO_E_CODED_VALUE_DOMAIN_VALUE_ALREADY_EXISTS = 0x00003009; //12297
    internal const int FDO_E_CANNOT_LOCK_COCREATED_DOMAIN = 0x0000300a; //12298
    internal const int FDO_E_DOMAIN_USED_BY_OTHER_WORKSPACE = 0x0000300b; //12299
    internal const int FDO_E_DOMAIN_FIELD_TYPE_MISMATCH = 0x0000300c; //12300
    internal const int FDO_E_CANNOT_LOCK_DOMAIN_AS_NOT_OWNER = 0x0000300d; //12301
    internal const int FDO_E_DEFAULT_DOMAIN_NOT_FOUND = 0x0000300e; //12302
    internal const int FDO_E_DOMAIN_RECORD_NOT_FOUND = 0x0000300f; //12303
    internal const int FDO_E_DOMAIN_TYPE_DOESNT_MATCH = 0x00003010; //12304
    internal const int FDO_E_CODED_VALUE_DOMAIN_NAME_EMPTY = 0x00003011; //12305
    internal const int FDO_E_CODED_VALUE_DOMAIN_VALUE_NOT_COMPATIBLE = 0x00003012; //12306
    internal const int FDO_E_CODED_VALUE_DOMAIN_VALUE_INCONSISTENT = 0x00003013; //12307
    internal const int FDO_E_CODED_VALUE_DOMAIN_FIELD_TYPE_NOT_COMPATIBLE = 0x00003014; //12308
    internal const int FDO_E_CANNOT_DELETE_DOMAIN = 0x00003015; //12309
    internal const int FDO_E_DOMAIN_INVALID_NAME = 0x00003016; //12310
    internal const int FDO_E_DOMAIN_DOES_NOT_MATCH_WORKSPACE = 0x00003017; //12311
    internal const int FDO_E_DOMAIN_INCOMPATIBLE_WITH_DEFAULT_VALUE = 0x00003018; //12312
    /// <summary>
    /// The two traffic codes at 0x3019 and 0x301A fall inside the domain range, so a range test
    /// classes them as domain codes.
    /// </summary>
    internal const int FDO_E_TRAFFIC_DOWNLOAD_TIMEOUT = 0x00003019; //12313
    internal const int FDO_E_REFRESH_DYNAMIC_TRAFFIC_ERROR = 0x0000301A; //12314

    internal const int FDO_E_CANNOT_RENAME_DOMAIN = 0x0000301B; //12315

    // UtilityNetwork errors
    internal const int BEGIN_UTILITY_NETWORK_ERROR_CODE_1 = 0x00003101; //12545
    /// <summary>
    /// With BEGIN_UTILITY_NETWORK_ERROR_CODE_1 this spans 12545 to 12594, which is 50 values. The
    /// block skips 0x3120, 0x3121, 0x3128, 0x312B, 0x312E and 0x312F, so 44 constants are declared.
    /// </summary>
    internal const int END_UTILITY_NETWORK_ERROR_CODE_1 = 0x00003132; //12594

    internal const int FDO_E_NOT_SUPPORTED_BY_DBMS_VERSION = 0x00003101; //12545
    internal const int FDO_E_NOT_SUPPORTED_BY_DBMS = 0x00003102; //12546
    internal const int FDO_E_INVALID_TERMINAL_CONFIGURATION = 0x00003103; //12547
    internal const int FDO_E_INCOMPATIBLE_NETWORK_SCHEMA_OR_INDEX = 0x00003104; //12548
    internal const int FDO_E_EDIT_OUTSIDE_NETWORK_EXTENT = 0x00003105; //12549
    internal const int FDO_E_DISABLED_NETWORK_ELEMENT = 0x00003106; //12550
    internal const int FDO_E_NETWORK_INDEX_NOT_FOUND = 0x00003107; //12551
    internal const int FDO_E_INVALID_NETWORK_WEIGHT = 0x00003108; //12552
    internal const int FDO_E_GEOMETRY_IS_NULL = 0x00003109; //12553
    internal const int FDO_E_GEOMETRY_IS_EMPTY = 0x0000310A; //12554
    internal const int FDO_E_EDGE_ELEMENT_MISSING_FROM_TO_JUNCTION_ELEMENTS = 0x0000310B; //12555  
    internal const int FDO_E_CANNOT_REHYDRATE_NETWORK_INDEX = 0x0000310C; //12556  
    internal const int FDO_E_CANNOT_OBTAIN_ELEMENT_COUNT = 0x0000310D; //12557  
    internal const int FDO_E_TRUNCATION_NOT_ALLOWED_WHILE_EDITING = 0x0000310E; //12558  
    internal const int FDO_E_TRUNCATE_NOT_SUPPORTED = 0x0000310F; //12559
    internal const int FDO_E_INVALID_ASSOCIATION_PARAMETERS = 0x00003110; //12560  
    internal const int FDO_E_SUBTYPE_MISSING_REQUIRED_CONNECTIVITY_POLICY = 0x00003111; //12561  
    internal const int FDO_E_SUBTYPE_NOT_CONFIGURED_WITH_NETWORK_PROPERTIES = 0x00003112; //12562
    internal const int FDO_E_NETWORK_BUILD_EXTENT_DO_NOT_INTERSECT = 0x00003113; //12563
    internal const int FDO_E_DIRTY_AREA_BUILD_EXTENT_DO_NOT_INTERSECT = 0x00003114; //12564
    internal const int FDO_E_UTILITY_NETWORK_CREATION_FAILED = 0x00003115; //12565
    internal const int FDO_E_INVALID_VALUE_FOR_DOMAIN = 0x00003116; //12566
    internal const int FDO_E_SUBTYPE_IS_ALREADY_ASSIGNED_AS_NETWORK_CONTAINER = 0x00003117; //12567
    internal const int FDO_E_SUBTYPE_IS_ALREADY_ASSIGNED_AS_NETWORK_STRUCTURE = 0x00003118; //12568
    internal const int FDO_E_NO_VALID_SUBNETWORK_CONTROLLERS_FOUND = 0x00003119; //12569
    internal const int FDO_E_INVALID_CONTAINER_FEATURE_ID = 0x0000311A; //12570
    internal const int FDO_E_NO_ACTIVE_CONTAINER_FEATURE = 0x0000311B; //12571
    internal const int FDO_E_SOURCE_NOT_IN_CONTAINER_SET = 0x0000311C; //12572
    internal const int FDO_E_INVALID_SOURCE_ID = 0x0000311D; //12573
    internal const int FDO_E_SDE_USER_CANNOT_CREATE_UTILITY_NETWORK = 0x0000311E; //12574
    internal const int FDO_E_NOT_SUPPORTED_WITHOUT_ISOLATION = 0x0000311F; //12575
    /// <summary>
    /// Follows 0x311F; the block skips 0x3120 and 0x3121 (12576 and 12577).
    /// </summary>
    internal const int FDO_E_ONE_STARTING_LOCATION_ALLOWED = 0x00003122; //12578
    internal const int FDO_E_NO_CONTENT = 0x00003123; //12579
    internal const int FDO_E_INVALID_CONTENT_FEATURE_ID = 0x00003124; //12580
    internal const int FDO_E_UTILITY_NETWORK_ALPHA_TIMEOUT = 0x00003125; //12581
    internal const int FDO_E_MUST_BE_DEFAULT_VERSION = 0x00003126; //12582
    internal const int FDO_E_OS_AUTH_CANNOT_CREATE_UTILITY_NETWORK = 0x00003127; //12583
    /// <summary>
    /// Follows 0x3127; the block skips 0x3128 (12584).
    /// </summary>
    internal const int FDO_E_CANNOT_DELETE_DIRTY_SOURCE = 0x00003129; //12585
    internal const int FDO_E_ATTRIBUTE_HAS_INVALID_NETWORK_SOURCE_NAME = 0x0000312A; //12586  
    /// <summary>
    /// Follows 0x312A; the block skips 0x312B (12587).
    /// </summary>
    internal const int FDO_E_CONTAINER_HAS_CONTENT = 0x0000312C; //12588  
    internal const int FDO_E_NETWORK_INDEX_MUST_BE_DISABLED = 0x0000312D; //12589
    /// <summary>
    /// Follows 0x312D; the block skips 0x312E and 0x312F (12590 and 12591).
    /// </summary>
    internal const int FDO_E_CANNOT_DELETE_SYSTEM_REQUIRED_ITEM = 0x00003130; //12592
    internal const int FDO_E_SERVICE_TERRITORY_NAME_COLLISION = 0x00003131; //12593
    internal const int FDO_E_DATA_MODEL_DEFINITION_ERROR = 0x00003132; //12594

    internal const int BEGIN_UTILITY_NETWORK_ERROR_CODE_2 = 0x00003251; //12881
    /// <summary>
    /// With BEGIN_UTILITY_NETWORK_ERROR_CODE_2 this spans 12881 to 13154, which is 0x3362 - 0x3251
    /// + 1 = 274 values. The range includes the applock codes, and the block skips several values;
    /// the places are marked where they occur.
    /// </summary>
    internal const int END_UTILITY_NETWORK_ERROR_CODE_2 = 0x00003362; //13154

    /// <summary>
    /// First code of the second utility network block and equal to its BEGIN_ bound. The SQL
    /// parsing block (0x3201 to 0x3206) lies between this block and the first one.
    /// </summary>
    internal const int FDO_E_NO_LOOPS = 0x00003251; //12881
    internal const int FDO_E_INVALID_PHASE = 0x00003252; //12882
    internal const int FDO_E_INVALID_LIFE_CYCLE_STATUS = 0x00003253; //12883  
    internal const int FDO_E_SUBTYPE_REQUIRED_BY_UTILITY_NETWORK = 0x00003254; //12884
    internal const int FDO_E_JUNCTION_IS_ALREADY_CONTAINER_CONTENT = 0x00003255; //12885
    internal const int FDO_E_CONTENT_IS_NOT_PART_OF_ACTIVE_CONTAINER = 0x00003256; //12886
    internal const int FDO_E_DELETE_RESTRICTED_BY_UTILITY_NETWORK_ASSOCS = 0x00003257; //12887
    internal const int FDO_E_MULTIPLE_CONTROLLERS_DIFFERENT_SUBNETWORK_NAMES = 0x00003258; //12888
    internal const int FDO_E_CANNOT_DELETE_ASSOCIATION_RULE = 0x00003259; //12889  
    internal const int FDO_E_NO_STARTING_POINTS_FOUND = 0x0000325A; //12890
    internal const int FDO_E_SERVICE_TERRITORY_MUST_HAVE_Z_AND_M = 0x0000325B; //12891

    internal const int FDO_E_FEATURE_IS_ALREADY_STRUCTURE_ATTACHMENT = 0x0000325C; //12892  
    internal const int FDO_E_DUPLICATE_ASSOCIATION = 0x0000325D; //12893  
    internal const int FDO_E_CANNOT_PURGE_SUBNETWORK_CONTROLLER_BEFORE_DISABLED = 0x0000325E; //12894
    internal const int FDO_E_TIER_NAME_ALREADY_EXISTS = 0x0000325F; //12895
    internal const int FDO_E_NETWORK_CAPABILITY_ALREADY_EXISTS = 0x00003260; //12896
    internal const int FDO_E_NO_TIERS_FOUND_IN_DOMAIN_NETWORK = 0x00003261; // 12897
    internal const int FDO_E_NETWORK_SOURCE_INVALID_LAYERID = 0x00003262; //12898  
    internal const int FDO_E_SUBNETWORK_CONTROLLER_NAME_ALREADY_EXISTS = 0x00003263; // 12899
    internal const int FDO_E_DOMAIN_ALREADY_ASSIGNED_TO_ASSET_GROUP = 0x00003264; //12900
    internal const int FDO_E_DEFAULT_GEODATABASE_FOR_TRACE_LOCATIONS_REQUIRED = 0x00003265; //12901
    internal const int FDO_E_MULTIPLE_SOURCES_FROM_DIFFERENT_TIERS_FOUND = 0x00003266; //12902
    internal const int FDO_E_INVALID_ASSET_GROUP = 0x00003267; //12903
    internal const int FDO_E_INVALID_ASSET_TYPE = 0x00003268; //12904
    /// <summary>
    /// Follows 0x3268; the block skips 0x3269 (12905).
    /// </summary>
    internal const int FDO_E_EDIT_SESSION_IN_PROGRESS = 0x0000326A; //12906
    internal const int FDO_E_JSON_REQUIRED_PARAMETER_MISSING = 0x0000326B; //12907
    internal const int FDO_E_ONE_STARTING_POINT_ALLOWED_FOR_SUBTRACT = 0x0000326C; //12908
    internal const int FDO_E_INVALID_TRACE_TYPE_FOR_SUBTRACT = 0x0000326D; //12909
    internal const int FDO_E_INVALID_TRACE_TYPE_FOR_FUNCTION_BARRIERS = 0x0000326E; //12910
    internal const int FDO_E_INVALID_CATEGORY = 0x0000326F; //12911
    internal const int FDO_E_INVALID_TRACE_TYPE_FOR_PROPAGATORS = 0x00003270; //12912  
    internal const int FDO_E_INVALID_SUBNETWORK_CONTROLLER_TYPE = 0x00003271; //12913
    internal const int FDO_E_INVALID_LINE_FEATURE_DISCOVERED = 0x00003272; //12914
    internal const int FDO_E_FEATURE_HAS_NO_ASSOCIATION_ROLE = 0x00003273; //12915
    internal const int FDO_E_DIRTY_AREA_DISCOVERED_IN_SUBNETWORK = 0x00003274; //12916
    internal const int FDO_E_STARTING_POINTS_OUTSIDE_TIER = 0x00003275; //12917
    internal const int FDO_E_DOMAIN_REQUIRED_BY_UTILITY_NETWORK = 0x00003276; //12918
    internal const int FDO_E_DOMAIN_IS_USED_BY_SUBTYPE = 0x00003277; //12919
    internal const int FDO_E_MUST_BE_VERSIONED = 0x00003278; //12920
    internal const int FDO_E_SUBTYPE_CODE_EXCEEDED = 0x00003279; //12921
    internal const int FDO_E_DOMAIN_VALUE_EXCEEDED = 0x0000327A; //12922
    internal const int FDO_E_FIELD_IN_NETWORK_ATTRIBUTE_CANNOT_BE_DELETED = 0x0000327B; //12923
    internal const int FDO_E_INVALID_TERMINAL_NAME = 0x0000327C; //12924
    internal const int FDO_E_UPSTREAM_TERMINAL_ERROR_FOR_DIRECTIONAL_MODEL = 0x0000327D; // 12925
    internal const int FDO_E_INVALID_TERMINAL_CONFIGURATION_NAME = 0x0000327E; //12926
    internal const int FDO_E_MAX_TERMINALS = 0x0000327F; //12927
    internal const int FDO_E_SUBTYPE_NOT_CONFIGURED_WITH_TERMINAL_CONFIGURATIONS = 0x00003280; //12928
    internal const int FDO_E_ONE_STARTING_POINT_ALLOWED_FOR_OVERLAPS = 0x00003281; //12929
    /// <summary>
    /// Follows 0x3281; the block skips 0x3282 (12930).
    /// </summary>
    internal const int FDO_E_MIN_TERMINALS = 0x00003283; //12931
    internal const int FDO_E_SUBNETWORK_INVALID_CHARACTER = 0x00003284; //12932
    internal const int FDO_E_SUBNETWORK_RELATED_INVALID_NAME = 0x00003285; //12933
    /// <summary>
    /// Follows 0x3285; the block skips 0x3286 (12934).
    /// </summary>
    internal const int FDO_E_DUPLICATE_CONFIGURATION_NAME_FOUND = 0x00003287; //12935
    internal const int FDO_E_INVALID_SUBNETWORK_CONTROLLER_FOR_DOMAIN_NETWORK_TIERS = 0x00003288; //12936
    /// <summary>
    /// Follows 0x3288; the block skips 0x3289 (12937).
    /// </summary>
    internal const int FDO_E_TIER_DOES_NOT_EXIST = 0x0000328A; //12938
    /// <summary>
    /// Follows 0x328A; the block skips 0x328B (12939).
    /// </summary>
    internal const int FDO_E_MUST_SELECT_LINE_FEATURE = 0x0000328C; //12940
    internal const int FDO_E_DEVICE_MUST_BE_CONNECTED_TO_LINE = 0x0000328D; //12941
    internal const int FDO_E_DIFFERENT_TIER_TOPOLOGY_TYPES_IN_A_SUBNETWORK = 0x0000328E; //12942
    internal const int FDO_E_INCONSISTENT_SUBNETWORK_NAME = 0x0000328F; //12943
    internal const int FDO_E_SUBNETWORK_NAME_ALREADY_EXISTS = 0x00003290; //12944
    internal const int FDO_E_DISJOINT_SUBNETWORK_DISCOVERED = 0x00003291; //12945
    internal const int FDO_E_SUBNETWORK_TAP_IS_MIDSPAN_TO_MULTIPLE_LINES = 0x00003292; //12946
    internal const int FDO_E_INVALID_DEVICE_FEATURE_DISCOVERED = 0x00003293; //12947
    internal const int FDO_E_INVALID_PARENT_SUBNETWORK = 0x00003294; //12948
    internal const int FDO_E_INVALID_TERMINAL_ID = 0x00003295; //12949
    internal const int FDO_E_UPSTREAM_TERMINAL_NOT_SUPPORTED = 0x00003296; //12950
    internal const int FDO_E_DOWNSTREAM_TERMINAL_NOT_SUPPORTED = 0x00003297; //12951
    internal const int FDO_E_INVALID_TRACE_TYPE_FOR_KNN = 0x00003298; //12952
    internal const int FDO_E_ONE_STARTING_POINT_ALLOWED_FOR_KNN = 0x00003299; //12953
    internal const int FDO_E_STARTING_POINTS_NOT_SUPPORTED_ON_LINES_FOR_KNN = 0x0000329A; //12954

    internal const int FDO_E_INVALID_TRACE_TYPE_FOR_SUBNETWORK_NAME = 0x0000329B; //12955
    internal const int FDO_E_SUMMARY_ATTRIBUTE_NOT_FOUND = 0x0000329C; //12956
    internal const int FDO_E_SUMMARY_ATTRIBUTE_USED_FOR_MULTIPLE_SUMMARIES = 0x0000329D; //12957
    internal const int FDO_E_UNSUPPORTED_FUNCTION_FOR_NETWORK_ATTRIBUTE = 0x0000329E; //12958
    internal const int FDO_E_NO_SUMMARY_ATTRIBUTE_FOUND_FOR_SELECTED_TYPE = 0x0000329F; //12959
    internal const int FDO_E_JSON_REQUIRED_RESPONSE_PAYLOAD_MISSING = 0x000032A0; //12960
    internal const int FDO_E_INCONSISTENT_PARENT_SUBNETWORK_NAME = 0x000032A1; //12961
    internal const int FDO_E_PORTAL_CONNECTION_SIGN_IN_ERROR = 0x000032A2; //12962
    internal const int FDO_E_FEATURE_DOES_NOT_HAVE_RULE = 0x000032A3; //12963
    internal const int FDO_E_PROPAGATED_ATTRIBUTE_NOT_FOUND = 0x000032A4; //12964
    internal const int FDO_E_SUBNETWORK_DEFINITION_CANNOT_HAVE_MORE_THAN_ONE_PROPAGATOR = 0x000032A5; //12965
    internal const int FDO_E_PARENT_TIER_DOES_NOT_CONTAIN_ASSETGROUP_ASSETTYPE = 0x000032A6; //12966
    internal const int FDO_E_DEVICE_MUST_HAVE_MORE_THAN_ONE_TERMINAL = 0x000032A7; //12967
    internal const int FDO_E_ONE_STARTING_POINT_FOR_LOCAL_FUNCTION_BARRIERS = 0x000032A8; //12968
    internal const int FDO_E_SHORTEST_PATH_STARTING_POINTS = 0x000032A9; //12969
    internal const int FDO_E_NOT_ALLOWED_AS_SUBNETWORK_NAME = 0x000032AA; //12970

    /// <summary>
    /// Follows 0x32AA; the block skips 0x32AB (12971).
    /// </summary>
    internal const int FDO_E_INVALID_ASSOCIATION_TYPE = 0x000032AC; //12972

    internal const int FDO_E_CANNOT_EXPORT_SUBNETWORK_WITH_DISABLED_SUBNETWORK_CONTROLLER = 0x000032AD; //12973

    /// <summary>
    /// Follows 0x32AD; the block skips 0x32AE (12974).
    /// </summary>
    internal const int FDO_E_INVALID_TERMINAL_CONFIGURATION_ID = 0x000032AF; //12975

    internal const int FDO_E_PARTITIONED_NETWORK_SUBNETWORK_CONTROLLER_REQUIREMENTS = 0x000032B0; //12976

    internal const int FDO_E_INVALID_DOMAIN_NETWORK = 0x000032B1; //12977 

    internal const int FDO_E_SUBNETWORK_CONTROLLERS_ARE_ONLY_SUPPORTED_FOR_DEVICE_AND_JUNCTION_OBJECT_CLASSES = 0x000032B2; //12978

    internal const int FDO_E_SUBTYPE_DOES_NOT_SUPPORT_SUBNETWORK_CONTROLLER = 0x000032B3; //12979

    internal const int FDO_E_SUBNETWORK_CONTROLLER_FEATURES_CANNOT_BE_DELETED = 0x000032B4; //12980

    internal const int FDO_E_ONE_OR_MORE_SUBNETWORKS_FAILED_TO_UPDATE = 0x000032B5; //12981
    internal const int FDO_E_INVALID_COMBINATION_OF_ARGUMENTS = 0x000032B6; //12982
    internal const int FDO_E_NO_SUBNETWORK_NAME = 0x000032B7; //12983

    internal const int FDO_E_INVALID_PROPAGATOR_FUNCTION_FOR_SUBSTITUTION = 0x000032B8; //12984
    internal const int FDO_E_INVALID_SUBSTITUTION_FOR_PROPAGATED_ATTRIBUTE = 0x000032B9; //12985
    internal const int FDO_E_ATTRIBUTE_HAS_MULTIPLE_ASSIGNMENTS_ON_SAME_CLASS = 0x000032BA; //12986
    internal const int FDO_E_FIELD_IS_ASSIGNED_TO_MULTIPLE_NETWORK_ATTRIBUTES = 0x000032BB; //12987
    internal const int FDO_E_SUBNETWORK_FIELD_ALREADY_EXISTS = 0x000032BC; //12988
    internal const int FDO_E_INVALID_SUBNETWORK_DIAGRAM_TEMPLATE = 0x000032BD; //12989

    internal const int FDO_E_INVALID_TIER_RANK = 0x000032BE; //12990

    internal const int FDO_E_TIERGROUP_NAME_ALREADY_EXISTS = 0x000032BF; //12991

    internal const int FDO_E_INCONSISTENT_CONTROLLER_ASSETGROUP_ASSETTYPE = 0x000032C0; //12992

    internal const int FDO_E_VALIDATE_CONSISTENCY = 0x000032C1; // 12993

    internal const int FDO_E_DOMAIN_NETWORK_DOES_NOT_EXIST = 0x000032C2; //12994
    internal const int FDO_E_DOMAIN_NETWORK_NAME_LENGTH_LIMIT = 0x000032C3; //12995
    internal const int FDO_E_DOMAIN_NETWORK_NAME_INVALID_CHAR = 0x000032C4; //12996
    internal const int FDO_E_DOMAIN_NETWORK_NAME_ALREADY_EXISTS = 0x000032C5; //12997
    internal const int FDO_E_OPERATION_NOT_SUPPORTED_UTILITY_NETWORK = 0x000032C6; //12998

    internal const int FDO_E_INVALID_CATEGORY_FOUND = 0x000032C7; //12999

    internal const int FDO_E_NO_ASSOCIATION_TYPE_SPECIFIED = 0x000032C8; //13000

    internal const int FDO_E_FEATURE_TERMINAL_IS_ALREADY_ASSOCIATED = 0x000032C9; //13001

    internal const int FDO_E_SUBNETWORK_MANAGEMENT_SUBSYSTEM_INCONSISTENCY = 0x000032CA; // 13002
    internal const int FDO_E_OPERATION_NOT_SUPPORTED_IN_CLIENT_SERVER = 0x000032CB; //13003  
    internal const int FDO_E_OPERATION_NOT_SUPPORTED_IN_FEATURE_SERVICE = 0x000032CC; //13004
    internal const int FDO_E_GUID_NOT_FOUND = 0x000032CD; //13005  
    internal const int FDO_E_NO_RULES_FOUND = 0x000032CE; //13006  
    internal const int FDO_E_CONTAINER_SPLIT_POLICY_ERROR = 0x000032CF; //13007
    internal const int FDO_E_MAX_TIERS = 0x000032D0; //13008  
    internal const int FDO_E_INCONSISTENT_NEIGHBORING_SUBNETWORKS = 0x000032D1; //13009
    internal const int FDO_E_INVALID_RULES_EXIST = 0x000032D2; //13010  
    internal const int FDO_E_NO_NEW_RULES_ENTERED = 0x000032D3; //13011
    internal const int FDO_E_INVALID_SUBNETWORK_NAME = 0x000032D4; //13012
    internal const int FDO_E_FILTER_BARRIER_REQUIRED_FOR_ISOLATION_TRACE = 0x000032D5; // 13013
    internal const int FDO_E_INVALID_TRACE_TYPE = 0x000032D6; //13014
    internal const int FDO_E_USER_IDENTITY_LONGER_THAN_MAX_LENGTH = 0x000032D7; //13015
    internal const int FDO_E_RULE_TYPE_ROLE_TYPE_MISMATCH = 0x000032D8; //13016
    internal const int FDO_E_NON_VERSIONED_FOR_ONLY_GENERATE_ERRORS = 0x000032D9; //13017
    internal const int FDO_E_ASSET_TYPE_MUST_HAVE_DOMAIN = 0x000032DA; //13018
    internal const int FDO_E_RULE_DOES_NOT_SATISFY_RULE_RESTRICTIONS = 0x000032DB; //13019
    internal const int FDO_E_INVALID_JUNCTION_FEATURE_DISCOVERED = 0x000032DC; //13020
    internal const int FDO_E_INVALID_JUNCTION_OBJECT_DISCOVERED = 0x000032DD; //13021
    internal const int FDO_E_INVALID_EDGE_OBJECT_DISCOVERED = 0x000032DE; //13022
    internal const int FDO_E_TERMINAL_CONFIGURATION_HAS_INVALID_USAGE_TYPE = 0x000032DF; //13023
    internal const int FDO_E_INVALID_CONFIGURATION_FOR_CONTROLLER_TRACE = 0x000032E0; //13024
    internal const int FDO_E_INVALID_PERCENT_ALONG_VALUE = 0x000032E1; //13025
    internal const int FDO_E_NOT_SUPPORT_MIDSPAN_WITH_TERMINAL = 0x000032E2; //13026
    internal const int FDO_E_COINCIDENT_MIDSPAN_ASSOCIATION_FOUND = 0x000032E3; //13027
    internal const int FDO_E_SUPPORT_MIDSPAN_ONLY_ON_ANY_VERTEX = 0x000032E4; //13028
    internal const int FDO_E_COINCIDENT_FROM_TO_ASSOCIATION_FOUND = 0x000032E5; //13029
    internal const int FDO_E_NO_PORTAL_PRIVILEGE = 0x000032E6; //13030
    internal const int FDO_E_SUBNETWORK_CONTROLLER_FEATURES_ASSETGROUP_ASSETTYPE_CANNOT_BE_EDITED = 0x000032E7; // 13031
    internal const int FDO_E_UNLOCATABLE_OBJECTS_DISCOVERED = 0x000032E8; //13032  
    internal const int FDO_E_VALID_PATH_INVALID_FORMAT = 0x000032E9; //13033
    internal const int FDO_E_DUPLICATE_PATHS_FOUND = 0x000032EA; //13034
    internal const int FDO_E_INVALID_TERMINAL_NAME_LENGTH = 0x000032EB; //13035  
    internal const int FDO_E_DUPLICATE_TERMINAL_PAIR_VALUE_FOUND = 0x000032EC; //13036
    internal const int FDO_E_SUBNETWORK_NOT_DIRTY = 0x000032ED; //13037
    internal const int FDO_E_INVALID_ATTRIBUTE_ID = 0x000032EE; //13038
    internal const int FDO_E_VALIDATE_ENGINE_REQUIRES_REEXECUTION = 0x000032EF; //13039
    internal const int FDO_E_TRACECONFIG_INVALID_CHARACTER = 0x000032F0; //13040
    internal const int FDO_E_ASSOCIATION_TYPE_CANNOT_HAVE_TERMINALS = 0x000032F1; //13041
    internal const int FDO_E_NETWORK_SOURCE_CANNOT_HAVE_TERMINALS = 0x000032F2; //13042
    internal const int FDO_E_CANNOT_UPDATE_PERCENTALONG = 0x000032F3; //13043

    // Applock errors
    internal const int FDO_E_SESSION_APPLOCK_IN_PROGRESS = 0x000032F4; //13044
    /// <summary>
    /// Both applock codes, 0x32F4 and 0x32F5, lie inside the second utility network range, as do
    /// FDO_E_APPLOCK_TYPE_CHANGE at 0x3302 and FDO_E_SUBNETWORK_APPLOCK_IN_PROGRESS at 0x3335.
    /// </summary>
    internal const int FDO_E_TRANSACTION_APPLOCK_IN_PROGRESS = 0x000032F5; //13045

    internal const int FDO_E_SUBNETWORK_HAS_BEEN_DELETED = 0x000032F6; //13046
    internal const int FDO_E_CANNOT_EXPORT_DIRTY_SUBNETWORK = 0x000032F7; //13047
    internal const int FDO_E_CANNOT_EXPORT_INVALID_SUBNETWORK = 0x000032F8; //13048

    internal const int FDO_E_SERVICE_TERRITORY_OBJECT_ID_SIZE_MUST_MATCH = 0x000032F9; // 13049

    /// <summary>
    /// Follows 0x32F9; the block skips six values, 0x32FA to 0x32FF (13050 to 13055).
    /// </summary>
    internal const int FDO_E_NETWORK_VERSION_DOES_NOT_SUPPORT_TRACE_CONFIG = 0x00003300; // 13056

    internal const int FDO_E_NETWORK_VERSION_DOES_NOT_SUPPORT_TELECOM_DOMAIN_NETWORKS = 0x00003301; // 13057

    internal const int FDO_E_APPLOCK_TYPE_CHANGE = 0x00003302; // 13058

    internal const int FDO_E_NO_STOPPING_POINTS_FOUND = 0x00003303; //13059
    internal const int FDO_E_PATH_NOT_FOUND = 0x00003304; //13060

    internal const int FDO_E_NO_TELECOM_DOMAIN_NETWORK_DISCOVERED = 0x00003305; // 13061

    internal const int FDO_E_SUBCIRCUIT_NOT_PART_OF_PROVIDER_CIRCUIT = 0x00003306; // 13062

    internal const int FDO_E_CIRCUIT_NAME_IS_REQUIRED = 0x00003307; // 13063
    internal const int FDO_E_SUBCIRCUIT_NAME_IS_REQUIRED = 0x00003308; // 13064
    internal const int FDO_E_SUBCIRCUIT_NOT_FOUND = 0x00003309; //13065
    internal const int FDO_E_CIRCUIT_LOCATION_NOT_FOUND = 0x0000330A; //13066
    internal const int FDO_E_CIRCUIT_SECTION_NOT_FOUND = 0x0000330B; // 13067

    internal const int FDO_E_LEVELS_MUST_MATCH_GROUPS = 0x0000330C; // 13068
    internal const int FDO_E_GROUP_HAS_INVALID_LEVEL = 0x0000330D; //13069
    internal const int FDO_E_CAPACITY_MUST_BE_EMPTY_AT_LOWEST_LEVEL = 0x0000330E; //13070
    internal const int FDO_E_CAPACITIES_MUST_MATCH_LABELS = 0x0000330F; //13071

    internal const int FDO_E_INVALID_TELECOM_FOREIGN_KEY_VALUE = 0x00003310; // 13072

    internal const int FDO_E_INVALID_LAST_UNIT = 0x00003311; // 13073

    internal const int FDO_E_CIRCUIT_LOCATION_CATEGORY_NOT_SUPPORTED = 0x00003312; // 13074

    internal const int FDO_E_INVALID_UNIT_ID = 0x00003313; // 13075
    internal const int FDO_E_UNIT_ID_OVERLAP = 0x00003314; //13076

    internal const int FDO_E_OPERATION_ONLY_SUPPORTS_TELECOM_DOMAIN_NETWORK = 0x00003315; // 13077

    internal const int FDO_E_CANNOT_DELETE_ASSET_TYPE = 0x00003316; // 13078

    internal const int FDO_E_INVALID_TELECOM_DOMAIN_NETWORK = 0x00003317; // 13079

    internal const int FDO_E_CIRCUIT_NAME_INVALID_CHARACTER = 0x00003318; // 13080

    internal const int FDO_E_SUBCIRCUIT_NAME_INVALID_CHARACTER = 0x00003319; // 13081

    internal const int FDO_E_CIRCUIT_NOT_FOUND = 0x0000331A; // 13082

    /// <summary>
    /// Follows 0x331A; the block skips 0x331B (13083).
    /// </summary>
    internal const int FDO_E_CIRCUIT_ALREADY_EXISTS = 0x0000331C; // 13084

    internal const int FDO_E_CIRCUIT_SECTION_ALREADY_EXISTS = 0x0000331D; // 13085

    internal const int FDO_E_SUBCIRCUIT_ALREADY_EXISTS = 0x0000331E; // 13086

    internal const int FDO_E_ERROR_CREATING_LOG_FILE = 0x0000331F; // 13087

    internal const int FDO_E_SUBCIRCUIT_ALREADY_CONSUMED = 0x00003320; // 13088

    internal const int FDO_E_CONNECTIVITY_CONFLICT = 0x00003321; // 13089

    internal const int FDO_E_ASSOCIATION_NOT_FOUND = 0x00003322; // 13090

    internal const int FDO_E_OBJECT_NOT_IN_UNIT_CONTAINER = 0x00003323; // 13091

    internal const int FDO_E_COLOR_SCHEME_NAME_ALREADY_EXISTS = 0x00003324; //13092
    internal const int FDO_E_MISSING_UNIT_RELATED_COLUMNS_FROM_CSV = 0x00003325; // 13093
    internal const int FDO_E_SUBCIRCUIT_BEING_CONSUMED = 0x00003326; // 13094
    internal const int FDO_E_CIRCUIT_SECTION_NO_STARTSTOP_SUBCIRCUIT_DATA = 0x00003327; // 13095

    /// <summary>
    /// Follows 0x3327; the block skips 0x3328 (13096).
    /// </summary>
    internal const int FDO_E_MULTIPLE_PATHS_FOUND = 0x00003329; // 13097

    internal const int FDO_E_ONE_OR_MORE_CIRCUITS_FAILED_TO_VERIFY = 0x0000332A; // 13098

    internal const int FDO_E_COLOR_SCHEME_NOT_FOUND = 0x0000332B; // 13099

    internal const int FDO_E_LEVEL_NOT_FOUND = 0x0000332C; // 13100

    internal const int FDO_E_CIRCUIT_LOCATION_ALREADY_USED = 0x0000332D; // 13101

    internal const int FDO_E_CIRCUIT_CANNOT_CHANGE_IS_SECTIONED = 0x0000332E; // 13102

    internal const int FDO_E_INVALID_DELIMITER_ERROR = 0x0000332F; // 13103

    internal const int FDO_E_MAX_CAPACITY_MUST_MATCH_LABELS = 0x00003330; // 13104

    internal const int FDO_E_DIVIDE_NUM_UNITS_MISMATCH = 0x00003331; // 13105

    internal const int FDO_E_UNITS_MUST_BE_CONSECUTIVE_TO_COMBINE = 0x00003332; // 13106

    internal const int FDO_E_DIFFERENT_ATTRIBUTE_VALUES_CANNOT_BE_COMBINED = 0x00003333; // 13107

    internal const int FDO_E_INVALID_FIRST_UNIT = 0x00003334; // 13108

    internal const int FDO_E_SUBNETWORK_APPLOCK_IN_PROGRESS = 0x00003335; // 13109

    internal const int FDO_E_CIRCUIT_NONSECTIONED_SECTIONS_DATA_PRESENT = 0x00003336; // 13110

    internal const int FDO_E_CIRCUIT_SECTIONED_NONSECTION_DATA_PRESENT = 0x00003337; // 13111

    internal const int FDO_E_CIRCUIT_DUPLICATE_SECTIONS = 0x00003338; // 13112

    internal const int FDO_E_CIRCUIT_DUPLICATE_SUBCIRCUITS = 0x00003339; // 13113

    internal const int FDO_E_CIRCUIT_SECTION_ID_REQUIRED = 0x0000333A; // 13114

    internal const int FDO_E_CIRCUIT_PROVIDER_CIRCUIT_DIRTY = 0x0000333B; // 13115

    internal const int FDO_E_CIRCUIT_PROVIDER_CIRCUIT_INVALID = 0x0000333C; // 13116

    internal const int FDO_E_CIRCUIT_CANNOT_CONSUME_OWN_SUBCIRCUIT = 0x0000333D; // 13117

    internal const int FDO_E_CLUSTER_KEYS_DISABLED = 0x0000333E; // 13118

    internal const int FDO_E_SERVICE_TERRITORY_ALREADY_ASSIGNED = 0x0000333F; // 13119

    internal const int FDO_E_DEFAULT_VERSION_BEING_MODIFIED = 0x00003340; // 13120

    /// <summary>
    /// Follows 0x3340; the block skips six values, 0x3341 to 0x3346 (13121 to 13126).
    /// </summary>
    internal const int FDO_E_INCORRECT_CIRCUIT_TYPE = 0x00003347; // 13127
    internal const int FDO_E_INCORRECT_SECTION_TYPE = 0x00003348; // 13128
    internal const int FDO_E_OPERATION_NOT_SUPPORTED_ON_TELECOM_DOMAIN_NETWORK = 0x00003349; // 13129

    internal const int FDO_E_INVALID_SECTION_ORDER = 0x0000334A; // 13130
    internal const int FDO_E_INCONSISTENT_SECTION_ORDER = 0x0000334B; //13131

    internal const int FDO_E_CIRCUIT_LOCATION_NOT_SUPPORTED = 0x0000334C; // 13132
    internal const int FDO_E_CIRCUIT_LOCATION_CONNECTED_ON_BOTH_SIDES = 0x0000334D; // 13133
    internal const int FDO_E_CIRCUIT_NOT_DIRTY = 0x0000334E; // 13134
    internal const int FDO_E_COLOR_SET_NAME_EXCEEDS_MAX_LENGTH = 0x0000334F; // 13135
    internal const int FDO_E_COLOR_CODE_NAME_EXCEEDS_MAX_LENGTH = 0x00003350; // 13136
    internal const int FDO_E_COLOR_CODE_LABEL_EXCEEDS_MAX_LENGTH = 0x00003351; // 13137
    internal const int FDO_E_COLOR_CODE_HEXCODE_INVALID = 0x00003352; // 13138
    internal const int FDO_E_INVALID_COLOR_SET = 0x00003353; // 13139
    internal const int FDO_E_COLOR_SET_REQUIRED = 0x00003354; // 13140
    internal const int FDO_E_INVALID_COLOR_CODE = 0x00003355; // 13141
    internal const int FDO_E_LABEL_NOT_IN_COLOR_SET = 0x00003356; // 13142
    internal const int FDO_E_MAX_WAVELENGTHS = 0x00003357; // 13143
    internal const int FDO_E_WAVELENGTH_SCHEME_NAME_ALREADY_EXISTS = 0x00003358; // 13144
    internal const int FDO_E_WAVELENGTH_NAME_ALREADY_EXISTS = 0x00003359; // 13145
    internal const int FDO_E_WAVELENGTH_NAME_LONGER_THAN_MAX = 0x0000335A; // 13146
    internal const int FDO_E_INVALID_LOCATION_TYPE = 0x0000335B; // 13147
    internal const int FDO_E_WAVELENGTH_NAME_CHARACTERS = 0x0000335C; // 13148
    internal const int FDO_E_CANNOT_CHANGE_SCHEMA_WITH_DATA = 0x0000335D; // 13149
    internal const int FDO_E_WAVELENGTH_SCHEME_NOT_FOUND = 0x0000335E; // 13150
    internal const int FDO_E_MULTIPLE_WAVELENGTH_SCHEMES_FOUND = 0x0000335F; // 13151
    internal const int FDO_E_INVALID_WAVELENGTH_SPECIFICATION = 0x00003360; // 13152
    internal const int FDO_E_INVALID_PROPAGATOR_SPECIFICATION = 0x00003361; // 13153

    /// <summary>
    /// Last code of the second utility network block and equal to END_UTILITY_NETWORK_ERROR_CODE_2.
    /// A new code at 0x3363 needs that bound moved.
    /// </summary>
    internal const int FDO_E_PATH_NOT_FOUND_BY_CIRCUIT_LOCATION = 0x00003362; // 13154

    // ParcelFabric errors
    internal const int BEGIN_PARCEL_FABRIC_ERROR_CODE_1 = 0x00003501; //13569
    /// <summary>
    /// With BEGIN_PARCEL_FABRIC_ERROR_CODE_1 this spans 13569 to 13614, which is 46 codes, all
    /// declared from 0x3501 to 0x352E.
    /// </summary>
    internal const int END_PARCEL_FABRIC_ERROR_CODE_1 = 0x0000352E; //13614    

    internal const int FDO_E_PARCEL_DATASET_INVALID_NAME = 0x00003501; //13569
    internal const int FDO_E_PARCEL_DATASETS_NOT_SUPPORTED_IN_RELEASE = 0x00003502; //13570
    internal const int FDO_E_PARCEL_DATASET_ALREADY_EXISTS = 0x00003503; //13571
    internal const int FDO_E_PARCEL_DATASET_SCHEMA_CORRUPTION = 0x00003504; //13572
    internal const int FDO_E_PARCEL_DATASET_MISSING_SYSTEM_TABLE = 0x00003505; //13573
    internal const int FDO_E_PARCEL_DATASET_DATA_CORRUPTION = 0x00003506; //13574
    internal const int FDO_E_PARCEL_DATASET_XML_PARSER_NOT_FOUND = 0x00003507; //13575
    internal const int FDO_E_PARCEL_DATASET_DATUM_MISMATCH = 0x00003508; //13576
    internal const int FDO_E_PARCEL_DATASET_OPERATION_CANCELLED = 0x00003509; //13577
    internal const int FDO_E_PARCEL_DATASET_ALREADY_UPGRADED = 0x0000350A; //13578
    internal const int FDO_E_PARCEL_CREATING_FEATURECLASSES = 0x0000350B; //13579
    internal const int FDO_E_SDE_DBMS_ADMIN_CANNOT_CREATE_PARCEL_DATASET = 0x0000350C; //13580
    internal const int FDO_E_OS_AUTH_CANNOT_CREATE_PARCEL_DATASET = 0x0000350D; //13581
    internal const int FDO_E_PARCEL_DATASET_CANNOT_DELETE = 0x0000350E; //13582
    /// <summary>
    /// Written with a lower-case digit, 0x0000350f; the value is the same as 0x350F, 13583, and
    /// keeps the run unbroken.
    /// </summary>
    internal const int FDO_E_FEATURE_DATASET_ALREADY_CONTAINS_PARCEL_DATASET = 0x0000350f; //13583
    internal const int FDO_E_PARCEL_TOPOLOGY_ALREADY_ENABLED = 0x00003510; //13584
    internal const int FDO_E_PARCEL_TOPOLOGY_ALREADY_DISABLED = 0x00003511; //13585
    internal const int FDO_E_PARCEL_DATASET_TOPOLOGY_DISABLED = 0x00003512; //13586
    internal const int FDO_E_PARCEL_RECORD_NOT_FOUND = 0x00003513; //13587
    internal const int FDO_E_PARCEL_TYPE_NOT_FOUND = 0x00003514; //13588
    internal const int FDO_E_PARCEL_FEATURES_NOT_FOUND = 0x00003515; //13589
    internal const int FDO_E_PARCEL_TOO_MANY_FEATURES = 0x00003516; //13590
    internal const int FDO_E_PARCEL_FEATURE_CLASS_ID_NOT_FOUND_IN_METADATA = 0x00003517; //13591
    internal const int FDO_E_PARCEL_READONLY_RULE = 0x00003518; //13592
    internal const int FDO_E_PARCEL_TYPE_CANNOT_REMOVE_FROM_TOPOLOGY = 0x00003519; //13593
    internal const int FDO_E_PARCEL_SELECTED_PARCELS_ALREADY_HISTORIC = 0x0000351A; //13594
    internal const int FDO_E_PARCEL_SELECTED_PARCELS_ALREADY_CURRENT = 0x0000351B; //13595
    internal const int FDO_E_PARCEL_SELECTED_SOURCE_PARCEL_FEATURES_INVALID = 0x0000351C; //13596
    internal const int FDO_E_PARCEL_TOPOLOGY_DATASET_CANNOT_DELETE = 0x0000351D; //13597
    internal const int FDO_E_PARCEL_TYPE_NAME_ALREADY_USED = 0x0000351E; //13598
    internal const int FDO_E_PARCEL_DATASET_NOT_SUPPORTED_BY_DBMS_VERSION = 0x0000351F; //13599
    internal const int FDO_E_PARCEL_DATASET_NOT_SUPPORTED_BY_DBMS = 0x00003520; //13600
    internal const int FDO_E_PARCEL_TYPE_CANNOT_ADD_TO_TOPOLOGY = 0x00003521; //13601
    internal const int FDO_E_PARCEL_FIELD_NOT_MATCH_REQUIREMENTS = 0x00003522; //13602
    internal const int FDO_E_PARCEL_DATASET_NOT_SUPPORTED_WITHOUT_ISOLATION = 0x00003523; //13603
    internal const int FDO_E_PARCEL_POINT_FEATURE_HAS_INVALID_COORDINATE_ATTRIBUTES = 0x00003524; //13604
    internal const int FDO_E_PARCEL_LSA_ENGINE_FAILED = 0x00003525; //13605
    internal const int FDO_E_PARCEL_LSA_MAX_ITERATIONS_EXCEEDED = 0x00003526; //13606
    internal const int FDO_E_PARCEL_LSA_NO_POINT_INFO_FOUND_FOR_INPUT_FEATURES = 0x00003527; //13607
    internal const int FDO_E_PARCEL_LSA_NO_MEASUREMENT_INFO_FOUND_FOR_INPUT_FEATURES = 0x00003528; //13608
    internal const int FDO_E_PARCEL_UNSUPPORTED_SCHEMA_VERSION = 0x00003529; //13609
    internal const int FDO_E_PARCEL_ONLY_PARCELTYPE_FEATURECLASSES_ALLOWED = 0x0000352A; //13610
    internal const int FDO_E_PARCEL_REQUIRED_DATASET_CANNOT_DELETE = 0x0000352B; //13611
    internal const int FDO_E_PARCEL_TOPOLOGY_NOT_ENABLED = 0x0000352C; //13612
    internal const int FDO_E_PARCEL_FABRIC_BEFORE_VERSION5 = 0x0000352D; //13613
    /// <summary>
    /// Last code of the parcel fabric block and equal to END_PARCEL_FABRIC_ERROR_CODE_1.
    /// </summary>
    internal const int FDO_E_PARCEL_EDITOR_TRACKING_NOT_ENABLED = 0x0000352E; //13614

    // SQL parsing errors
    internal const int BEGIN_SQL_PARSING_ERROR_CODE = 0x00003201; //12801
    /// <summary>
    /// With BEGIN_SQL_PARSING_ERROR_CODE this spans 12801 to 12806, six codes. Although declared
    /// after the parcel fabric block, these values lie between the first utility network block
    /// (ending 12594) and the second (starting 12881).
    /// </summary>
    internal const int END_SQL_PARSING_ERROR_CODE = 0x00003206; //12806

    internal const int FDO_E_SQL_NOT_SUPPORTED = 0x00003201; //12801
    internal const int FDO_E_SQL_SYNTAX_ERROR = 0x00003202; //12802
    internal const int FDO_E_SQL_SEMANTIC_ERROR = 0x00003203; //12803
    internal const int FDO_E_SQL_INVALID_TABLE_NAME = 0x00003204; //12804
    internal const int FDO_E_SQL_INVALID_FIELD_NAME = 0x00003205; //12805
    internal const int FDO_E_SQL_UNSAFE_EXPRESSION = 0x00003206; //12806

    // NETWORK DIAGRAM ERROR CODES
    internal const int BEGIN_NETWORK_DIAGRAM_ERROR_CODE = 0x00000A51; //2641
    /// <summary>
    /// With BEGIN_NETWORK_DIAGRAM_ERROR_CODE this spans 2641 to 2683, which is 43 codes from 0xA51
    /// to 0xA7B. Numerically the block sits between the row block (ending 2395) and the feature
    /// block (starting 4097), though it is declared near the end.
    /// </summary>
    internal const int END_NETWORK_DIAGRAM_ERROR_CODE = 0x00000A7B; //2683

    /// <summary>
    /// The NETWORKDIAGRAM_E_ prefix marks this block. This code (0xA51) is distinct from
    /// FDO_E_OBJECT_IS_DELETED (0x20A) in the first general block.
    /// </summary>
    internal const int NETWORKDIAGRAM_E_OBJECT_IS_DELETED = 0x00000A51; // 2641
    internal const int NETWORKDIAGRAM_E_DIAGRAM_DATASET_ALREADY_EXISTS = 0x00000A52; // 2642
    internal const int NETWORKDIAGRAM_E_NETWORK_DIAGRAM_ALREADY_EXISTS = 0x00000A53; // 2643
    internal const int NETWORKDIAGRAM_E_DIAGRAM_TEMPLATE_ALREADY_EXISTS = 0x00000A54; // 2644
    internal const int NETWORKDIAGRAM_E_INVALID_NETWORK_DIAGRAM_NAME = 0x00000A55; // 2645
    internal const int NETWORKDIAGRAM_E_INVALID_DIAGRAM_TEMPLATE_NAME = 0x00000A56; // 2646
    internal const int NETWORKDIAGRAM_E_DIAGRAM_DATASET_CANT_BE_COPIED = 0x00000A57; // 2647
    internal const int NETWORKDIAGRAM_E_DIAGRAM_DATASET_CANT_BE_RENAMED = 0x00000A58; // 2648
    internal const int NETWORKDIAGRAM_E_DIAGRAM_DATASET_CANT_BE_DELETED = 0x00000A59; // 2649
    internal const int NETWORKDIAGRAM_E_DIAGRAM_DATASET_FAIL_TO_OPEN = 0x00000A5A; // 2650
    internal const int NETWORKDIAGRAM_E_DIAGRAM_DATASET_FAIL_TO_CREATE = 0x00000A5B; // 2651
    internal const int NETWORKDIAGRAM_E_DIAGRAM_DATASET_FAIL_TO_DELETE = 0x00000A5C; // 2652
    internal const int NETWORKDIAGRAM_E_GRID_LAYOUT_CELL_TOO_LARGE = 0x00000A5D; // 2653
    internal const int NETWORKDIAGRAM_E_GRID_LAYOUT_CELL_TOO_SMALL = 0x00000A5E; // 2654
    internal const int NETWORKDIAGRAM_E_ALGORITHM_LAYOUT_TOO_MANY_EDGES = 0x00000A5F; // 2655
    internal const int NETWORKDIAGRAM_E_ALGORITHM_LAYOUT_TOO_MANY_JUNCTIONS = 0x00000A60; // 2656
    internal const int NETWORKDIAGRAM_E_DIAGRAM_IS_NOT_CONSISTENT = 0x00000A61; // 2657
    internal const int NETWORKDIAGRAM_E_NETWORK_IS_NOT_VALID = 0x00000A62; // 2658
    internal const int NETWORKDIAGRAM_E_NO_INPUT_NETWORK_ELEMENT = 0x00000A63; // 2659
    internal const int NETWORKDIAGRAM_E_DIAGRAM_TEMPLATE_USED_BY_A_TIER = 0x00000A64; // 2660
    internal const int NETWORKDIAGRAM_E_DIAGRAM_IS_A_SYSTEM_DIAGRAM = 0x00000A65; // 2661
    internal const int NETWORKDIAGRAM_E_USER_IS_NOT_DIAGRAM_OWNER = 0x00000A66; // 2662
    internal const int NETWORKDIAGRAM_E_DIAGRAM_VERSION_DIFFERS_FROM_INPUT_SELECTION = 0x00000A67; // 2663
    internal const int NETWORKDIAGRAM_E_ROTATETREE_LAYOUT_NO_PIVOT_JUNCTION = 0x00000A68; // 2664
    internal const int NETWORKDIAGRAM_E_ALGORITHM_LAYOUT_NO_FEATURES = 0x00000A69; // 2665
    internal const int NETWORKDIAGRAM_E_NO_TEMPORARY_DIAGRAMS_TO_DELETE = 0x00000A6A; // 2666
    internal const int NETWORKDIAGRAM_E_NETWORK_DIAGRAM_NOT_FOUND = 0x00000A6B; // 2667
    internal const int NETWORKDIAGRAM_E_DIAGRAM_TEMPLATE_NOT_FOUND = 0x00000A6C; // 2668
    internal const int NETWORKDIAGRAM_E_COMPRESSION_LAYOUT_TOO_MANY_FEATURES = 0x00000A6D; // 2669
    internal const int NETWORKDIAGRAM_E_DIAGRAM_STORAGE_DISABLED = 0x00000A6E; // 2670
    internal const int NETWORKDIAGRAM_E_EXTEND_DIAGRAM_DISABLED = 0x00000A6F; // 2671
    internal const int NETWORKDIAGRAM_E_MAINRING_LAYOUT_DISJOINT_GRAPHS = 0x00000A70; // 2672
    internal const int NETWORKDIAGRAM_E_LAYOUT_RING_NOT_FOUND = 0x00000A71; // 2673
    internal const int NETWORKDIAGRAM_E_LAYOUT_OUT_OF_BOUNDS = 0x00000A72; // 2674
    internal const int NETWORKDIAGRAM_E_RELATIVEMAINLINE_LAYOUT_CLOSED_LINE = 0x00000A73; // 2675
    internal const int NETWORKDIAGRAM_E_RELATIVEMAINLINE_LAYOUT_SELF_INTERSECT = 0x00000A74; // 2676
    internal const int NETWORKDIAGRAM_E_DIAGRAM_IS_A_HISTORICAL_DIAGRAM = 0x00000A75; // 2677
    internal const int NETWORKDIAGRAM_E_CANT_ADD_ELEMENT_ALREADY_AGGREGATED = 0x00000A76; // 2678
    internal const int NETWORKDIAGRAM_E_CANT_RUN_TRACE_RULE_ON_EMPTY_DIAGRAM = 0x00000A77; // 2679
    internal const int NETWORKDIAGRAM_E_POE_LAYOUT_BUFFER_WIDTH_TOO_LARGE = 0x00000A78; // 2680
    internal const int NETWORKDIAGRAM_E_INVALID_INPUT_SELECTION = 0x00000A79; // 2681
    internal const int NETWORKDIAGRAM_E_INVALID_NAMED_TRACE_CONFIGURATION = 0x00000A7A; // 2682
    internal const int NETWORKDIAGRAM_E_UNSUPPORTED_DIAGRAM_TEMPLATE_DEFINITION = 0x00000A7B; // 2683

    // ATTRIBUTE RULE ERROR CODES
    internal const int BEGIN_ATTRIBUTE_RULE_ERROR_CODE = 0x00003711; //14081
    /// <summary>
    /// With BEGIN_ATTRIBUTE_RULE_ERROR_CODE this spans 0x3711 to 0x3755, which is 0x45 = 69 codes,
    /// all declared with none skipped.
    /// </summary>
    internal const int END_ATTRIBUTE_RULE_ERROR_CODE = 0x00003755; //14149

    /// <summary>
    /// First attribute rule code and equal to BEGIN_ATTRIBUTE_RULE_ERROR_CODE; each following code
    /// adds one, up to 0x3755.
    /// </summary>
    internal const int FDO_E_INVALID_ATTRIBUTE_RULE = 0x00003711;  //14081
    internal const int FDO_E_ATTRIBUTE_RULE_FIELD_NOT_FOUND = 0x00003712;  //14082
    internal const int FDO_E_ATTRIBUTE_RULE_SUBTYPE_NOT_FOUND = 0x00003713;  //14083
    internal const int FDO_E_FIELD_TYPE_NOT_SUPPORTED_BY_ARCADE_SCRIPT = 0x00003714;  //14084
    internal const int FDO_E_FAILED_TO_EVALUATE_ARCADE_EXPRESSION = 0x00003715;  //14085
    internal const int FDO_E_VIOLATED_ATTRIBUTE_CONSTRAINT_RULE = 0x00003716;  //14086
    internal const int FDO_E_ATTRIBUTE_RULE_NOT_FOUND = 0x00003717;  // 14087
    internal const int FDO_E_DUPLICATE_ATTRIBUTE_RULE_NAME_FOUND = 0x00003718;  // 14088
    internal const int FDO_E_ATTRIBUTE_RULE_TYPE_REQUIRES_FIELD = 0x00003719;  // 14089
    internal const int FDO_E_ATTRIBUTE_RULE_TYPE_CANNOT_SUPPORT_DELETE = 0x0000371A;  // 14090
    internal const int FDO_E_ATTRIBUTE_RULE_TYPE_CANNOT_HAVE_FIELD = 0x0000371B;  // 14091
    internal const int FDO_E_ATTRIBUTE_RULE_TYPE_CANNOT_SUPPORT_EVENT = 0x0000371C;  // 14092
    internal const int FDO_E_ATTRIBUTE_RULE_TYPE_CANNOT_HAVE_SUBTYPE = 0x0000371D;  // 14093
    internal const int FDO_E_INVALID_ATTRIBUTE_RULE_TYPE = 0x0000371E;  // 14094
    internal const int FDO_E_FAILED_TO_EVALUATE_VALIDATION = 0x0000371F;  // 14095
    internal const int FDO_E_FAILED_TO_QUERY_VALIDATION_ERRORS = 0x00003720;  // 14096
    internal const int FDO_E_ATTRIBUTE_RULE_REQUIRES_ERROR_NUMBER_MESSAGE = 0x00003721;  // 14097
    internal const int FDO_E_MUST_SPECIFY_ATTRIBUTE_RULE_NAMES_ERROR = 0x00003722;  // 14098
    internal const int FDO_E_INVALID_RULE_NAME_ERROR = 0x00003723;  // 14099
    internal const int FDO_E_INVALID_SEVERITY_VALUE = 0x00003724;  // 14100
    internal const int FDO_E_ATTRIBUTE_RULE_REQUIRES_GLOBALID_FIELD = 0x00003725;  // 14101
    internal const int FDO_E_ATTRIBUTE_RULE_REQUIRES_TRIGGERING_EVENT = 0x00003726;  // 14102
    internal const int FDO_E_ATTRIBUTE_RULE_REQUIRES_SCRIPT = 0x00003727;  // 14103
    internal const int FDO_E_ATTRIBUTE_RULE_HAS_INVALID_BATCH_PROPERTY = 0x00003728;  // 14104
    internal const int FDO_E_ATTRIBUTE_RULE_HAS_INVALID_USER_EDITABLE_PROPERTY = 0x00003729;  // 14105
    internal const int FDO_E_CANNOT_ALTER_PROPERTY_OF_ATTRIBUTE_RULE = 0x0000372A;  // 14106
    internal const int FDO_E_SYSTEM_FIELD_CANNOT_BE_ASSIGNED_TO_CALCULATION_RULE = 0x0000372B;  // 14107
    internal const int FDO_E_FAILED_TO_UPDATE_ERRORS = 0x0000372C; // 14108  
    internal const int FDO_E_EVALUATION_ORDER_OUT_OF_RANGE = 0x0000372D; // 14109  
    internal const int FDO_E_CALCULATION_RULE_RETURNED_UNDEFINED_VALUE = 0x0000372E; // 14110  
    internal const int FDO_E_INVALID_VALIDATION_TYPE = 0x0000372F; // 14111  
    internal const int FDO_E_CANNOT_RESET_REQUIRED_PROPERTY_OF_ATTRIBUTE_RULE = 0x00003730; // 14112
    internal const int FDO_E_ERRORMESSAGE_KEYWORD_CANNOT_BE_USED_WITH_OTHER_KEYWORDS = 0x00003731; // 14113
    internal const int FDO_E_MUST_RETURN_TEXT_VALUE = 0x00003732; // 14114  
    internal const int FDO_E_ARCADE_SCRIPT_RAISED_ERROR = 0x00003733; // 14115  
    internal const int FDO_E_KEYWORD_CANNOT_BE_USED_WITH_RULE_TYPE = 0x00003734; // 14116
    internal const int FDO_E_UNDEFINED_KEYWORD_USED_IN_DICTIONARY = 0x00003735; // 14117
    internal const int FDO_E_REQUIRED_KEYWORD_NOT_DEFINED_IN_DICTIONARY = 0x00003736; // 14118
    internal const int FDO_E_CHANGES_IN_VERSION_CANNOT_BE_EVALUATED_AGAINST_DEFAULT = 0x00003737; // 14119  
    internal const int FDO_E_CHANGES_IN_VERSION_CANNOT_BE_EVALUATED_WITH_GLOBALIDS = 0x00003738; // 14120 
    internal const int FDO_E_MUST_BE_OBJECTIDS_OR_GLOBALIDS = 0x00003739; // 14121  
    internal const int FDO_E_SERVER_ONLY_FOR_RESETTING_VS_BY_DICTIONARY = 0x0000373A; // 14122
    internal const int FDO_E_SCRIPT_EXCEEDS_MAX_LENGTH = 0x0000373B; // 14123  
    internal const int FDO_E_SEVERITY_NOT_APPLICABLE_TO_RULE_TYPE = 0x0000373C; // 14124
    internal const int FDO_E_ATTRIBUTE_RULE_DATASETTYPE_NOT_SUPPORTED = 0x0000373D; // 14125  
    internal const int FDO_E_ATTRIBUTE_RULE_TYPE_NOT_SUPPORTED_IN_WORKSPACE_TYPE = 0x0000373E; // 14126 
    internal const int FDO_E_NO_OPERATION_LICENSE_FOR_DATA_REVIEWER_SERVER = 0x0000373F; // 14127
    internal const int FDO_E_INPUT_JSON_IS_INVALID = 0x00003740; // 14128
    internal const int FDO_E_EXCLUDE_FROM_APP_EVALUATION_MUST_BE_ENABLED = 0x00003741; // 14129
    internal const int FDO_E_SCRIPT_ORIGINAL_FEATURE_NOT_ALLOWED = 0x00003742; // 14130
    internal const int FDO_E_BATCH_CALCULATION_AND_VALIDATION_ARE_NOT_SUPPORTED_ON_MULTIPOINT = 0x00003743; // 14131
    internal const int FDO_E_BATCH_CALCULATION_AND_VALIDATION_ARE_NOT_SUPPORTED_ON_MULTIPATCH = 0x00003744; // 14132
    internal const int FDO_E_EVALUATION_IS_CYCLIC_OR_EXCEEDS_MAX_CASCADING_LEVEL = 0x00003745; // 14133
    internal const int FDO_E_ATTRIBUTE_RULE_UNEXPECTED_FORMAT = 0x00003746; // 14134  
    internal const int FDO_E_NO_OPERATION_LICENSE_FOR_DATA_REVIEWER_DESKTOP = 0x00003747; // 14135
    internal const int FDO_E_FIELD_NOT_SPECIFIED_BY_ARCADE_SCRIPT = 0x00003748; // 14136
    internal const int FDO_E_ATTRIBUTE_RULES_DML_INVALID_VALUE_ASSIGNED_TO_KEYWORD = 0x00003749; // 14137 
    internal const int FDO_E_NO_OPERATION_MISSING_DATA = 0x0000374A; // 14138
    internal const int FDO_E_INCORRECT_NUMBER_OF_COLUMNS_IN_CSV = 0x0000374B; // 14139
    internal const int FDO_E_MUST_SPECIFY_ATTRIBUTE_RULE_TYPE_ERROR = 0x0000374C; // 14140
    internal const int FDO_E_REVIEWERATTRIBUTERULE_IMPORT_ERROR = 0x0000374D; // 14141
    internal const int FDO_E_IMPORT_ATTRIBUTERULE_REVIEWERWARNING = 0x0000374E; // 14142
    internal const int FDO_E_WRONG_HEADER_IN_CSV = 0x0000374F; // 14143
    internal const int FDO_E_CSV_PATH_IS_EMPTY = 0x00003750; // 14144
    internal const int FDO_E_FAILED_TO_DECODE_RECORD = 0x00003751; // 14145
    internal const int FDO_E_ATTRIBUTE_RULE_VIEW_IMPORT_FAILED = 0x00003752; // 14146
    internal const int FDO_E_REVIEWER_ATTRIBUTE_RULE_INVALID_ISEXCEPTION_FIELD_UPDATE_FROM_ACCEPTABLE_STATUS = 0x00003753; // 14147
    internal const int FDO_E_RETURN_TYPE_NOT_COMPATIBLE_WITH_FIELD_TYPE = 0x00003754; // 14148
    /// <summary>
    /// Last attribute rule code and equal to END_ATTRIBUTE_RULE_ERROR_CODE. A new code at 0x3756
    /// needs that bound moved.
    /// </summary>
    internal const int FDO_E_ATTRIBUTE_RULE_FEATURE_SET_LITERAL_STRING_REQUIRED = 0x00003755; // 14149


    // COMMON SERVICES ERROR CODES
    internal const int BEGIN_SERVICES_ERROR_CODE = 0x00003951; //14673
    /// <summary>
    /// With BEGIN_SERVICES_ERROR_CODE this spans 14673 to 14674, two codes.
    /// </summary>
    internal const int END_SERVICES_ERROR_CODE = 0x00003952; //14674
    internal const int FDO_E_EMPTY_PORTAL_USERNAME = 0x00003951; //14673
    internal const int FDO_E_ASYNC_NOT_SUPPORTED = 0x00003952; //14674

    // tin errors
    internal const int BEGIN_TIN_ERROR_CODE = 0x00005400; //21504
    /// <summary>
    /// With BEGIN_TIN_ERROR_CODE this spans 21504 to 21579, which is 76 codes from 0x5400 to 0x544B
    /// with none skipped. Unlike the other blocks, it starts at a value ending in 00 rather than 01
    /// or 51.
    /// </summary>
    internal const int END_TIN_ERROR_CODE = 0x0000544B; //21579

    internal const int TIN_E_WORKSPACE_EXISTS = 0x00005400; //21504
    internal const int TIN_E_WORKSPACE_NOT_CONNECTED = 0x00005401; //21505
    internal const int TIN_E_WORKSPACE_ALREADY_CONNECTED = 0x00005402; //21506
    internal const int TIN_E_EMPTY_OBJECT = 0x00005403; //21507
    internal const int TIN_E_WRONG_DATASET_TYPE = 0x00005404; //21508
    internal const int TIN_E_WRONG_TOPOLOGY = 0x00005405; //21509
    internal const int TIN_E_NUMERIC_LIMIT = 0x00005406; //21510
    internal const int TIN_E_FAILED_TO_OPEN = 0x00005407; //21511
    internal const int TIN_E_FAILED_TO_SAVE = 0x00005408; //21512
    internal const int TIN_E_FAILED_TO_COPY = 0x00005409; //21513
    internal const int TIN_E_FAILED_TO_RENAME = 0x0000540A; //21514
    internal const int TIN_E_FAILED_TO_DELETE = 0x0000540B; //21515
    internal const int TIN_E_FILE_EXISTS = 0x0000540C; //21516
    internal const int TIN_E_OPERATION_NOT_SUPPORTED = 0x0000540D; //21517
    internal const int TIN_E_OUT_OF_MEMORY = 0x0000540E; //21518
    internal const int TIN_E_IN_EDIT_MODE = 0x0000540F; //21519
    internal const int TIN_E_NOT_IN_EDIT_MODE = 0x00005410; //21520
    internal const int TIN_E_CANNOT_CREATE_GEOMETRY = 0x00005411; //21521
    internal const int TIN_E_POLYGON_NOT_DEFINED = 0x00005412; //21522
    internal const int TIN_E_POLYLINE_NOT_DEFINED = 0x00005413; //21523
    internal const int TIN_E_HAS_VOID_Z = 0x00005414; //21524
    internal const int TIN_E_HAS_NO_VALUE = 0x00005415; //21525
    internal const int TIN_E_NODE_UNDELETABL = 0x00005416; //21526
    internal const int TIN_E_FIELD_ALREADY_EXISTS = 0x00005417; //21527
    internal const int TIN_E_OBJECT_NOT_EMPTY = 0x00005418; //21528
    internal const int TIN_E_WRONG_FIELD_TYPE = 0x00005419; //21529
    internal const int TIN_E_WRONG_GEOMETRY_TYPE = 0x0000541A; //21530
    internal const int TIN_E_NEED_VALUE = 0x0000541B; //21531
    internal const int TIN_E_FAILED_TO_OVER_WRITE = 0x0000541C; //21532
    internal const int TIN_E_ZERO_VALUE = 0x0000541D; //21533
    internal const int TIN_E_INDEX_OUT_OF_RANGE = 0x0000541E; //21534
    internal const int TIN_E_INVALID_NAME = 0x0000541F; //21535
    internal const int TIN_E_ALREADY_INITIALIZED = 0x00005420; //21536
    internal const int TIN_E_MEMORY_TIN = 0x00005421; //21537
    /// <summary>
    /// Several tin codes have no decimal comment; this one is 0x5422 = 21504 + 34 = 21538.
    /// </summary>
    internal const int TIN_E_FAILED_TO_SWAP = 0x00005422;
    internal const int TIN_E_NAN = 0x00005423; //21539
    /// <summary>
    /// From here to TIN_E_NULL_FIELD_VALUE the values run from 0x5424 = 21540 to 0x544A = 21578,
    /// one apart each.
    /// </summary>
    internal const int TIN_E_SUPER_NODE = 0x00005424;
    internal const int TIN_E_FAILED_TO_CREATE_FILE = 0x00005425;
    internal const int TIN_E_FAILED_TO_OPEN_FILE = 0x00005426;
    internal const int TIN_E_FAILED_TO_DELETE_FILE = 0x00005427;
    internal const int TIN_E_GEOMETRY_HAS_NO_Z = 0x00005428;
    internal const int TIN_E_WRONG_VARIANT_TYPE = 0x00005429;
    internal const int TIN_E_WRONG_SURFACE_TYPE = 0x0000542A;
    internal const int TIN_E_WRONG_ELEMENT_TYPE = 0x0000542B;
    internal const int TIN_E_DIFFERENT_TIN = 0x0000542C;
    internal const int TIN_E_FIELD_ERROR = 0x0000542D;
    internal const int TIN_E_NEED_TRIANGLE_SEED = 0x0000542E;
    internal const int TIN_E_WRONG_SEED_TYPE = 0x0000542F;
    internal const int TIN_E_WRONG_GEN_SEED = 0x00005430;
    internal const int TIN_E_FAILED_UPDATE_SEED = 0x00005431;
    internal const int TIN_E_NODE_SHARED = 0x00005432;
    internal const int TIN_E_INTERNAL_ERROR = 0x00005433;
    internal const int TIN_E_FILTER_REQUIRED = 0x00005434;
    internal const int TIN_E_NO_SPATIALREF_INFO = 0x00005435;
    internal const int TIN_E_NOT_PROJECTED_SYSTEM = 0x00005436;
    internal const int TIN_E_METADATA_ERROR = 0x00005437;
    internal const int TIN_E_CANNOT_CREATE_OBJ = 0x00005438;
    internal const int TIN_E_UPDATE_ERROR = 0x00005439;
    internal const int TIN_E_BAD_CLASS_BREAKS = 0x0000543A;
    internal const int TIN_E_BAD_CLASS_CODES = 0x0000543B;
    internal const int TIN_E_UNSUPPORTED_SPATIAL_REFERENCE = 0x0000543C;
    internal const int TIN_E_LICENSE_NOT_AVAILABLE = 0x0000543D;
    internal const int TIN_E_EXTENSION_DISABLED = 0x0000543E;
    internal const int TIN_E_BELOW_V8 = 0x0000543F;
    internal const int TIN_E_IN_MEMORY_EDIT = 0x00005440;
    internal const int TIN_E_WRONG_EDGE_TYPE = 0x00005441;
    internal const int TIN_E_BAD_VALUE = 0x00005442;
    internal const int TIN_E_FATAL = 0x00005443;
    internal const int TIN_E_FDS_FATAL = 0x00005444;
    internal const int TIN_E_CANCELLED = 0x00005445;
    internal const int TIN_E_MUST_BE_DELAUNAY = 0x00005446;
    internal const int TIN_E_XML_CORRUPTED = 0x00005447;
    internal const int TIN_E_INVALID_LANDXML_FILE = 0x00005448;
    internal const int TIN_E_FAILED_RESET_EXTENT = 0x00005449;
    internal const int TIN_E_NULL_FIELD_VALUE = 0x0000544A;
    /// <summary>
    /// Last tin code and equal to END_TIN_ERROR_CODE.
    /// </summary>
    internal const int TIN_E_UNHANDLED_EXCEPTION = 0x0000544B; //21579

    /// <summary>
    /// 0x80004005 is 2147500037, above int.MaxValue, so the literal is a uint. Narrowing a constant
    /// that is out of range to int is a compile error unless wrapped in unchecked. The result is
    /// 2147500037 - 4294967296 = -2147467259. Being negative, it lies below every BEGIN_ value in
    /// this class.
    /// </summary>
    internal const int E_FAIL = unchecked((int)0x80004005);
    /// <summary>
    /// As with E_FAIL, unchecked lets the out-of-range literal narrow to int: 0x8000FFFF is
    /// 2147549183, and subtracting 4294967296 gives -2147418113. The sign bit is set, so no
    /// inclusive test against any BEGIN_/END_ pair here can match it.
    /// </summary>
    internal const int E_UNEXPECTED = unchecked((int)0x8000FFFF);

  }
}
