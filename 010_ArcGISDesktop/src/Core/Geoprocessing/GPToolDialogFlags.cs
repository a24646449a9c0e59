namespace ArcGIS.Desktop.Core.Geoprocessing
{
    using System;

    /// <summary>
    /// IGeoprocessing.OpenDialogAsync flags
    /// </summary>
    [Flags]
    public enum GPToolDialogFlags
    {
        /// <summary>
        /// Opens in a the GP pane
        /// </summary>
        GPPane = 0x1,

        /// <summary>
        /// Opens in the GP pane in a new sub-pane
        /// </summary>
        GPPaneNewSubPane = 0x2 | GPPane,

        /// <summary>
        /// Opens in a floating window
        /// </summary>
        Floating = 0x4,

        /// <summary>
        /// Opens in a floating window with the 'Apply' button
        /// </summary>
        FloatingAddApplyButton = 0x8 | Floating,

        /// <summary>
        /// Environment is visible
        /// </summary>
        ShowEnvironment = 0x10,

        /// <summary>
        /// The tool is added to the recent tools
        /// </summary>
        AddToRecent = 0x20,

        /// <summary>
        /// The dialog returns the parameter values last used
        /// </summary>
        ReturnLastParameterValues = 0x40,

        /// <summary>The dialog shows in the task container</summary>
        ShowTaskContainer = 0x80,

        /// <summary>The dialog opens on its parameters tab</summary>
        ShowOnParametersTab = 0x100,

        /// <summary>The tab the dialog opens on becomes the active one</summary>
        SetActiveTab = 0x200,

        /// <summary>The dialog opens minimized, its progress shown while the tool runs</summary>
        ShowInminimizeDialog = 0x400,

        /// <summary>The tool opens in a dialog of its own</summary>
        ShowDialog = 0x800,

        /// <summary>The dialog becomes the active one in the model view</summary>
        SetActiveInModelView = 0x1000,

        /// <summary>The dialog opens in a modeless panel</summary>
        ShowInModelessPanel = 0x2000,

        /// <summary>The tool's results may come from a plug-in (the deep learning package page's tools)</summary>
        AllowPlugInResults = 0x4000,

        /// <summary>The dialog's content is kept, not made again, when it opens once more</summary>
        NoRecreateContent = 0x8000,

        /// <summary>The dialog generates no command line for the tool</summary>
        NoGenerateCommandLine = 0x10000,

        /// <summary>The dialog opens with the parameter values of the history</summary>
        UseHistoryValues = 0x20000,

        /// <summary>The tool's outputs that are selections are made as selection layers (the select by attributes and location commands)</summary>
        CreateSelectionLayers = 0x40000,

        /// <summary>The dialog lays its parameters out by the command's own layout, not the tool's shared one</summary>
        PrivateParameterLayouts = 0x80000,

        /// <summary>The dialog's browse offers no database connections</summary>
        NoDatabaseConnections = 0x100000,

        /// <summary>The dialog shows no parameters: the values it is opened with run the tool</summary>
        HideParameters = 0x200000,

        /// <summary>The dialog shows the tool's help (the business analyst gallery's suitability and territory tools)</summary>
        ShowHelp = 0x400000,

        /// <summary>
        /// GPPane | ShowEnv
        /// </summary>
        Default = GPPane | ShowEnvironment,

        /// <summary>The space time cube's name for ShowInModelessPanel (same value)</summary>
        ModelessDialog = ShowInModelessPanel,

        /// <summary>No flags (the intelligence part's select by date and movement tracks commands)</summary>
        NoneFlag = 0
    }
}
