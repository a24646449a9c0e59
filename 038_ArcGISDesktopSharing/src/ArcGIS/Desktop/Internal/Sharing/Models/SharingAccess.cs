/*
 * Lets other code use the sharing service to create and edit manifests, publish, open the sharing
 * pane and poll job status. CreateDefaultManifest asks the service for a draft path and writes a
 * default manifest there; UpdateManifest reads that XML back, edits it through FacadeManifest and
 * saves it over the same path. Publish copies PublishInfo into a SharingInfo and returns the
 * results through its ref parameter. CheckJobStatus reads the shared sharing log and retries if
 * the read fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Sharing;
using ESRI.ArcGIS.ItemIndex;
using GISClient;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Sharing.Models
{
	/// <summary>
	/// Gives other parts of the application access to manifest creation, publishing and job status.
	/// </summary>
	public class SharingAccess : ISharingAccess
	{
		/// <summary>
		/// Creates a default manifest and returns its path.
		/// </summary>
		public string CreateDefaultManifest(string sharingName, string sharingFolder, eSVCServiceType eServiceType, string serviceSubType, eSVCServerType eServerType, string serverName, int nSharingTemplateID, string layerList, string tableList)
		{
			// Only the exact empty string is rejected here, so a null name passes this check.
			if (sharingName == "")
				throw new Exception("Sharing name cannot be empty");

			if (eServiceType == eSVCServiceType.Unknown)
				throw new Exception("Sharing service type cannot be unknown");

			if (eServerType == eSVCServerType.esriSVCServerType_Unknown)
				throw new Exception("Target server type cannot be unknown");

			ISharingService sharingService = SharingModule.SharingService;
			if (sharingService == null)
				throw new Exception("Failed to get the sharing service");

			// The same path is returned to the caller and passed to CreateDefaultManifestBase as
			// its target, so the caller learns where the manifest was written.
			string manifestPath = sharingService.GenerateSDDraftFilePath(-2, eServiceType, sharingName, serverName, true);
			// The server type is mapped between the two enums by member name, and Enum.Parse
			// throws ArgumentException if the name has no match in esriSVCServerType.
			SharingModule.SharingService.CreateDefaultManifestBase(sharingName, sharingFolder, eServiceType, serviceSubType, Enum.Parse<esriSVCServerType>(eServerType.ToString()), nSharingTemplateID, layerList, tableList, manifestPath);
			return manifestPath;
		}

		/// <summary>
		/// Updates the item description and package lists of an existing manifest.
		/// </summary>
		public void UpdateManifest(string manifestPath, string summary, string[] tags, string description, string credits, string title, string packageLayerList, string packageTableList)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(SVCManifest));
			XmlTextReader reader = new XmlTextReader(manifestPath);
			// With a null XmlResolver, the reader does not resolve external resources that the
			// manifest file refers to.
			reader.XmlResolver = null;
			SVCManifest manifest;
			try
			{
				manifest = (SVCManifest)serializer.Deserialize(reader);
			}
			finally
			{
				// The reader is closed whether or not Deserialize throws.
				reader.Close();
			}
			// If deserialization yields null, the file is left unchanged and the method returns
			// without error.
			if (manifest == null)
				return;

			FacadeManifest facadeManifest = new FacadeManifest();
			facadeManifest.Initialize(manifest);
			facadeManifest.SetSummaryAndTags(summary, tags, description, credits, title);
			// Both package lists are stored in the staging settings property set before the
			// manifest is written back over manifestPath.
			facadeManifest.SetProperty("PackageLayerList", ePropertySet.ePropertySetStagingSettings, packageLayerList, "");
			facadeManifest.SetProperty("PackageTableList", ePropertySet.ePropertySetStagingSettings, packageTableList, "");
			facadeManifest.SaveManifest(manifestPath);
		}

		/// <summary>
		/// Publishes with the given settings and returns the processing folder and results.
		/// </summary>
		public void Publish(ref PublishInfo publishInfo)
		{
			if ((int)publishInfo.eSharingOp == -1)
				throw new Exception("Sharing operation cannot be unknown");

			IPublishingSubService publishingService = SharingModule.SharingService as IPublishingSubService;
			if (publishingService == null)
				throw new Exception("Failed to get a handle to the sharing service");

			SharingInfo sharingInfo = new SharingInfo();
			// Reset runs before the fields are copied, so any field not set below keeps its reset
			// value.
			sharingInfo.Reset();
			sharingInfo.externalProcessing = publishInfo.processExternally;
			sharingInfo.sharingOperation = publishInfo.eSharingOp;
			sharingInfo.manifestPaths = publishInfo.manifestPaths;
			sharingInfo.userName = publishInfo.userName;
			sharingInfo.sharingServerURL = publishInfo.tagrgetURL;
			sharingInfo.webItemName = publishInfo.webItemName;
			sharingInfo.miscConfigProps = publishInfo.configurationJSON;
			publishingService.Publish(ref sharingInfo);

			// The service returns its results in the SharingInfo passed by ref, so they are copied
			// to publishInfo only after Publish returns.
			publishInfo.processingFolder = sharingInfo.processingFolder;
			publishInfo.publishingResult = sharingInfo.sharingResults;
		}

		/// <summary>
		/// Opens the sharing pane for the given sharing type.
		/// </summary>
		public async Task OpenSharingPane(SharingTypeInfo sharingTypeInfo)
		{
			SharingType sharingType = sharingTypeInfo.sharingType;
			string dataPath = sharingTypeInfo.dataPath;
			string targetServer = sharingTypeInfo.targetServer;
			string targetServerUrl = sharingTypeInfo.targetServerUrl;
			string saveLocation = sharingTypeInfo.serviceDefinitionSaveLocation;
			string sessionID = sharingTypeInfo.sessionID;
			await SharingUtilities.OpenSharingPane(sharingType, dataPath, targetServer, targetServerUrl, default(ItemInfoValue?), saveLocation, sessionID, true);
		}

		/// <summary>
		/// Reads the sharing log and returns the status of the job, and its URL if it succeeded.
		/// </summary>
		public Tuple<SharingJobStatus, string> CheckJobStatus(int jobID)
		{
			// A missing log means no job has been recorded, reported as JobStatusUnknown.
			if (!File.Exists(SharingProcessesPaneViewModel.SharingMainLogPath))
				return new Tuple<SharingJobStatus, string>(SharingJobStatus.JobStatusUnknown, "");

			// attempts counts reads: the first read has no delay and each retry waits 300 ms, so
			// there are at most five reads and 1.2 seconds of sleep before the method gives up.
			int attempts = 0;
			while (true)
			{
				try
				{
					// The log may be in use by the writer, so wait before trying again
					if (attempts > 0)
						Thread.Sleep(300);
					attempts++;

					SharingProcessJobs jobs;
					using (FileStream stream = File.OpenRead(SharingProcessesPaneViewModel.SharingMainLogPath))
					{
						XmlSerializer serializer = new XmlSerializer(typeof(SharingProcessJobs));
						jobs = serializer.Deserialize(stream) as SharingProcessJobs;
					}

					// A log with no jobs reports unknown, just like a missing log or an unmatched
					// job ID.
					if (jobs.Items == null)
						return new Tuple<SharingJobStatus, string>(SharingJobStatus.JobStatusUnknown, "");

					SharingJob job = jobs.Items.FirstOrDefault(x => x.JobID == jobID);
					if (job == null)
						return new Tuple<SharingJobStatus, string>(SharingJobStatus.JobStatusUnknown, "");

					// The flags are tested in this order, so a job marked both succeeded and
					// failed reports success, and only success returns the URL.
					if (job.IsSucceeded)
						return new Tuple<SharingJobStatus, string>(SharingJobStatus.JobStatusSucceeded, job.URL);

					if (job.IsFailed)
						return new Tuple<SharingJobStatus, string>(SharingJobStatus.JobStatusFailed, "");

					if (job.IsCanceling)
						return new Tuple<SharingJobStatus, string>(SharingJobStatus.JobStatusCancelling, "");

					if (job.IsRunning)
						return new Tuple<SharingJobStatus, string>(SharingJobStatus.JobStatusInProgress, "");

					return new Tuple<SharingJobStatus, string>(SharingJobStatus.JobStatusUnknown, "");
				}
				catch (Exception)
				{
					// Any exception, such as a read while the log is being written or a failed
					// deserialize, causes a retry until the fifth attempt fails.
					if (attempts >= 5)
						return new Tuple<SharingJobStatus, string>(SharingJobStatus.JobStatusUnknown, "");
				}
			}
		}
	}
}
