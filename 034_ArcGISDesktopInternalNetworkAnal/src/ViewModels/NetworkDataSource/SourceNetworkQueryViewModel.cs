/*
 * Represents a named network source as a container under an element-type node, with its
 * description equal to its name. It adds itself to that parent's Children on construction, which
 * raises ItemCount notices up the tree.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource
{
	public sealed class SourceNetworkQueryViewModel : ContainerNetworkQueryViewModelBase
	{
		public SourceNetworkQueryViewModel(ElementTypeNetworkQueryViewModel parent,
		                                   string          name,
		                                   bool            isSystemManaged = false) :base(parent, name)
		{
			IsSystemManaged = isSystemManaged;

			parent.Children.Add(this);
		}

		public bool IsSystemManaged { get; set; }

		/// <summary>
		/// Returns null if Parent is not an element-type node.
		/// </summary>
		public ElementTypeNetworkQueryViewModel ElementTypeNetworkQueryItem => Parent as ElementTypeNetworkQueryViewModel;
	}
}
