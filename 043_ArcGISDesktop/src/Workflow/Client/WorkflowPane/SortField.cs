using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow.Client.Models;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    class SortField : ViewModelBase
    {
        /// <summary>
        /// Writing these fields directly raises no change notification.
        /// </summary>
        public string displayName;
        public bool isChecked;

        /// <summary>Display name.</summary>
        public string DisplayName
        {
            get => displayName;
            set => SetProperty(ref displayName, value, () => DisplayName);
        }

        /// <summary>The field name.</summary>
        public string FieldName { get; set; }

        /// <summary>Ascending or descending.</summary>
        public SortOrder SortOrder { get; set; }

        public bool IsChecked
        {
            get => isChecked;
            set => SetProperty(ref isChecked, value, () => IsChecked);
        }

        /// <summary>Flags if this option is one of the directional options: create date, due date, update date etc.</summary>
        public bool IsDirectionalOption { get; set; }
    }
}
