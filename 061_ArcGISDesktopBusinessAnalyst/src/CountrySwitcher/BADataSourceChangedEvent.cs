using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher
{
    /// <summary>
    /// Carries the data source that the country switcher set as the analyst's data source environment.
    /// </summary>
    internal sealed class BADataSourceChangedEventArgs : EventArgs
    {
        public BADataSourceChangedEventArgs(IDataSourceSettings dataSourceSettings)
        {
            DataSourceSettings = dataSourceSettings;
        }

        public IDataSourceSettings DataSourceSettings { get; }
    }

    /// <summary>
    /// Raised through the framework event aggregator after the data source environment changed.
    /// </summary>
    internal sealed class BADataSourceChangedEvent : CompositePresentationEvent<BADataSourceChangedEventArgs>
    {
        internal static void Publish(BADataSourceChangedEventArgs args)
        {
            FrameworkApplication.EventAggregator.GetEvent<BADataSourceChangedEvent>().Broadcast(args);
        }
    }
}
