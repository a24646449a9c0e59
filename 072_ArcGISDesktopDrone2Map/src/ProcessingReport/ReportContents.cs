using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport;

internal partial class ReportContents
{
    /// <summary>
    /// Each link is a composite format string whose two placeholders precede the help path, and the
    /// fragment after # selects one section of the processing-report page.
    /// </summary>
    public const string ProjectSummaryHelpLink = "{0}/{1}/drone2map/latest/help/processing-report.htm#ESRI_SECTION1_9FF9489173C741DD95472F21B5AD8374";
    public const string AdjustImagesHelpLink = "{0}/{1}/drone2map/latest/help/processing-report.htm#ESRI_SECTION1_E2B87F95110C4728A1D999F32D8CD81B";
    public const string GeolocationDetailsHelpLink = "{0}/{1}/drone2map/latest/help/processing-report.htm#ESRI_SECTION1_29344F669D9E4698AC354738F50CF399";
    public const string DenseMatchingHelpLink = "{0}/{1}/drone2map/latest/help/processing-report.htm#ESRI_SECTION1_AB71DDD92F3B4D56871BB2B7C396BA23";
    public const string ProjectSettingsHelpLink = "{0}/{1}/drone2map/latest/help/processing-report.htm#ESRI_SECTION1_69B830E63EEB41D4A12788458B2A8A2A";
    public const string Products2DHelpLink = "{0}/{1}/drone2map/latest/help/processing-report.htm#ESRI_SECTION1_CECF13BB89E74942929956291E54DF84";
    public const string Products3DHelpLink = "{0}/{1}/drone2map/latest/help/processing-report.htm#ESRI_SECTION1_9F9FB4A023724CBDAA8EC21BC15AC4A2";

    /// <summary>
    /// The properties below are read-only pass-throughs to their backing fields. Because they are
    /// dynamic, member access on them is bound at run time, so a misspelled member compiles and
    /// fails only when executed.
    /// </summary>
    public dynamic Settings => _settings;
    public dynamic SummaryInfo => _summaryInfo;
    public dynamic AdjustImagesStepInfo => _adjustImageStepInfo;
    public dynamic TiePointInfo => _tiePointInfo;
    public dynamic FoldsInfo => _foldsInfo;
    /// <summary>
    /// Unlike the others, this is typed as a list, so callers can count and index it without
    /// run-time binding.
    /// </summary>
    public List<dynamic> OptimizedCameraCalibrationInfo => _optimizedCameraCalibrationInfo;
    public dynamic ImagePositionStandardDeviation => _imagePositionDeviationInfo;
    public dynamic ExteriorPositionStandardDeviation => _exteriorPositionStandardDeviation;
    public dynamic ImagePositioningDeviations => _imagePositioningDeviations;
    public dynamic OverlapMapStandardDeviation => _overlapMapStandardDeviation;
    public dynamic ControlPointInfo => _controlPointInfo;
    public dynamic CloserLookInfo => _closerLookInfo;
    public dynamic DensificationInfo => _densificationInfo;
    public dynamic ControlInfo => _controlInfo;
    public dynamic CheckPointInfo => _checkpointInfo;
    public dynamic SystemInformation => _systemInfo;
    public dynamic CoordinateSystemInformation => _coordinateSystemInformation;
    public dynamic ProductSettings2D => _productSettings2D;
    public dynamic ProductSettings3D => _productSettings3D;
    public dynamic ProjectInfo => _projectInfo;
    /// <summary>
    /// Steps run strictly one after another, because each async step is awaited before the next
    /// starts. An exception from any step ends initialization and leaves the later sections unset.
    /// </summary>
    internal async Task Initialize(IDroneProject project, ReportContentsJSON reportJson)
    {
        // Runs first and synchronously, so the reading-direction flag is set before any section is
        // built.
        InitializeSettings(project, reportJson);

        await InitializeSummaryInfoAsync(project, reportJson);
        await InitializeAdjustImagesInfoAsync(project, reportJson);
        InitializeImagePositioningDeviations(project, reportJson);
        InitializeCameraCalibrationInfo(project, reportJson);
        InitializeExteriorPositionStandardDev(project, reportJson);
        InitializeControlPointInfo(project, reportJson);
        InitializeCheckPointInfo(project, reportJson);
        InitializeCloserLookInfo(project, reportJson);
        InitializeDensificationInfo(project, reportJson);
        InitializeSystemInfo(project, reportJson);
        await InitializeCoordinateSystemInfoAsync(project, reportJson);
        InitializeProductSettings2D(project, reportJson);
        InitializeProductSettings3D(project, reportJson);
        await InitializeProjectInfoAsync(project, reportJson);
    }

    private void InitializeSettings(IDroneProject project, ReportContentsJSON report)
    {
        // This assignment goes through the dynamic getter, so _settings must already hold an
        // object that accepts an IsRTL member, or binding fails at run time. The value reflects
        // the UI culture at the moment of the call, for example true under Arabic or Hebrew.
        Settings.IsRTL = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
    }
}
