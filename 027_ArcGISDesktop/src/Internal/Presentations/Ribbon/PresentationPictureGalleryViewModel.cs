/*
 * Supplies the presentation picture gallery with two fixed entries, picture from file and picture
 * from URL. Once the matching dialog returns true, it makes the presentation picture tool current.
 */
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using System.Collections.ObjectModel;
using Element = ArcGIS.Desktop.Layouts.Element;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    internal class PresentationPictureGalleryViewModel : PictureGalleryViewModel
    {
        internal PresentationPictureGalleryViewModel() : base() { }

        protected override void OnClick(object obj)
        {
            PictureGalleryItem item = obj as PictureGalleryItem;
            // Anything other than a PictureGalleryItem is ignored.
            if (item == null)
                return;
            // Items are told apart by comparing their heading with the resource strings Fill used
            // to build them, so both methods must use the same strings.
            if (item.Heading == Resources.PictureFromFile)
            {
                // The tool changes only when the dialog returns true; otherwise the current tool
                // stays as it is.
                if (ShowFileDialog())
                    FrameworkApplication.CurrentTool = "esri_presentations_newPictureTool";
            }
            else if (item.Heading == Resources.PictureFromURL)
            {
                if (ShowURLDialog())
                    FrameworkApplication.CurrentTool = "esri_presentations_newPictureTool";
            }
        }

        protected override void Fill()
        {
            // Items are built in a local collection and then copied into the gallery after Clear,
            // so each fill replaces the entries instead of appending to them.
            ObservableCollection<PictureGalleryItem> coll = new ObservableCollection<PictureGalleryItem>();
            var view = (FrameworkApplication.Panes.ActivePane as ViewerPaneViewModel)?.GetActiveView();

            coll.Add(new PictureGalleryItem(Application.Current.Resources["Picture32"] as ImageSource,
                Resources.PictureFromFile, Resources.ElementPicture, PresentationRes.PictureFromFileTip));
            coll.Add(new PictureGalleryItem(Application.Current.Resources["Picture32"] as ImageSource,
                Resources.PictureFromURL, Resources.ElementPicture, PresentationRes.PictureFromURLTip));
            base.Clear();
            foreach (var item in coll)
                base.Add(item);
            // The failed-load flag is reset on every fill.
            HasFailedToLoadItems = false;
        }
    }
}
