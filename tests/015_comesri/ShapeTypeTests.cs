using ArcGIS.Core.CIM;
using com.esri.filegdb;
using Xunit;

namespace Tests.ComEsri
{
    public class ShapeTypeTests
    {
        [Fact]
        public void AShapeCodeWithFlagBitsNamesItsKindAndItsBasicType()
        {
            // A general polygon (0x33) and a point (9), each with Z values (0x80000000).
            Assert.Equal(mitaDorType.mitaDorPolygon, new ShapeType(unchecked((int)0x80000033)).GeometryType);
            Assert.StartsWith("9,esriShapeHasZs - ", new ShapeType(unchecked((int)0x80000009)).ToString());
        }
    }
}
