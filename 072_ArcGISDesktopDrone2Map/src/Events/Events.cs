using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.BatchProject;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Events
{
    #region Batch Project Changing Event
    /// <summary>
    /// Each event class wraps the application event aggregator in static members, so callers never
    /// fetch the event instance themselves. With keepSubscriberAlive false, the aggregator holds
    /// the subscriber weakly, so a handler whose owner is collected stops receiving without
    /// Unsubscribe; pass true to keep a lambda with no other reference alive.
    /// </summary>
    internal sealed class D2MBatchProjectChangingEvent : CompositePresentationEvent<D2MBatchProjectChangingEventArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<D2MBatchProjectChangingEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectChangingEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<D2MBatchProjectChangingEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectChangingEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectChangingEvent>().Unregister(token);

        public static new void Publish(D2MBatchProjectChangingEventArgs args)
            => FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectChangingEvent>().Broadcast(args);

        /// <summary>
        /// Builds the args from the two projects so callers need not construct them.
        /// </summary>
        public static void Publish(Core.Project project, IDroneBatchProject droneBatchProject)
            => FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectChangingEvent>().Broadcast(new D2MBatchProjectChangingEventArgs(project, droneBatchProject));
    }

    /// <summary>
    /// Event args sent with a project change event,
    /// containing the drone project and the associated ArcGIS Pro project
    /// </summary>
    internal sealed class D2MProjectChangingEventArgs : System.EventArgs
    {
        public Core.Project Project
        { get; private set; }

        public IDroneProject DroneProject
        { get; private set; }

        /// <summary>
        /// Both values are stored as given; neither is checked for null.
        /// </summary>
        public D2MProjectChangingEventArgs(Core.Project proProject, IDroneProject droneProject)
        {
            Project = proProject;
            DroneProject = droneProject;
        }
    }
    #endregion

    #region Project Changed Event
    /// <summary>
    /// Same shape as the changing args, sent once the switch to the new projects is done.
    /// </summary>
    internal sealed class D2MProjectChangedEventArgs : System.EventArgs
    {
        public Core.Project Project
        { get; private set; }

        public IDroneProject DroneProject
        { get; private set; }

        public D2MProjectChangedEventArgs(Core.Project proProject, IDroneProject droneProject)
        {
            Project = proProject;
            DroneProject = droneProject;
        }
    }

    internal sealed class D2MProjectChangedEvent : CompositePresentationEvent<D2MProjectChangedEventArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<D2MProjectChangedEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<D2MProjectChangedEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<D2MProjectChangedEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<D2MProjectChangedEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<D2MProjectChangedEvent>().Unregister(token);

        public static new void Publish(D2MProjectChangedEventArgs args)
            => FrameworkApplication.EventAggregator.GetEvent<D2MProjectChangedEvent>().Broadcast(args);

        /// <summary>
        /// Builds the args from the two projects so callers need not construct them.
        /// </summary>
        public static void Publish(Core.Project project, IDroneProject droneProject)
            => FrameworkApplication.EventAggregator.GetEvent<D2MProjectChangedEvent>().Broadcast(new D2MProjectChangedEventArgs(project, droneProject));
    }
    #endregion

    #region Batch Project Created

    /// <summary>
    /// Pairs the newly created batch project with its ArcGIS Pro project.
    /// </summary>
    internal sealed class D2MBatchProjectCreatedEventArgs : System.EventArgs
    {
        public Core.Project Project
        { get; private set; }

        public IDroneBatchProject DroneBatchProject
        { get; private set; }

        public D2MBatchProjectCreatedEventArgs(Core.Project proProject, IDroneBatchProject droneBatchProject)
        {
            Project = proProject;
            DroneBatchProject = droneBatchProject;
        }
    }

    internal sealed class D2MBatchProjectCreatedEvent : CompositePresentationEvent<D2MBatchProjectCreatedEventArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<D2MBatchProjectCreatedEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectCreatedEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<D2MBatchProjectCreatedEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectCreatedEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectCreatedEvent>().Unregister(token);

        public static new void Publish(D2MBatchProjectCreatedEventArgs args)
            => FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectCreatedEvent>().Broadcast(args);

        public static void Publish(Core.Project project, IDroneBatchProject droneBatchProject)
            => FrameworkApplication.EventAggregator.GetEvent<D2MBatchProjectCreatedEvent>().Broadcast(new D2MBatchProjectCreatedEventArgs(project, droneBatchProject));
    }
    #endregion

    #region Project Created Event

    /// <summary>
    /// Pairs the newly created drone project with its ArcGIS Pro project.
    /// </summary>
    internal sealed class D2MProjectCreatedEventArgs : System.EventArgs
    {
        public Core.Project Project
        { get; private set; }

        public IDroneProject DroneProject
        { get; private set; }

        public D2MProjectCreatedEventArgs(Core.Project proProject, IDroneProject droneProject)
        {
            Project = proProject;
            DroneProject = droneProject;
        }
    }

    internal sealed class D2MProjectCreatedEvent : CompositePresentationEvent<D2MProjectCreatedEventArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<D2MProjectCreatedEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<D2MProjectCreatedEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<D2MProjectCreatedEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<D2MProjectCreatedEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<D2MProjectCreatedEvent>().Unregister(token);

        public static new void Publish(D2MProjectCreatedEventArgs args)
            => FrameworkApplication.EventAggregator.GetEvent<D2MProjectCreatedEvent>().Broadcast(args);

        public static void Publish(Core.Project project, IDroneProject droneProject)
            => FrameworkApplication.EventAggregator.GetEvent<D2MProjectCreatedEvent>().Broadcast(new D2MProjectCreatedEventArgs(project, droneProject));
    }
    #endregion

    #region Sharing Start/Stop Event

    /// <summary>
    /// IsRunning true marks the start of sharing and false its end; WasCancelled is only meaningful
    /// with false.
    /// </summary>
    internal sealed class SharingStartStopEventArgs : System.EventArgs
    {
        public bool IsRunning
        { get; }

        public bool WasCancelled
        { get; }

        /// <summary>
        /// wasCancelled defaults to false so a start call needs only one argument.
        /// </summary>
        public SharingStartStopEventArgs(bool isRunning, bool wasCancelled = false)
        {
            IsRunning = isRunning;
            WasCancelled = wasCancelled;
        }
    }

    internal sealed class SharingStartStopEvent : CompositePresentationEvent<SharingStartStopEventArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<SharingStartStopEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<SharingStartStopEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<SharingStartStopEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<SharingStartStopEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<SharingStartStopEvent>().Unregister(token);

        public static new void Publish(SharingStartStopEventArgs args)
            => FrameworkApplication.EventAggregator.GetEvent<SharingStartStopEvent>().Broadcast(args);
    }
    #endregion

    #region Import Into Project Start/Stop Events

    /// <summary>
    /// Unlike the other start/stop args, these properties have public setters and a parameterless
    /// constructor, so an instance can be filled in step by step before publishing; a subscriber
    /// can also change values seen by subscribers called after it.
    /// </summary>
    internal sealed class ImportIntoProjectStartStopEventArgs : System.EventArgs
    {
        public bool IsRunning
        { get; set; }

        public bool WasCancelled
        { get; set; }

        public bool HasErrors
        { get; set; }

        public ImportIntoProjectStartStopEventArgs()
        {}

        public ImportIntoProjectStartStopEventArgs(bool isRunning, bool wasCancelled = false, bool hasErrors = false)
        {
            IsRunning = isRunning;
            WasCancelled = wasCancelled;
            HasErrors = hasErrors;
        }
    }

    internal sealed class ImportIntoProjectStartStopEvent : CompositePresentationEvent<ImportIntoProjectStartStopEventArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<ImportIntoProjectStartStopEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<ImportIntoProjectStartStopEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<ImportIntoProjectStartStopEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<ImportIntoProjectStartStopEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<ImportIntoProjectStartStopEvent>().Unregister(token);

        /// <summary>
        /// importing fills IsRunning: true announces the start, false the end, with the cancel and
        /// error flags meaningful only on the end.
        /// </summary>
        public static void Publish(bool importing, bool wasCancelled = false, bool hasErrors = false)
            => FrameworkApplication.EventAggregator.GetEvent<ImportIntoProjectStartStopEvent>().Broadcast(new ImportIntoProjectStartStopEventArgs(importing, wasCancelled, hasErrors));

        public new static void Publish(ImportIntoProjectStartStopEventArgs args)
            => FrameworkApplication.EventAggregator.GetEvent<ImportIntoProjectStartStopEvent>().Broadcast(args);
    }
    #endregion

    #region Processing Start/Stop Event

    /// <summary>
    /// Processing true marks the start and false the end; the flags and FailedSteps describe how a
    /// run ended.
    /// </summary>
    internal sealed class ProcessingStartStopEventArgs : System.EventArgs
    {
        public IProcessingProject Project
        { get; }

        /// <summary>
        /// May be null; see the constructor.
        /// </summary>
        public IReadOnlyList<OMProcessingStepEnum> FailedSteps
        { get; }

        public bool Processing
        { get; }

        public bool WasCancelled
        { get; }

        public bool HasErrors
        { get; }

        /// <summary>
        /// failedSteps defaults to null, so subscribers must treat a null FailedSteps as no
        /// failures listed; the caller's list is stored as is, without a copy, and later changes to
        /// it show through the read-only view.
        /// </summary>
        public ProcessingStartStopEventArgs(IProcessingProject project, bool processing, bool wasCancelled = false, bool hasErrors = false, List<OMProcessingStepEnum> failedSteps = null)
        {
            Project= project;
            Processing = processing;
            WasCancelled = wasCancelled;
            HasErrors = hasErrors;
            FailedSteps = failedSteps;
        }
    }

    internal sealed class ProcessingStartStopEvent : CompositePresentationEvent<ProcessingStartStopEventArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<ProcessingStartStopEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<ProcessingStartStopEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<ProcessingStartStopEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<ProcessingStartStopEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<ProcessingStartStopEvent>().Unregister(token);

        public static void Publish(IProcessingProject project, bool processing, bool wasCancelled = false, bool hasErrors = false, List<OMProcessingStepEnum> failedSteps = null)
            => FrameworkApplication.EventAggregator.GetEvent<ProcessingStartStopEvent>().Broadcast(new ProcessingStartStopEventArgs(project, processing, wasCancelled, hasErrors, failedSteps));

        public new static void Publish(ProcessingStartStopEventArgs args)
            => FrameworkApplication.EventAggregator.GetEvent<ProcessingStartStopEvent>().Broadcast(args);
    }
    #endregion

    #region Project Messaging Event

    internal sealed class DroneProcessingStatusUpdateEventArgs : System.EventArgs
    {
        public ProjectMessage ProjectMessage
        { get; }
        /// <summary>
        /// The initializer gives true to any constructor that does not assign the property, so only
        /// the string constructor can turn logging off.
        /// </summary>
        public bool AddToProjectLog { get; } = true;

        /// <summary>
        /// The display icon typeEnum and the severity msgType are set separately, so an error can
        /// show any icon.
        /// </summary>
        public DroneProcessingStatusUpdateEventArgs(string message, MessagingIconTypeEnum typeEnum = MessagingIconTypeEnum.Info, ProjectWorkflowCategory category = ProjectWorkflowCategory.Misc, MessageType msgType = MessageType.Info, bool addToProjectLog = true)
        {
            ProjectMessage = new ProjectMessage(message, typeEnum, category, msgType);
            AddToProjectLog = addToProjectLog;
        }
        /// <summary>
        /// AddToProjectLog is not set here, so it keeps its initializer of true and every message
        /// published from a ready-made ProjectMessage is logged.
        /// </summary>
        public DroneProcessingStatusUpdateEventArgs(ProjectMessage msg)
        {
            ProjectMessage = msg;
        }

        /// <summary>
        /// An empty Info message that is still logged, since addToProjectLog keeps its default of
        /// true; publishing this shared instance through Clear tells subscribers to blank the
        /// status text, and as the property has no setter, reusing one instance across broadcasts
        /// carries no state between them.
        /// </summary>
        public static readonly DroneProcessingStatusUpdateEventArgs ClearStatusMessage = 
            new DroneProcessingStatusUpdateEventArgs(string.Empty, MessagingIconTypeEnum.Info, ProjectWorkflowCategory.Misc, MessageType.Info);
    }

    internal sealed class DroneProjectMessagingEvent : CompositePresentationEvent<DroneProcessingStatusUpdateEventArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<DroneProcessingStatusUpdateEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProjectMessagingEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<DroneProcessingStatusUpdateEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProjectMessagingEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProjectMessagingEvent>().Unregister(token);

        public static new void Publish(DroneProcessingStatusUpdateEventArgs args)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProjectMessagingEvent>().Broadcast(args);

        /// <summary>
        /// Logs the message, because this constructor leaves AddToProjectLog true.
        /// </summary>
        public static void Publish(ProjectMessage msg)
        {
            var args = new DroneProcessingStatusUpdateEventArgs(msg);
            FrameworkApplication.EventAggregator.GetEvent<DroneProjectMessagingEvent>().Broadcast(args);
        }

        public static void Clear()
            => FrameworkApplication.EventAggregator.GetEvent<DroneProjectMessagingEvent>().Broadcast(DroneProcessingStatusUpdateEventArgs.ClearStatusMessage);

        /// <summary>
        /// Error, Warning and Info differ only in the MessageType they pass; each one logs to the
        /// project log, as they go through the string constructor with its default.
        /// </summary>
        public static void Error(string message, MessagingIconTypeEnum typeEnum, ProjectWorkflowCategory category)
        {
            Publish(message, typeEnum, category, MessageType.Error);
        }

        public static void Warning(string message, MessagingIconTypeEnum typeEnum, ProjectWorkflowCategory category)
        {
            Publish(message, typeEnum, category, MessageType.Warn);
        }

        public static void Info(string message, MessagingIconTypeEnum typeEnum, ProjectWorkflowCategory category)
        {
            Publish(message, typeEnum, category, MessageType.Info);
        }

        /// <summary>
        /// Private so callers pick a severity through Error, Warning or Info instead of passing
        /// MessageType themselves.
        /// </summary>
        private static void Publish(string message, MessagingIconTypeEnum typeEnum, ProjectWorkflowCategory category, MessageType msgType)
        {
            var args = new DroneProcessingStatusUpdateEventArgs(message, typeEnum, category, msgType);
            FrameworkApplication.EventAggregator.GetEvent<DroneProjectMessagingEvent>().Broadcast(args);
        }
    }
    #endregion

    #region GP Message Received Event Args
    /// <summary>
    /// Wraps one geoprocessing message with its type; no event in this file publishes it.
    /// </summary>
    internal sealed class DroneGpMessageReceivedEventArgs : System.EventArgs
    {
        public string Message
        { get; }

        public GPMessageType MessageType
        { get; }

        /// <summary>
        /// The type comes first in the argument list, the reverse of the property order.
        /// </summary>
        public DroneGpMessageReceivedEventArgs(GPMessageType type, string message)
        {
            Message = message;
            MessageType = type;
        }
    }
    #endregion

    #region Processing Progress Event
    internal sealed class DroneProcessingProgressChangedArgs : System.EventArgs
    {
        /// <summary>
        /// Null means the publisher said nothing about locking; only the Publish overload taking
        /// isLocked sets it, and that overload sets false when no value is given.
        /// </summary>
        public bool? IsLocked { get; set; }
        public double? Percent
        { get; }

        public DroneProcessingProgressChangedArgs(double? percent)
        {
            Percent = percent;
        }

        /// <summary>
        /// Indeterminate carries -1 rather than null, so a subscriber reads an indeterminate bar
        /// from a negative Percent, not from a missing value; it is one shared instance, and
        /// IsLocked has a public setter, so setting IsLocked on it changes it for every later
        /// publisher.
        /// </summary>
        public static DroneProcessingProgressChangedArgs Indeterminate { get; } =
            new DroneProcessingProgressChangedArgs(-1);
    }

    internal sealed class DroneProcessingProgressChangedEvent : CompositePresentationEvent<DroneProcessingProgressChangedArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<DroneProcessingProgressChangedArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProcessingProgressChangedEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<DroneProcessingProgressChangedArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProcessingProgressChangedEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProcessingProgressChangedEvent>().Unregister(token);

        public static new void Publish(DroneProcessingProgressChangedArgs args)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProcessingProgressChangedEvent>().Broadcast(args);

        /// <summary>
        /// With isLocked left out, a call with only progress binds to Publish(double) below, as C#
        /// prefers the overload that needs no default argument, so IsLocked stays null; callers who
        /// need an explicit false must pass it.
        /// </summary>
        public static void Publish(double progress, bool isLocked = false)
        {
            var args = new DroneProcessingProgressChangedArgs(progress) {IsLocked = isLocked};
            FrameworkApplication.EventAggregator.GetEvent<DroneProcessingProgressChangedEvent>().Broadcast(args);
        }

        /// <summary>
        /// Leaves IsLocked null, unlike the overload above.
        /// </summary>
        public static void Publish(double progress)
        {
            var args = new DroneProcessingProgressChangedArgs(progress);
            FrameworkApplication.EventAggregator.GetEvent<DroneProcessingProgressChangedEvent>().Broadcast(args);
        }
    }
    #endregion

    #region Batch Project Added/Removed Events

    /// <summary>
    /// Sent for one project added to a batch; there is no list overload as there is for removal.
    /// </summary>
    internal sealed class DroneProjectAddedToBatchProjectEventArgs : System.EventArgs
    {
        public DroneProjectDetails ProjectDetails
        { get; }

        public IDroneBatchProject BatchProject
        { get; }

        public DroneProjectAddedToBatchProjectEventArgs(DroneProjectDetails projectDetails, IDroneBatchProject batchProject)
        {
            ProjectDetails = projectDetails;
            BatchProject = batchProject;
        }
    }

    internal sealed class DroneProjectAddedToBatchProjectEvent :
        CompositePresentationEvent<DroneProjectAddedToBatchProjectEventArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<DroneProjectAddedToBatchProjectEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProjectAddedToBatchProjectEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<DroneProjectAddedToBatchProjectEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProjectAddedToBatchProjectEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProjectAddedToBatchProjectEvent>().Unregister(token);

        public static void Publish(DroneProjectDetails projectDetails, IDroneBatchProject batchProject)
        {
            var args = new DroneProjectAddedToBatchProjectEventArgs(projectDetails, batchProject);
            FrameworkApplication.EventAggregator.GetEvent<DroneProjectAddedToBatchProjectEvent>().Broadcast(args);
        }
    }

    internal sealed class DroneProjectRemovedFromBatchProjectEventArgs : System.EventArgs
    {
        /// <summary>
        /// Holds one or more removed projects; the list passed in is stored as is, without a copy.
        /// </summary>
        public IList<DroneProjectDetails> ProjectDetails
        { get; }

        public IDroneBatchProject BatchProject
        { get; }

        public DroneProjectRemovedFromBatchProjectEventArgs(IList<DroneProjectDetails> projectDetails, IDroneBatchProject batchProject)
        {
            ProjectDetails = projectDetails;
            BatchProject = batchProject;
        }
    }
    internal sealed class DroneProjectRemovedFromBatchProjectEvent :
        CompositePresentationEvent<DroneProjectRemovedFromBatchProjectEventArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<DroneProjectRemovedFromBatchProjectEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProjectRemovedFromBatchProjectEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<DroneProjectRemovedFromBatchProjectEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProjectRemovedFromBatchProjectEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<DroneProjectRemovedFromBatchProjectEvent>().Unregister(token);

        public static void Publish(IList<DroneProjectDetails> projectDetails, IDroneBatchProject batchProject)
        {
            var args = new DroneProjectRemovedFromBatchProjectEventArgs(projectDetails, batchProject);
            FrameworkApplication.EventAggregator.GetEvent<DroneProjectRemovedFromBatchProjectEvent>().Broadcast(args);
        }

        /// <summary>
        /// Wraps the single item in a one-element list so subscribers always read a list, whichever
        /// overload was used.
        /// </summary>
        public static void Publish(DroneProjectDetails projectDetails, IDroneBatchProject batchProject)
        {
            var args = new DroneProjectRemovedFromBatchProjectEventArgs(new List<DroneProjectDetails>{projectDetails}, batchProject);
            FrameworkApplication.EventAggregator.GetEvent<DroneProjectRemovedFromBatchProjectEvent>().Broadcast(args);
        }
    }
    #endregion

    #region Elevation Profile Updated Event
    /// <summary>
    /// Carries no data; subscribers only learn that the profile feature changed.
    /// </summary>
    internal sealed class Drone2MapElevationProfileFeatureUpdatedEvent : CompositePresentationEvent<EventArgs>
    {
        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<Drone2MapElevationProfileFeatureUpdatedEvent>().Register(action, keepSubscriberAlive);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(Action<EventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<Drone2MapElevationProfileFeatureUpdatedEvent>().Unregister(action);

        // Suppress warning as we must implement static Subscribe & Unsubscribe methods
        // and specify specific event args instead of 'object'
        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<Drone2MapElevationProfileFeatureUpdatedEvent>().Unregister(token);

        /// <summary>
        /// EventArgs.Empty is sent because the event has no payload.
        /// </summary>
        public static void Publish()
            => FrameworkApplication.EventAggregator.GetEvent<Drone2MapElevationProfileFeatureUpdatedEvent>().Broadcast(EventArgs.Empty);
    }
    #endregion

    #region Camera Properties Synchronized
    /// <summary>
    /// Holds the synchronized camera settings; the list is stored as given, without a copy, and no
    /// event in this file publishes these args.
    /// </summary>
    internal sealed class Drone2MapCameraPropertiesSyncedEventArgs : System.EventArgs
    {
        public List<Camera.Model.CameraParameters> CameraParameters { get; }

        public Drone2MapCameraPropertiesSyncedEventArgs(List<Camera.Model.CameraParameters> cameraParameters)
        {
            CameraParameters = cameraParameters;
        }
    }
    #endregion
}
