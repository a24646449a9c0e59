/*
 * Code-behind for the function list view: each constructor loads the XAML and attaches a view
 * model from CreateDEList, with the parameterless one passing false.
 */
using System.Windows;
using ArcGIS.Desktop.Framework;
using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// Function list interaction logic
    /// </summary>
    internal partial class DEFunctionList : UserControl
    {
        #region Constructors
        public DEFunctionList() :
            base()
        {
            this.InitializeComponent();
            this.DataContext = DEFunctionListViewModel.CreateDEList(false);
        }

        public DEFunctionList(bool loadData) :
            base()
        {
            this.InitializeComponent();
            this.DataContext = DEFunctionListViewModel.CreateDEList(loadData);
        }
        #endregion
    }
}
