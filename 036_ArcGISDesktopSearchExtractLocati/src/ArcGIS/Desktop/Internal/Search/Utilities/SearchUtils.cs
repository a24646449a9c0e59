/*
 * Static helpers for search indexing settings. They build target entries and index folder paths,
 * create folder chains, translate mapped drive paths to UNC form, and produce default schedule
 * settings. AddDefaultScheduleSettings reads a target from the configuration service and uses
 * NeedDefaultScheduleSettings to find each incremental, full or thumbnail schedule that is empty
 * or too sparse. GetDefaultScheduleSettings fills each such schedule by configuring a
 * SchedulerViewModel through GetDefaultSVMSettings and serializing its XML, and the target is then
 * written back in one update. Default times are rounded up to the next whole hour by RoundUp. Two
 * methods copy user options between the application settings and the configuration service, one in
 * each direction.
 */
using System;
using System.IO;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.Globalization;
using System.Windows;
using System.Security.AccessControl;
using ESRI.ArcGIS.ItemIndex;
using IndexingServiceContract;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Search.ViewModels;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Search.Utilities
{
    class SearchUtils
    {
        #region Fields...

        internal static readonly string TARGETFOLDER = "TARGETFOLDERS";
        internal static readonly string EXCLUDEFOLDERS = "EXCLUDEFOLDERS";
        internal static readonly string INDEXFOLDERS = "INDEXFOLDERS";
        internal static readonly string LOCAL = "LOCAL";
        internal static readonly string UNC = "UNC";
        /// <summary>
        /// Compared with the whole target path, not a prefix, to choose SDE-specific thumbnail
        /// defaults; string.Equals here is ordinal and case-sensitive.
        /// </summary>
        internal static readonly string SDE = "SDE";
        /// <summary>
        /// Rounding step in minutes for default schedule times; with 60, RoundUp moves a time to
        /// the next whole hour.
        /// </summary>
        internal static readonly int RoundOffMinutes = 60;
        private static readonly CultureInfo EN_USCulture = CultureInfo.CreateSpecificCulture("en-US");
        private static string _installPath = String.Empty;

        /// <summary>
        /// Win32 call that reports the remote network name behind a local device such as a mapped
        /// drive letter; it returns 0 on success, writes the name into the buffer and takes the
        /// buffer's capacity through length.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int WNetGetConnection(
            [MarshalAs(UnmanagedType.LPTStr)] string localName,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName,
            ref int length);
        #endregion

        #region Methods...

        /// <summary>
        /// Gets the number of seconds since 1970. 
        /// The index begin and end data attributes must use this format.
        /// </summary>
        internal static string GetNow()
        {
            // The epoch has Unspecified kind and DateTime subtraction compares ticks only, so
            // subtracting it from the UTC now gives seconds since 1970 UTC.
            var unixEpoch = new DateTime(1970, 01, 01, 0, 0, 0, 0);
            var currentTime = DateTime.Now.ToUniversalTime() - unixEpoch;
            // The fraction is dropped, so 90.7 elapsed seconds become the string "90".
            var seconds = Math.Floor(currentTime.TotalSeconds);
            return seconds.ToString();
        }

        #region Path & Index methods

        internal static string GetPotentialEntry(string targetPath, string ownerPath, string indexPath)
        {
            // Joins the paths in the order target, owner, index with commas and no escaping; for
            // example C:\Data, owner and D:\Idx give "C:\Data,owner,D:\Idx".
            return targetPath + "," + ownerPath + "," + indexPath;
        }

        /// <summary>
        /// Create the folder if it doesn't exist.
        /// It recursively creates the parent folders as well.
        /// </summary>
        internal static bool CreateFolderIfNotExists(string input)
        {
            // Inputs under three characters are refused; a root such as C:\ is exactly three
            // characters, so the recursion can still reach and test it.
            if (string.IsNullOrEmpty(input) || input.Length < 3)
                return false;

            if (Directory.Exists(input))
                return true;

            try
            {
                // Ancestors are created from the top down: for C:\a\b with only C:\ present, the
                // call for C:\a recurses to C:\, which exists, then C:\a is created, then C:\a\b.
                // At a root that does not exist, GetParent returns null and the resulting
                // exception lands in the catch, giving false.
                if (CreateFolderIfNotExists(Directory.GetParent(input).FullName))
                {
                    Directory.CreateDirectory(input);
                    return true;
                }
            }
            catch (Exception e)
            {
                // Failures such as denied access or an invalid path are traced and reported as
                // false instead of being thrown.
                System.Diagnostics.Trace.WriteLine("CreateFolderIfNotExists exception ---" + e.Message);
            }

            return false;
        }

        internal static string GetUNCPath(string originalPath)
        {
            try
            {
                // The Uri constructor throws for a relative path, and the empty catch then returns
                // the input unchanged.
                var mappedUri = new Uri(originalPath);

                // Only rooted local paths are translated; a path that is already UNC is returned
                // as is.
                if (Path.IsPathRooted(originalPath) && !mappedUri.IsUnc)
                {
                    var sb = new StringBuilder(512);
                    var size = sb.Capacity;

                    // the drive letter must be in format of "C:". Just take the left 2 character
                    if (WNetGetConnection(originalPath.Substring(0, 2), sb, ref size) == 0)
                    {
                        var pathRoot = new DirectoryInfo(originalPath);
                        // Everything after the root is kept: for Z:\Projects\a.gdb with Z: mapped
                        // to \\host\share, subpath is Projects\a.gdb and the result is
                        // \\host\share\Projects\a.gdb.
                        var subpath = Path.GetFullPath(originalPath).Substring(Path.GetPathRoot(originalPath).Length);

                        return Path.Combine(sb.ToString().TrimEnd(), subpath);
                    }
                }
            }
            catch
            { }

            // Reached when the drive is not a network mapping, the lookup fails or any exception
            // occurs.
            return originalPath;
        }

        /// <summary>
        /// Fill the scheduler view model with default settings for the given target path.
        /// </summary>
        internal static void GetDefaultSVMSettings(ref SchedulerViewModel svm, bool isUpdate, string path, string title, esriIndexingType indexingType)
        {
            svm.IsUpdate = isUpdate;
            svm.Path = path;
            svm.Title = title;
            svm.IndexingType = indexingType;

            // Each of the three indexing types sets exactly one frequency flag: incremental gives
            // hourly, full gives daily, and thumbnail gives weekly, or never when the path is the
            // SDE key. Any other type leaves all four flags false.
            svm.Hourly = indexingType == esriIndexingType.esriIndexingTypeIncremental;
            svm.Daily = indexingType == esriIndexingType.esriIndexingTypeFull;
            svm.Weekly = indexingType == esriIndexingType.esriIndexingTypeThumbnail &&
                         !path.Equals(SDE);
            svm.Never = indexingType == esriIndexingType.esriIndexingTypeThumbnail &&
                        path.Equals(SDE);


            // Default the beginning and until date.
            svm.BeginningOn = new DateTimeCustom { ValueDateTime = RoundUp(DateTime.Now, TimeSpan.FromMinutes(SearchUtils.RoundOffMinutes)) };
            // The end is one year ahead less one hour, then rounded up: at 10:20 the start becomes
            // 11:00 today, and the end, 09:20 a year later, rounds to 10:00.
            svm.UntilDate = new DateTimeCustom { ValueDateTime = RoundUp(System.DateTime.Now.AddMonths(12).AddHours(-1), TimeSpan.FromMinutes(SearchUtils.RoundOffMinutes)) };

            if (svm.Weekly)
            {
                // Weekly schedules default to Monday, which is passed to the view model by its
                // English day name.
                svm.DaysOfWeekSelected = SchedulerViewModel.GetLocalizedDaysOfWeek("Monday");
            }
        }

        /// <summary>
        /// Add default schedule settings for the target
        /// Frequency --- Incremental --- Hourly         
        ///           --- Full        --- Daily
        ///           --- Thumbnail   --- Weekly    
        /// </summary>
        internal static bool AddDefaultScheduleSettings(IIndexingConfigurationService configService, string path)
        {
            bool isModified = false;
            try
            {
                IndexingTargetInfo targetInfo = configService.GetIndexingTargetByPath(path);

                // Each schedule is checked on its own, so only missing or incomplete ones are
                // replaced and valid existing ones are kept.
                if (NeedDefaultScheduleSettings(targetInfo.IncrementalIndexingScheduleSettings))
                {
                    // The last argument becomes the view model's RecurrenceIndex for that
                    // schedule.
                    GetDefaultScheduleSettings(ref targetInfo, esriIndexingType.esriIndexingTypeIncremental, 0);
                    isModified = true;
                }

                if (NeedDefaultScheduleSettings(targetInfo.FullIndexingScheduleSettings))
                {
                    GetDefaultScheduleSettings(ref targetInfo, esriIndexingType.esriIndexingTypeFull, 1);
                    isModified = true;
                }

                if (NeedDefaultScheduleSettings(targetInfo.ThumbnailGenerationScheduleSettings))
                {
                    if (path.Equals(SDE))
                    {
                        // the thumbnail frequency for SDE should be "Never" by default.
                        GetDefaultScheduleSettings(ref targetInfo, esriIndexingType.esriIndexingTypeThumbnail, 5);
                        // For SDE, the target's stored thumbnail frequency is set to Never as well
                        // as its settings XML.
                        targetInfo.ThumbnailGenerationFrequency = esriIndexingFrequency.esriIndexingFrequencyNever;
                    }
                    else
                        GetDefaultScheduleSettings(ref targetInfo, esriIndexingType.esriIndexingTypeThumbnail, 2);

                    isModified = true;
                }

                if (isModified)
                {
                    // The target is written back only when something changed, and only once for
                    // all three schedules.
                    configService.UpdateIndexingTarget(ref targetInfo);
                }
            }
            catch
            {
                isModified = false;
            }
            // Any failure, including on the update call, is swallowed and reports false.
            return isModified;
        }

        /// <summary>
        /// Gets the default schedule settings for incremental, full, or thumbnail indexing types
        /// </summary>
        internal static void GetDefaultScheduleSettings(ref IndexingTargetInfo targetInfo, esriIndexingType indexingType, int frequency)
        {
            // The view model starts with a daily frequency, then GetDefaultSVMSettings resets its
            // flags from the indexing type and the target's path, with an empty title and isUpdate
            // false.
            SchedulerViewModel svm = new SchedulerViewModel(indexingType, esriIndexingFrequency.esriIndexingFrequencyDaily);
            
            GetDefaultSVMSettings(ref svm, false, targetInfo.Path, string.Empty, indexingType);

            // reset the frequency
            svm.RecurrenceIndex = frequency;

            // DisableFormatting serializes the properties XML without indentation, giving a
            // single-line string for the target field.
            var result = svm.GetPropertiesXml();
            using (StringWriter sw = new StringWriter())
            {
                result.Save(sw, SaveOptions.DisableFormatting);
                // IndexingTargetInfo is a struct, so the ref parameter is what makes these
                // assignments reach the caller's variable.
                switch (indexingType)
                {
                    case esriIndexingType.esriIndexingTypeIncremental:
                        targetInfo.IncrementalIndexingScheduleSettings = sw.ToString();
                        break;
                    case esriIndexingType.esriIndexingTypeFull:
                        targetInfo.FullIndexingScheduleSettings = sw.ToString();
                        break;
                    // Any type other than incremental or full is stored in the thumbnail settings.
                    case esriIndexingType.esriIndexingTypeThumbnail:
                    default:
                        targetInfo.ThumbnailGenerationScheduleSettings = sw.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// whether the catalog needs the default schedule settings.
        /// </summary>
        /// <param name="settingXML">XML string of the indexing settings</param>
        /// <returns>True if the xml string is empty or its root has fewer than 2 attributes.</returns>
        internal static bool NeedDefaultScheduleSettings(string settingXML)
        {
            if (string.IsNullOrEmpty(settingXML))
                return true;

            try
            {
                // For example, <Schedule/> or <Schedule a="1"/> return true, while a root with two
                // or more attributes returns false.
                return XDocument.Parse(settingXML).Root.Attributes().Count() < 2;
            }
            catch
            {
                // the schedule settings are not in XML format.
                return true;
            }
        }
        
        /// <summary>
        /// Integer ceiling on ticks: adding d minus one tick before dividing carries any remainder
        /// up to the next multiple, while an exact multiple stays put. With one hour, 10:00:00
        /// stays 10:00:00 and 10:00:01 becomes 11:00:00. The input's Kind is kept, and a zero
        /// TimeSpan raises DivideByZeroException.
        /// </summary>
        internal static DateTime RoundUp(DateTime dt, TimeSpan d) => new DateTime(((dt.Ticks + d.Ticks - 1) / d.Ticks) * d.Ticks, dt.Kind);

        /// <summary>
        /// The default time for the earliest start.
        /// </summary>
        internal static string DefaultStartTime
        {
            get
            {
                // The K specifier appends the local offset, for example +02:00, because
                // DateTime.Now has Local kind.
                return RoundUp(DateTime.Now, TimeSpan.FromMinutes(RoundOffMinutes)).ToString("yyyy-MM-ddTHH:mm:ssK", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// 10 years later
        /// </summary>
        internal static string DefaultEndTime
        {
            get
            {
                // Ten years after the rounded start; this format has no K specifier, so no offset
                // is written.
                var futureYears = (RoundUp(DateTime.Now, TimeSpan.FromMinutes(RoundOffMinutes))).AddYears(10);
                return futureYears.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Calculates the indexing frequencey levels based on the UI rule check boxes
        /// </summary>
        internal static esriIndexingFrequency GetIndexingFrequency(ref SchedulerViewModel svm)
        {
            // Flags are checked in a fixed priority order and the first true one wins; if none is
            // set, the result stays hourly.
            esriIndexingFrequency indexFreq = esriIndexingFrequency.esriIndexingFrequencyHourly;

            if (svm.Hourly)
            {
                indexFreq = esriIndexingFrequency.esriIndexingFrequencyHourly;
            }
            else if (svm.Daily)
            {
                indexFreq = esriIndexingFrequency.esriIndexingFrequencyDaily;
            }
            else if (svm.Weekly)
            {
                indexFreq = esriIndexingFrequency.esriIndexingFrequencyWeekly;
            }
            else if (svm.Monthly)
            {
                indexFreq = esriIndexingFrequency.esriIndexingFrequencyMonthly;
            }
            else if (svm.Once)
            {
                indexFreq = esriIndexingFrequency.esriIndexingFrequencyOnce;
            }
            else if (svm.Never)
            {
                indexFreq = esriIndexingFrequency.esriIndexingFrequencyNever;
            }

            return indexFreq;
        }

        /// <summary>
        /// Process schedule UI selections before saving
        /// </summary>
        private static XDocument ProcessInitialXML(ref SchedulerViewModel svm)
        {
            if (svm == null)
                return null;

            string xmlSchema = string.Empty;
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("ArcGIS.Desktop.Search.ViewModels.IndexingTaskSchema.xml"))
            {
                using (StreamReader sr = new StreamReader(s))
                {
                    xmlSchema = sr.ReadToEnd();
                }
            }
            if (xmlSchema == string.Empty)
                return null;
            
            var taskDocument = new XDocument();
            taskDocument = XDocument.Parse(xmlSchema);
            var nsmgr = new XmlNamespaceManager(new NameTable());
            nsmgr.AddNamespace("x", taskDocument.Root.GetDefaultNamespace().ToString());

            // Remove xml nodes depending on what type of schedule was selected
            if (svm.Once)
            {
                taskDocument.XPathSelectElement("//x:CalendarTrigger", nsmgr).Remove();
            }
            else if (svm.Hourly)
            {
                taskDocument.XPathSelectElement("//x:ScheduleByDay", nsmgr).Remove();
                taskDocument.XPathSelectElement("//x:ScheduleByWeek", nsmgr).Remove();
                taskDocument.XPathSelectElement("//x:ScheduleByMonth", nsmgr).Remove();
                taskDocument.XPathSelectElement("//x:CalendarTrigger", nsmgr).Remove();
            }
            else
            {
                taskDocument.XPathSelectElement("//x:TimeTrigger", nsmgr).Remove();
                if (svm.Daily)
                {
                    taskDocument.XPathSelectElement("//x:ScheduleByWeek", nsmgr).Remove();
                    taskDocument.XPathSelectElement("//x:ScheduleByMonth", nsmgr).Remove();
                }
                else if (svm.Weekly)
                {
                    taskDocument.XPathSelectElement("//x:ScheduleByDay", nsmgr).Remove();
                    taskDocument.XPathSelectElement("//x:ScheduleByMonth", nsmgr).Remove();
                }
                else if (svm.Monthly)
                {
                    taskDocument.XPathSelectElement("//x:ScheduleByDay", nsmgr).Remove();
                    taskDocument.XPathSelectElement("//x:ScheduleByWeek", nsmgr).Remove();
                }
            }

            if (!svm.Hourly)
            {
                taskDocument.XPathSelectElement("//x:Repetition", nsmgr).Remove();
            }

            if (!svm.RepeatUntilEnabled)
            {
                taskDocument.XPathSelectElement("//x:EndBoundary", nsmgr).Remove();
            }

            return taskDocument;
        }

        /// <summary>
        /// Gets the path of the indexing service.
        /// </summary>
        private static string IndexerPath
        {
            get
            {
                if (string.IsNullOrEmpty(_installPath))
                {
                    var thisDir = new DirectoryInfo(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().Location).LocalPath));
                    // in build,  if just gets the base directory
                    if (thisDir.Parent.Parent != null)
                    {
                        _installPath = thisDir.Parent.Parent.ToString();
                    }
                    else
                    {
                        _installPath = thisDir.Root.ToString().TrimEnd(Path.DirectorySeparatorChar);
                    }
                    _installPath += @"\ArcGISIndexingServer.exe";
                }

                return _installPath;
            }
        }

        #endregion
      
        #region Settings

        /// <summary>
        /// Save the user's indexing settings from the application settings into the configuration file
        /// </summary>
        internal static void SaveSettingsToConfigurationFiles(IIndexingConfigurationService indexingConfigService)
        {
            // Each application setting is pushed to the service, and Save is called last. An
            // exception from any call skips the remaining calls, including Save, without being
            // reported.
            if (indexingConfigService == null || ArcGIS.Desktop.Search.Properties.Settings.Default == null)
                return;

            try
            {
                indexingConfigService.SetIsIndexingEnabled(ArcGIS.Desktop.Search.Properties.Settings.Default.EnableIndexing);
                indexingConfigService.SetRunEvenLoggedOut(ArcGIS.Desktop.Search.Properties.Settings.Default.RunEvenLoggedOut);
                indexingConfigService.SetIndexLocalContainers(ArcGIS.Desktop.Search.Properties.Settings.Default.IndexLocalContent);
                indexingConfigService.SetIndexNetworkConnections(ArcGIS.Desktop.Search.Properties.Settings.Default.IndexNetworkConnections);
                indexingConfigService.SetSkipServerConnections(ArcGIS.Desktop.Search.Properties.Settings.Default.SkipServerConnections);
                indexingConfigService.SetRunEvenLoggedOut(ArcGIS.Desktop.Search.Properties.Settings.Default.RunEvenLoggedOut);
                indexingConfigService.SetIsLoggingEnabled(ArcGIS.Desktop.Search.Properties.Settings.Default.EnableIndexingLogging);
                indexingConfigService.SetMaximumLogSize(ArcGIS.Desktop.Search.Properties.Settings.Default.MaxIndexingLogSize);
                indexingConfigService.Save();
            }
            catch
            { }
        }

        /// <summary>
        /// Gets the user's indexing settings from the configuration file to the application settings  
        /// </summary>
        internal static void GetSettingsFromConfigurationFile(IIndexingConfigurationService indexingConfigService)
        {
            if (indexingConfigService == null || ArcGIS.Desktop.Search.Properties.Settings.Default == null)
                return;

            try
            {
                indexingConfigService.LoadSavedConfiguration();
                ArcGIS.Desktop.Search.Properties.Settings.Default.IndexLocalContent = indexingConfigService.GetIndexLocalContainers();
                ArcGIS.Desktop.Search.Properties.Settings.Default.IndexNetworkConnections = indexingConfigService.GetIndexNetworkConnections();
                ArcGIS.Desktop.Search.Properties.Settings.Default.SkipServerConnections = indexingConfigService.GetSkipServerConnections();
                ArcGIS.Desktop.Search.Properties.Settings.Default.RunEvenLoggedOut = indexingConfigService.GetRunEvenLoggedOut();

                // On every successful load, HasUpdates is set to true and the application settings
                // are saved, whether or not any value changed.
                ArcGIS.Desktop.Search.Properties.Settings.Default.HasUpdates = true;
                ArcGIS.Desktop.Search.Properties.Settings.Default.Save();
            }
            catch
            { }
        }

        internal static string GetStatusString(esriIndexingStatus status, string lastCompletedTime)
        {
            // Unknown or unlisted statuses fall through to the not-started label. Done shows
            // lastCompletedTime instead of its label when one is given, paused maps to stopped,
            // and both aborted and failed map to cancelled.
            string status_Str = ArcGIS.Desktop.Search.Views.SearchViewsRes.StatusNotStarted;
            if (status == esriIndexingStatus.esriIndexingStatusStarted)
                status_Str = ArcGIS.Desktop.Search.Views.SearchViewsRes.StatusIndexing;
            else if (status == esriIndexingStatus.esriIndexingStatusDone)
                status_Str = string.IsNullOrEmpty(lastCompletedTime) ? ArcGIS.Desktop.Search.Views.SearchViewsRes.StatusDone : lastCompletedTime;
            else if (status == esriIndexingStatus.esriIndexingStatusPaused)
                status_Str = ArcGIS.Desktop.Search.Views.SearchViewsRes.StatusStopped;
            else if (status == esriIndexingStatus.esriIndexingStatusAborted ||
                     status == esriIndexingStatus.esriIndexingStatusFailed)
                status_Str = ArcGIS.Desktop.Search.Views.SearchViewsRes.StatusCancelled;

            return status_Str;
        }

        /// <summary>
        /// Get a unique index folder path
        /// </summary>
        internal static string GetIndexFolder(string indexRootFolder)
        {
            // A fixed ResourceIndex subfolder is appended, so one root always gives the same
            // folder; for example, D:\Idx gives D:\Idx\ResourceIndex.
            return indexRootFolder + @"\ResourceIndex";
        }

        #endregion

        #endregion


    }

}
