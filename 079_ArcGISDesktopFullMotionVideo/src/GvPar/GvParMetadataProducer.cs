/*
 * Collects KLV metadata batches passed to Receive and turns each entry into a MetadataAttribute
 * inside a MetadataInfo, then raises VideoMetadataChanged with the filled set. Receive hands the
 * batch to the WPF dispatcher, where ReceiveMetadata runs. _klvInProgress makes Receive drop any
 * batch that arrives while an earlier one is still queued or running. Once a Predator batch has
 * arrived, later ITU0601 batches are skipped. Without a running WPF Application, nothing is
 * processed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using AvDLL;
using ArcGIS.Desktop.FullMotionVideo.Base;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.Metadata;

namespace ArcGIS.Desktop.FullMotionVideo.GvPar
{
    internal class GvParMetadataProducer : IDataReceiver, IMetadataReceiver, IMetadataProducer
    {
        /// <summary>
        /// The set being filled. It is replaced by a new instance after every fire attempt or
        /// failure, so an instance already handed to subscribers is never written to again by this
        /// class.
        /// </summary>
        private MetadataInfo _metadata;
        /// <summary>
        /// Set in Receive before dispatching and cleared in ReceiveMetadata's finally block. While
        /// it is true, further batches are dropped, not queued.
        /// </summary>
        private bool _klvInProgress;
        /// <summary>
        /// Becomes true on the first Predator batch and is never reset here, so all later ITU0601
        /// batches are ignored for the life of the object.
        /// </summary>
        private bool _klvPredatorMetadata;

        public GvParMetadataProducer()
        {
            _metadata = new MetadataInfo();
        }

        /// <summary>
        /// TryPopulateSpecialValues runs before the count check. The event fires only with a
        /// subscriber, at least one attribute and a live Application. The set is discarded either
        /// way, so a batch nobody hears is lost.
        /// </summary>
        private void FireMetadataInfoChangedEvent()
        {
            if (VideoMetadataChanged != null)
            {
                _metadata.TryPopulateSpecialValues();

                if (_metadata.MetadataAttributes.Count > 0 && Application.Current != null && VideoMetadataChanged != null)
                    VideoMetadataChanged(this, new VideoMetadataEventArgs {MetadataInfo = _metadata});
            }

            _metadata = new MetadataInfo();
        }

        public event EventHandler<VideoMetadataEventArgs> VideoMetadataChanged;

        #region IMetadataReceiver Members

        public void Receive(MetaData[] entries, MetadataSourceType sourceType, object sourceData)
        {
            // Drops this batch outright if the previous one has not finished.
            if (_klvInProgress) return;

            if (Application.Current != null)
            {
                switch (sourceType)
                {
                    case MetadataSourceType.Predator:
                        _klvPredatorMetadata = true;
                        break;
                    case MetadataSourceType.ITU0601:
                        // If both sets are present a duplicate set would come in, the Predator set is fuller.
                        // Skip the international Telecom set.
                        if (_klvPredatorMetadata) return;
                        break;
                }

                // Set before the dispatch call, so a second call that arrives before the delegate
                // runs returns at the guard above.
                _klvInProgress = true;
                //A copy of the array. Should not be changed in another thread.
                Application.Current.Dispatcher.InvokeAsync(
                    delegate
                    {
                        // A null array becomes an empty list. No attributes are added, and the
                        // finally block still clears the busy flag.
                        var m = new List<MetaData>(entries ?? new MetaData[0]);
                        ReceiveMetadata(m);
                    }).Priority = DispatcherPriority.Send;
            }
        }

        protected void ReceiveMetadata(List<MetaData> entries)
        {
            try
            {
                foreach (var md in entries)
                {
                    // LDSName takes md.Description, and both ReturnValue and Value take md.Value.
                    var mAttribute = new MetadataAttribute
                    {
                        Description = md.Description,
                        ESD = md.ESD,
                        ESDName = md.ESDName,
                        Format = md.Format,
                        Identifier = md.Identifier,
                        LDSName = md.Description,
                        MappedUDS = md.MappedUDS,
                        ReturnValue = md.Value,
                        ShortName = md.ShortName,
                        SystemType = md.SystemType,
                        Tag = md.Tag,
                        UDS = md.UDS,
                        UDSName = md.UDSName,
                        Units = md.Units,
                        Value = md.Value
                    };

                    // Attributes are stored by their Identifier key in the current set.
                    _metadata[mAttribute.Identifier] = mAttribute;

                }

                FireMetadataInfoChangedEvent();
            }

            catch (Exception)
            {
                // On any exception the partly filled set is thrown away and no event fires for
                // this batch.
                _metadata = new MetadataInfo();
            }
            finally
            {
                // Always clears the busy flag, even after a failure, so the next batch is
                // accepted.
                _klvInProgress = false;
            }
        }

        public void Receive(byte[] bytes)
        {
        }

        #endregion


        private void ProcessCustomKLV(byte[] key, int length, byte[] value)
        {
        }
    }
}
