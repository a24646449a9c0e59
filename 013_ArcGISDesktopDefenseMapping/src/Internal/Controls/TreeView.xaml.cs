/*
 * Hosts a tree user control whose context menu ID, selection mode, map sync flag, geometry filter
 * and selection flag are dependency properties. The constructor binds each one two-way to the
 * property of the same name on the DataContext, so the view model both supplies and receives these
 * values. A template selector then picks a parent or child item template for each node, depending
 * on whether that node's view model has any children.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;
using ArcGIS.Desktop.DefenseMapping.ViewModels;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Controls
{
	/// <summary>
	/// Interaction logic for TreeView.xaml
	/// </summary>
	internal partial class TreeView : UserControl
	{
		/// <summary>
		/// Registered with plain metadata that defaults to an empty string, so it is two-way only
		/// because the constructor's binding asks for it.
		/// </summary>
		public static readonly DependencyProperty ContextMenuIDProperty = DependencyProperty.Register(nameof(ContextMenuID),
					typeof(string), typeof(TreeView), new PropertyMetadata(""));
		public string ContextMenuID
		{
			get { return (string)base.GetValue(ContextMenuIDProperty); }
			set { base.SetValue(ContextMenuIDProperty, value); }
		}

		/// <summary>
		/// Defaults to MultiSelection until a bound value arrives, and binds two-way by default, so
		/// a binding set elsewhere without a mode also writes back.
		/// </summary>
		public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(nameof(SelectionMode),
	   		typeof(SelectionMode), typeof(TreeView), new FrameworkPropertyMetadata(SelectionMode.MultiSelection, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		internal SelectionMode SelectionMode
		{
			get { return (SelectionMode)base.GetValue(SelectionModeProperty); }
			set { base.SetValue(SelectionModeProperty, value); }
		}
		/// <summary>
		/// Starts as true until a bound value replaces it.
		/// </summary>
		public static readonly DependencyProperty SynchronizeWithMapProperty = DependencyProperty.Register(nameof(SynchronizeWithMap),
			typeof(bool), typeof(TreeView), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public bool SynchronizeWithMap
		{
			get { return (bool)base.GetValue(SynchronizeWithMapProperty); }
			set { base.SetValue(SynchronizeWithMapProperty, value); }
		}

		/// <summary>
		/// mitaDorAny by default, which applies no geometry restriction until one is bound.
		/// </summary>
		public static readonly DependencyProperty GeometryFilterProperty = DependencyProperty.Register(nameof(GeometryFilter),
			typeof(mitaDorType), typeof(TreeView), new FrameworkPropertyMetadata(mitaDorType.mitaDorAny, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		internal mitaDorType GeometryFilter
		{
			get { return (mitaDorType)base.GetValue(GeometryFilterProperty); }
			set { base.SetValue(GeometryFilterProperty, value); }
		}

		/// <summary>
		/// Starts as false, and since it is two-way, a value set on the control flows back to the
		/// bound source.
		/// </summary>
		public static readonly DependencyProperty HasSelectionProperty = DependencyProperty.Register(nameof(HasSelection),
			typeof(bool), typeof(TreeView), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public bool HasSelection
		{
			get { return (bool)base.GetValue(HasSelectionProperty); }
			set { base.SetValue(HasSelectionProperty, value); }
		}
		/// <summary>
		/// InitializeComponent runs first so the XAML content exists. Each binding has only a path,
		/// so it resolves against whatever DataContext the control has or inherits. If the view
		/// model lacks a property with that exact name, WPF logs a binding error and the registered
		/// default stays. A binding set later on the same property, for example in the hosting
		/// XAML, replaces the one made here.
		/// </summary>
		public TreeView()
		{
			InitializeComponent();
			// Reassigned to a new Binding for each property, so no binding object is shared
			// between properties.
			System.Windows.Data.Binding binding;
			binding = new System.Windows.Data.Binding(nameof(SelectionMode)) { Mode = System.Windows.Data.BindingMode.TwoWay };
			this.SetBinding(TreeView.SelectionModeProperty, binding);
			binding = new System.Windows.Data.Binding(nameof(ContextMenuID)) { Mode = System.Windows.Data.BindingMode.TwoWay };
			this.SetBinding(TreeView.ContextMenuIDProperty, binding);
			binding = new System.Windows.Data.Binding(nameof(SynchronizeWithMap)) { Mode = System.Windows.Data.BindingMode.TwoWay };
			this.SetBinding(TreeView.SynchronizeWithMapProperty, binding);
			binding = new System.Windows.Data.Binding(nameof(GeometryFilter)) { Mode = System.Windows.Data.BindingMode.TwoWay };
			this.SetBinding(TreeView.GeometryFilterProperty, binding);
			binding = new System.Windows.Data.Binding(nameof(HasSelection)) { Mode = System.Windows.Data.BindingMode.TwoWay };
			this.SetBinding(TreeView.HasSelectionProperty, binding);
		}
	}

	/// <summary>
	/// Template selector for the Object selection tree
	/// </summary>
	internal class TreeViewTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Both templates are assigned from XAML, and if one is left unset the selector returns
		/// null for the nodes that would use it.
		/// </summary>
		public DataTemplate ParentTemplate { get; set; }

		public DataTemplate ChildTemplate { get; set; }

		public TreeViewTemplateSelector()
		{
		}

		/// <summary>
		/// Example: a view model with three children gets ParentTemplate, and one with a null or
		/// empty Children gets ChildTemplate. Any other item type gets null, which leaves WPF to
		/// choose a template by its default rules.
		/// </summary>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is TreeViewObjectViewModel vm)
			{
				// The null test must come first because Count() on a null sequence throws. Count()
				// walks the whole sequence unless it is a collection.
				if ((null != vm.Children) && (0 < vm.Children.Count()))
					return this.ParentTemplate;
				else
					return this.ChildTemplate;
			}
			else
				return null;
		}
	}
}
