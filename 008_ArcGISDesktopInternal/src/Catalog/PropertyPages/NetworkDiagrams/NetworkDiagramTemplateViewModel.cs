/*
 * Holds one network diagram template's settings as display strings for a property page. Each
 * property setter goes through the base view model's SetProperty, so bound controls are notified
 * when a value is assigned. Callers can fill seven of the values through the constructor and set
 * the rest through properties afterwards. Writing a backing field directly outside the constructor
 * would skip the notification and leave the view stale.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDiagrams
{
    public class NetworkDiagramTemplateViewModel : ViewModelBase
    {
        /// <summary>
        /// Every backing field starts as an empty string rather than null, so a view bound to a
        /// property that was never set shows blank text.
        /// </summary>
        private string _templateName = string.Empty;
        private string _creationTime = string.Empty;
        private string _lastUpdateTime = string.Empty;
        private string _description = string.Empty;
        private string _enableDiagramStorage = string.Empty;
        private string _usedByTier = string.Empty;
        private string _enableToExtendDiagram = string.Empty;
        /// <summary>
        /// This field and the four after it are not covered by the seven-argument constructor, so
        /// they stay empty until their property setters are called.
        /// </summary>
        private string _keepEdgeVertices = string.Empty;
		private string _removeLinearContainers = string.Empty;
        private string _persistAggregations = string.Empty;
        private string _layerDefinitionsSharing = string.Empty;
        private string _associatedTelecomDomain = string.Empty;

        public NetworkDiagramTemplateViewModel() { }
        /// <summary>
        /// Assigns the first seven fields directly without raising change notifications, which
        /// loses nothing because no binding can attach before construction finishes. A null
        /// argument is stored as null and replaces the empty-string default.
        /// </summary>
        public NetworkDiagramTemplateViewModel(string templateName, 
            string creationTime, 
            string lastUpdateTime, 
            string description, 
            string enableDiagramStorage, 
            string usedByTier, 
            string enableToExtendDiagram)
        {
            this._templateName = templateName;
            this._creationTime = creationTime;
            this._lastUpdateTime = lastUpdateTime;
            this._description = description;
            this._enableDiagramStorage = enableDiagramStorage;
            this._usedByTier = usedByTier;
            this._enableToExtendDiagram = enableToExtendDiagram;
        }

        ~NetworkDiagramTemplateViewModel() { }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode")]
        public string TemplateName
        {
            get { return _templateName; }
            set
            {
                // The lambda tells SetProperty which property name to report to bindings, so it
                // must name this same property or the view would refresh the wrong one.
                SetProperty(ref _templateName, value, () => TemplateName);
            }
        }

        /// <summary>
        /// Times are kept as already-formatted text, and this class does no parsing or time-zone
        /// handling on them.
        /// </summary>
        public string CreationTime
        {
            get { return _creationTime; }
            set
            {
                SetProperty(ref _creationTime, value, () => CreationTime);
            }
        }

        public string LastUpdateTime
        {
            get { return _lastUpdateTime; }
            set
            {
                SetProperty(ref _lastUpdateTime, value, () => LastUpdateTime);
            }
        }

        public string EnableDiagramStorage
        {
            get { return _enableDiagramStorage; }
            set
            {
                SetProperty(ref _enableDiagramStorage, value, () => EnableDiagramStorage);
            }
        }

        public string UsedByTier
        {
            get { return _usedByTier; }
            set
            {
                SetProperty(ref _usedByTier, value, () => UsedByTier);
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                SetProperty(ref _description, value, () => Description);
            }
        }

        public string EnableToExtendDiagram
        {
            get { return _enableToExtendDiagram; }
            set
            {
                SetProperty(ref _enableToExtendDiagram, value, () => EnableToExtendDiagram);
            }
        }

        public string KeepEdgeVertices
        {
            get { return _keepEdgeVertices; }
            set
            {
                SetProperty(ref _keepEdgeVertices, value, () => KeepEdgeVertices);
            }
        }

        public string RemoveLinearContainers
        {
            get { return _removeLinearContainers; }
            set
            {
                SetProperty(ref _removeLinearContainers, value, () => RemoveLinearContainers);
            }
        }

        public string PersistAggregations
        {
            get { return _persistAggregations; }
            set
            {
                SetProperty(ref _persistAggregations, value, () => PersistAggregations);
            }
        }

        public string LayerDefinitionsSharing
        {
            get { return _layerDefinitionsSharing; }
            set
            {
                SetProperty(ref _layerDefinitionsSharing, value, () => LayerDefinitionsSharing);
            }
        }
        /// <summary>
        /// Like the other four properties left out of the constructor, this value can only be
        /// filled through the setter, which raises a change notification on assignment.
        /// </summary>
        public string AssociatedTelecomDomain
        {
            get { return _associatedTelecomDomain; }
            set
            {
                SetProperty(ref _associatedTelecomDomain, value, () => AssociatedTelecomDomain);
            }
        }
    }
}
