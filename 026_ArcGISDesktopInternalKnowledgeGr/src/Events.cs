/*
 * Defines event types carried through FrameworkApplication.EventAggregator, each paired with its
 * own EventArgs class. Every event class wraps the aggregator in static helpers: Subscribe
 * registers a handler and returns a token, either Unsubscribe overload removes it by delegate or
 * by token, and Publish broadcasts an args instance to the current subscribers. Publish on the
 * backstage event is internal, while the other three can be raised from outside the assembly. The
 * selection-changed args also carry selected model paths and convert them to JSON and back,
 * dropping the data items on the way out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class BackStageEvents : CompositePresentationEvent<BackStageEventArgs>
	{
		/// <summary>
		/// keepSubscriberAlive is forwarded unchanged to Register; keep the returned token to
		/// unsubscribe later with the token overload.
		/// </summary>
		public static SubscriptionToken Subscribe(Action<BackStageEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<BackStageEvents>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<BackStageEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<BackStageEvents>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<BackStageEvents>().Unregister(token);
		}

		internal static void Publish(BackStageEventArgs bsea)
		{
			FrameworkApplication.EventAggregator.GetEvent<BackStageEvents>().Broadcast(bsea);
		}
	}

	/// <summary>
	/// Event args passed in the <see cref="BackStageEvents"/>
	/// </summary>
	public class BackStageEventArgs : EventArgs
	{
		public BackStageEventArgs(int flags)
		{
			Flags = flags;
		}

		public int Flags { get; set; }
	}

	public class DataLoadingConfigurationChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The TargetItems array is stored by reference, not copied, so later changes to it show
		/// through to every subscriber.
		/// </summary>
		public DataLoadingConfigurationChangedEventArgs(string source, CRUDOperation operation, string[] targetItems)
		{
			Source = source;
			Operation = operation;
			TargetItems = targetItems;
		}


		public string Source { get; }

		public CRUDOperation Operation { get; }

		public string[] TargetItems { get; }
	}

	public class DataLoadingConfigurationChangedEvent : CompositePresentationEvent<DataLoadingConfigurationChangedEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<DataLoadingConfigurationChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<DataLoadingConfigurationChangedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<DataLoadingConfigurationChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<DataLoadingConfigurationChangedEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<DataLoadingConfigurationChangedEvent>().Unregister(token);
		}

		public static void Publish(DataLoadingConfigurationChangedEventArgs dataLoadingConfigurationChangedEventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<DataLoadingConfigurationChangedEvent>().Broadcast(dataLoadingConfigurationChangedEventArgs);
		}
	}

	public class DataModelVisualizationConfigurationChangedEventArgs : EventArgs
	{
		/// <summary>
		/// This overload leaves SourceId at its default of 0, which subscribers cannot tell apart
		/// from an explicit 0.
		/// </summary>
		public DataModelVisualizationConfigurationChangedEventArgs(string source, CRUDOperation operation, string[] targetItems)
		{
			Source = source;
			Operation = operation;
			TargetItems = targetItems;
		}

		public DataModelVisualizationConfigurationChangedEventArgs(uint sourceId, string source, CRUDOperation operation, string[] targetItems)
		{
			SourceId = sourceId;
			Source = source;
			Operation = operation;
			TargetItems = targetItems;
		}

		public uint SourceId { get; }

		public string Source { get; }

		public CRUDOperation Operation { get; }

		public string[] TargetItems { get; }
	}

	public class DataModelVisualizationConfigurationChangedEvent : CompositePresentationEvent<DataModelVisualizationConfigurationChangedEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<DataModelVisualizationConfigurationChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<DataModelVisualizationConfigurationChangedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<DataModelVisualizationConfigurationChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<DataModelVisualizationConfigurationChangedEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<DataModelVisualizationConfigurationChangedEvent>().Unregister(token);
		}

		public static void Publish(DataModelVisualizationConfigurationChangedEventArgs dataModelVisualizationConfigurationChangedEventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<DataModelVisualizationConfigurationChangedEvent>().Broadcast(dataModelVisualizationConfigurationChangedEventArgs);
		}
	}

	public class DataModelVisualizationSelectionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// ServiceURI is fixed at construction, while SynchronizationDirection can still be changed
		/// afterwards.
		/// </summary>
		public DataModelVisualizationSelectionChangedEventArgs(string serviceURI, SelectionSynchronizationDirection synchronizationDirection)
		{
			ServiceURI = serviceURI;
			SynchronizationDirection = synchronizationDirection;
		}

		public string ServiceURI { get; private set; }

		public SelectionSynchronizationDirection SynchronizationDirection { get; set; }

		/// <summary>
		/// IncludeFields is needed because ValueTuple elements are public fields, which
		/// System.Text.Json skips by default; tuple names are not written, so each element comes
		/// out as Item1, Item2 and Item3 with the enum as a number. A serializer error is traced
		/// and gives an empty string.
		/// </summary>
		public string PathsToString()
		{
			string serializedPaths = string.Empty;
			try
			{
				JsonSerializerOptions options = new()
				{
					IncludeFields = true
				};
				serializedPaths = JsonSerializer.Serialize(CopyPathsWithoutDataItem(), options);
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine("Serializing selection paths failed: " + exc.Message);
			}
			return serializedPaths;
		}

		/// <summary>
		/// Reverses PathsToString with the same IncludeFields option; an invalid or null string is
		/// traced and returns null rather than an empty list, so callers must check for null. After
		/// a round trip every DataItem is null, because none was written.
		/// </summary>
		public static List<List<(DataModelItemType, string, object)>> PathsFromString(string pathsString)
		{
			List<List<(DataModelItemType, string, object)>> paths = null;
			try
			{
				JsonSerializerOptions options = new()
				{
					IncludeFields = true
				};
				var deserializedPaths = JsonSerializer.Deserialize(pathsString, typeof(List<List<(DataModelItemType, string, object)>>), options);
				paths = deserializedPaths as List<List<(DataModelItemType, string, object)>>;
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine("Deserializing selection paths failed: " + exc.Message);
			}
			return paths;
		}

		/// <summary>
		/// Get-only but starts as an empty mutable list, so paths are added to it rather than
		/// assigned.
		/// </summary>
		public List<List<(DataModelItemType ItemType, string URI, object DataItem)>> Paths { get; } = [];

		/// <summary>
		/// Builds new lists with each DataItem set to null, so Paths and its data objects stay
		/// untouched by serialization.
		/// </summary>
		private List<List<(DataModelItemType, string, object)>> CopyPathsWithoutDataItem()
		{
			var copyPaths = new List<List<(DataModelItemType, string, object)>>();
			foreach (var path in Paths)
			{
				var copyPathElements = new List<(DataModelItemType, string, object)>();
				foreach (var element in path)
				{
					copyPathElements.Add((element.ItemType, element.URI, null));
				}
				copyPaths.Add(copyPathElements);
			}
			return copyPaths;
		}
	}

	public class DataModelVisualizationSelectionChangedEvent : CompositePresentationEvent<DataModelVisualizationSelectionChangedEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<DataModelVisualizationSelectionChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<DataModelVisualizationSelectionChangedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<DataModelVisualizationSelectionChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<DataModelVisualizationSelectionChangedEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<DataModelVisualizationSelectionChangedEvent>().Unregister(token);
		}

		public static void Publish(DataModelVisualizationSelectionChangedEventArgs dataModelVisualizationSelectionChangedEventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<DataModelVisualizationSelectionChangedEvent>().Broadcast(dataModelVisualizationSelectionChangedEventArgs);
		}
	}
}
