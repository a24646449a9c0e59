/*
 * Makes a hyperlink that, when clicked, turns the XML file whose path is in its DataContext into
 * an HTML page and opens that page through the shell. Transform loads the XML and applies an XSLT
 * stylesheet embedded in the assembly. It then substitutes resource strings in the result and
 * saves it beside the source with an .htm extension. Any failure while transforming or opening is
 * swallowed, so a click may do nothing.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Xsl;

namespace ArcGIS.Desktop.Sharing.Views
{
  // #open hyperlink that transforms the log file to an html file with expandable sections

  internal class OpenHyperlink : Hyperlink
  {
    public OpenHyperlink()
    {
      var self = this;
      Click += (s, e) =>
      {
        try
        {
          System.Diagnostics.Process.Start(
            new System.Diagnostics.ProcessStartInfo(Transform(self.DataContext as string))
            {
              UseShellExecute = true
            });
        }
        catch // ignore any errors
        {
        }
      };
    }

    private string Transform(string catalogPath)
    {
      XmlDocument source = new XmlDocument();
      source.Load(catalogPath);

      XmlUrlResolver resolver = new XmlUrlResolver();
      XslCompiledTransform xslTransform = new XslCompiledTransform();
      XsltSettings settings = new XsltSettings(false, true); // disable document(), enable script
      using (System.IO.Stream xsltStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ArcGIS.Desktop.Sharing.AnalyzeErrorLog.xslt"))
      using (XmlReader transform = XmlReader.Create(xsltStream))
      {
        xslTransform.Load(transform, settings, resolver);
      }
      XmlDocument output = new XmlDocument();
      XsltArgumentList args = new XsltArgumentList();
      // The same extension object type is registered under two namespaces, so the stylesheet can
      // call it through either one. catalogPath is also passed to it as a parameter.
      args.AddExtensionObject("http://www.esri.com/metadata/", new ArcGIS.Desktop.Internal.Metadata.XsltExtFunctions());
      args.AddExtensionObject("http://www.esri.com/metadata/res/", new ArcGIS.Desktop.Internal.Metadata.XsltExtFunctions());
      args.AddParam("catalogPath", "", catalogPath);
      using (XmlWriter writer = output.CreateNavigator().AppendChild())
      {
        xslTransform.Transform(source.CreateNavigator(), args, writer);
      }

      SharingUtilities.SubstituteXsltResourceStrings(output);
      // For example, a source ending in .xml yields the same name ending in .htm, and any existing
      // file at that path is replaced.
      var outputPath = System.IO.Path.ChangeExtension(catalogPath, "htm");
      if (System.IO.File.Exists(outputPath))
        System.IO.File.Delete(outputPath);
      output.Save(outputPath);
      return outputPath;
    }
  }
}
