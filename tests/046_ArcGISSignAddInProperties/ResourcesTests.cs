/*
 * Checks by reflection that each public static string property of Resources has text, and pins the
 * value of the Cancel entry.
 */
using System.Linq;
using System.Reflection;
using ArcGISSignAddIn.Properties;
using Xunit;

namespace Tests.ArcGISSignAddInProperties
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryStringOfTheResourcesClassIsFound()
        {
            // Static properties are read with a null target, and null or empty values are
            // collected by name so a failure lists them.
            var missing = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string))
                .Where(p => string.IsNullOrEmpty((string)p.GetValue(null)))
                .Select(p => p.Name)
                .ToArray();

            Assert.Empty(missing);
            Assert.Equal("Cancel", Resources.Cancel);
        }
    }
}
