using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Territory Field information as such seen by TerritoryDesignModel
    /// </summary>
	public struct TDFieldInfo
	{
	    /// <summary>
	    /// the name the user will see e.g. "Dollar Value" for the @alias "DollarValue"
	    /// </summary>
		public string @alias;

        /// <summary>
        /// this is the actual data feature name e.g. "DollarValue"
        /// </summary>
		public string name;

        /// <summary>
        /// Is this field's variable button checked (pressed)
        /// </summary>
		public bool IsChecked { get; set; }

        /// <summary>
        /// The caption the UI will use - internal convention to prefix with "_"
        /// </summary>
		public string Caption => "_" + @alias;
	}
}
