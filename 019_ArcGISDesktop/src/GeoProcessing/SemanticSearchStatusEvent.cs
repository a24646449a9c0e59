/*
 * Sends the semantic search status to subscribers through the commonEvent base. Publish bundles
 * the sender object and the boolean status into event args whose setters are internal, so only
 * this assembly fills them.
 */
using System;
using ArcGIS.Desktop.Internal.GeoProcessing;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// semantic search status notiffication
	/// </summary>
	internal sealed class SemanticSearchStatusEvent : commonEvent<SemanticSearchStatusEvent, SemanticSearchStatusEvent.SemanticSearchStatusEventArgs>
	{
		internal class SemanticSearchStatusEventArgs : EventArgs
		{
			public object sender { get; internal set; }

			public bool status { get; internal set; }
		}

		#region publish

		internal static void Publish(object sender, bool status)
		{
			Publish(new SemanticSearchStatusEventArgs() { sender = sender, status = status });
		}
		#endregion publish
	}
}
