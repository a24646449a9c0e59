/*
 * Describes the clipped 3D LAS point cloud product, which depends on a LAS point cloud, builds
 * pyramids on its LAS dataset and is flagged as having no 2D map support.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
	internal class OMClippedLasPointCloudOutput : Model.ClippedLasOutput
	{
		/// <summary>
		/// A single dependency set naming LasPointCloud, which CreationDependencies returns as this
		/// same list.
		/// </summary>
		protected List<ProductDependencySet> _depSet = new List<ProductDependencySet>
		{
			new ProductDependencySet(ProjectProductTypeEnum.LasPointCloud),
		};

		public OMClippedLasPointCloudOutput()
		{
			BuildPyramidsOnLASD = true;
			Type = ProjectProductTypeEnum.ClippedLasPointCloud;
			Label = Properties.OutputProductNames.Clipped3DPointCloudLas;
			Flags |= ProjectOutputFlags.No2DMapSupport;
		}

		public override IReadOnlyList<ProductDependencySet> CreationDependencies => _depSet;

		public override PointCloudGrouping GroupingType => PointCloudGrouping.ClippedCloud3D;
	}
}
