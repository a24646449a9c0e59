/*
 * Wraps an IItemInternal as a ribbon gallery entry in two stages. Init does a quick fetch with
 * fast-thumbnail browse settings and shows the item's name, and LoadDetails later sets the title,
 * snippet tooltip and thumbnail icons, raising change notifications so bound views refresh. Both
 * stages return without effect unless the item is an ArcGIS.Desktop.Core.Item.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    public class LayoutTemplateItem : GalleryItem, INotifyPropertyChanged
    {
        internal IItemInternal Item;

        /// <summary>The large icon, the item's thumbnail once its details are loaded.</summary>
        public object IconLarge { get; set; }

        /// <summary>
        /// The base gets empty text and tooltip and a null icon; Init and LoadDetails fill these
        /// in.
        /// </summary>
        public LayoutTemplateItem(string group, IItemInternal item)
            : base("", null, "", group)
        {
            this.Item = item;
        }

        internal void Init()
        {
            if (!(Item is ArcGIS.Desktop.Core.Item))
                return;

            // Uses the shared static browse settings built for FastThumbnails mode.
            Item.Fetch(_fastBrowse);
            Text = Item.ItemInfoValue.name;
        }

        internal void LoadDetails()
        {
            ArcGIS.Desktop.Core.Item item = Item as ArcGIS.Desktop.Core.Item;
            if (item == null)
                return;

            // Details are requested only when HasDetails reports none yet.
            if (!Item.HasDetails)
                Item.GetDetails();

            Text = item.Title;
            NotifyPropertyChanged("Text");
            Tooltip = Item.ItemInfoValue.snippet;
            NotifyPropertyChanged("Tooltip");
            var source = Item.ThumbnailSource;
            // Icon, IconLarge and Thumbnail all get the same thumbnail source.
            Icon = IconLarge = source;
            Thumbnail = source;
            NotifyPropertyChanged("Icon");
            NotifyPropertyChanged("IconLarge");
            NotifyPropertyChanged("Thumbnail");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(
            [CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private static BrowseConcerns _fastBrowse = BrowseConcerns.Create(BrowseViewMode.FastThumbnails);
    }
}
