/*
 * Backs a dialog where the user picks one product type for a new project. The constructor builds a
 * fixed catalogue of five tiles. Assigning Products filters that catalogue to the named products,
 * sorted by each tile's order number, and ProductItems exposes the result. A tile click passes its
 * product enum to ProductClickedCommand, which sets SelectedProduct; that marks the matching tile
 * selected and enables OK, which closes the parenting window. Products must be set before a
 * selection has any tiles to mark.
 */
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Project.NewProject
{

    internal class NewProjectProductViewModel : ViewModelBase, IDisposable
    {
        private const double TileItemDefaultWidth = 165;
        private const double TileItemDefaultHeight = 116;

        private string _selectedProduct;
        private List<string> _products;

        private List<NewProductTypeTileItem> _availableProductItems;
        private List<NewProductTypeTileItem> _allProductItems;
        public RelayCommand OkCommand { get; set; }

        public RelayCommand ProductClickedCommand { get; set; }

        public string SelectedProduct
        {
            get => _selectedProduct;
            set
            {
                // The tile refresh runs on every assignment, even when the value is unchanged.
                SetProperty(ref _selectedProduct, value, () => SelectedProduct);
                RefreshProductButtons();
            }
        }

        public List<string> Products
        {
            get => _products;
            set
            {
                SetProperty(ref _products, value, () => Products);
                // Products must not be null, since FilterProducts enumerates it on every
                // assignment.
                FilterProducts();
            }
        }

        public NewProjectProductViewModel()
        {
            _availableProductItems = new List<NewProductTypeTileItem>();
            // The integer argument is each tile's Order, used to sort the filtered tiles. The "as"
            // cast leaves a tile's image null if its resource key is missing or is not an Image.
            _allProductItems = new List<NewProductTypeTileItem>
            {
                new NewProductTypeTileItem(Properties.Strings.RGB, Messages.ProductRGBDescription, Application.Current.Resources["RGBTile"] as System.Windows.Controls.Image, Drone2MapProductEnum.RGB, 1,TileItemDefaultWidth, TileItemDefaultHeight),
                new NewProductTypeTileItem(Properties.Strings.Multispectral, Messages.ProductMultispectralDescription, Application.Current.Resources["MultispectralTile"] as System.Windows.Controls.Image, Drone2MapProductEnum.Multispectral, 2,TileItemDefaultWidth, TileItemDefaultHeight),
                new NewProductTypeTileItem(Properties.Strings.Thermal, Messages.ProductThermalDescription, Application.Current.Resources["ThermalTile"] as System.Windows.Controls.Image, Drone2MapProductEnum.Thermal, 3,TileItemDefaultWidth, TileItemDefaultHeight),
                new NewProductTypeTileItem(Properties.Strings.Pansharpened, Messages.ProductPansharpenedDescription, Application.Current.Resources["PansharpenedTile"] as System.Windows.Controls.Image, Drone2MapProductEnum.Pansharpen, 4,TileItemDefaultWidth, TileItemDefaultHeight),
                new NewProductTypeTileItem(Properties.Strings.Panchromatic, Messages.ProductPanchromaticDescription, Application.Current.Resources["PanchromaticTile"] as System.Windows.Controls.Image, Drone2MapProductEnum.Panchromatic, 5,TileItemDefaultWidth, TileItemDefaultHeight)
            };
            // OK is enabled only while IsOkEnabled finds a selected product.
            OkCommand = new RelayCommand(HandleOk, IsOkEnabled, true, true);
            ProductClickedCommand = new RelayCommand(args => ProductClicked(args), () => true, true, true);
        }

        private bool IsOkEnabled()
        {
            return !string.IsNullOrEmpty(SelectedProduct);
        }

        private void HandleOk()
        {
            var window = DialogManager.FindParentingWindow(this);
            window?.Close();
        }

        private void ProductClicked(object product)
        {
            // Anything other than a product enum, including null or a string, is ignored and the
            // selection stays as it was.
            if (product is Drone2MapProductEnum)
            {
                var parsedProduct = (Drone2MapProductEnum)product;
                SelectedProduct = parsedProduct.ToString();
            }
        }

        protected void Close()
        {
            var window = DialogManager.FindParentingWindow(this);
            window?.Close();
        }

        /// <summary>
        /// Each read builds a new collection, but it holds the same tile objects, so selection set
        /// through one copy shows in every copy.
        /// </summary>
        public ObservableCollection<NewProductTypeTileItem> ProductItems => new ObservableCollection<NewProductTypeTileItem>(_availableProductItems);

        private void RefreshProductButtons()
        {
            // No tiles means nothing to mark, which is the case until Products has been assigned.
            if (ProductItems == null || ProductItems.Count == 0) return;

            // A selection that is not an enum name, such as null, leaves every tile's state as it
            // was.
            if (Enum.TryParse<Drone2MapProductEnum>(SelectedProduct, out var prod))
            {
                ProductItems.ToList().ForEach(x => { x.IsSelected = false; });

                if (ProductItems.Any(x => x.Product == prod))
                {
                    ProductItems.FirstOrDefault(x => x.Product == prod).IsSelected = true;
                }
                // Notifying on ProductItems makes the view re-read it and get a fresh collection
                // over the updated tiles.
                NotifyPropertyChanged(() => ProductItems);
            }
        }


        private void FilterProducts()
        {
            var intersection = new List<NewProductTypeTileItem>();
            foreach (var product in Products)
            {
                // Each string is mapped to an enum through ProjectCamerasUtils. Strings with no
                // matching tile are dropped, and a string listed twice adds its tile twice.
                var item = _allProductItems.FirstOrDefault(x => x.Product == ProjectCamerasUtils.Instance.ProductTypeFromString(product));
                if (item != null)
                {
                    intersection.Add(item);
                }
            }

            // Example: strings mapping to Thermal and then RGB give the tiles in the order RGB
            // (1), Thermal (3).
            _availableProductItems = intersection.OrderBy(x => x.Order).ToList();
        }

        public void Dispose()
        {
            // Disconnecting both commands releases their hooks when the dialog goes away.
            OkCommand?.Disconnect();
            ProductClickedCommand?.Disconnect();
        }
    }
}
