/*
 * Announces that the attribute used for domain-based symbolization changed, sending the attribute
 * through the framework's event aggregator. Publish wraps the attribute in a new arguments object
 * per call, so each broadcast carries its own payload even when the same attribute is sent twice.
 * A subscription can be ended by delegate or by token.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events
{
	internal sealed class InspectionSymbolizedDomainFieldChangedEventArgs : EventArgs
	{
		#region Members/Properties
		/// <summary>
		/// Read-only to subscribers; only the constructor assigns it.
		/// </summary>
		internal InspectionFeatureAttribute InspectionFeatureAttribute { get; private set; }
		#endregion Members/Properties

		#region Constructors
		internal InspectionSymbolizedDomainFieldChangedEventArgs(InspectionFeatureAttribute inspectionFeatureAttribute)
		{
			InspectionFeatureAttribute = inspectionFeatureAttribute;
		}
		#endregion Constructors
	}

	internal sealed class InspectionSymbolizedDomainFieldChangedEvent : CompositePresentationEvent<InspectionSymbolizedDomainFieldChangedEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<InspectionSymbolizedDomainFieldChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<InspectionSymbolizedDomainFieldChangedEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<InspectionSymbolizedDomainFieldChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionSymbolizedDomainFieldChangedEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionSymbolizedDomainFieldChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// There is no null guard, so a null attribute is broadcast as arguments holding null.
		/// </summary>
		public static void Publish(InspectionFeatureAttribute featureAttribute)
		{
			FrameworkApplication.EventAggregator.GetEvent<InspectionSymbolizedDomainFieldChangedEvent>().Broadcast(new InspectionSymbolizedDomainFieldChangedEventArgs(featureAttribute));
		}
	}
}
