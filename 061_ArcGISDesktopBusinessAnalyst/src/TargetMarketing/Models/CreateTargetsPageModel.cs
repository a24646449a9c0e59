using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.DotNetTools;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

using ArcGIS.Desktop.BusinessAnalyst.LocalResources;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.TargetMarketing;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models
{
	internal class CreateTargetsPageModel
	{
		private TargetGroupModel _targetGroupModel;

		private List<Segment> _sortedSegments;

		private Dictionary<StandardTarget, CIMColor> _standardColors;

		private HashSet<string> _existingTargetGroupsNames;

		/// <summary>
		/// These defaults apply only while no TargetGroupModel exists. Once one is set, the getters
		/// read the model's values instead.
		/// </summary>
		private double _thresholdIndex = 110;
		private double _thresholdComposition = 4;

		public static readonly string TARGET_CORE = TargetMarketingRes.TargetName_Core;
		public static readonly string TARGET_DEVELOPMENTAL = TargetMarketingRes.TargetName_Developmental;
		public static readonly string TARGET_NICHE = TargetMarketingRes.TargetName_Niche;
		public static readonly string TARGET_MONITOR = TargetMarketingRes.TargetName_Monitor;

		public TargetGroupModel TargetGroupModel()
		{
			return _targetGroupModel;
		}

		public List<Target> GetTargets()
		{
			return _targetGroupModel?.GetTargets();
		}

		public Dictionary<string, Segment> Segments { get; set; }

		/// <summary>
		/// Returns t as a percentage of b, or 0 when either value is below 1e-8 in magnitude, so a
		/// zero total gives 0 instead of NaN or infinity. For example, 40 of 1000 gives 4.
		/// </summary>
		public static double CalculateRatio(double t, double b)
		{
			if (Math.Abs(t) >= 0.00000001 && Math.Abs(b) >= 0.00000001)
			{
				return t / b * 100d;
			}

			return 0d;
		}

		public double ThresholdIndex
		{
			get => _targetGroupModel?.ThresholdIndex ?? _thresholdIndex;
			set
			{
				// The local field is kept as well, so the value still applies if the model is
				// null.
				_thresholdIndex = value;
				if (_targetGroupModel != null)
				{
					_targetGroupModel.ThresholdIndex = value;
				}
			}
		}

		public double ThresholdComposition
		{
			get => _targetGroupModel?.ThresholdComposition ?? _thresholdComposition;
			set
			{
				_thresholdComposition = value;
				if (_targetGroupModel != null)
				{
					_targetGroupModel.ThresholdComposition = value;
				}
			}
		}

		public string SegmentationSystem { get; private set; }

		public string SegmentationBase { get; set; }

		public string OutputFilePath { get; set; }

		public string GetDefaultTargetGroupName()
		{
			string baseNameTemplate = CommonRes.DefaultTargetGroupFileNameTemplate;
			bool IsNameUnique(string name) => !ValidateTargetGroupFileName(name).Any();

			string baseName = CommonRes.DefaultTargetGroupFileName;
			if (IsNameUnique(baseName)) // lets check without number first.
			{
				return baseName;
			}

			// Tries numbered names from 1 to 1000. If all are taken, it falls back to the base
			// name even though that name exists, so callers must still validate the result.
			return Enumerable.Range(1, 1000).Select(x => string.Format(baseNameTemplate, x))
					.FirstOrDefault(IsNameUnique) ?? baseName;
		}

		/// <summary>
		/// Initializes targets and targetGroup from profiles.
		/// </summary>
		/// <param name="targetProfilePath">The target profile path.</param>
		/// <param name="baseProfilePath">The base profile path.</param>
		/// <param name="dataSourceEnvironmentValue">The datasource environment value.</param>
		public async Task InitializeTargets(string targetProfilePath, string baseProfilePath, string dataSourceEnvironmentValue)
		{
			DataSourceInfo dsInfo = await QueuedTask.Run(() => BAServicesManager.Instance.DataSourceService.GetDataSource(dataSourceEnvironmentValue));

			bool useSegmentNames = await TargetMarketingWizardModel.GetUseSegmentNamesAsync();

			// initialize _segmentationSystemInfo for SegmentationProfile and define the clusters's name through segmentation dll
			var (isSuccess, segmentationSystemInfo) = await QueuedTask.Run(() => SegmentationSystemInfo.TryCreateQT(BAServicesManager.Instance.DataSourceService, dsInfo, useSegmentNames));

			// Returns without creating a model, leaving _targetGroupModel as it was.
			if (!isSuccess)
			{
				return;
			}

			// get information about the clusters included in the profile
			var targetProfile = SegmentationProfile.LoadDocumentFromFile(targetProfilePath)?.Profile;
			var baseProfile = SegmentationProfile.LoadDocumentFromFile(baseProfilePath)?.Profile;

			if (targetProfile == null || baseProfile == null)
			{
				return;
			}

			// create CIM object for target which can be converted to xml

			var targetGroup = new CIMSegmentationTargetGroup { CreationDate = new TimeInstant { Time = DateTime.Now }, SegmentationSystem = segmentationSystemInfo.SegmentationSystemName };
			_targetGroupModel = new TargetGroupModel(segmentationSystemInfo, targetGroup);
			_targetGroupModel.CIMBaseProfile = baseProfile;
			_targetGroupModel.CIMTargetProfile = targetProfile;

			// define segments (circles)
			await Task.WhenAll(InitializeStandartColors(),
				DefineSegments(targetProfile, baseProfile, dsInfo));

			UpdateTargets();
		}

		public async Task SetTargetGroupModel(TargetGroupModel targetGroupModel)
		{
			_targetGroupModel = targetGroupModel;

			// Segments are rebuilt only when both profiles are present. Targets are not recomputed
			// here, so the model keeps the targets it arrived with.
			if (_targetGroupModel.CIMTargetProfile != null && _targetGroupModel.CIMBaseProfile != null)
			{
				await Task.WhenAll(
					InitializeStandartColors(),
					DefineSegments(_targetGroupModel.CIMTargetProfile, _targetGroupModel.CIMBaseProfile));
			}
		}

		private async Task InitializeStandartColors()
		{
			if (_standardColors == null)
			{
				var stdTargets = Enum.GetValues(typeof(StandardTarget)).OfType<StandardTarget>();
				// Colors are computed once per instance on the queued task thread and reused
				// afterwards.
				await QueuedTask.Run(() => _standardColors = stdTargets.ToDictionary(x => x, TargetHelper.GetStandardTargetFillColorQT));
			}
		}

		/// <summary>
		/// Gets segment names and colors for them
		/// DatasourceService is not available on BackgroundThread.
		/// </summary>
		/// <param name="cimTargetProfile">CIMTargetProfile.</param>
		/// <param name="cimBaseProfile">CIMBaseProfile.</param>
		private async Task DefineSegments(CIMSegmentationProfile cimTargetProfile, CIMSegmentationProfile cimBaseProfile)
		{
			var setting = await DataSourceSettingsTools.GetDatasourceSettings();
			var info = DataSourceSettingsTools.GetInfoFromSettings(setting);
			// With no datasource in the settings, the segments and the sort order stay unchanged.
			if (info == null)
			{
				return;
			}

			await DefineSegments(cimTargetProfile, cimBaseProfile, dsInfo: info.Value);
		}

		/// <summary>
		/// Gets segment IDs, names and colors
		/// DatasourceService is not available on BackgroundThread.
		/// </summary>
		/// <param name="cimTargetProfile">CIMTargetProfile.</param>
		/// <param name="cimBaseProfile">CIMBaseProfile.</param>
		/// <param name="dsInfo">Datasource information.</param>
		private async Task DefineSegments(CIMSegmentationProfile cimTargetProfile, CIMSegmentationProfile cimBaseProfile, DataSourceInfo dsInfo)
		{
			// Cluster i pairs with VolumetricValues[i] by position, so both profiles need at least
			// as many values as ClustersList has clusters.
			double targetTotalHouseholds = cimTargetProfile.VolumetricValues.Sum();
			double baseTotalHouseholds = cimBaseProfile.VolumetricValues.Sum();

			// calculate and save index and composition
			var segments = new List<Segment>();
			var segmentationSystemInfo = _targetGroupModel.SegmentationSystem;
			for (int i = 0; i < segmentationSystemInfo.ClustersList.Count; i++)
			{
				SegmentationClusterInfo cluster = segmentationSystemInfo.ClustersList[i];

				// Composition is the segment's percent share of the target. The base share is its
				// percent share of the base, and the index is the first divided by the second,
				// times 100. For example, target 50/1000 gives 5, base 2000/100000 gives 2, and
				// the index is 250. A zero base share gives index 0.
				double composition = CalculateRatio(cimTargetProfile.VolumetricValues[i], targetTotalHouseholds);
				double baseIndex = CalculateRatio(cimBaseProfile.VolumetricValues[i], baseTotalHouseholds);

				var segment = new Segment()
				{
					Composition = composition,
					ID = cluster.Id,
					Title = cluster.Name,
					Index = CalculateRatio(composition, baseIndex)
				};

				segments.Add(segment);
			}

			// add segmentation system and segmentation base
			SegmentationSystem = cimTargetProfile.SegmentationSystem;
			SegmentationBase = cimTargetProfile.SegmentationBase;

			// Once we have the segments defined then sort them by cluster sort type and save them in the list.
			var clustersSortType = await TargetMarketingUtilities.GetClustersSortType(dsInfo.datasetID);
			// The ordering comes from a comparer chosen for this dataset's cluster sort type, so
			// the order differs between datasets.
			_sortedSegments = segments.OrderBy(s => s.ID, ClusterIDComparer.Create(clustersSortType)).ToList();
		}

		/// <summary>
		/// Gets list of tuples (segment ID, segment name).
		/// </summary>
		/// <param name="segmentationProfile">SegmentationProfile.</param>
		/// <returns>Segment names.</returns>
		private IEnumerable<Tuple<string, string>> GetSegmentNames(SegmentationProfile segmentationProfile)
		{
			return EnumerableTools.MakeSequence(segmentationProfile.ClusterCount,
				i => Tuple.Create(segmentationProfile.GetSegmentID(i), segmentationProfile.GetSegmentName(i)));
		}

		/// <summary>
		/// Updates CIM.Targets and CIM.Colors of TargetGroupModel according on new values of Segments, ThresholdIndex and ThresholdComposistion.
		/// </summary>
		public void UpdateTargets()
		{
			// ToDictionary throws if two segments share an ID. This is null when no segments have
			// been defined.
			Segments = _sortedSegments?.ToDictionary(x => x.ID);

			// create targets data
			List<Target> targets = CreateTargets(_sortedSegments);

			// sets _targetGroupModel.Targets and _targetGroupModel.Colors
			_targetGroupModel.UpdateTargetGroup(targets, true);
		}

		public void SaveTargetGroup()
		{
			var cimTargetGroupDocument = new CIMSegmentationTargetGroupDocument { TargetGroup = _targetGroupModel.TargetGroup };
			// Overwrites any existing file at OutputFilePath.
			File.WriteAllText(OutputFilePath, cimTargetGroupDocument.ToXml());
		}

		/// <summary>
		/// Creates targets.
		/// </summary>
		/// <param name="segments">Enumerable of segment.</param>
		/// <returns>Targets list.</returns>
		private List<Target> CreateTargets(IEnumerable<Segment> segments)
		{
			Target CreateTarget(StandardTarget t)
			{
				return new(TargetHelper.GetStandardTargetAlias(t)) { Color = _standardColors[t] };
			}

			Target monitor = CreateTarget(StandardTarget.MONITOR);
			Target developmental = CreateTarget(StandardTarget.DEVELOPMENTAL);
			Target core = CreateTarget(StandardTarget.CORE);
			Target niche = CreateTarget(StandardTarget.NICHE);

			// classify segments into targets according on index and composition
			foreach (Segment segment in segments)
			{
				// A value equal to a threshold counts as high. This split must stay in step with
				// Segment.DefineType.
				if (segment.Index < ThresholdIndex)
				{
					if (segment.Composition < ThresholdComposition)
						monitor.Segments.Add(segment);
					else
						developmental.Segments.Add(segment);
				}
				else
				{
					if (segment.Composition < ThresholdComposition)
						niche.Segments.Add(segment);
					else
						core.Segments.Add(segment);
				}
			}

			// Always returned in this order, whatever order the targets were created in.
			return [core, developmental, niche, monitor];
		}

		/// <summary>
		/// Returns all error messages related to the target group name, empty enumerator if name is valid.
		/// </summary>
		/// <param name="name">Target group file name.</param>
		/// <returns>Error messages</returns>
		public IEnumerable<string> ValidateTargetGroupFileName(string name)
		{
			// Checks stop at the first failure, so at most one message is returned.
			if (string.IsNullOrWhiteSpace(name))
			{
				yield return TargetMarketingRes.TargetGroupName_Empty;
				yield break;
			}

			if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				yield return TargetMarketingRes.TargetGroupName_Invalid;
				yield break;
			}

			// The existing names are read once and cached for this instance's lifetime, so project
			// items added later are not seen. Matching ignores case under the current culture.
			if (_existingTargetGroupsNames == null)
			{
				IEnumerable<string> existingNames = Project.Current.GetItems<SegmentationTargetGroupProjectItem>().Select(x => Path.GetFileNameWithoutExtension(x.PhysicalPath));

				_existingTargetGroupsNames = new HashSet<string>(existingNames, StringComparer.CurrentCultureIgnoreCase);
			}

			if (_existingTargetGroupsNames.Contains(name))
			{
				yield return TargetMarketingRes.TargetGroupName_AlreadyExists;
				yield break;
			}
		}
	}
}
