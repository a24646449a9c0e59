/*
 * Task runner abstraction that reports busy state, whether code runs on the GUI or worker thread,
 * and the UI scheduler, and runs actions or functions.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	internal interface IQueuedTask
	{
		bool Busy { get; }
		bool OnGUI { get; }
		bool OnWorker { get; }
		TaskScheduler UIScheduler { get; }

		Task Run(Action action);

		Task<T> Run<T>(Func<T> func);

		// ReSharper disable once UnusedMember.Global
		Task<T> Run<T>(Func<Task<T>> func);
	}
}
