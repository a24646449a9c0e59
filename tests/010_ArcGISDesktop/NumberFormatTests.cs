/*
 * Checks that a number format picks up a change to its wrapped CIM format after it has already
 * formatted once. A proxy stands in for the native numeric format service. It hands out list
 * indexes as handles for registered XML, then formats each number with the rounding value read
 * back from the XML behind the handle it is given.
 */
using System.Collections.Generic;
using System.Reflection;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class NumberFormatTests
  {
    /// <summary>The engine's number formatting: it formats with the rounding value of the XML registered for a handle.</summary>
    public class Engine : DispatchProxy
    {
      internal static readonly List<string> Registered = new List<string>();

      protected override object Invoke(MethodInfo method, object[] args)
      {
        switch (method.Name)
        {
          case "RegisterNumericFormat":
            Registered.Add((string)args[0]);
            // The handle is the new entry's index, so handle n reads back the n-th registered XML.
            // The list is static and keeps growing across runs.
            return Registered.Count - 1;
          case "FormatNumber":
            var xml = Registered[(int)args[1]];
            int start = xml.IndexOf("<RoundingValue>") + "<RoundingValue>".Length;
            // Takes the text between the RoundingValue tags. For RoundingValue 2 this gives format
            // string F2, so 3.14159 becomes "3.14".
            int decimals = int.Parse(xml.Substring(start, xml.IndexOf("</RoundingValue>") - start));
            return ((double)args[0]).ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture);
        }
        return null;
      }
    }

    // Changing the wrapped format after a first use formats with the changed format.
    [Fact]
    public void ChangedFormatIsUsedAfterAFirstFormat()
    {
      ServiceManager.Register<INativeNumericFormatService>(DispatchProxy.Create<INativeNumericFormatService, Engine>());
      try
      {
        var cimFormat = new CIMNumericFormat { RoundingOption = esriRoundingOptionEnum.esriRoundNumberOfDecimals, RoundingValue = 2 };
        var format = new NumberFormat<CIMNumericFormat>(cimFormat);
        Assert.Equal("3.14", format.FormatNumber(3.14159));

        // The wrapped object is changed in place. The next assertion holds only if the format
        // passes a handle whose registered XML carries the new value 4.
        cimFormat.RoundingValue = 4;

        Assert.Equal("3.1416", format.FormatNumber(3.14159));
      }
      finally
      {
        // Replaces the proxy with null so it does not stay registered once this test ends.
        ServiceManager.Register<INativeNumericFormatService>(null);
      }
    }
  }
}
