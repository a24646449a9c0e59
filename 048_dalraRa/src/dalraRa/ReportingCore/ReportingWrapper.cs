/*
 * Collects a list of report entries, each holding in-memory files and an optional TOC title, and
 * renders them into one output in the chosen format. Callers add entries with AddReport or
 * InsertReport and fill them through the index-based methods or AddFile. They can then set a TOC
 * template and a style, and call CreateReport. CreateReport prepends a TOC entry when a template
 * is set, picks a free output name, renders through Renderer and clears the list for reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using dalraRa.ReportingCoreBase;
using System.IO;

namespace dalraRa.ReportingCore
{
	public class ReportingWrapper : CommonFuncs
	{
		/// <summary>
		/// Report entries in render order; the indexes callers hold are positions in this list and
		/// shift after InsertReport.
		/// </summary>
		private List<ReportTemplateInfo> rtiList;
		public string TocTemplatePath { get; private set; }
		private string outputFolder = string.Empty;
		private string reportName = string.Empty;

		public ReportingWrapper(string outputFolder, string reportName) : base()
		{
			rtiList = new List<ReportTemplateInfo>();
			TocTemplatePath = "";
			this.outputFolder = outputFolder;
			this.reportName = reportName;
		}

		public void Reset() {
			rtiList.Clear();
			TocTemplatePath = "";
		}

		//Создает и возвращает индекс нового отчета
		public int AddReport()
		{
			int retVal = -1;
			retVal = rtiList.Count;
			try
			{
				rtiList.Add(new ReportTemplateInfo());
				rtiList[retVal].DataDirectory = new InMemoryFileContainer();

			}
			catch (Exception)
			{
				retVal = -1;
				throw;
			}
			return retVal;
		}

		//Вставляет новый элемент со сдвигом по индексу
		public void InsertReport(int idx)
		{
			// idx may range from 0 to the current count; entries at idx and above move up by one,
			// so indexes held for them go stale.
			rtiList.Insert(idx, new ReportTemplateInfo());
			rtiList[idx].DataDirectory = new InMemoryFileContainer();
		}

		// Добавление внутреннего файла
		public void AddFileAt(int idx, string fileName, byte[] file)
		{
			(rtiList[idx].DataDirectory as InMemoryFileContainer).AddFile(fileName, file);
		}

		// Добавление заголовка отчета для toc
		public void AddTitleAt(int idx, string TOCTitle)
		{
			rtiList[idx].TocTitle = TOCTitle;

		}

		//Добавляет toc
		public void AddTOC(string pathToTemplate)
		{
			TocTemplatePath = pathToTemplate;
		}


		// Добавление *последнему* внутреннего файла
		public void AddFile(string fileName, byte[] file)
		{
			int idx = -1;
			// With no entries yet a report is created, so the file always lands in the last entry.
			if (rtiList.Count <= 0)
			{
				idx = AddReport();
			}
			else
			{
				idx = rtiList.Count - 1;
			}

			AddFileAt(idx, fileName, file);
		}

		public string[] CreateReport(string reportFormat, IBAReportingCancelTrackerManaged cancelTracker = null)
		{
			if (rtiList.Count == 0)
			{
				return null;
			}

			// Drops any TOC entry still in the list so that at most one, inserted below, is
			// rendered.
			rtiList.RemoveAll(r => r.IsToc);
			foreach (var reportInfo in rtiList)
			{
				(reportInfo.DataDirectory as InMemoryFileContainer).Freeze();
			}

			if (TocTemplatePath.Length > 0)
			{
				foreach (var reportInfo in rtiList)
				{
					reportInfo.IncludeIntoToc = true;
				}

				rtiList.Insert(0, new ReportTemplateInfo());

				// toc will be 0
				rtiList[0].IsToc = true;

				rtiList[0].DataDirectory = new FileBasedFileContainer(TocTemplatePath);
			}

			var outputRepName = this.reportName;
			// Every format except pagx, compared ignoring case, gets the smallest numeric suffix
			// that avoids an existing file: with R.pdf and R1.pdf present the output name becomes
			// R2.
			if(!reportFormat.ToLower(System.Globalization.CultureInfo.InvariantCulture).Equals("pagx"))
			{
				var fileSuffix = $".{reportFormat}";
				var outputFullName = Path.Combine(this.outputFolder, (this.reportName + fileSuffix));

				int reportIndex = 1;
				while(File.Exists(outputFullName)) {
					outputRepName = this.reportName + reportIndex.ToString();
					outputFullName = Path.Combine(this.outputFolder, (outputRepName + fileSuffix.ToLower()));
					reportIndex++;
				}
			}
			

			var output = ReportFileOutput.Create(this.outputFolder, outputRepName, reportFormat);
			Renderer.CreateReport(rtiList.ToArray(), new IReportOutput[] { output }, cancelTracker);

			// Clearing after the render lets the same wrapper build another report.
			Reset();

			return output.GetAllOutputNames().ToArray();
		}

		//Задание стиля
		public void put_ViewStyle(string style)
		{
			// Only entries present now get the style; entries added later and the TOC entry from
			// CreateReport do not.
			foreach(var rti in this.rtiList) {
				rti.Style = style;
			}
		}


	}

}
