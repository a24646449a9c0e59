/*
 * Turns geostatistical model XML into an HTML report for a wizard page, and passes engine status,
 * progress and completion callbacks on to subscribers. Report builds one compiled stylesheet
 * lazily: it rewrites the embedded model2html XSLT through xsl_copy so it uses the current
 * culture's decimal, grouping and NaN symbols, then compiles the result. process_xml runs that
 * stylesheet with the theme color parameters. WizardSync posts messages and completion to the
 * dispatcher, where completion handlers stop at the first one that sets handled. Cancellation is
 * an interlocked flag that IsCanceled reads and clears.
 */
namespace ArcGIS.Desktop.GAWizard
{
  using ArcGIS.Desktop.Framework.Contracts;
  using System;
  using System.IO;
  using System.Linq;
  using System.Threading;
  using System.Windows;
  using System.Windows.Threading;
  using System.Xml;
  using System.Xml.Linq;
  using System.Xml.Xsl;
  using WizardAPI;

  internal class Report : ViewModelBase
  {
    private progressor _progress;
    internal XElement _xml;
    private object _loading_page;
    /// <summary>
    /// Shows a save dialog that lists .lyrx layer files first and all files second, and returns the
    /// chosen path. It returns an empty string when the dialog result is false or null.
    /// </summary>
    internal static string brows_for_name()
    {
      var dialog = new Microsoft.Win32.SaveFileDialog()
      {
        Title = "Save As Layer File"
      };
      dialog.Filter = string.Format("GA Layer Files ({0})|{0}|", "*.lyrx");
      dialog.Filter += $"All Files(*.*)|*.*";
      var bResult = Internal.Framework.DialogManager.ShowFileDialog(dialog, Application.Current.MainWindow);  
      return (bResult == true) ? dialog.FileName :string.Empty;
    }

    private static XslCompiledTransform create_from_text(string xsl)
    {
      // For right-to-left UI cultures, the first ".subR {" and ".subL {" rules swap names, so the
      // right and left styles trade places. Index plus 4 is the letter after ".sub". The swap
      // happens only when both rules are found, and any exception leaves the text unchanged.
      if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
        try
        {
          const string right = ".subR {";
          const string left = ".subL {";
          var right_idx = xsl.IndexOf(right);
          var left_idx = xsl.IndexOf(left);
          if (right_idx > 0 && left_idx > 0)
          {
            var c = xsl.ToCharArray();
            c[right_idx + 4] = 'L';
            c[left_idx + 4] = 'R';
            xsl = new string(c);
          }
        }
        catch { }

      var settings = new XmlWriterSettings
      {
        OmitXmlDeclaration = true,
        Indent = true
      };

      // Once the XmlReader takes ownership through CloseInput, sr is set to null. After that, the
      // finally block disposes the StringReader only if XmlReader.Create itself threw.
      StringReader sr = null;
      try
      {
        sr = new StringReader(xsl);
        using (var xr = XmlReader.Create(sr, new XmlReaderSettings { CloseInput = true }))
        {
          sr = null;
          var result = new XslCompiledTransform();
          // XsltSettings(true, false) enables the document() function and disables embedded script
          // blocks. XmlUrlResolver resolves any external references the stylesheet makes.
          result.Load(xr, new XsltSettings(true, false), new XmlUrlResolver());
          return result;
        }
      }
      finally
      {
        sr?.Dispose();
      }
    }

    /// <summary>
    /// Builds one parameter list, shared by every transform. In Pro it passes three theme resource
    /// colors. Each color string loses its "#FF" alpha prefix, so "#FF1A2B3C" becomes "#1A2B3C".
    /// These lookups read Application resources.
    /// </summary>
    static Lazy<XsltArgumentList> xslArg = new Lazy<XsltArgumentList>(() => {
      var arg = new XsltArgumentList();
      if (ServiceMethods.isPro)
      {
        arg.AddParam("background_color", string.Empty, Application.Current.TryFindResource("Esri_White").ToString().Replace("#FF", "#"));
        arg.AddParam("foreground_color", string.Empty, Application.Current.TryFindResource("Esri_Gray155").ToString().Replace("#FF", "#"));
        arg.AddParam("select_color", string.Empty, Application.Current.TryFindResource("Esri_Blue3").ToString().Replace("#FF", "#"));
      }
      return arg; });
    /// <summary>
    /// Identity-copy stylesheet used as a string.Format template, where {0} is the decimal
    /// separator, {1} the grouping separator and {2} the NaN symbol. It rewrites each
    /// xsl:decimal-format to use those symbols and replaces the select of the ga_number_format
    /// variable. For example, with decimal "," and grouping "." the pattern becomes
    /// '###.###.##0,############'.
    /// </summary>
    private static readonly string xsl_copy =
        @"
    <xsl:stylesheet xmlns:xsl='http://www.w3.org/1999/XSL/Transform' version='2.0'>
    <xsl:output method='xml' indent='yes'/>
    <xsl:template match = '@*|node()'>
      <xsl:copy>
         <xsl:apply-templates select='@*|node()'/>
      </xsl:copy>
    </xsl:template>

    <xsl:template match='xsl:decimal-format'>
      <xsl:copy>
        <xsl:copy-of select='@name'/>
        <xsl:attribute name='decimal-separator'><xsl:text>{0}</xsl:text></xsl:attribute>
        <xsl:attribute name='grouping-separator'><xsl:text>{1}</xsl:text></xsl:attribute>
        <xsl:attribute name='NaN'><xsl:text>{2}</xsl:text></xsl:attribute>
      </xsl:copy>
    </xsl:template>
    <xsl:template match=""xsl:variable[@name='ga_number_format']"">
      <xsl:copy>
         <xsl:copy-of select='@name'/>
         <xsl:attribute name='select'>'###{1}###{1}##0{0}############'</xsl:attribute>
      </xsl:copy>
    </xsl:template></xsl:stylesheet>";
    static Lazy<XslCompiledTransform> model2html = new Lazy<XslCompiledTransform>(() => {
      // Uses the satellite assembly for the current UI culture when one loads. Otherwise it keeps
      // the main assembly and takes its first resource ending in .xslt that contains the
      // model2html path. If no resource matches, it uses a fixed default name.
      var asmb = System.Reflection.Assembly.Load("ArcGIS.Desktop.Geostatistics");
      try { asmb = asmb.GetSatelliteAssembly(System.Globalization.CultureInfo.CurrentUICulture); }
      catch { }
      var resource_name = System.Array.Find(asmb.GetManifestResourceNames(), it => it.EndsWith(".xslt") && it.Contains("PropertyPages.model2html."));
      if (string.IsNullOrEmpty(resource_name))
        resource_name = "ArcGIS.Desktop.Geostatistics.PropertyPages.model2html.xslt";
      var sb = new System.Text.StringBuilder();
      Stream s = null;
      try
      {
        s = asmb.GetManifestResourceStream(resource_name);
        var decimal_sep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        var grouping_sep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
        // When both separators are the same string, for example "." and ".", the grouping
        // separator becomes empty so the decimal format does not declare one character for two
        // roles.
        if (decimal_sep == grouping_sep)
          grouping_sep = string.Empty;
        using (var xw = System.Xml.XmlWriter.Create(sb))
        {
          using (var r = System.Xml.XmlReader.Create(s, new System.Xml.XmlReaderSettings { CloseInput = true }))
          {
            // The reader now owns the stream through CloseInput, so the finally block must not
            // dispose it again.
            s = null;
            create_from_text(string.Format(xsl_copy, decimal_sep, grouping_sep, System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NaNSymbol))
                .Transform(r, xslArg.Value, xw);
          }
        }
        // The localized stylesheet text collected in sb is compiled as the report transform.
        return create_from_text(sb.ToString());
      }
      catch
      {
        return create_from_text(sb.ToString());
      }
      finally {
        s?.Dispose();
      }
    });
    private bool _show_progress = true;

    public Report(progressor progress)
    {
      _progress = progress;
    }

    public static string process_xml(XElement root)
    {
      var html = new System.Text.StringBuilder();
      var settings = new XmlWriterSettings
      {
        OmitXmlDeclaration = true,
        Indent = true
      };
      using (var w = XmlWriter.Create(html, settings))
      {
        using (var r = root.CreateReader())
        {
          try
          {
            // Creating the transform for the first time reads theme resources through xslArg, so
            // that step is forced onto the dispatcher thread when a background thread calls in.
            // Later calls run the transform on the calling thread.
            if (!model2html.IsValueCreated && !Application.Current.Dispatcher.CheckAccess())
              Application.Current.Dispatcher.Invoke(() => {
                return model2html.Value;
              });
            model2html.Value.Transform(r, xslArg.Value, w);
            return html.ToString();
          }
          catch (Exception e)
          {
            // Any failure is returned as a paragraph holding the exception message, so callers
            // always receive an HTML string.
            return $"<p>{e.Message}</p>";
          }
        }
      }
    }

    /// <summary>
    /// Marks the report ready and disables the progressor even when root has no child elements. In
    /// that case HTML and _xml keep their previous values. The dispatcher callback clears the
    /// loading page, which turns show_progress back on through its setter, and then refreshes the
    /// HTML bindings. Any exception silently ends the method.
    /// </summary>
    public void OnMethodComplete(XElement root)
    {
      IsReady = true;
      _progress.enabled = false;
      NotifyPropertyChanged(nameof(IsReady));
      try
      {
        if (!root.HasElements)
          return;
        HTML = process_xml(root);
        _xml = root;
        Application.Current.Dispatcher.InvokeAsync(() =>
        {
          loading_page = null;
          NotifyPropertyChanged(nameof(show_html));
          NotifyPropertyChanged(nameof(HTML));
        });
      }
      catch { }
    }
    public System.Windows.Input.ICommand OnCopyXML
    {
      get
      {
        // Copies the XML of the stored root's "model" child to the clipboard. The command can run
        // only after completion, once XML has been stored.
        return new Framework.RelayCommand(()=> {
          var x = _xml.Element("model");
          Clipboard.SetText(x.ToString());
        },()=> IsReady && _xml != null, true, false);
      }
    }

    public progressor progress
    {
      get
      {
        return _progress;
      }
    }


    public string HTML { get; private set; }
    public bool show_html
    {
      get {
        return !string.IsNullOrEmpty(HTML);
      }
    }
    public bool show_loading {
      get {
        return _loading_page != null;
      }
    }
    public bool show_progress
    {
      get { return _show_progress; }
      set => SetProperty(ref _show_progress, value);
    }
    public bool IsReady { get; private set; }
    public object loading_page
    {
      get => _loading_page;
      internal set  {
        // When the value actually changes, show_loading is re-announced, and the progress bar is
        // shown only while no loading page is set.
        if (SetProperty(ref _loading_page, value)) {
          NotifyPropertyChanged(nameof(show_loading));
          show_progress = (_loading_page == null);
        } }
    }

    public System.Windows.Input.ICommand OnOkay { get;  internal set; }
    public System.Windows.Input.ICommand OnCancel { get;  internal set; }
  }

  internal sealed class WizardSync : IGAWizardSync, IGAProgressSync
  {
    public event EventHandler<ProgressEventArgs> ProgressChanged;
    public event EventHandler<CommandCompleteEventArgs> CommandCompleted;
    /// <summary>
    /// Written through Interlocked.Exchange. Being volatile lets readers on other threads see the
    /// latest status value.
    /// </summary>
    internal volatile int _status;
    private int _cancel;

    /// <summary>
    /// Sets or clears the cancel flag and returns true when a cancel had already been requested.
    /// </summary>
    public bool set_cancel(bool b = true) 
    {
      return 1 == Interlocked.Exchange(ref _cancel, b ? 1 : 0);
    }
    public void OnStatus(int kind)
    {
      Interlocked.Exchange(ref _status, kind);
      // When status bit 16 is set, this reports position -1, otherwise 0. notify_pos raises the
      // event synchronously on the calling thread, not through the dispatcher.
      notify_pos((_status & 16) == 16 ? -1 : 0);
    }
    public void OnProgressMessage(string txt)
    {
      if (CommandCompleted == null)
        return;
      Application.Current.Dispatcher.InvokeAsync(() =>
      {
        if (null != ProgressChanged)
        {
          ProgressChanged(this, new ProgressEventArgs() { type = ProgressEventArgs.Type.Msg, data = txt });
        }
      });
    }
    public void OnProgressPos(int pos)
    {
      notify_pos(pos);
    }
    public int IsCanceled()
    {
      // Returns 1 and clears the flag when a cancel is pending, so each request is reported only
      // once. Otherwise it returns 0 and leaves the flag alone.
      return Interlocked.CompareExchange(ref _cancel, 0, 1);
    }
    void IGAWizardSync.OnCommandComplete(string xml)
    {
      if (CommandCompleted == null)
        return;
      Application.Current.Dispatcher.InvokeAsync(() =>
      {
        try
        {
          var args = new CommandCompleteEventArgs() { xml = xml, handled = false };
          // Handlers run in subscription order and share one args object. Invocation stops at the
          // first handler that sets handled, and exceptions from handlers are swallowed.
          foreach (EventHandler<CommandCompleteEventArgs> h in CommandCompleted.GetInvocationList())
          {
            h(this, args);
            if (args.handled)
              break;
          }
        }
        catch (Exception e) { var m = e.Message; }
      });
    }
    void IGAWizardSync.OnBitmapStream(System.Runtime.InteropServices.ComTypes.IStream s, string meta)
    {
    }
    private void notify_pos(int pos)
    {
      var handler = ProgressChanged;
      if (null != handler)
      {
        handler(this, new ProgressEventArgs() { type = ProgressEventArgs.Type.Pos, data = pos });
      }
    }
    /// <summary>
    /// Drops every subscriber to both events, so later callbacks reach no one.
    /// </summary>
    public void reset_subscriptions()
    {
      CommandCompleted = null;
      ProgressChanged = null;
    }
    public class ProgressEventArgs : EventArgs
    {
      public enum Type { Msg, Pos }
      public Type type { get; internal set; }
      public object data { get; internal set; }
      /// <summary>
      /// Pos and Msg cast data directly, so reading the accessor that does not match the type
      /// throws.
      /// </summary>
      public int Pos { get { return (int)data; } }
      public string Msg { get { return (string)data; } }
    }
    public sealed class CommandCompleteEventArgs : EventArgs
    {
      public string xml { get; internal set;}
      public bool handled;
    }
  }
}
