using System.Collections.Generic;
using System;
using System.IO;
using dalraRa.ReportingCoreBase;
using System.Runtime.InteropServices;


namespace dalraRa.ReportingCore
{
  /// <summary>
  /// Close does nothing, so the renderer can close the stream it received without losing the data.
  /// Only CloseEx releases it.
  /// </summary>
  internal class MemoryStreamEx : MemoryStream
  {
    public override void Close()
    {
    }
    public void CloseEx()
    {
      base.Close();
    }
  }

  /// <summary>
  /// In memory output - to be passed to ReportRenderer
  /// </summary>
  internal class MemoryOutput : IReportOutput
  {
    private string reportFile = null;
    private string format;
    public MemoryStreamEx ms = new MemoryStreamEx();

    public MemoryOutput(string reportFormat)
    {
      format = reportFormat;
    }

    public Stream Open()
    {
      return ms;
    }

    public string Format
    {
      get { return format; }
    }

    public void Init(BeaglePdfExporter.BeagleExporter exporter)
    {
      // The exporter writes to a temp file. Close copies that file into ms and deletes it, so Init
      // must come before Close.
      reportFile = System.IO.Path.GetTempFileName();
      exporter.Init(reportFile);
    }

    public void Close(BeaglePdfExporter.BeagleExporter exporter)
    {
      exporter.Close();
      // copy temporary file to MemoryStream
      FileStream fs = new FileStream(reportFile, FileMode.Open);
      fs.Seek(0, SeekOrigin.Begin);
      // Copies to the current end of ms. CreateReport rewinds it before reading.
      fs.CopyTo(ms);
      fs.Close();
      System.IO.File.Delete(reportFile);
    }
  }


  /// <summary>
  /// Report file type
  /// </summary>
  [ComVisible(true)]
  public enum FileType
  {
    Static,
    Dynamic
  }


  /// <summary>
  /// Interface for add-on components
  /// </summary>

  [ComVisible(true)]
  [System.Runtime.InteropServices.GuidAttribute("7B801E37-B3D2-41C4-AEE4-803150AD8D9D")]
  [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IReportingWrapper
  {
    void AddFile(string fileName, byte[] file, FileType fileType);
    byte[] CreateReport(string reportFormat);
    string[] GetSupportedReportFormats();
    void SetCurrentDate(string strDate);
    void put_ViewStyle(string style);
  }

  [ComVisible(true)]
  [System.Runtime.InteropServices.GuidAttribute("AB76A63F-12DE-485C-8C36-42EDE41FB075")]
  [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IReportingWrapper2
  {
    void AddFile(string fileName, byte[] file, FileType fileType);
    byte[] CreateReport(string reportFormat);
    string[] GetSupportedReportFormats();
    void SetCurrentDate(string strDate);
    void put_ViewStyle(string style);

    // OVERLOADS

    /// <summary>
    /// Creates new report template
    /// </summary>
    /// <returns>Zero-based index of the template</returns>
    int AddReport();

    /// <summary>
    /// Creates new report template at defined position
    /// </summary>
    /// <param name="i">Zero-based index of the template to be added</param>
    void InsertReport(int i);

    /// <summary>
    /// Adds file to report template identified by index
    /// </summary>
    /// <param name="idx">Zero-based index of the template (use 0 if used standard IReportWrapper interface)</param>
    /// <param name="fileName">Name of the file (relative to report template)</param>
    /// <param name="file">Content of the file</param>
    /// <param name="fileType">File type</param>
    void AddFileAt(int idx, string fileName, byte[] file, FileType fileType);

    /// <summary>
    /// Adds template to build TOC
    /// </summary>
    /// <remarks>If called, then TOC will be part of the report</remarks>
    /// <param name="pathToTemplate">Template (2007 Word file (*.docx))</param>
    void AddTOC(string pathToTemplate);

    /// <summary>
    /// Adds title for report identified by index (to be displayed in TOC with correct page number)
    /// </summary>
    /// <param name="idx">Zero-based index of the report, if only one report is used, idx = 0</param>
    /// <param name="TOCTitle">Report title to be displayed in TOC</param>
    void AddTitleAt(int idx, string TOCTitle);

    void Reset();
  }


  [ComVisible(true)]
  [System.Runtime.InteropServices.GuidAttribute("AADBC8E3-7288-4502-8659-C73B48BF9548")]
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  public class ReportingWrapperEx : CommonFuncs, IReportingWrapper2, IReportingWrapper
  {
    private List<ReportTemplateInfo> rti_list;
    public string path_toc_template { get; private set; }

    /// <summary>
    /// Templates are kept in a list in insertion order. An empty TOC path means no table of
    /// contents is built.
    /// </summary>
    public ReportingWrapperEx()
    {
      rti_list = new List<ReportTemplateInfo>();
      path_toc_template = "";
    }

    public void Reset()
    {
      rti_list.Clear();
      path_toc_template = "";
    }

    public int AddReport()
    {
      // The new template's index is the list count before the add. Callers never receive -1,
      // because any failure is rethrown.
      int i = -1;
      i = rti_list.Count;
      try
      {
        rti_list.Add(new ReportTemplateInfo());
        rti_list[i].TemplateDirectory = new InMemoryFileContainer();
        rti_list[i].DataDirectory = new InMemoryFileContainer();
      }
      catch (Exception ex)
      {
        i = -1;
        throw ex; // to propagate exception to the calling app
      }
      return i;
    }

    /// <summary>
    /// Shifts the indexes of all later templates up by one. idx may equal Count, which appends.
    /// </summary>
    public void InsertReport(int idx)
    {
      rti_list.Insert(idx, new ReportTemplateInfo());
      rti_list[idx].TemplateDirectory = new InMemoryFileContainer();
      rti_list[idx].DataDirectory = new InMemoryFileContainer();
    }

    public void AddFileAt(int idx, string fileName, byte[] file, FileType fileType)
    {
      // Static files go to the template container and Dynamic files to the data container. Any
      // other value is ignored.
      switch (fileType)
      {
        case FileType.Static:
          (rti_list[idx].TemplateDirectory as InMemoryFileContainer).AddFile(fileName, file);
          break;

        case FileType.Dynamic:
          (rti_list[idx].DataDirectory as InMemoryFileContainer).AddFile(fileName, file);
          break;
      }
    }

    public void AddTitleAt(int idx, string TOCTitle)
    {
      rti_list[idx].TocTitle = TOCTitle;
    }


    public void AddTOC(string pathToTemplate)
    {
      path_toc_template = pathToTemplate;
    }

    // OBSOLETE
    public void AddFile(string fileName, byte[] file, FileType fileType)
    {
      // Adds the file to the last template, creating one if the list is empty.
      int i = -1;
      //Check if there is any report
      if (rti_list.Count <= 0)
      {
        i = AddReport();
      }
      else
      {
        i = rti_list.Count - 1;
      }

      AddFileAt(i, fileName, file, fileType);
    }

    public byte[] CreateReport(string reportFormat)
    {
      // Returns null when no template has been added.
      byte[] buff = null;
      if (rti_list.Count > 0)
      {
        rti_list.RemoveAll(t => t.IsToc);
        foreach (var r in rti_list)
        {
          (r.TemplateDirectory as InMemoryFileContainer).Freeze();
          (r.DataDirectory as InMemoryFileContainer).Freeze();
        }


        if (path_toc_template.Length > 0)
        {
          //TOC being generated
          foreach (var r in rti_list)
            r.IncludeIntoToc = true;
          // The TOC template goes first, so the TOC comes before all reports in the document. Its
          // files are read from the file system, not from memory.
          rti_list.Insert(0, new ReportTemplateInfo());
          rti_list[0].IsToc = true;
          rti_list[0].TemplateDirectory = new FileBasedFileContainer(path_toc_template);
        }

        MemoryOutput o = new MemoryOutput(reportFormat);
        Renderer.CreateReport(rti_list.ToArray(), new IReportOutput[] { o });
        // Convert.ToInt32 throws an OverflowException if the output is larger than int.MaxValue
        // bytes.
        int length = Convert.ToInt32(o.ms.Length);
        buff = new byte[length];

        o.ms.Seek(0, SeekOrigin.Begin);
        o.ms.Read(buff, 0, length);
        o.ms.CloseEx();
      }

      // Reset always runs, even when no report was built, so every call clears all templates and
      // the TOC path. If the renderer throws, Reset is skipped and the state is kept.
      Reset();
      return buff;
    }

    /// <summary>
    /// Applies only to templates added so far. Templates added later keep their default style.
    /// </summary>
    public void put_ViewStyle(string style)
    {
      foreach (var r in rti_list)
      {
        r.Style = style;
      }
    }
  }
}
