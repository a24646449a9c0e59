/*
 * Backs a group header row in the default layer properties list with a name, a check state that
 * can be indeterminate, and an expanded flag, each raising change notifications through
 * SetProperty.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class DisplayGrouping : ViewModelBase
    {
        private bool _isThreeState = false;
        private bool? _isChecked = false;
        private bool _isExpanded = true;

        public DisplayGrouping(string name) : base()
        {
            Name = name;
        }
        public string Name { get; private set; }
        public bool? IsChecked
        {
            get => _isChecked;
            // A null value turns IsThreeState on before IsChecked changes, so the header can show
            // the mixed state; any true or false value turns it off again.
            set
            {
                // if 'value' is null, then set IsThreeState to true

                if (value == null)
                    IsThreeState = true;
                else
                    IsThreeState = false;

                SetProperty(ref _isChecked, value, nameof(IsChecked));
            }
        }
        public bool IsThreeState
        {
            get => _isThreeState;
            private set => SetProperty(ref _isThreeState, value, nameof(IsThreeState));
        }
        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value, nameof(IsExpanded));
        }
    }
}
