/*
 * Holds the state behind a banner warning that a multiple selection has reached a limit, and
 * routes the banner's yes and no commands to actions the caller supplies.
 * ShowMultiSelectionLimitBannerMessage fills both message texts, shows the banner and clears
 * WasCancelled. Every property setter goes through SetProperty, so bound views refresh on each
 * change. The yes and no commands are built on first read and run the constructor's actions. A
 * third command opens the knowledge graph options sheet.
 */
using System;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class MultiSelectionLimitManager : PropertyChangedBase
    {
        /// <summary>
        /// Either action may be null; the matching command then does nothing when run.
        /// </summary>
        public MultiSelectionLimitManager(Action yesCommand, Action noCommand)
        {
            _yesCommandAction = yesCommand;
            _noCommandAction = noCommand;
        }

        /// <summary>
        /// The setter is internal. ShowMultiSelectionLimitBannerMessage resets it to false, and
        /// nothing in this class sets it to true.
        /// </summary>
        public bool WasCancelled { get; internal set; }

        private Action _yesCommandAction;
        private Action _noCommandAction;

        private string _multiSelectionLimitMessage;
        public string MultiSelectionLimitMessage
        {
            get { return _multiSelectionLimitMessage; }
            set { SetProperty(ref _multiSelectionLimitMessage, value, () => MultiSelectionLimitMessage); }
        }

        private string _currentLimitMessage;
        public string CurrentLimitMessage
        {
            get { return _currentLimitMessage; }
            set { SetProperty(ref _currentLimitMessage, value, () => CurrentLimitMessage); }
        }

        private bool _isMultiSelectionLimitBannerShown;
        public bool IsMultiSelectionLimitBannerShown
        {
            get { return _isMultiSelectionLimitBannerShown; }
            set { SetProperty(ref _isMultiSelectionLimitBannerShown, value, () => IsMultiSelectionLimitBannerShown); }
        }

        internal void ShowMultiSelectionLimitBannerMessage(string message, double limit)
        {
            MultiSelectionLimitMessage = message;
            // The limit is placed into the CurrentLimitFormat resource template; String.Format
            // formats the double with the current culture.
            CurrentLimitMessage = String.Format(Resources.CurrentLimitFormat, limit);
            // Visibility is raised after both texts are set, so bindings already see the new texts
            // when the banner appears.
            IsMultiSelectionLimitBannerShown = true;
            WasCancelled = false;
        }

        private ICommand _yesCommand;
        public ICommand YesCommand
        {
            get
            {
                // Built lazily and cached, so every read returns the same command instance to the
                // bound control.
                if (_yesCommand == null)
                {
                    _yesCommand = new RelayCommand(() =>
                    {
                        // The null check lets a caller pass no action for this button.
                        if (_yesCommandAction != null)
                        {
                            _yesCommandAction();
                        }
                    }, true);
                }
                return _yesCommand;
            }
        }

        private ICommand _noCommand;
        public ICommand NoCommand
        {
            get
            {
                if (_noCommand == null)
                {
                    _noCommand = new RelayCommand(() =>
                    {
                        if (_noCommandAction != null)
                        {
                            _noCommandAction();
                        }
                    }, true);
                }
                return _noCommand;
            }
        }

		private ICommand _modifyAggregationLimitCommand;
		public ICommand ModifyAggregationLimitCommand
		{
			get
			{
				// Uses the same lazy cache as the yes and no commands; the sheet is opened by the
				// knowledge graph backstage property sheet ID.
				return (_modifyAggregationLimitCommand == null)
					? _modifyAggregationLimitCommand = new RelayCommand(() =>
						// Show the KG Options page
						KnowledgeGraphModule.InternalCoreModule.ShowOptionsSheet(KnowledgeGraphConstants.KnowledgeGraph_BackStagePropertySheetID), true)
					: _modifyAggregationLimitCommand;
			}
		}
	}
}
