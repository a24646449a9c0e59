/*
 * Holds one feature class row of a parcel dataset's list: its name, its geometry kind, the icon
 * for that kind and the parcel type it belongs to. Each setter goes through SetProperty so bound
 * views see changes.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.ParcelDataset
{
    internal class ParcelFeatureClassModel : ViewModelBase
    {
        private string _featureClassName;
        private ShapeType _shapeType;
        private ImageSource _shapeTypeIconPackUri;
        private string _parcelType;

        public string FeatureClassName
        {
            get
            {
                return _featureClassName;
            }
            set
            {
                SetProperty(ref _featureClassName, value, () => this.FeatureClassName);
            }
        }

        public ShapeType ShapeType
        {
            get
            {
                return _shapeType;
            }
            set
            {
                SetProperty(ref _shapeType, value, () => this.ShapeType);
            }
        }
        /// <summary>
        /// Holds an ImageSource; ParcelDatasetModel takes it from the application resources to
        /// match ShapeType.
        /// </summary>
        public ImageSource ShapeTypeIconPackUri
        {
            get
            {
                return _shapeTypeIconPackUri;
            }
            set
            {
                SetProperty(ref _shapeTypeIconPackUri, value, () => this.ShapeTypeIconPackUri);
           }
        }

        /// <summary>
        /// ParcelDatasetModel sets this to an empty string when the source gives no parcel type.
        /// </summary>
        public string ParcelType
        {

            get
            {
                return _parcelType;
            }
            set
            {
                this.SetProperty(ref _parcelType, value, () => this.ParcelType);
            }
        }

    }
}
