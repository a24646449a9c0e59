/*
 * Represents one network element type as a container directly under a root. Its name is the enum
 * value's text and its description is the localized name, and it adds itself to the root's
 * Children on construction.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource
{
    public sealed class ElementTypeNetworkQueryViewModel : ContainerNetworkQueryViewModelBase
    {
        internal ElementTypeNetworkQueryViewModel(RootNetworkQueryViewModel root,
                                                  NDElementType              elementType) : base(root,
                                                                                                 elementType.ToString(),
                                                                                                 NAEnumConverter.NDElementTypeToLocalizedNameConverter.ElementTypeToLocalizedName(elementType, true))
        {
            ElementType = elementType;

            // The add comes last, after ElementType is set, and raises the root's ItemCount notice
            // through the children handler.
            root.Children.Add(this);
        }
        
        #region Properties

        internal NDElementType ElementType { get; set; }

        /// <summary>
        /// Only edges count as bidirectional; every other element type gives false.
        /// </summary>
        public bool IsBidirectional => ElementType == NDElementType.Edge;
        #endregion
    }
}
