using System;
using System.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using Xunit;

namespace Tests.TerritoryDesign
{
    public class DialogFlagsTests
    {
        [Fact]
        public void DialogFlagsOfTheButtonsClashWithNoOther()
        {
            // The geoprocessing buttons combine these; each must be a bit of its own.
            var others = Enum.GetValues<GPToolDialogFlags>().Except(new[] { GPToolDialogFlags.NoRecreateContent, GPToolDialogFlags.NoGenerateCommandLine, GPToolDialogFlags.UseHistoryValues })
                .Aggregate(0, (all, f) => all | (int)f);
            foreach (var flag in new[] { GPToolDialogFlags.NoRecreateContent, GPToolDialogFlags.NoGenerateCommandLine, GPToolDialogFlags.UseHistoryValues })
                Assert.Equal(0, others & (int)flag);
            Assert.NotEqual(GPToolDialogFlags.NoRecreateContent, GPToolDialogFlags.NoGenerateCommandLine);
        }
    }
}
