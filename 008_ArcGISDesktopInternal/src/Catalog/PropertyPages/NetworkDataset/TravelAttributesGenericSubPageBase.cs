/*
 * Holds the state shared by the travel-attribute sub pages of a property page: the sub page kind,
 * the owning page, a help topic, and message properties that raise change notifications through
 * SetProperty. InitializeSubPage stores the shared InitializeData as SchemaProps. UpdateStatus
 * reads its edit permissions and not-editable reason to choose the text, type and visibility of
 * the message label. The page must therefore be initialized before its status is updated, and
 * derived pages must supply UninitializeSubPage.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System;
using System.Linq.Expressions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region TravelAttributesGenericSubPageBase

    internal abstract class TravelAttributesGenericSubPageBase : ViewModelBase
    {
        protected TravelAttributesGenericSubPageBase(TravelAttributesSubPageType subPageType, 
                                                  TravelAttributesPropertyPage parentPage, 
                                                  string helpTopicID)
        {
            SubPageType = subPageType;
            ParentPage = parentPage;
            HelpTopicID = helpTopicID;
        }

        public TravelAttributesSubPageType SubPageType { get; private set; }
        public TravelAttributesPropertyPage ParentPage { get; private set; }
        /// <summary>
        /// This object is shared with the other sub pages of the same property page through
        /// InitializeSubPage. UpdateStatus dereferences it without a check, so it must be set
        /// first.
        /// </summary>
        internal InitializeData SchemaProps { get; set; }
        private string HelpTopicID { get; set; }

        // MessageType

        private ArcGIS.Desktop.Internal.Framework.Controls.MessageType _messageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error;

        public ArcGIS.Desktop.Internal.Framework.Controls.MessageType MessageType
        {
            get { return _messageType; }
            protected set { SetProperty(ref _messageType, value, () => MessageType); }
        }

        // MessageSeverity

        private ArcGIS.Desktop.Internal.Framework.Controls.Severity _messageSeverity;

        public ArcGIS.Desktop.Internal.Framework.Controls.Severity MessageSeverity
        {
            get { return _messageSeverity; }
            protected set { SetProperty(ref _messageSeverity, value, () => MessageSeverity); }
        }

        // ShowMessageLabel

        private bool _showMessageLabel;

        public bool ShowMessageLabel
        {
            get { return _showMessageLabel; }
            protected set { SetProperty(ref _showMessageLabel, value, () => ShowMessageLabel); }
        }

        // MessageLabel

        private string _messageLabel;

        public string MessageLabel
        {
            get { return _messageLabel; }
            protected set { SetProperty(ref _messageLabel, value, () => MessageLabel); }
        }

        private bool _isModified;

        public virtual void InitializeSubPage(InitializeData initializeData)
        {
            SchemaProps = initializeData;
        }

        public abstract void UninitializeSubPage();

        protected void InformFeatureNotImplementedYet(string caption = "")
        {
        }

        /// <summary>
        /// Every call first resets all four message properties, so nothing from an earlier call
        /// survives.
        /// </summary>
        internal virtual void UpdateStatus()
        {
            ShowMessageLabel = false;
            MessageSeverity = ArcGIS.Desktop.Internal.Framework.Controls.Severity.None;
            MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error;
            MessageLabel = string.Empty;

            // When the schema is editable, the label becomes a warning that hints at an empty list
            // for the current sub page kind.
            if (SchemaProps.CanEdit == true)
            {
                MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning;
                switch (SubPageType)
                {
                    case TravelAttributesSubPageType.TravelModes:
                        MessageLabel = TravelAttributesPropertyPageViewRes.MessageLabel_NetworkDataset_NoTravelModes;
                        break;
                    case TravelAttributesSubPageType.Costs:
                        // The cost and restriction hints need CanChangeAttributeCollection, while
                        // the travel mode hint does not depend on it.
                        if (SchemaProps.CanChangeAttributeCollection)
                        {
                            MessageLabel = TravelAttributesPropertyPageViewRes.MessageLabel_NetworkDataset_NoCostAttributes;
                        }
                        break;
                    case TravelAttributesSubPageType.Restrictions:
                        if (SchemaProps.CanChangeAttributeCollection)
                        {
                            MessageLabel = TravelAttributesPropertyPageViewRes.MessageLabel_NetworkDataset_NoRestrictionAttributes;
                        }
                        break;
                    case TravelAttributesSubPageType.Descriptors:
                        if (SchemaProps.CanChangeAttributeCollection)
                        {
                            // Descriptor, hierarchy and time zone pages never get hint text, so
                            // their label stays hidden on this branch.
                            MessageLabel = string.Empty;
                        }
                        break;
                    case TravelAttributesSubPageType.Hierarchy:
                        MessageLabel = string.Empty;
                        break;
                    case TravelAttributesSubPageType.TimeZone:
                        MessageLabel = string.Empty;
                        break;
                }
                // The label is hidden when the chosen text is empty or only white space.
                ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
            }
            else
            {
                // When the schema can't be edited, the type and reason come from SchemaProps. The
                // label is shown even if that reason is empty.
                MessageType = SchemaProps.MessageType;
                MessageLabel = SchemaProps.MessageNotEditable;
                ShowMessageLabel = true;
            }
        }

        public virtual bool CanShowHelpTopic
        {
            get
            {
                // Help is available only when a non-empty topic ID was passed to the constructor.
                return !string.IsNullOrEmpty(HelpTopicID);
            }
        }

        public virtual void ShowHelpTopic()
        {
            // The guard makes ShowHelpTopic do nothing when there is no topic.
            if (CanShowHelpTopic)
            {
                FrameworkApplication.ShowHelpTopic(HelpTopicID);
            }
        }
    }

    #endregion TravelAttributesGenericSubPageBase
}
