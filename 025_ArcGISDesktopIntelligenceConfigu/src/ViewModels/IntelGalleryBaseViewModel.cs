using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Configuration.ViewModels
{
    /// <summary>
    /// The base of this part's tool galleries: a gallery fills DefaultList (its ICAPGalleryItems) in
    /// LoadGalleryItems, and lists them when it first opens. The gallery opened last is the one that
    /// the customize button (ICAPGalleryCustomizeButton) customizes.
    /// </summary>
    internal abstract class IntelGalleryBaseViewModel : Gallery
    {
        internal static string CurrentGalleryID { get; private set; }

        internal object[] DefaultList { get; set; }

        internal abstract void LoadGalleryItems();

        protected override void OnDropDownOpened()
        {
            CurrentGalleryID = ID;
            if (IsInitialized)
                return;
            LoadGalleryItems();
            foreach (object item in DefaultList ?? new object[0])
                Add(item);
            IsInitialized = true;
        }
    }
}
