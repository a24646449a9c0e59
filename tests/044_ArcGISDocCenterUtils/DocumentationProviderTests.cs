/*
 * Builds a throwaway documentation folder holding one set, en/pro/3.4, whose xrefmap.json lists
 * three topics. It then checks how DocumentationProvider turns topic uids into links relative to
 * that folder. xUnit makes a new instance for each test, so each test gets its own folder, which
 * Dispose deletes with everything in it.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.DocCenter.Utils.Documentation;
using Xunit;

namespace Tests.ArcGISDocCenterUtils
{
    public class DocumentationProviderTests : IDisposable
    {
        /// <summary>
        /// The N format writes the Guid as 32 hex digits without hyphens, so the folders of
        /// concurrent runs never share a name.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "docsets_" + Guid.NewGuid().ToString("N"));

        public DocumentationProviderTests()
        {
            string set = Path.Combine(root, "en", "pro", "3.4");
            Directory.CreateDirectory(set);
            File.WriteAllText(Path.Combine(set, "xrefmap.json"),
                "{\"sorted\":true,\"references\":[" +
                "{\"uid\":\"intro\",\"name\":\"Introduction\",\"href\":\"intro.html\"}," +
                "{\"uid\":\"intro-setup\",\"name\":\"Setup\",\"href\":\"intro.html#setup\"}," +
                "{\"uid\":\"maps\",\"name\":\"Maps\",\"href\":\"maps/index.html\"}]}");
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public async Task TopicsOfAnInstalledSetAreFoundByUid()
        {
            using var provider = await new DocumentationProvider("en", "pro", "3.4").Configure(root, true).LoadAsync();

            Assert.True(provider.IsDocumentationSetInstalled);
            Assert.True(provider.DocSetsExist(root));
            // A link is the set's path followed by the topic's href from xrefmap.json.
            Assert.Equal("en/pro/3.4/maps/index.html", provider.GetHrefById("maps"));
            Assert.Equal("en/pro/3.4/intro.html#setup", provider.GetHrefById("intro-setup"));
            // intro#part2 is not a uid. The part before # resolves to intro.html and the fragment
            // is appended, giving intro.html#part2.
            Assert.Equal("en/pro/3.4/intro.html#part2", provider.GetHrefById("intro#part2"));
        }

        [Fact]
        public async Task UnknownTopicsAndMissingSetsFallBack()
        {
            using var provider = await new DocumentationProvider("en", "pro", "3.4").Configure(root, true).LoadAsync();
            // An unknown uid falls back to the set's own path.
            Assert.Equal("en/pro/3.4", provider.GetHrefById("no-such-topic"));
            Assert.False(provider.DocSetsExist(Path.Combine(root, "elsewhere")));

            using var missing = await new DocumentationProvider("de", "pro", "3.4").Configure(root, true).LoadAsync();
            Assert.False(missing.IsDocumentationSetInstalled);
            // With no de set on disk, even a uid that the en set knows gives only the set path.
            Assert.Equal("de/pro/3.4", missing.GetHrefById("intro"));
        }
    }
}
