/*
 * Drives the live traffic sub-page of the traffic settings property page. It builds view models
 * for the OpenLR and TMC standards plus a summary model, then reduces their state to one status
 * message. InitializeSubPage creates the models and ends in UpdateStatus through
 * ResetSubPageSchemaEditStatus. SetModified(standard) refreshes one standard, revalidates and
 * passes on to the base SetModified. Validate reads the MessageType last set by UpdateStatus, so
 * an Error status makes the page invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

internal sealed class TrafficSettingsLiveSubPage(TrafficSettingsPropertyPage parentPage) : TrafficSettingsSubPageBase(TrafficSettingsItemType.Live, parentPage, TrafficSettingsPropertyPageViewRes.LiveTrafficSubPageHeaderWithAccessKey)
{
	internal override void ResetSubPageSchemaEditStatus()
	{
		if (ParentPage.IsUnsupported) return;
		ShowMessageLabel = false;
        UpdateStatus();
    }

	internal override void InitializeSubPage()
	{
		base.InitializeSubPage();
		if (ParentPage.IsUnsupported) return;
		try
		{
			LiveOpenLRTrafficProps = new TrafficSettingsLiveOpenLRViewModel(this);
			// The TMC model is created only when absent and initialized only once, so it survives
			// repeated initialization, while the OpenLR and summary models are rebuilt on every
			// call.
			LiveTMCTrafficProps ??= new TrafficSettingsLiveTMCViewModel(this);
			LiveTrafficSummary = new TrafficSettingsLiveSummaryViewModel(this);

			ITrafficConfigService trafficConfigService = ServiceManager.Find<ITrafficConfigService>();

			LiveOpenLRTrafficProps.Initialize(trafficConfigService);
			if (LiveTMCTrafficProps.IsInitialized is false)
			{
				LiveTMCTrafficProps.Initialize();
			}
			// The summary is initialized last because it takes both standard models and the shared
			// config service.
			LiveTrafficSummary.Initialize(LiveOpenLRTrafficProps, LiveTMCTrafficProps, trafficConfigService);
        }
        catch (Exception ex)
        {
            // On failure the full exception text is shown as an error, and the early return skips
            // ResetSubPageSchemaEditStatus, which would otherwise hide it.
            MessageLabel = ex.ToString();
			ShowMessageLabel = true;
			MessageType = MessageType.Error;
			return;
        }
		// Runs only after a successful initialization, so the message is hidden and recomputed
		// by UpdateStatus.
		ResetSubPageSchemaEditStatus();
    }
	
	internal override void UninitializeSubPage()
	{
	}
	
	/// <summary>
	/// Yields OpenLR then TMC; either entry can be null before InitializeSubPage has run.
	/// </summary>
	internal IEnumerable<TrafficSettingsLiveViewModelBase> StandardsProps => [LiveOpenLRTrafficProps, LiveTMCTrafficProps];

	public TrafficSettingsLiveOpenLRViewModel LiveOpenLRTrafficProps
    {
	    get;
	    set => SetProperty(ref field, value);
    }

	public TrafficSettingsLiveTMCViewModel LiveTMCTrafficProps
    {
        get;
        set => SetProperty(ref field, value);
    }

	public TrafficSettingsLiveSummaryViewModel LiveTrafficSummary
	{
		get;
		set => SetProperty(ref field, value);
	}

	// Update the sub-page settings to UI (or model properties) from model (or model properties).
	internal override void UpdateStatus()
	{
		base.UpdateStatus();

		bool canUseTraffic = ParentPage.IsTrafficActive;
		if (ParentPage.IsTrafficActive is false)
		{
			MessageType = MessageType.Info;
			MessageLabel = TrafficSettingsPropertyPageViewRes.Live_Info_Traffic_Not_IsActive;
			ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
			return;
        }

        // Null schema props count as not using time zones.
        bool usesTimeZone = NetworkDatasetSchemaProps?.AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.TimeZone) ?? false;

		// Can use traffic feed for an enabled Live Traffic. (when traffic is available and use-time-zone)
		bool canEditTrafficFeed = canUseTraffic && usesTimeZone;

		// Standards for which GetLiveTrafficProps returns null are dropped, so only the OpenLR and
		// TMC models are summarized.
		TrafficSettingsLiveViewModelBase[] trafficSupportedLiveProps = Enum.GetValues<LiveTrafficStandard>()
			.Select(std => GetLiveTrafficProps(std)).Where(props => props is not null).ToArray();

		// Summarize each standards status.
		List<LiveTrafficsPropsStatusRec> standardsInfo = [];
		foreach (TrafficSettingsLiveViewModelBase p in trafficSupportedLiveProps)
		{
			LiveTrafficsPropsStatusRec stdInfoRec = 
				new(p.Standard, p.IsRequestedToUseLiveTrafficStandard, p.IsReadyToUseLiveTrafficStandard, p.QuerySubValid(), p.HasAssignedFeed);
			standardsInfo.Add(stdInfoRec);
        }

		// This is the message that takes the priority.
		string? statusMessage = string.Empty;
		MessageType statusType = MessageType.Validating;
		// The cast of -1 serves as a "no standard found" marker in the comparisons below.
		LiveTrafficStandard anyInvalid = (LiveTrafficStandard)(-1);
		bool requestedLiveTraffic = standardsInfo.Any(r => r.isRequestedToUse);
		TrafficSettingsLiveSubPage.LiveTrafficsPropsStatusRec[] requestedToUseAndNotReady = standardsInfo.Where(r => r.isRequestedToUse && r.isReadyToUse is false).ToArray();

        // Standards are not requested.
        if (requestedLiveTraffic is false)
		{
			// No live-traffic is requested. (The left empty)
			if (canEditTrafficFeed) return;
			// Reached only when nothing is requested and canEditTrafficFeed is false; since
			// traffic is active here, that means time zones are off, so this warning is always set
			// on this path.
			if (usesTimeZone is false)
			{
				statusMessage = TrafficSettingsPropertyPageViewRes.Live_General_Status_TrafficFeed_Generic_LiveTrafficUseRequiresUseTimeZone;
				statusType = MessageType.Warning;
			}
		}
        // Any standards are requested.
		else
		{
			// All selected standards are configured to use.
			if (standardsInfo.All(r => r.isRequestedToUse is false || r.isReadyToUse)) return;
			// Otherwise present warning, at least one of the requested standards is not configured.
			if (usesTimeZone is false)
			{
				// Requested standards that are not ready while time zones are off give an Error,
				// stronger than the Warning used when nothing is requested.
				statusMessage = TrafficSettingsPropertyPageViewRes.Live_General_Status_TrafficFeed_Generic_LiveTrafficUseRequiresUseTimeZone;
				statusType = MessageType.Error;
			}
			else
			{
				// None of requested live traffics are invalid.
				LiveTrafficStandard anySemanticsInvalid = anyInvalid;
				// None of requested live traffics has assigned feed.
				LiveTrafficStandard anyHasAssignedFeed = anyInvalid;
				// Otherwise, present warning by desired standard is not configured.
				LiveTrafficStandard anyRequestedIsReady = anyInvalid;
				// Keeps the first standard found in each failure class; the checks below rank them
				// as invalid (Error), then missing feed (Warning), then other not-ready (Warning).
				// For example, OpenLR requested and invalid plus TMC requested with no feed gives
				// an Error naming OpenLR.
				foreach (var (std, isRequestedToUse, isReadyToUse, isValid, hasAssignedFeed) in requestedToUseAndNotReady)
				{
					if (isValid is false)
					{
						if (anySemanticsInvalid == anyInvalid) anySemanticsInvalid = std;
					}
					else if (hasAssignedFeed is false)
					{
						if (anyHasAssignedFeed == anyInvalid) anyHasAssignedFeed = std;
					}
					else
					{
						if (anyRequestedIsReady == anyInvalid) anyRequestedIsReady = std;
					}
				}

				if (anySemanticsInvalid != anyInvalid)
				{
                    statusType = MessageType.Error;
					statusMessage = string.Format(TrafficSettingsPropertyPageViewRes.Live_General_Status_RequestedLiveTrafficStandardTypeIsNotConfiguredFormat1Arg, anySemanticsInvalid);
				}
				else if (anyHasAssignedFeed != anyInvalid)
                {
                    statusType = MessageType.Warning;
					statusMessage = string.Format(TrafficSettingsPropertyPageViewRes.Live_General_Warning_RequestedLiveTrafficStandardTypeFeedIsNotSetFormat1Arg, anyHasAssignedFeed);
                }
                // Specified Live Traffic Standard is not configured.
				else if (anyRequestedIsReady != anyInvalid)
				{
                    statusMessage = string.Format(TrafficSettingsPropertyPageViewRes.Live_General_Status_RequestedLiveTrafficStandardTypeIsNotConfiguredFormat1Arg, anyRequestedIsReady);
                    statusType = MessageType.Warning;
				}
			}
		}

		// Only a chosen message replaces the label; otherwise the previous MessageLabel and
		// MessageType stay and only visibility is recomputed.
		if (statusType is not MessageType.Validating && string.IsNullOrEmpty(statusMessage) is false)
		{
			MessageLabel = statusMessage;
			MessageType = statusType;
		}
        ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
    }

	public override void Validate()
	{
        // With traffic unused the page is valid whatever message is shown.
        if (NetworkDatasetSchemaProps.UsesTraffic is false)
        {
            IsValid = true;
            return;
        }

        // A null standard model counts as valid.
        IsValid = MessageType is not MessageType.Error && (LiveOpenLRTrafficProps?.IsSubValid ?? true) && (LiveTMCTrafficProps?.IsSubValid ?? true);
	}

	internal TrafficSettingsLiveViewModelBase? GetLiveTrafficProps(LiveTrafficStandard liveTrafficStandard)
	{
        TrafficSettingsLiveViewModelBase? props = liveTrafficStandard switch
        {
	        LiveTrafficStandard.OpenLR => LiveOpenLRTrafficProps,
	        LiveTrafficStandard.TMC => LiveTMCTrafficProps,
	        _ => null,
        };
		return props;
    }

	/// <summary>
	/// Refreshes one standard's sub-status and validity, revalidates the page, then runs the base
	/// SetModified, which may return early on the delay flag, an uninitialized parent or unused
	/// traffic.
	/// </summary>
	internal void SetModified(LiveTrafficStandard liveTrafficStandard)
    {
	    TrafficSettingsLiveViewModelBase? props = GetLiveTrafficProps(liveTrafficStandard);
	    if (props is null) return;
	    props.UpdateSubStatus();
	    props.IsSubValid = props.QuerySubValid();
        Validate();
	    SetModified();
    }

	/// <summary>
	/// Snapshot of one standard's state; field order must match the deconstruction in UpdateStatus.
	/// </summary>
	private readonly record struct LiveTrafficsPropsStatusRec(
		LiveTrafficStandard std,
		bool isRequestedToUse,
		bool isReadyToUse,
		bool isValid,
		bool hasAssignedFeed);

}
