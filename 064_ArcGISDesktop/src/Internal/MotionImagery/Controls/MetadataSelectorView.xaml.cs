/*
 * Declares the metadata selector view with a ViewModel dependency property. Also declares an
 * adapter that lets a tree list box expand MetadataRecord items into their child records.
 */
using QuaneniaSoftware.Windows.Controls.Grids;
using ArcGIS.Desktop.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.MetadataViewer;
using System.Collections;
using System.Windows;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls
{
	/// <summary>
	/// Interaction logic for MetadataSelectorView.xaml
	/// </summary>
	internal partial class MetadataSelectorView
	{
		public MetadataSelectorView()
		{
			InitializeComponent();
		}

		public MetadataSelectorViewModel ViewModel
		{
			// The as-cast yields null for a missing value or a value of another type. The
			// registered default is also null.
			get => GetValue(ViewModelProperty) as MetadataSelectorViewModel;
			set => SetValue(ViewModelProperty, value);
		}

		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register(nameof(ViewModel), typeof(MetadataSelectorViewModel), typeof(MetadataSelectorView), new FrameworkPropertyMetadata(null));
	}

	internal class MetadataRecordAdapter : TreeListBoxItemAdapter
	{
		public MetadataRecordAdapter()
			: base()
		{
			// This tells the tree list box which property of a MetadataRecord holds its children.
			ChildrenPath = nameof(MetadataRecord.Children);
		}

		public override bool CanHaveChildren(TreeListBox ownerControl, object item)
		{
			// Any item that is not a MetadataRecord is treated as a leaf.
			if (item is MetadataRecord record)
				return record.CanHaveChildren;
			return false;
		}

		public override IEnumerable GetChildren(TreeListBox ownerControl, object item)
		{
			if (item is MetadataRecord record)
				return record.GetChildren();
			// For non-record items, null is returned instead of an empty sequence.
			return default;
		}
	}
}
