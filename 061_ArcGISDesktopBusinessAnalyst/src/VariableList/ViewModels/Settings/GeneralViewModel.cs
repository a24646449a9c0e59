/*
 * Backs the general settings page of a variable list's properties. When the data source changes,
 * it copies the list's name, author and tags into three editable strings. On save it writes them
 * back to the list and records in IsModified whether any of the three differed from the stored
 * values.
 */
using System;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.VariableList;
using ArcGIS.Desktop.BusinessAnalyst.VariableList.Models;

namespace ArcGIS.Desktop.BusinessAnalyst.VariableList.ViewModels.Settings
{
    internal class GeneralViewModel : SettingsViewModelBase
    {
        private const Char TagSplitter = ',';
        private String _variableListTitle;
        private String _variableListAuthor;
        private String _variableListTags;

        #region <<< Properties >>>
        
        public override string Title { get; } = VariableListRes.General_Label;

        #endregion //<<< Properties >>>

        #region <<< Constructors >>>

        public GeneralViewModel(VariableListPropertiesViewModel rootViewModel)
            : base(rootViewModel)
        {
        }

        #endregion //<<< Constructors >>>

        #region <<< Properties >>>

        public String VariableListTitle
        {
            get
            {
                return _variableListTitle;
            }
            set
            {
                SetProperty(ref _variableListTitle, value, nameof(VariableListTitle));
            }
        }

        public String VariableListAuthor
        {
            get
            {
                return _variableListAuthor;
            }
            set
            {
                SetProperty(ref _variableListAuthor, value, nameof(VariableListAuthor));
            }
        }

        public String VariableListTags
        {
            get
            {
                return _variableListTags;
            }
            set
            {
                SetProperty(ref _variableListTags, value, nameof(VariableListTags));
            }
        }

        /// <summary>
        /// Set only by SaveToDocument, and it keeps its previous value when that method returns
        /// early because no variable list is loaded.
        /// </summary>
        public Boolean IsModified { get; private set; }

        #endregion //<<< Properties >>>

        #region <<< Methods >>>

        protected override void OnVariableListChanged()
        {
            // With no variable list loaded, the null-conditional reads set all three values to
            // null. Each value is assigned through its property setter rather than its field, so
            // SetProperty runs for it.
            VariableListTitle = VList?.Name;
            VariableListAuthor = VList?.Author;
            VariableListTags = VList?.Tags;
        }

        protected override void SaveToDocument()
        {
            if (VList == null)
            {
                return;
            }

            // The comparison must run before the write-back below; afterwards every value would
            // already match and IsModified would always be false. String != compares contents, so
            // stored tags "a" against edited tags "a,b" alone make it true.
            IsModified = VList.Name != VariableListTitle ||
                         VList.Author != VariableListAuthor ||
                         VList.Tags != VariableListTags;
            
            VList.Name = VariableListTitle;
            VList.Author = VariableListAuthor;
            VList.Tags = VariableListTags;
        }

        #endregion //<<< Methods >>>
    }
}
