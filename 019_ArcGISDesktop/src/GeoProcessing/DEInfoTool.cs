using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// One tool in the data engineering queue: the tool, the values of its parameters (the first
    /// one is the dataset the queue works on), its place in the queue and the group it is run in.
    /// </summary>
    internal class DEInfoTool : PropertyChangedBase, IIdToolQueue
    {
        public DEInfoTool(ToolInfo tool, string[] parameters)
        {
            Tool = tool;
            this.parameters = parameters;
        }

        public ToolInfo Tool { get; }

        public string[] parameters;

        private int _toolIndex = -1;
        /// <summary>
        /// The place in the queue; -1 marks a tool that is being removed.
        /// </summary>
        public int ToolIndex
        {
            get { return _toolIndex; }
            set { SetProperty(ref _toolIndex, value, () => ToolIndex); }
        }

        private string _group = "undefined";
        /// <summary>
        /// The group the tool belongs to; "undefined" until the queue puts it in one.
        /// </summary>
        public string Group
        {
            get { return _group; }
            set { SetProperty(ref _group, value, () => Group); }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value, () => IsSelected); }
        }
    }
}
