/*
 * A user control that holds five dependency properties and binds each one two-way to the property
 * of the same name on its DataContext. This lets the view model both supply and receive the values
 * while the XAML binds to the control. The CLR properties only wrap GetValue and SetValue.
 */
using ArcGIS.Core.CIM;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal partial class SelectionTreeView : UserControl
    {
        #region Public Properties

        /// <summary>
        /// Defaults to an empty string when the data context supplies no value.
        /// </summary>
        public static readonly DependencyProperty ContextMenuIDProperty = DependencyProperty.Register(
            nameof(ContextMenuID),
            typeof(string),
            typeof(SelectionTreeView),
            new PropertyMetadata(""));

        /// <summary>
        /// Defaults to MultiSelection and binds two-way by default, so changes made through the
        /// control are written back.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            nameof(SelectionMode),
            typeof(SelectionMode),
            typeof(SelectionTreeView),
            new FrameworkPropertyMetadata(SelectionMode.MultiSelection, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Defaults to true, and like SelectionMode it binds two-way by default.
        /// </summary>
        public static readonly DependencyProperty SynchronizeWithMapProperty = DependencyProperty.Register(
            nameof(SynchronizeWithMap),
            typeof(bool),
            typeof(SelectionTreeView),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Defaults to mitaDorAny until the data context supplies another geometry type.
        /// </summary>
        public static readonly DependencyProperty GeometryFilterProperty = DependencyProperty.Register(
            nameof(GeometryFilter),
            typeof(mitaDorType),
            typeof(SelectionTreeView),
            new FrameworkPropertyMetadata(mitaDorType.mitaDorAny, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        // public properties


        public static readonly DependencyProperty HasSelectionProperty = DependencyProperty.Register(
            nameof(HasSelection),
            typeof(bool),
            typeof(SelectionTreeView),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        /// <summary>
        /// WPF bindings call GetValue and SetValue directly, so these wrappers must not hold extra
        /// logic.
        /// </summary>
        public string ContextMenuID
        {
            get => (string)GetValue(ContextMenuIDProperty);
            set => SetValue(ContextMenuIDProperty, value);
        }

        internal SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public bool SynchronizeWithMap
        {
            get => (bool)GetValue(SynchronizeWithMapProperty);
            set => SetValue(SynchronizeWithMapProperty, value);
        }

        internal mitaDorType GeometryFilter
        {
            get => (mitaDorType)GetValue(GeometryFilterProperty);
            set => SetValue(GeometryFilterProperty, value);
        }

        public bool HasSelection
        {
            get => (bool)GetValue(HasSelectionProperty);
            set => SetValue(HasSelectionProperty, value);
        }


        #endregion

        public SelectionTreeView()
        {
            // Runs before the bindings are set, so the XAML content exists first.
            InitializeComponent();

            // The path has no Source, so it resolves against the current DataContext and follows
            // it when the DataContext changes.
            Binding oBinding0 = new Binding("SelectionMode")
            {
                Mode = System.Windows.Data.BindingMode.TwoWay
            };
            this.SetBinding(SelectionModeProperty, oBinding0);

            Binding oBinding1 = new Binding("ContextMenuID")
            {
                Mode = System.Windows.Data.BindingMode.TwoWay
            };
            this.SetBinding(ContextMenuIDProperty, oBinding1);

            Binding oBinding2 = new Binding("SynchronizeWithMap")
            {
                Mode = System.Windows.Data.BindingMode.TwoWay
            };
            this.SetBinding(SynchronizeWithMapProperty, oBinding2);

            Binding oBinding3 = new Binding("GeometryFilter")
            {
                Mode = System.Windows.Data.BindingMode.TwoWay
            };
            this.SetBinding(GeometryFilterProperty, oBinding3);


            // HasSelection defaults to false until the bound DataContext property supplies a
            // value.
            Binding oBinding6 = new Binding("HasSelection")
            {
                Mode = System.Windows.Data.BindingMode.TwoWay
            };
            this.SetBinding(HasSelectionProperty, oBinding6);


        }
    }
}
