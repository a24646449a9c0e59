/*
 * Checks that PRTParams reads rule parameters from JSON, including text with a trailing newline.
 * It also checks that parameters near a size boundary survive a round trip: MaterialKey turns them
 * into a material id, MultipatchMaterial is reached by reflection to look that id up, and the
 * stored parameters are compared with the originals.
 */
using com.esri.tool;
using Xunit;

namespace Tests.Com
{
    public class RuleMaterialTests
    {
        [Fact]
        public void RuleParametersFollowedByANewlineAreRead()
        {
            var parameters = new PRTParams("{\"/ce/rule/startRule\":\"Lot\",\"/ce/rule/rpkURL\":\"rules.rpk\",\"height\":12}\n");

            Assert.Equal("Lot", parameters.startRuleField);
            Assert.Equal("rules.rpk", parameters.rpkUrlField);
            Assert.Equal(12.0, ((java.lang.Number)parameters.attributes.get("height")).doubleValue());
        }

        [Fact]
        public void RuleMaterialWhoseParametersNearlyFillTheBlobIsEncoded()
        {
            // Parameters of 754 bytes: the blob then needs 770 bytes, two more than a 16 x 16
            // image of 3 bytes a pixel holds.
            string padding = "";
            PRTParams parameters;
            do
            {
                padding += "x";
                parameters = new PRTParams("{\"/ce/rule/startRule\":\"Lot\",\"/ce/rule/rpkURL\":\"rules.rpk\",\"note\":\"" + padding + "\"}");
            }
            while (System.Text.Encoding.UTF8.GetByteCount(parameters.toJSON()) < 754);
            Assert.Equal(754, System.Text.Encoding.UTF8.GetByteCount(parameters.toJSON()));

            string id = new com.esri.tool.@internal.MaterialKey(parameters).toMPMaterial(null);

            // MultipatchMaterial is named through its assembly: 015 holds a class of that name too.
            var materials = typeof(PRTParams).Assembly.GetType("com.esri.tool.MultipatchMaterial");
            // getMaterial is static, hence the null target; its result then hands back the stored
            // parameters.
            object material = materials.GetMethod("getMaterial", new[] { typeof(string) }).Invoke(null, new object[] { id });
            var stored = (PRTParams)materials.GetMethod("getPRTParams").Invoke(material, null);
            Assert.Equal("Lot", stored.startRuleField);
            Assert.Equal(padding, stored.attributes.get("note"));
        }
    }
}
