/*
 * Backs a viewer for a segmentation profile file. Create loads the profile; Initialize sets the
 * title and flags and checks segmentation availability while fetching the cluster sort type, then
 * builds per-segment rows sorted by count. When segmentation is unavailable for the data source,
 * rows get numbered placeholder labels and a warning text is exposed. The export command opens a
 * save dialog and writes a CSV into a plain folder or a table into a .gdb, confirming before
 * overwriting an existing table. It runs the ExportSegmentationProfile geoprocessing tool under a
 * progress dialog and then saves project edits.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.TargetMarketing;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels
{
  /// <summary>
  /// One row of the profile table; Percent and VolumetricPercent are fractions of the profile
  /// totals between 0 and 1, not multiplied by 100.
  /// </summary>
  public class SegmentDescription
    {
        public string SegmentID { get; set; }

        public string SegmentName { get; set; }

        public int Count { get; set; }

        public double Percent { get; set; }

        public double TotalVolume { get; set; }

        public double VolumetricPercent { get; set; }

        public double AverageVolumetric { get; set; }
    }

    /// <summary>
    /// Use Create rather than the constructor alone, since only Initialize fills
    /// SegmentDescriptions, Title and the warning fields.
    /// </summary>
    class SegProfileViewerViewModel : PropertyChangedBase
    {
        private SegmentationProfile _profile;

        private ClustersSortType _clustersSortType = ClustersSortType.NumPlusString;
        private bool _hasVolumetricData;

        private ICommand _exportCommand;

        public SegProfileViewerViewModel(SegmentationProfile profile)
        {
            _profile = profile;
        }

        public static async Task<SegProfileViewerViewModel> Create(string sgprofilePath, DataSourceInfo dsInfo)
        {
            var profile = await SegmentationProfile.Create(sgprofilePath, dsInfo);
            // The title uses the file name with its extension.
            var segmentationProfileName = System.IO.Path.GetFileName(sgprofilePath);
            var viewModel = new SegProfileViewerViewModel(profile);
            await viewModel.Initialize(
              segmentationProfileName,
              dsInfo,
              profile.Document.Profile.HasVolumetricData,
              sgprofilePath);

            return viewModel;
        }

        public async Task Initialize(string name, DataSourceInfo dsInfo, bool hasVolumetricData, string sgprofilePath)
        {
            HasVolumetricData = hasVolumetricData;

            Title = string.Format(LocalResources.TargetMarketing.TargetMarketingRes.SegProfileViewer_ViewerTitleFormat, name);

            SgprofilePath = sgprofilePath;

            // Both tasks are started before either is awaited, so the availability check and the
            // sort-type lookup run at the same time.
            var isSegmentationAvailableTask = SegmentationProfile.IsSegmentationAvailable(_profile, dsInfo);

            var clustersSortTypeTask = QueuedTask.Run(() => TargetMarketingUtilities.GetClustersSortType(dsInfo.datasetID));

            if (!await isSegmentationAvailableTask)
            {
                ShowSegmentationWarning = true;
                // The dataset shown in the warning is the alias when set, otherwise the dataset ID
                // for Esri sources and the country ID for other sources.
                string datsetName = !string.IsNullOrEmpty(dsInfo.@alias) ? dsInfo.@alias : (dsInfo.source == DataSourceSource.Esri ? dsInfo.datasetID : dsInfo.countryID);
                SegmentationWarning = string.Format(LocalResources.TargetMarketing.TargetMarketingRes.SegProfileViewer_SegmentationWarningFormat, _profile.SegmentationSystem, datsetName);
            }

            // Awaiting the finished task again just returns its stored result; the check is not
            // rerun.
            bool isAvailable = await isSegmentationAvailableTask;

            PopulateSegments(isAvailable);

            ClustersSortType = await clustersSortTypeTask;
        }

        public ListCollectionView SegmentDescriptionsListColView
        {
            get
            {
                // Each read wraps the current array in a new view, so sort or filter state set on
                // one view is not kept by the next read.
                return new ListCollectionView(SegmentDescriptions);
            }
        }

        public SegmentDescription[] SegmentDescriptions { get;  private set; }

        /// <summary>
        /// Builds one row per entry of Counts and reads VolumetricValues at the same index, so the
        /// volumes array must be at least as long as Counts. A profile with no document leaves an
        /// empty array.
        /// </summary>
        private void PopulateSegments(bool isSegmentationAvailable)
        {
            var segmentDescriptions = new System.Collections.Generic.List<SegmentDescription>();

            if (_profile.Document?.Profile != null)
            {
              for (int i = 0, end = _profile.Document.Profile.Counts.Length; i < end; i++)
              {
                SegmentDescription desc = new SegmentDescription();
                // Without segmentation, ID and name both use the placeholder format with the
                // zero-based index i.
                desc.SegmentID = isSegmentationAvailable ? _profile.GetSegmentID(i) : string.Format(LocalResources.TargetMarketing.TargetMarketingRes.SegProfileViewer_ViewerSegmentFormat, i);
                desc.SegmentName = isSegmentationAvailable ? _profile.GetSegmentName(i) : string.Format(LocalResources.TargetMarketing.TargetMarketingRes.SegProfileViewer_ViewerSegmentFormat, i);

                int[] counts = _profile.Document.Profile.Counts;
                desc.Count = counts[i];
                int allCounts = counts.Aggregate((x, y) => x + y);
                // Share of all counts, e.g. counts {30, 10} give 0.75 and 0.25; a zero total
                // yields 0 instead of dividing by zero.
                desc.Percent = (allCounts == 0) ? 0.0 : ((double)counts[i] / (double)allCounts);

                double[] volumes = _profile.Document.Profile.VolumetricValues;
                desc.TotalVolume = System.Math.Round(volumes[i], 2);
                double allVolumes = volumes.Aggregate((x, y) => x + y);
                desc.VolumetricPercent = (allVolumes == 0.0) ? 0.0 : ((double)volumes[i] / allVolumes);

                // The average uses the volume already rounded to two decimals, and a segment with
                // zero count gets 0.
                desc.AverageVolumetric = (desc.Count != 0) ? desc.TotalVolume / desc.Count : 0.0;

                segmentDescriptions.Add(desc);
              }
            }

            // Largest count first; List.Sort is not stable, so segments with equal counts may
            // appear in any order.
            segmentDescriptions.Sort((SegmentDescription a, SegmentDescription b) => (b.Count.CompareTo(a.Count)));
            SegmentDescriptions = segmentDescriptions.ToArray();
        }

        public string Title { get; private set; }

        public ClustersSortType ClustersSortType
        {
            get { return _clustersSortType; }
            set { SetProperty(ref _clustersSortType, value, "ClustersSortType"); }
        }

        public bool HasVolumetricData
        {
            get { return _hasVolumetricData; }
            set { SetProperty(ref _hasVolumetricData, value, "HasVolumetricData"); }
        }

        /// <summary>
        /// These are plain auto-properties that raise no change notification, unlike
        /// ClustersSortType and HasVolumetricData.
        /// </summary>
        public bool ShowSegmentationWarning { get; private set; }
        public string SegmentationWarning { get; private set; }

        public string SgprofilePath { get; private set; }

        #region Commands

        #region ExportCommand
        public ICommand ExportCommand
        {
          get
          {
            return _exportCommand ?? (_exportCommand = new RelayCommand(async () =>
            {
              await Export();

            }, true));
          }
        }

         /// <summary>
         /// The dialog repeats only when the user answers No to the overwrite prompt; cancelling
         /// the dialog or answering Cancel ends the export. The chosen text is split into name,
         /// extension and parent folder to pick the target.
         /// </summary>
         private async Task Export()
        {
          BrowseProjectFilter filter = new BrowseProjectFilter();
          filter.AddFilter(new BrowseProjectFilter("esri_browseDialogFilters_geodatabaseItems_tables"));
          filter.AddFilter(new BrowseProjectFilter("esri_browseDialogFilters_textFiles_csv"));

          Internal.Core.BrowseEnvironment browseEnvironment = new Internal.Core.BrowseEnvironment(filter)
          {
            Title = LocalResources.CommonRes.ChooseOutputTable,
            IsSaveMode = true,
            SaveLocation = true,
            InitialLocation = Project.Current.DefaultGeodatabasePath,
            OverwritePrompt = true
          };

          bool needToRunBrowseDialog;
          do
          {
            needToRunBrowseDialog = false;
            var success = Internal.Core.BrowseDialog.ShowDialog(browseEnvironment);
            if (success == true)
            {
              var inputTableName = Path.GetFileNameWithoutExtension(browseEnvironment.SelectedText);
              var extension = Path.GetExtension(browseEnvironment.SelectedText);
              string workspaceName = Path.GetDirectoryName(browseEnvironment.SelectedText);
              
              // The parent decides the target: for C:\data\p.gdb\seg the parent ends in .gdb, so a
              // table is written; for C:\out\seg it does not, so a file is written.
              var hasNoSpecifiedGDB = (Path.GetExtension(workspaceName).Equals(".gdb", StringComparison.OrdinalIgnoreCase) == false);

              needToRunBrowseDialog = false;

              if (hasNoSpecifiedGDB)
              {
                // A folder target keeps the typed extension or gets .csv appended, so C:\out\seg
                // becomes seg.csv in C:\out.
                await ExportSegmentationProfile(inputTableName + (string.IsNullOrEmpty(extension) ? ".csv" : extension), workspaceName);
              }
              else if (await TableExists(workspaceName, inputTableName))
              {
                var processRes = DialogManager.ShowMessageBox(string.Format(LocalResources.TargetMarketing
                                                                              .TargetMarketingRes
                                                                              .SegProfileViewer_ExportWarningMessage, inputTableName),
                        string.Empty,
                        System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Information);
                
                // Yes overwrites the existing table, No reopens the dialog so another name can be
                // chosen, and Cancel stops without exporting.
                needToRunBrowseDialog = (processRes == System.Windows.MessageBoxResult.No);
                if (processRes == System.Windows.MessageBoxResult.Yes)
                {
                  await ExportSegmentationProfile(inputTableName, workspaceName);
                }
              }
              else
              {
                await ExportSegmentationProfile(inputTableName, workspaceName);
              }
            }
          } while (needToRunBrowseDialog);
        }

        /// <summary>
        /// The baUseSegmentNames option follows the wizard's segment-name setting, choosing
        /// DISPLAY_NAMES_IDS or DISPLAY_IDS; the tool's arguments are the profile path and the
        /// combined output path.
        /// </summary>
        private async Task ExportSegmentationProfile(string tableName, string workspaceName)
        {
          var nameValuePairs = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();          
          nameValuePairs.Add(new System.Collections.Generic.KeyValuePair<string, string>("baUseSegmentNames", await TargetMarketingWizardModel.GetUseSegmentNamesAsync() ? "DISPLAY_NAMES_IDS" : "DISPLAY_IDS"));

          using (var dialog = new ProgressDialog(LocalResources.TargetMarketing.TargetMarketingRes.SegProfileViewer_ExportCaption, false))
          using (CancelableProgressorSource cps = new CancelableProgressorSource(dialog))
          {
            System.Collections.Generic.List<object> arguments = new System.Collections.Generic.List<object>
                                     {
                                       SgprofilePath,
                                       System.IO.Path.Combine(workspaceName, tableName),
                                       
                                     };

                    IGPResult gpResult = await Geoprocessing.ExecuteToolAsync(@"ExportSegmentationProfile", Geoprocessing.MakeValueArray(arguments.ToArray()), nameValuePairs, cps.Progressor,
                      GPExecuteToolFlags.Default | GPExecuteToolFlags.AddToHistory);

                    // A failed tool run shows the tool messages and returns without saving edits.
                    if (gpResult.ErrorCode != 0)
                    {
                        Geoprocessing.ShowMessageBox(gpResult.Messages, LocalResources.TargetMarketing.TargetMarketingRes.SegProfileViewer_ExportCaption, GPMessageBoxStyle.Error);
                        return;
                    }
                    // By default we are going to write to the default gdb so we can just save edits even if the table is external.
                    await QueuedTask.Run(async () => { await Project.Current.SaveEditsAsync(); }, cps.Progressor);
                 }
        }
        

        /// <summary>
        /// Opens the path as a file geodatabase on the queued task, so it must be a file
        /// geodatabase that can be turned into a Uri; names are compared ignoring case.
        /// </summary>
        private async Task<bool> TableExists(string gdbPath, string outputTableName)
        {
          bool nameExists = false;

          await QueuedTask.Run(() =>
          {
            
            using (ArcGIS.Core.Data.Geodatabase gdb = new ArcGIS.Core.Data.Geodatabase(new FileGeodatabaseConnectionPath(new Uri(gdbPath))))
            {
              var definitions = gdb.GetDefinitions<TableDefinition>();
              nameExists = definitions.Any(x => x.GetName().Equals(outputTableName, StringComparison.OrdinalIgnoreCase));
              // Each table definition is disposed only after the name check has finished
              // enumerating them.
              foreach (var definition in definitions)
                definition.Dispose();
            }
          });

          return nameExists;
        }
        #endregion ExportCommand
        #endregion Commands
    }
}
