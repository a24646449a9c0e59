using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// Times the model builder's steps (RunAsync, SaveModel, FitToWindow...) of one pane. Each metric's
	/// start and stop, and messages, are written to a log file under the debug options' PerfLogPath
	/// when the PerfLog debug option is on; otherwise nothing is written.
	/// </summary>
	internal class PerfLogSession
	{
		private readonly Dictionary<string, Stopwatch> _metrics = new Dictionary<string, Stopwatch>();
		private readonly string _logFile;

		public PerfLogSession(string name)
		{
			if (ModelBuilderPaneViewModel.DebugOptions.PerfLog && !string.IsNullOrEmpty(ModelBuilderPaneViewModel.DebugOptions.PerfLogPath))
				_logFile = Path.Combine(ModelBuilderPaneViewModel.DebugOptions.PerfLogPath, $"MBPerf_{name}_{DateTime.Now:yyyyMMdd_HHmmss}.log");
		}

		public void MetricStart(string metric)
		{
			lock (_metrics)
			{
				if (!_metrics.TryGetValue(metric, out var watch))
					_metrics[metric] = watch = new Stopwatch();
				watch.Restart();
			}
			Write($"start\t{metric}");
		}

		public void MetricStop(string metric)
		{
			long elapsed;
			lock (_metrics)
			{
				if (!_metrics.TryGetValue(metric, out var watch))
					return;
				watch.Stop();
				elapsed = watch.ElapsedMilliseconds;
			}
			Write($"stop\t{metric}\t{elapsed} ms");
		}

		public void Message(string text, string metric)
		{
			Write($"message\t{metric}\t{text}");
		}

		private void Write(string line)
		{
			if (_logFile == null)
				return;
			try
			{
				File.AppendAllText(_logFile, $"{DateTime.Now:HH:mm:ss.fff}\t{line}{Environment.NewLine}");
			}
			catch (IOException) { }
			catch (UnauthorizedAccessException) { }
		}
	}
}
