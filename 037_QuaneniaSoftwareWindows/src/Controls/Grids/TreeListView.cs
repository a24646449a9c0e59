using System;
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

	/// <summary>A tree list box whose items show in columns.</summary>
	public class TreeListView : TreeListBox
	{
		/// <summary>Gets the columns.</summary>
		public ObservableCollection<TreeListViewColumn> Columns { get; } = new ObservableCollection<TreeListViewColumn>();

		/// <summary>Occurs when a column header is tapped.</summary>
		public event EventHandler<TreeListViewColumnEventArgs> ColumnHeaderTapped;

		/// <summary>Raises <see cref="ColumnHeaderTapped"/> for the column whose header was tapped.</summary>
		protected virtual void OnColumnHeaderTapped(TreeListViewColumnEventArgs e)
		{
			ColumnHeaderTapped?.Invoke(this, e);
		}

		/// <inheritdoc/>
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new TreeListViewItem();
		}

		/// <inheritdoc/>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is TreeListViewItem;
		}
	}

	/// <summary>The column that an event of a <see cref="TreeListView"/> concerns.</summary>
	public class TreeListViewColumnEventArgs : EventArgs
	{
		/// <summary>Initializes a new instance.</summary>
		public TreeListViewColumnEventArgs(TreeListViewColumn column)
		{
			Column = column;
		}

		/// <summary>Gets the column.</summary>
		public TreeListViewColumn Column { get; }

		/// <summary>Gets or sets whether the event was handled.</summary>
		public bool Handled { get; set; }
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

		/// <summary>Identifies the <see cref="IsVisible"/> dependency property.</summary>
		public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(TreeListViewColumn),
			new PropertyMetadata(true));

		/// <summary>Identifies the <see cref="Width"/> dependency property.</summary>
		public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(nameof(Width), typeof(GridLength), typeof(TreeListViewColumn),
			new PropertyMetadata(new GridLength(1, GridUnitType.Auto), OnWidthPropertyValueChanged));

		/// <summary>Gets or sets the direction the column is sorted in, or null when it is not sorted.</summary>
		public ColumnSortDirection? SortDirection { get; set; }

		/// <summary>Gets or sets data kept with the column.</summary>
		public object Tag { get; set; }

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

		/// <summary>Gets or sets whether the column is shown.</summary>
		public bool IsVisible
		{
			get => (bool)GetValue(IsVisibleProperty);
			set => SetValue(IsVisibleProperty, value);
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
