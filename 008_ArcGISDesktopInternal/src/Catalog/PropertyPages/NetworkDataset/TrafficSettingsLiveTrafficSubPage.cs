/*
 * Manages the live traffic settings for the OpenLR and TMC standards, each with its own view
 * model. The status message comes from each model's requested, ready, valid and assigned-feed
 * flags, plus whether the network dataset supports traffic and has a time zone. InitializeSubPage
 * builds and initializes both models, then runs UpdateStatus. SetModified(standard) refreshes one
 * model, recomputes that model's validity, runs Validate, and then notifies the parent page.
 * Validate combines the current MessageType with both models' IsSubValid flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

internal sealed class TrafficSettingsLiveTrafficSubPage : TrafficSettingsSubPageBase
{
    private TrafficSettingsLiveOpenLRTrafficViewModel _liveOpenLRTrafficProps;

    private TrafficSettingsLiveTMCTrafficViewModel _liveTMCTrafficProps;

    public TrafficSettingsLiveTrafficSubPage(TrafficSettingsPropertyPage parentPage) : base(
        TrafficSettingsItemType.LiveTraffic, parentPage,
        TrafficSettingsPropertyPageViewRes.LiveTrafficSubPageHeaderWithAccessKey)
    {
    }

    internal override void InitializeSubPage()
    {
        base.InitializeSubPage();
        // When the parent page is unsupported, the models are never created, so
        // GetLiveTrafficProps returns null for both standards.
        if (ParentPage.IsUnsupported)
        {
            return;
        }

        try
        {
            // The OpenLR model is rebuilt on every call, but the TMC model is created only once
            // and then reused. Its Initialize is skipped once it reports IsInitialized.
            LiveOpenLRTrafficProps = new TrafficSettingsLiveOpenLRTrafficViewModel(this);
            LiveTMCTrafficProps ??= new TrafficSettingsLiveTMCTrafficViewModel(this);

            // Prepare the data while we are here to avoid UI polling
            LiveOpenLRTrafficProps.Initialize();
            if (!LiveTMCTrafficProps.IsInitialized)
            {
                LiveTMCTrafficProps.Initialize();
            }
        }
        catch (Exception exception)
        {
            // The full exception text is shown as an error, and UpdateStatus is skipped, so this
            // message is not overwritten.
            MessageLabel = exception.ToString();
            ShowMessageLabel = true;
            MessageType = MessageType.Error;
            return;
        }

        // UpdateStatus has early-return paths that never reach its own ShowMessageLabel
        // assignment, so the label is hidden here first.
        ShowMessageLabel = false;
        UpdateStatus();
    }

    internal override void UninitializeSubPage()
    {
    }

    /// <summary>
    /// Each call builds a new array in the order OpenLR, then TMC. It holds nulls if
    /// InitializeSubPage has not created the models.
    /// </summary>
    internal IEnumerable<TrafficSettingsLiveTrafficViewModelBase> StandardsProps
    {
        get { return new TrafficSettingsLiveTrafficViewModelBase[] { LiveOpenLRTrafficProps, LiveTMCTrafficProps }; }
    }


    public TrafficSettingsLiveOpenLRTrafficViewModel LiveOpenLRTrafficProps
    {
        get { return _liveOpenLRTrafficProps; }
        set { SetProperty(ref _liveOpenLRTrafficProps, value, nameof(LiveOpenLRTrafficProps)); }
    }

    public TrafficSettingsLiveTMCTrafficViewModel LiveTMCTrafficProps
    {
        get { return _liveTMCTrafficProps; }
        set { SetProperty(ref _liveTMCTrafficProps, value, nameof(LiveTMCTrafficProps)); }
    }


    internal override void UpdateStatus()
    {
        base.UpdateStatus();

        // When the schema props are null, the dataset is treated as having neither traffic support
        // nor a time zone.
        var supportsTraffic = NetworkDatasetSchemaProps?.SupportsTraffic ?? false;
        var hasTimeZone = NetworkDatasetSchemaProps?.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.TimeZone) ?? false;
        var supportsTrafficWithTimeZone = supportsTraffic & hasTimeZone;

        // Every LiveTrafficStandard value is mapped to its model, and nulls are dropped, which
        // covers both unmapped values and unset models.
        var liveTrafficPropsArray = (from LiveTrafficStandard std in Enum.GetValues(typeof(LiveTrafficStandard))
            select GetLiveTrafficProps(std)).Where(props => props != null).ToArray();
        var liveTrafficsPropsStatusList = new List<LiveTrafficsPropsStatusRec>();
        foreach (var trafficProps in liveTrafficPropsArray)
        {
            var statusRec = new LiveTrafficsPropsStatusRec(trafficProps.Standard, trafficProps.IsRequestedToUseLiveTrafficStandard,
                trafficProps.IsReadyToUseLiveTrafficStandard, trafficProps.QuerySubValid(), trafficProps.HasAssignedFeed);
            liveTrafficsPropsStatusList.Add(statusRec);
        }

        var updateProcessShowMessage = string.Empty;
        var updateProcessShowMessageTypeToUse = MessageType.None;
        // -1 is a sentinel meaning no standard was found. The three buckets below compare against
        // it by value.
        var notConfiguredPropsStd = (LiveTrafficStandard)(-1);
        var anyLiveTrafficIsRequestedToUse =
            liveTrafficsPropsStatusList.Any(r => r.isRequestedToUse);
        // This list holds only the standards that are requested but not yet ready, and it feeds
        // the conflict scan.
        var requestedLiveTrafficsPropsStatusList = liveTrafficsPropsStatusList
            .Where(r => r.isRequestedToUse && !r.isReadyToUse).ToArray();
        if (!anyLiveTrafficIsRequestedToUse)
        {
            // When nothing is requested, traffic is supported and a time zone exists, there is
            // nothing to report, and the current label state is kept.
            if (supportsTrafficWithTimeZone)
            {
                return;
            }

            // When traffic is unsupported but a time zone exists, no message is set, and any
            // existing MessageLabel is still shown below.
            if (!hasTimeZone)
            {
                updateProcessShowMessage =
                    TrafficSettingsPropertyPageViewRes.Live_General_Status_TrafficFeed_Generic_LiveTrafficUseRequiresUseTimeZone;
                updateProcessShowMessageTypeToUse = MessageType.Warning;
            }
        }
        else
        {
            // This is true when every requested standard is ready; standards that are not
            // requested pass automatically.
            if (liveTrafficsPropsStatusList.All(
                    r => !r.isRequestedToUse || r.isReadyToUse))
            {
                // In this case all Live Traffic is OK, leave all untouched
                return;
            }

            if (!hasTimeZone)
            {
                updateProcessShowMessage =
                    TrafficSettingsPropertyPageViewRes.Live_General_Status_TrafficFeed_Generic_LiveTrafficUseRequiresUseTimeZone;
                // A missing time zone is an error here, whereas it is only a warning when no
                // standard is requested.
                updateProcessShowMessageTypeToUse = MessageType.Error;
            }
            else
            {
                // Check for Conflicts
                // Note - Not Valid is worse than Valid but no assigned feed
                var notValidPropsStd = notConfiguredPropsStd;
                var noFeedAssignedPropsStd = notConfiguredPropsStd;
                var readyPropsStd = notConfiguredPropsStd;

                // Each bucket keeps the first standard it meets, in enum order. Example: OpenLR is
                // requested but invalid, and TMC is requested, valid and has no feed. Then
                // notValid is OpenLR and noFeed is TMC, and the OpenLR error wins.
                foreach (var statRec in requestedLiveTrafficsPropsStatusList)
                {
                    // Priority #1 - Valid
                    // Priority #2 - HasAssignedFeed
                    // Priority #3 - GeneralReady
                    if (!statRec.isValid /*not set/missing*/)
                    {
                        if (notValidPropsStd == notConfiguredPropsStd)
                        {
                            notValidPropsStd = statRec.std;
                        }
                    }
                    else if (!statRec.hasAssignedFeed /* no assigned Feed*/)
                    {
                        if (noFeedAssignedPropsStd == notConfiguredPropsStd)
                        {
                            noFeedAssignedPropsStd = statRec.std;
                        }
                    }
                    else
                    {
                        if (readyPropsStd == notConfiguredPropsStd)
                        {
                            readyPropsStd = statRec.std;
                        }
                    }
                }


                if (notValidPropsStd != notConfiguredPropsStd)
                {
                    updateProcessShowMessageTypeToUse = MessageType.Error;
                    updateProcessShowMessage = string.Format(
                        TrafficSettingsPropertyPageViewRes
                            .Live_General_Status_RequestedLiveTrafficStandardTypeIsNotConfiguredFormat1Arg,
                        notValidPropsStd);
                }
                else if (noFeedAssignedPropsStd != notConfiguredPropsStd)
                {
                    updateProcessShowMessageTypeToUse = MessageType.Warning;
                    updateProcessShowMessage = string.Format(
                        TrafficSettingsPropertyPageViewRes
                            .Live_General_Warning_RequestedLiveTrafficStandardTypeFeedIsNotSetFormat1Arg,
                        noFeedAssignedPropsStd);
                }
                else if (readyPropsStd != notConfiguredPropsStd)
                {
                    // This standard is valid and has a feed but is still not ready, so it gets the
                    // "not configured" text at warning level only.
                    updateProcessShowMessageTypeToUse = MessageType.Warning;
                    updateProcessShowMessage = string.Format(
                        TrafficSettingsPropertyPageViewRes
                            .Live_General_Status_RequestedLiveTrafficStandardTypeIsNotConfiguredFormat1Arg, readyPropsStd);
                }
            }
        }

        // The label is replaced only when both a type and a text were chosen. Otherwise the
        // previous MessageLabel and MessageType stay.
        if (updateProcessShowMessageTypeToUse != MessageType.None &&
            !string.IsNullOrEmpty(updateProcessShowMessage)
           )
        {
            MessageLabel = updateProcessShowMessage;
            MessageType = updateProcessShowMessageTypeToUse;
        }

        // Visibility follows whatever MessageLabel now holds, including a message left over from
        // an earlier run.
        ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
    }


    public override void Validate()
    {
        // Without traffic support, the sub page counts as valid no matter what the models report.
        if (!ParentPage.NetworkDatasetSchemaProps.SupportsTraffic)
        {
            IsValid = true;
            return;
        }

        // MessageType comes from the last UpdateStatus or initialization error, because Validate
        // itself does not recompute it.
        IsValid = MessageType != MessageType.Error &&
                  LiveOpenLRTrafficProps.IsSubValid &&
                  LiveTMCTrafficProps.IsSubValid;
    }

    internal TrafficSettingsLiveTrafficViewModelBase GetLiveTrafficProps(
        LiveTrafficStandard liveTrafficStandard)
    {
        // Only OpenLR and TMC are mapped; any other value yields null.
        TrafficSettingsLiveTrafficViewModelBase props = liveTrafficStandard switch
        {
            LiveTrafficStandard.OpenLR => LiveOpenLRTrafficProps,
            LiveTrafficStandard.TMC => LiveTMCTrafficProps,
            _ => null
        };
        return props;
    }

    internal void SetModified(
        LiveTrafficStandard liveTrafficStandard)
    {
        var trafficProps = GetLiveTrafficProps(liveTrafficStandard);
        // An unmapped standard is ignored, and the page is not notified.
        if (trafficProps == null)
        {
            return;
        }

        // Sub status is refreshed before QuerySubValid so that validity reflects it. IsSubValid
        // must be set before Validate reads it. UpdateStatus is not rerun here.
        trafficProps.UpdateSubStatus();
        trafficProps.IsSubValid = trafficProps.QuerySubValid();
        Validate();
        // Notify property page of changes
        SetModified();
    }

    /// <summary>
    /// This is a per-standard snapshot of the model flags taken at the start of UpdateStatus.
    /// </summary>
    private readonly record struct LiveTrafficsPropsStatusRec(LiveTrafficStandard std, bool isRequestedToUse,
        bool isReadyToUse, bool isValid, bool hasAssignedFeed)
    {
    }
}
