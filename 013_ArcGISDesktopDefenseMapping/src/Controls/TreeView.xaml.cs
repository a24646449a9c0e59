/*
 * Code-behind for a WPF user control that exposes three dependency properties: a context menu ID,
 * a selection mode and a map-sync flag. The constructor binds each property two-way to a property
 * of the same name on the control's DataContext, so the control and its view model stay in step.
 */
using System.Windows.Controls;
using System.Windows;

namespace ArcGIS.Desktop.DefenseMapping.Controls
{
    /// <summary>
    /// Interaction logic for TreeView.xaml
    /// </summary>
    internal partial class TreeView : UserControl
    {
        /// <summary>
        /// The bindings are set after InitializeComponent and name only a path, so each resolves
        /// against whatever DataContext the control inherits or is given. A change on either side
        /// flows to the other.
        /// </summary>
        public TreeView()
        {
            InitializeComponent();
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("SelectionMode");
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            this.SetBinding(SelectionModeProperty, binding);

            System.Windows.Data.Binding menuBinding = new System.Windows.Data.Binding("ContextMenuID");
            menuBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            this.SetBinding(ContextMenuIDProperty, menuBinding);

            System.Windows.Data.Binding syncBinding = new System.Windows.Data.Binding("SynchronizeWithMap");
            syncBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            this.SetBinding(SynchronizeWithMapProperty, syncBinding);
        }

        /// <summary>
        /// Defaults to an empty string until the bound view model supplies an ID.
        /// </summary>
        public static readonly DependencyProperty ContextMenuIDProperty =
           DependencyProperty.Register("ContextMenuID", typeof(string),
           typeof(TreeView),
           new PropertyMetadata(""));

        public string ContextMenuID
        {
            get { return (string)GetValue(ContextMenuIDProperty); }
            set { SetValue(ContextMenuIDProperty, value); }
        }

        /// <summary>
        /// Defaults to MultiSelection and is registered to bind two-way by default, so XAML
        /// bindings to it also push changes back.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(SelectionMode),
            typeof(TreeView),
            new FrameworkPropertyMetadata(SelectionMode.MultiSelection, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        internal SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }


        /// <summary>
        /// Defaults to true and is also registered to bind two-way by default.
        /// </summary>
        public static readonly DependencyProperty SynchronizeWithMapProperty =
            DependencyProperty.Register("SynchronizeWithMap", typeof(bool),
            typeof(TreeView),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool SynchronizeWithMap
        {
            get { return (bool)GetValue(SynchronizeWithMapProperty); }
            set { SetValue(SynchronizeWithMapProperty, value); }
        }
    }
}
