using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Media.Imaging;

/*
 * ClassInfo and ImageInfo structures are built to show queried data from the curation module.
 * By encapsulating the data into a structure, various values can be passed to the front end view.
 */

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.Review
{
    internal class ClassInfo : ViewModelBase
    {
        private string _class = string.Empty;
        private Envelope _boundingBox;

        public Envelope BoundingBox
        {
            get { return _boundingBox; }
            set
            {
                // SetProperty raises PropertyChanged so the review screen picks up the new box.
                SetProperty(ref _boundingBox, value, () => BoundingBox);
            }
        }

        public string Class
        {
            get { return _class; }
            set
            {
                SetProperty(ref _class, value, () => Class);
            }
        }

        /// <summary>
        /// Plain auto-property with no notification, so the view reads it only when the item is
        /// first bound or rebound.
        /// </summary>
        public int[] Color { get; set; }
    }

    internal class ClassEntry
    {
        public string Name { get; set; }
        public int Value { get; set; }
        /// <summary>
        /// The constructor stores the array reference as given, without checking its length or
        /// channel ranges.
        /// </summary>
        public int[] Color { get; set; } // e.g. [R, G, B]

        public ClassEntry(string name, int value, int[] color)
        {
            Name = name;
            Value = value;
            Color = color;
        }
    }

    internal class ImageInfo : ViewModelBase
    {
        private BitmapImage _image;
        private ClassInfo[] _classInfos;

        public BitmapImage Image
        {
            get { return _image; }
            set
            {
                SetProperty(ref _image, value, () => Image);
            }
        }

        /// <summary>
        /// Only assigning a new array raises change notification; writing into elements of the
        /// existing array does not refresh the bound view.
        /// </summary>
        public ClassInfo[] ClassInfos
        {
            get { return _classInfos; }
            set
            {
                SetProperty(ref _classInfos, value, () => ClassInfos);
            }
        }
    }
}
