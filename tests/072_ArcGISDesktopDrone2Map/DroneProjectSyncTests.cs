/*
 * Checks that opening a project whose sync file holds malformed JSON makes SynchronizeProjectAsync
 * return false and deletes that file. Each test instance gets its own temp folder, created in the
 * constructor and deleted in Dispose.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;
using Xunit;

namespace Tests.Drone2Map
{
    public class DroneProjectSyncTests : IDisposable
    {
        /// <summary>
        /// The N format writes the GUID as 32 hex digits without hyphens, giving each instance a
        /// distinct folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "d2m-psync-" + Guid.NewGuid().ToString("N"));

        public DroneProjectSyncTests() => Directory.CreateDirectory(_folder);

        public void Dispose()
        {
            // Only IOException is swallowed, so a folder that cannot be removed does not fail the
            // test.
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        // An unreadable sync file makes no change on open and is deleted, so it is not read again next time.
        [Fact]
        public async Task CorruptSyncFileIsDroppedOnOpen()
        {
            var project = DispatchProxy.Create<IDroneProject, ProjectSyncWriterTests.SyncProject>();
            ((ProjectSyncWriterTests.SyncProject)(object)project).Folder = _folder;
            var syncFile = Path.Combine(_folder, "project.sync");
            File.WriteAllText(syncFile, "{ not json");

            Assert.False(await DroneProjectSync.SynchronizeProjectAsync(project));
            Assert.False(File.Exists(syncFile));
        }
    }
}
