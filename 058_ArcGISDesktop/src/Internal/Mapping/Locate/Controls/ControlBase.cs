/*
 * Three internal contracts for locate parameter controls: IControlBase is the per-control surface
 * for value, error and reset handling, IHostMethods lets a control reach its host to build or look
 * up other parameters, and IToolsSupport ties a control to tool scenarios held as gpTools flags.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
{
    #region Interfaces

    internal interface IControlBase
    {
        string Name { get; set; }

        string ParamName { get; set; }

        string ToolTipValue { get; set; }

        string Value { get; set; }

        void EnabledChanged();

        string GetValueRaw();

        Task InitAsync();

        void Reset();

        void SetError(string errorMsg, gtDockPaneViewModel.Gt_ErrorCode errorCode, gtDockPaneViewModel.GT_ParamType assocParam);

        /// <summary>
        /// The optional flags all have defaults, so UpdateValue(value) on its own runs with ui
        /// true, locCtrl false and keepError false.
        /// </summary>
        void UpdateValue(string value, bool ui = true, bool locCtrl = false, bool keepError = false);
    }

    internal interface IHostMethods
    {
        void ChangeFieldMapParameter();

        Task CreateFieldMapParameter(gtInTable tableParm = null, gtInLocator locatorParm = null, bool afterConversion = false);

        gtControlBase GetParameter(gtDockPaneViewModel.GT_ParamType paramType);

        Task FillCountryAndCategoryParameters(gtInLocator locatorParm);
    }

    internal interface IToolsSupport
    {
        string BrowseFilter { get; set; }

        string ErrorMessage { get; set; }

        gpTools Filter { get; set; }

        string ValueAsString { get; set; }

        void On_ScenarioChanged(object source, gpTools scenario);

        bool HasFilter();
    }

    #endregion Interfaces
} // namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
