using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Grids
{
	/// <summary>The direction a column is sorted in.</summary>
	public enum ColumnSortDirection
	{
		/// <summary>Not sorted.</summary>
		None,
		/// <summary>Lowest first.</summary>
		Ascending,
		/// <summary>Highest first.</summary>
		Descending,
	}

	/// <summary>A tree whose items show in columns.</summary>
	public class TreeListView : TreeView
	{
		/// <summary>Initializes a new instance.</summary>
		public TreeListView()
		{
			this.DefaultStyleKey = typeof(TreeListView);
		}

		/// <summary>Gets the columns.</summary>
		public ObservableCollection<TreeListViewColumn> Columns { get; } = new ObservableCollection<TreeListViewColumn>();

		/// <summary>Gets the selected items: the selected item, or none.</summary>
		public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

		/// <inheritdoc/>
		protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
		{
			base.OnSelectedItemChanged(e);
			SelectedItems.Clear();
			if (e.NewValue != null)
				SelectedItems.Add(e.NewValue);
		}
	}

	/// <summary>A column of a <see cref="TreeListView"/>.</summary>
	public class TreeListViewColumn : DependencyObject
	{
		/// <summary>Identifies the <see cref="ActualWidth"/> dependency property.</summary>
		public static readonly DependencyProperty ActualWidthProperty = DependencyProperty.Register(nameof(ActualWidth), typeof(double), typeof(TreeListViewColumn),
			new PropertyMetadata(0.0));

		/// <summary>Identifies the <see cref="Header"/> dependency property.</summary>
		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(TreeListViewColumn),
			new PropertyMetadata(null));

		/// <summary>Identifies the <see cref="HeaderTemplate"/> dependency property.</summary>
		public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register(nameof(HeaderTemplate), typeof(DataTemplate), typeof(TreeListViewColumn),
			new PropertyMetadata(null));

		/// <summary>Identifies the <see cref="Width"/> dependency property.</summary>
		public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(nameof(Width), typeof(GridLength), typeof(TreeListViewColumn),
			new PropertyMetadata(new GridLength(1, GridUnitType.Auto), OnWidthPropertyValueChanged));

		/// <summary>Gets or sets the width the column was last laid out with.</summary>
		public double ActualWidth
		{
			get => (double)GetValue(ActualWidthProperty);
			set => SetValue(ActualWidthProperty, value);
		}

		/// <summary>Gets or sets the header.</summary>
		public object Header
		{
			get => GetValue(HeaderProperty);
			set => SetValue(HeaderProperty, value);
		}

		/// <summary>Gets or sets the template of the header.</summary>
		public DataTemplate HeaderTemplate
		{
			get => (DataTemplate)GetValue(HeaderTemplateProperty);
			set => SetValue(HeaderTemplateProperty, value);
		}

		/// <summary>Gets or sets the width.</summary>
		public GridLength Width
		{
			get => (GridLength)GetValue(WidthProperty);
			set => SetValue(WidthProperty, value);
		}

		private static void OnWidthPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			// An absolute width is also the width the column is laid out with.
			var width = (GridLength)e.NewValue;
			if (width.IsAbsolute)
				((TreeListViewColumn)obj).ActualWidth = width.Value;
		}
	}
}
