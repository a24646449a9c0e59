using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// The data engineering pane's Queue page: the tools queued on the loaded dataset, in the
    /// order they run, each in a group.
    /// </summary>
    internal class DEQueueViewModel : DEPanelViewModelBase
    {
        private ObservableCollection<DEInfoTool> _toolsInQueue = new ObservableCollection<DEInfoTool>();
        private bool _informationAdded;
        private string _currentGroup = "undefined";
        private int _groupCount;

        public override string DisplayName
        {
            get { return "Queue"; }
        }

        public ObservableCollection<DEInfoTool> ToolsInQueue
        {
            get { return _toolsInQueue; }
        }

        public bool HasFunctions
        {
            get { return _toolsInQueue.Count > 0; }
        }

        /// <summary>
        /// Set once a dataset has been loaded into the pane, so tools can be queued on it.
        /// </summary>
        public bool InformationAdded
        {
            get { return _informationAdded; }
            set { SetProperty(ref _informationAdded, value, () => InformationAdded); }
        }

        /// <summary>
        /// Appends the tool with indexQueueTool -1; otherwise the tool replaces the one at that
        /// place and keeps its group.
        /// </summary>
        public void AddFunction(DEInfoTool tool, int indexQueueTool = -1)
        {
            if (indexQueueTool == -1 || indexQueueTool >= _toolsInQueue.Count)
            {
                tool.Group = _currentGroup;
                _toolsInQueue.Add(tool);
            }
            else
            {
                tool.Group = _toolsInQueue[indexQueueTool].Group;
                _toolsInQueue[indexQueueTool] = tool;
            }
            Refresh();
        }

        /// <summary>
        /// The tools queued from now on go into a new group.
        /// </summary>
        public void NewGroup()
        {
            _groupCount++;
            _currentGroup = "Group " + _groupCount.ToString();
        }

        /// <summary>
        /// Removes the selected tools and returns the places they held.
        /// </summary>
        public List<int> DeleteFunctions()
        {
            var selected = _toolsInQueue.Where(t => t.IsSelected).ToList();
            var indices = selected.Select(t => t.ToolIndex).ToList();
            foreach (var tool in selected)
            {
                _toolsInQueue.Remove(tool);
            }
            return indices;
        }

        /// <summary>
        /// Removes the tools whose place was taken away (ToolIndex -1).
        /// </summary>
        public void DeleteFunctionsWithNullIndex()
        {
            foreach (var tool in _toolsInQueue.Where(t => t.ToolIndex == -1).ToList())
            {
                _toolsInQueue.Remove(tool);
            }
        }

        public void Refresh()
        {
            NotifyPropertyChanged(() => ToolsInQueue);
            NotifyPropertyChanged(() => HasFunctions);
        }
    }
}
