using System.IO;
using System.Xml.Serialization;
using S100ExchangeCatalogue;
using Xunit;

namespace Tests.Maritime
{
  public class ExchangeCatalogueTests
  {
    // The catalogue is written and read as XML: a locale's language code comes back as it was written.
    [Fact]
    public void Catalogue_RoundTripsThroughXml()
    {
      var serializer = new XmlSerializer(typeof(S100_ExchangeCatalogue));
      var catalogue = new S100_ExchangeCatalogue { defaultLocale = new PT_Locale_PropertyType() };
      var writer = new StringWriter();
      serializer.Serialize(writer, catalogue);

      var read = (S100_ExchangeCatalogue)serializer.Deserialize(new StringReader(writer.ToString()));

      Assert.Equal("eng", read.defaultLocale.PT_Locale.language.LanguageCode.codeListValue);
    }
  }
}
