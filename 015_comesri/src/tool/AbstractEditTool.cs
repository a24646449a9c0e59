using com.esri.lib3d;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui;
using com.esri.tool.impl;
using ArcGIS.Core.Internal.Geometry;

namespace com.esri.tool
{
	/// <summary>
	/// this class allows the abstract definition of this ui tool.
	/// </summary>
	internal abstract class AbstractEditTool : AbstractUITool
	{
		/// <summary>
		/// Subclasses fill this in InitSnapTargets; it holds nothing until that runs.
		/// </summary>
		internal SnapTargets snapTargets;

		internal abstract void InitSnapTargets();
		internal AbstractEditTool(Editor3DState est) : base(est)
		{
		}

		/// <summary>
		/// Reads the snapper's current object on each access, so overrides can substitute their own
		/// target.
		/// </summary>
		internal virtual IC3DIntersectableObject SnapObject => AbstractSnapper.SnapObject(est.Snapper.SnapResults);
	}
}
