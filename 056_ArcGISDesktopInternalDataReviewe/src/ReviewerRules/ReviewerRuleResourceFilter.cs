/*
 * Decides whether a map resource may be added to a reviewer rule, through a tree of filters. Each
 * concrete filter puts one test in CanAddImpl: point, line or polygon geometry, Z or M awareness,
 * a vertical coordinate system, workspace type, subtypes or domain fields. CanAdd requires the
 * filter's own test to pass, then consults the child filters. Children are attached with Add, so a
 * tree can be written with collection initializer syntax. Tests that read shape types or data
 * connections run them on QueuedTask, and most wrap their work in try/catch so a failure rejects
 * the resource rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Mapping;
using DetableInfoType = ArcGIS.Core.Internal.CIM.DETable;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal abstract class ReviewerRuleResourceFilter : IReviewerRuleResourceFilter, System.Collections.IEnumerable
	{
		/// <summary>
		/// Readonly and created here, so it is never null. AddRuleResourceFilter fills it and
		/// CanAdd reads it.
		/// </summary>
		private readonly IList<IReviewerRuleResourceFilter> _childFilters = new List<IReviewerRuleResourceFilter>();

		/// <summary>The filter's name, and the browse dialog filter that picks its resources from disk.</summary>
		public string ID { get; set; }
		public string BrowseFilterName { get; set; }

		/// <summary>
		/// The filter's own test, without regard to children.
		/// </summary>
		protected abstract Task<bool> CanAddImpl(object objResource);

		public void AddRuleResourceFilter(IReviewerRuleResourceFilter reviewerRuleResourceFilter)
		{
			// A null child is dropped silently rather than stored.
			if (reviewerRuleResourceFilter != null)
			{
				_childFilters.Add(reviewerRuleResourceFilter);
			}
		}

		public async Task<bool> CanAdd(object objResource)
		{
			// The && short-circuits: if the own test fails, no child is asked. With no children
			// only the own test counts; otherwise AnyAsync receives each child's CanAdd. Example:
			// a PolygonFilter with one ZAwareFilter child rejects a polygon layer that has no Z.
			return
				await CanAddImpl(objResource) &&
				(_childFilters.Count == 0 ||
				 await _childFilters.AnyAsync(async x => await x.CanAdd(objResource)));
		}

		/// <summary>
		/// C# collection initializers need IEnumerable plus a public Add, so this lets a filter
		/// tree be written as nested initializers.
		/// </summary>
		public void Add(IReviewerRuleResourceFilter reviewerRuleResourceFilter)
		{
			AddRuleResourceFilter(reviewerRuleResourceFilter);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() =>
			(_childFilters ?? new List<IReviewerRuleResourceFilter>()).GetEnumerator();
	}

	/// <summary>
	/// Its own test is always true, so with no children it accepts everything, and with children
	/// the result comes from the children alone.
	/// </summary>
	internal class AllTrueRuleFilter : ReviewerRuleResourceFilter
	{
		protected override async Task<bool> CanAddImpl(object objResource)
		{
			try
			{
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	internal sealed class PointFilter : ReviewerRuleResourceFilter
	{
		protected override async Task<bool> CanAddImpl(object objResource)
		{
			// Starts as Unknown and is set inside the queued lambda; the await makes sure the
			// assignment is done before the comparison.
			var geoType = GeometryType.Unknown;
			await
				ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(
					() => { geoType = ReviewerUtils.GetShapeTypeFromObject(objResource); });
			// Multipoint is treated as a point type too.
			if (geoType == GeometryType.Point || geoType == GeometryType.Multipoint)
			{
				return true;
			}

			return false;
		}
	}

	internal sealed class LineFilter : ReviewerRuleResourceFilter
	{
		protected override async Task<bool> CanAddImpl(object objResource)
		{
			var geoType = GeometryType.Unknown;
			await
				ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(
					() => { geoType = ReviewerUtils.GetShapeTypeFromObject(objResource); });
			if (geoType == GeometryType.Polyline)
			{
				return true;
			}

			return false;
		}
	}

	internal sealed class PolygonFilter : ReviewerRuleResourceFilter
	{
		protected override async Task<bool> CanAddImpl(object objResource)
		{
			var geoType = GeometryType.Unknown;
			await
				ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(
					() => { geoType = ReviewerUtils.GetShapeTypeFromObject(objResource); });
			// An Envelope counts as a polygon.
			if (geoType == GeometryType.Polygon || geoType == GeometryType.Envelope)
			{
				return true;
			}

			return false;
		}
	}

	internal class ZAwareFilter : ReviewerRuleResourceFilter
	{
		protected override async Task<bool> CanAddImpl(object objResource)
		{
			var hasZ = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => ReviewerUtils.HasZFromObject(objResource));
			return hasZ;
		}
	}

	internal class MAwareFilter : ReviewerRuleResourceFilter
	{
		protected override async Task<bool> CanAddImpl(object objResource)
		{
			// Awaited directly, not wrapped in QueuedTask as the Z test is.
			var hasM = await ReviewerUtils.HasMFromObject(objResource);
			return hasM;
		}
	}

	internal class ExcludeFeatureServiceFilter : ReviewerRuleResourceFilter
	{
		protected override async Task<bool> CanAddImpl(object objResource)
		{
			try
			{
				// A resource that is not a MapMember becomes null here and is passed on as null.
				var mapMember = objResource as MapMember;
				CIMWorkspaceConnection newWorkspaceConnection = await ReviewerUtils.GetWorkspaceConnectionFromSource(mapMember);
				// Accepted only when a connection is found and its factory is not a feature
				// service; a null connection rejects.
				if (newWorkspaceConnection != null && newWorkspaceConnection.WorkspaceFactory != WorkspaceFactory.FeatureService)
				{
					return true;
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	internal class HasVCSFilter : ReviewerRuleResourceFilter
	{
		protected override async Task<bool> CanAddImpl(object objResource)
		{
			var hasVCS = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => ReviewerUtils.HasVCSFromObject(objResource));
			return hasVCS;
		}
	}

	internal class SubtypeMapMemberFilter : ReviewerRuleResourceFilter
	{
		protected override async Task<bool> CanAddImpl(object objResource)
		{
			try
			{
				var mapMember = objResource as MapMember;
				CIMDataConnection layerConnection = null;
				// A null mapMember throws here; the catch turns that into false.
				await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => { layerConnection = mapMember.GetDataConnection(); });
				if (layerConnection == null)
				{
					return false;
				}
				var detable = await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetTableFromDataConnectionAsync(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(layerConnection));
				// If the result is not a DETable, the "as" yields null and reading Subtypes
				// throws, which the catch turns into false.
				DetableInfoType mapMemberTable = detable as DetableInfoType;
				var subtypes = mapMemberTable.Subtypes;
				if (subtypes == null || subtypes.Length == 0)
				{
					return false;
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	internal class DomainMapMemberFilter : ReviewerRuleResourceFilter
	{
		protected override async Task<bool> CanAddImpl(object objResource)
		{
			try
			{
				var mapMember = objResource as MapMember;
				// Unlike the subtype filter, a missing member or connection yields false through
				// the null checks rather than through an exception.
				var connection = mapMember != null
					? await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => mapMember.GetDataConnection())
					: null;

				var mapMemberTable = connection != null
					? await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetTableFromDataConnectionAsync(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(connection))
					: null;

				// Requires at least one user field that has a domain.
				return mapMemberTable != null && ReviewerRulesUtilities.GetUserFieldsWithDomain(mapMemberTable).Count>0;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	internal class RunDataCheckBasicFilter : ReviewerRuleResourceFilter
	{
		protected override async Task<bool> CanAddImpl(object objResource)
		{
			try
			{
				CIMDataConnection connection = null;
				CIMWorkspaceConnection workspaceConnection = null;
				var mapMember = objResource as MapMember;
				if (mapMember != null)
				{
					// Read synchronously, with no QueuedTask around it.
					connection = ReviewerUtils.GetDataConnectionFromSource(mapMember);
				}
				// Only feature dataset and standard connections go on to the workspace lookup; any
				// other type leaves workspaceConnection null and the resource is rejected.
				if (connection != null && (connection is CIMFeatureDatasetDataConnection || connection is CIMStandardDataConnection))
				{
					workspaceConnection = await ReviewerUtils.GetWorkspaceConnectionFromDataConnectionAsync(connection);
				}
				// Enterprise (SDE), file geodatabase and SQLite workspaces are accepted.
				if (workspaceConnection != null &&
					(workspaceConnection.WorkspaceFactory == WorkspaceFactory.SDE ||
					 workspaceConnection.WorkspaceFactory == WorkspaceFactory.FileGDB ||
					 workspaceConnection.WorkspaceFactory == WorkspaceFactory.SQLite))
				{
					return true;
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
