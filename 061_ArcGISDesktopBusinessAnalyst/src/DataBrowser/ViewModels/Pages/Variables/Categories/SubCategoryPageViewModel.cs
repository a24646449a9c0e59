/*
 * Category page for one data collection: its icon comes from the header's thumbnail bytes, else
 * from the passed image, else a folder icon. Variables, the total and the new-and-notable count
 * are each read by loading the collection by its ID from the root model's data provider, and the
 * variables are grouped by their category alias.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
// ResourceImages is a class, not a namespace: its members are imported statically.
using static ArcGIS.Desktop.BusinessAnalyst.Images.ResourceImages;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.DataBrowser;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.Categories
{
    internal class SubCategoryPageViewModel : SubCategoryPageViewModelBase
    {
        private ImageSource _image;

        public SubCategoryPageViewModel(PageViewModelBase parent, ImageSource imageSource, IDataCollectionHeader model)
          : base(parent, model.Alias)
        {
            Model = model;

            if (Model?.ThumbnailData != null)
            {
                ConvertByteArrayToImage(Model.ThumbnailData, imageSource);
            }
            else
            {
                _image = imageSource;
            }

            // Reached when there is no usable thumbnail and no passed image; e.g. empty
            // ThumbnailData with a null imageSource ends here with the folder icon.
            if (_image == null)
                Dispatcher.CurrentDispatcher.Invoke(() => (_image = Images.ResourceImages.Common.Folder.CreateImageSource32()));
        }

        public override ImageSource ItemImageSource => _image;
   
        protected override bool CanWriteDetailedEUEILog => true;

        protected override string PageName => "sub_category_page";

        public IDataCollectionHeader Model { get; }

        protected override async Task<System.Collections.Generic.IEnumerable<IGroupVariableViewModel>> GetGroupVariablesAsync()
        {
            try
            {
                // Runs on the thread pool; variables whose category alias is empty fall into one
                // group labelled with the collection header's alias.
                return await Task.Run<System.Collections.Generic.IEnumerable<IGroupVariableViewModel>>(async () => (await (await RootViewModel.RootModel.ValueAsync).DataProvider.GetDataCollectionAsync(Model.DataCollectionID)).Variables.ToArray().GroupBy(variable => variable.Category.Alias).ToArray().Select(group => new GroupVariableViewModel(RootViewModel, !string.IsNullOrEmpty(group.Key) ? group.Key : Model.Alias, RootViewModel.VariablesManager.GetVariableViewModels(group))).ToArray());
            }
            catch (COMException ex)
            {
                // This one HRESULT is turned into an exception carrying the
                // variables-not-downloaded message; every other COM error is rethrown unchanged.
                if (ex.HResult == -2147220989)
                    throw new Exception(ExceptionRes.VariablesNotDownloadMessage);
                throw;
            }
        }

        /// <summary>
        /// Null or empty bytes fall back to the passed image. OnLoad reads the whole stream during
        /// EndInit, so the stream can be disposed afterwards, and Freeze lets the bitmap be used
        /// from other threads.
        /// </summary>
        private void ConvertByteArrayToImage(byte[] imageData, ImageSource imageSource)
        {
            if (imageData == null || (imageData != null && imageData.Length == 0))
            {
                Dispatcher.CurrentDispatcher.Invoke(() => (_image = imageSource));
                return;
            }
            BitmapImage bitmapImage = new BitmapImage();
            using (MemoryStream memoryStream = new MemoryStream(imageData))
            {
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memoryStream;
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
            }
            _image = bitmapImage;
        }

        /// <summary>
        /// Each count makes its own GetDataCollectionAsync call rather than sharing one result.
        /// </summary>
        protected override async Task<int> GetVariableCount()
        {
            return (await (await RootViewModel.RootModel.ValueAsync).DataProvider.GetDataCollectionAsync(Model.DataCollectionID)).Variables.Count;
        }

        protected override async Task<int> GetNewAndNotableCount()
        {
            return (await (await RootViewModel.RootModel.ValueAsync).DataProvider.GetDataCollectionAsync(Model.DataCollectionID)).Variables.Where(v => v.NewAndNotable).Count();
        }
    }
}
