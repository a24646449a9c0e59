/*
 * Code-behind for a WPF control that keeps a sort column list and a sort direction in step with a
 * view model that the control creates itself. Values set through the SelectedColumn, Columns and
 * SortDirection dependency properties are pushed into the view model by static change callbacks.
 * When the view model raises an "ApplySort" change, its Columns and SortDirection are copied back
 * onto the control, so bound consumers see the applied result. Dropping a dragged column onto a
 * list item hands the dragged item and the item under the drop to the view model's MoveTo.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
    internal partial class SortColumnChooserView : UserControl, IDisposable
    {
        /// <summary>
        /// Exposes the view model through a dependency property so XAML bindings can reach it; the
        /// constructor sets it to the instance it creates.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel",
                                        typeof(SortColumnChooserViewModel),
                                        typeof(SortColumnChooserView));

        #region Private fields

        /// <summary>
        /// Holds the same instance as the ViewModel property, so Dispose can release it and then
        /// null it.
        /// </summary>
        private SortColumnChooserViewModel _viewModel;
        /// <summary>
        /// Makes Dispose run its cleanup at most once, whether it is called explicitly or from the
        /// finalizer.
        /// </summary>
        private bool _disposed = false;

        #endregion Private fields

        #region Constructor

        public SortColumnChooserView()
        {
            // The view model is created and subscribed to before InitializeComponent, so bindings
            // to ViewModel that are resolved while the XAML loads find it already set.
            _viewModel = new SortColumnChooserViewModel();
            ViewModel = _viewModel;
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;

            InitializeComponent();
        }

        #endregion Constructor

        #region Dispose

        /// <summary>
        /// The finalizer uses the same Dispose path, and the _disposed flag turns any later call
        /// into a no-op.
        /// </summary>
        ~SortColumnChooserView()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            if (_viewModel != null)
            {
                _viewModel.Dispose();
                _viewModel = null;
            }

            _disposed = true;
        }

        #endregion Dispose

        #region Event handlers

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SortColumnChooserViewModel vm = sender as SortColumnChooserViewModel;

            if (vm == null || e == null || string.IsNullOrEmpty(e.PropertyName))
            {
                return;
            }

            // Only "ApplySort" is acted on. Assigning these values raises OnColumnsChanged and
            // OnSortDataChanged, which write the same values back into the view model.
            if (e.PropertyName == "ApplySort")
            {
                this.Columns = vm.Columns;
                this.SortDirection = vm.SortDirection;
            }
        }

        #endregion Event handlers

        internal SortColumnChooserViewModel ViewModel
        {
            get { return (SortColumnChooserViewModel)GetValue(ViewModelProperty); }
            // SetCurrentValue changes the value without removing an existing binding on the
            // property.
            set { SetCurrentValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Registered as attached but used here as an ordinary property, and not two-way by
        /// default. Its callback forwards each new value to the view model.
        /// </summary>
        public static readonly DependencyProperty SelectedColumnProperty =
            DependencyProperty.RegisterAttached("SelectedColumn",
                                                typeof(DataGridColumnItem),
                                                typeof(SortColumnChooserView),
                                                new FrameworkPropertyMetadata(OnSelectedColumnChanged) { BindsTwoWayByDefault = false });

        private static void OnSelectedColumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            SortColumnChooserView instance = d as SortColumnChooserView;
            if (instance != null)
            {
                // Forwarding is skipped while ViewModel is null.
                if (instance?.ViewModel != null)
                    instance.ViewModel.SelectedColumn = (DataGridColumnItem)args.NewValue;
            }
        }

        public DataGridColumnItem SelectedColumn
        {
            get { return (DataGridColumnItem)GetValue(SelectedColumnProperty); }
            set { SetCurrentValue(SelectedColumnProperty, value); }
        }

        /// <summary>
        /// Two-way by default, so columns copied back from the view model after ApplySort also flow
        /// out to the bound source.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns",
                                        typeof(ObservableCollection<SortedDataGridColumnItem>),
                                        typeof(SortColumnChooserView),
                                        new FrameworkPropertyMetadata(null,
                                                                      FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                      OnColumnsChanged));

        private static void OnColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            SortColumnChooserView instance = d as SortColumnChooserView;
            if (instance != null)
            {
                // Passes the new collection reference to the view model; a null value is passed on
                // as well.
                if (instance?.ViewModel != null)
                    instance.ViewModel.Columns = (ObservableCollection<SortedDataGridColumnItem>)args.NewValue;
            }
        }

        public ObservableCollection<SortedDataGridColumnItem> Columns
        {
            get { return (ObservableCollection<SortedDataGridColumnItem>)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// Unlike Columns, this property is not two-way by default, and its default value is
        /// ListSortDirection.Ascending.
        /// </summary>
        public static readonly DependencyProperty SortDirectionProperty =
            DependencyProperty.Register("SortDirection",
                                        typeof(ListSortDirection),
                                        typeof(SortColumnChooserView),
                                        new PropertyMetadata(OnSortDataChanged));

        private static void OnSortDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            SortColumnChooserView instance = d as SortColumnChooserView;
            if (instance != null)
            {
                if (instance?.ViewModel != null)
                    instance.ViewModel.SortDirection = (ListSortDirection)args.NewValue;
            }
        }

        public ListSortDirection SortDirection
        {
            get { return (ListSortDirection)GetValue(SortDirectionProperty); }
            set { SetValue(SortDirectionProperty, value); }
        }

        /// <summary>
        /// Only drops that land on a ListBoxItem are handled. The dragged column is read from the
        /// drag data stored under the SortedDataGridColumnItem type, and the target column is the
        /// item's DataContext. Either one can be null when the types don't match. MoveTo is not
        /// called unless the control's DataContext is a SortColumnChooserViewModel.
        /// </summary>
        private void itemsCtrl_Drop(object sender, DragEventArgs e)
        {
            if (sender is ListBoxItem)
            {
                SortedDataGridColumnItem oldColumn = e.Data.GetData(typeof(SortedDataGridColumnItem)) as SortedDataGridColumnItem;
                SortedDataGridColumnItem newColumn = ((ListBoxItem)sender).DataContext as SortedDataGridColumnItem;

                (this.DataContext as SortColumnChooserViewModel)?.MoveTo(oldColumn, newColumn);
            }
        }
    }
}
