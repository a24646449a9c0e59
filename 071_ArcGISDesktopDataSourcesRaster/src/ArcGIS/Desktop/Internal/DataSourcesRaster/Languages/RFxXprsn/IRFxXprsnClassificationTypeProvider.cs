using QuaneniaSoftware.Text;
using System.CodeDom.Compiler;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Languages.RFxXprsn
{
    [GeneratedCode("LanguageDesigner", "19.1.683.0")]
    public interface IRFxXprsnClassificationTypeProvider
    {
        IClassificationType Delimiter { get; }
        IClassificationType Identifier { get; }
        IClassificationType Keyword { get; }
        IClassificationType Number { get; }
        IClassificationType Operator { get; }
        IClassificationType String { get; }
    }
}
