/*
 * Declares typed events raised through the framework's shared EventAggregator, and the argument
 * classes they carry, for changes to indoors groups and categories. Each event class is sealed,
 * derives from CompositePresentationEvent<T> and wraps the same four static calls. Each call first
 * looks up the aggregator's single instance of that event with GetEvent<T>(), then registers,
 * unregisters or broadcasts on it, so callers never hold an event instance themselves. A publisher
 * builds an argument object, usually holding a project id and map path plus item ids, and calls
 * Publish. Subscribers get it through the Action they registered and later remove it with that
 * delegate or the returned token.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Indoors
{
	/// <summary>
	/// Carries AppLaunchActionEventArgs instead of one of the indoors argument classes below, and
	/// sits outside the region of manager-state events; its helpers follow the same
	/// lookup-then-call pattern as every other event here.
	/// </summary>
	internal sealed class EditAppLaunchActionEvent : CompositePresentationEvent<AppLaunchActionEventArgs>
	{
		/// <summary>
		/// Registers the action on the aggregator's instance of this event and returns the token
		/// that Unsubscribe(SubscriptionToken) accepts; keepSubscriberAlive is handed to Register
		/// unchanged and defaults to false.
		/// </summary>
		public static SubscriptionToken Subscribe(Action<AppLaunchActionEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<EditAppLaunchActionEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Pass the very delegate that was registered: a separately written lambda with the same
		/// body is a different delegate and compares unequal to it.
		/// </summary>
		public static void Unsubscribe(Action<AppLaunchActionEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<EditAppLaunchActionEvent>().Unregister(action);
		}

		/// <summary>
		/// Use this overload when the subscriber kept only the token from Subscribe, as it must
		/// when it registered an inline lambda it cannot name again.
		/// </summary>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<EditAppLaunchActionEvent>().Unregister(token);
		}

		/// <summary>
		/// Broadcasts eventArgs on the aggregator's instance of this event; nothing here checks
		/// eventArgs for null before handing it on.
		/// </summary>
		internal static void Publish(AppLaunchActionEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<EditAppLaunchActionEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Event arguments for Indoors Group actions
	/// </summary>
	public class IndoorsGroupEventArgs : EventArgs
	{
		/// <summary>
		/// Stores the values as given, with no checks on the id, path or Guid; SetEditModeOnName
		/// stays false unless the caller passes true.
		/// </summary>
		public IndoorsGroupEventArgs(int projectId, string mapPath, Guid groupId, bool setEditModeOnName = false)
		{
			ProjectId = projectId;
			MapPath = mapPath;
			GroupId = groupId;
			SetEditModeOnName = setEditModeOnName;
		}

		/// <summary>
		/// Every property has a public setter, so any code holding the arguments can change them
		/// after construction.
		/// </summary>
		public int ProjectId { get; set; }
		public string MapPath { get; set; }
		public Guid GroupId { get; set; }

		public bool SetEditModeOnName { get; set; }
	}

	/// <summary>
	/// Event arguments for Indoors Category actions
	/// </summary>
	public class IndoorsCategoryEventArgs : EventArgs
	{
		/// <summary>
		/// Names a category by CategoryId together with its ParentGroupId; neither Guid is checked,
		/// so Guid.Empty is stored as passed.
		/// </summary>
		public IndoorsCategoryEventArgs(int projectId, string mapPath, Guid parentGroupId, Guid categoryId)
		{
			ProjectId = projectId;
			MapPath = mapPath;
			ParentGroupId = parentGroupId;
			CategoryId = categoryId;
		}

		public int ProjectId { get; set; }
		public string MapPath { get; set; }
		public Guid ParentGroupId { get; set; }
		public Guid CategoryId { get; set; }
	}

	/// <summary>
	/// Event arguments for Indoors Bulk Category actions
	/// </summary>
	public class IndoorsBulkCategoryChangesEventArgs : EventArgs
	{
		/// <summary>
		/// Keeps the caller's list reference rather than copying it, unlike the bulk-remove
		/// arguments: later edits to that list show through ExpandGroupIds, and a null list is
		/// stored as null without error.
		/// </summary>
		public IndoorsBulkCategoryChangesEventArgs(int projectId, string mapPath, List<Guid> expandGroupIds)
		{
			ProjectId = projectId;
			MapPath = mapPath;
			ExpandGroupIds = expandGroupIds;
		}

		public int ProjectId { get; set; }
		public string MapPath { get; set; }
		public List<Guid> ExpandGroupIds { get; set; }
	}

	/// <summary>
	/// Event arguments for Indoors Bulk Remove actions
	/// </summary>
	public class IndoorsBulkRemoveEventArgs : EventArgs
	{
		/// <summary>
		/// Copies ids into a new list, so the arguments hold a snapshot that later edits to the
		/// caller's list do not affect; a null ids makes the List&lt;Guid&gt; constructor throw
		/// ArgumentNullException, and duplicates are kept as given.
		/// </summary>
		public IndoorsBulkRemoveEventArgs(int projectId, string mapPath, List<Guid> ids)
		{
			ProjectId = projectId;
			MapPath = mapPath;
			Ids = new List<Guid>(ids);
		}

		public int ProjectId { get; set; }
		public string MapPath { get; set; }
		public List<Guid> Ids { get; set; }
	}

	/// <summary>
	/// Event arguments for Indoors remove groups and categories actions
	/// </summary>
	public class IndoorsRemoveGroupsAndCategoriesEventArgs : EventArgs
	{
		/// <summary>
		/// Copies both lists with the same snapshot behaviour; either list being null throws
		/// ArgumentNullException here, before anything is published, so a side with nothing to
		/// remove needs an empty list.
		/// </summary>
		public IndoorsRemoveGroupsAndCategoriesEventArgs(int projectId, string mapPath, List<Guid> groupIds, List<Guid> categoryIds)
		{
			ProjectId = projectId;
			MapPath = mapPath;
			GroupIds = new List<Guid>(groupIds);
			CategoryIds = new List<Guid>(categoryIds);
		}

		public int ProjectId { get; set; }
		public string MapPath { get; set; }
		public List<Guid> GroupIds { get; set; }
		public List<Guid> CategoryIds { get; set; }
	}

	/// <summary>
	/// Event arguments for Indoors rename actions
	/// </summary>
	public class IndoorsRenameEventArgs : EventArgs
	{
		/// <summary>
		/// Name is stored exactly as passed; no null, empty or whitespace check happens here.
		/// </summary>
		public IndoorsRenameEventArgs(int projectId, string mapPath, Guid id, string name)
		{
			ProjectId = projectId;
			MapPath = mapPath;
			Id = id;
			Name = name;
		}

		public int ProjectId { get; set; }
		public string MapPath { get; set; }
		public Guid Id { get; set; }
		public string Name { get; set; }
	}

	/// <summary>
	/// Event arguments for Indoors update category property actions
	/// </summary>
	public class IndoorsUpdateItemEventArgs : EventArgs
	{
		/// <summary>
		/// Updated holds one UpdatedProperty value, not a set of them, so a change to several
		/// properties of item Id takes one argument object per property.
		/// </summary>
		public IndoorsUpdateItemEventArgs(int projectId, string mapPath, Guid id, UpdatedProperty updated)
		{
			ProjectId = projectId;
			MapPath = mapPath;
			Id = id;
			Updated = updated;
		}

		public int ProjectId { get; set; }
		public string MapPath { get; set; }
		public Guid Id { get; set; }
		public UpdatedProperty Updated { get; set; }

		/// <summary>
		/// Not marked [Flags], and members take the default values 0 to 4 in declaration order, so
		/// inserting or reordering members changes the number of every later member wherever values
		/// are stored or compared as integers.
		/// </summary>
		public enum UpdatedProperty
		{
			Icons,
			Expression,
			FieldMappings,
			SearchFields,
			SuggestionTemplate
		}
	}

	/// <summary>
	/// Carries no item ids, only the project id and map path plus ErrorCode.
	/// </summary>
	public class RepairDisconnectedCategoryEventArgs : EventArgs
	{
		public RepairDisconnectedCategoryEventArgs(int projectId, string mapPath)
		{
			ProjectId = projectId;
			MapPath = mapPath;
		}

		public int ProjectId { get; set; }
		public string MapPath { get; set; }

		/// <summary>
		/// Not set by the constructor, so it starts at 0 and stays 0 until some code assigns it.
		/// </summary>
		public int ErrorCode { get; set; }

	}

	#region Event definitions for manager state after entering edit mode

	/// <summary>
	/// Carries IndoorsGroupEventArgs, as RemoveGroupEvent and UpdateGroupEvent do; a subscriber on
	/// one of them is not called for the others, because GetEvent&lt;T&gt;() returns a separate
	/// instance per event class, not per argument type.
	/// </summary>
	internal sealed class AddGroupEvent : CompositePresentationEvent<IndoorsGroupEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsGroupEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<AddGroupEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsGroupEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddGroupEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddGroupEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsGroupEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddGroupEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Removes a single group by GroupId; RemoveGroupsEvent is the bulk form, carrying a list of
	/// ids instead.
	/// </summary>
	internal sealed class RemoveGroupEvent : CompositePresentationEvent<IndoorsGroupEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsGroupEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<RemoveGroupEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsGroupEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveGroupEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveGroupEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsGroupEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveGroupEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Bulk group removal; its arguments hold a copy of the ids taken when they were built, so the
	/// publisher may reuse its own list afterwards.
	/// </summary>
	internal sealed class RemoveGroupsEvent : CompositePresentationEvent<IndoorsBulkRemoveEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsBulkRemoveEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<RemoveGroupsEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsBulkRemoveEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveGroupsEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveGroupsEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsBulkRemoveEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveGroupsEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Reuses IndoorsGroupEventArgs, so SetEditModeOnName can travel with an update as well as with
	/// an addition.
	/// </summary>
	internal sealed class UpdateGroupEvent : CompositePresentationEvent<IndoorsGroupEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsGroupEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<UpdateGroupEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsGroupEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdateGroupEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdateGroupEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsGroupEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdateGroupEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Shares IndoorsBulkCategoryChangesEventArgs with the move, group and bulk-change events
	/// below; since that class keeps the caller's list, a publisher should not clear or refill
	/// ExpandGroupIds while subscribers may still read it.
	/// </summary>
	internal sealed class AddDefaultCategoriesEvent : CompositePresentationEvent<IndoorsBulkCategoryChangesEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsBulkCategoryChangesEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<AddDefaultCategoriesEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsBulkCategoryChangesEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddDefaultCategoriesEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddDefaultCategoriesEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsBulkCategoryChangesEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddDefaultCategoriesEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// The single-category events here (add, remove, update) all use IndoorsCategoryEventArgs,
	/// which names both the category and its parent group.
	/// </summary>
	internal sealed class AddCategoryEvent : CompositePresentationEvent<IndoorsCategoryEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsCategoryEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<AddCategoryEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsCategoryEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddCategoryEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddCategoryEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsCategoryEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddCategoryEvent>().Broadcast(eventArgs);
		}
	}

	internal sealed class RemoveCategoryEvent : CompositePresentationEvent<IndoorsCategoryEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsCategoryEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<RemoveCategoryEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsCategoryEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveCategoryEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveCategoryEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsCategoryEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveCategoryEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Bulk form of RemoveCategoryEvent; its arguments hold a flat, copied list of ids with no
	/// parent group id for each.
	/// </summary>
	internal sealed class RemoveCategoriesEvent : CompositePresentationEvent<IndoorsBulkRemoveEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsBulkRemoveEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<RemoveCategoriesEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsBulkRemoveEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveCategoriesEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveCategoriesEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsBulkRemoveEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveCategoriesEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Its arguments carry no indicator of which property changed; the event that names a changed
	/// property is UpdateCategoryPropertyEvent.
	/// </summary>
	internal sealed class UpdateCategoryEvent : CompositePresentationEvent<IndoorsCategoryEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsCategoryEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<UpdateCategoryEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsCategoryEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdateCategoryEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdateCategoryEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsCategoryEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdateCategoryEvent>().Broadcast(eventArgs);
		}
	}

	internal sealed class MoveCategoriesEvent : CompositePresentationEvent<IndoorsBulkCategoryChangesEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsBulkCategoryChangesEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<MoveCategoriesEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsBulkCategoryChangesEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<MoveCategoriesEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<MoveCategoriesEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsBulkCategoryChangesEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<MoveCategoriesEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Another user of the shared bulk-changes arguments, so its payload is only the project id,
	/// map path and ExpandGroupIds list.
	/// </summary>
	internal sealed class GroupCategoriesEvent : CompositePresentationEvent<IndoorsBulkCategoryChangesEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsBulkCategoryChangesEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<GroupCategoriesEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsBulkCategoryChangesEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<GroupCategoriesEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<GroupCategoriesEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsBulkCategoryChangesEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<GroupCategoriesEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Concerns groups yet carries IndoorsBulkCategoryChangesEventArgs, so the only list it can
	/// deliver is ExpandGroupIds.
	/// </summary>
	internal sealed class MoveGroupsEvent : CompositePresentationEvent<IndoorsBulkCategoryChangesEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsBulkCategoryChangesEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<MoveGroupsEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsBulkCategoryChangesEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<MoveGroupsEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<MoveGroupsEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsBulkCategoryChangesEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<MoveGroupsEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Its arguments add ErrorCode to the project id and map path, and ErrorCode is 0 unless the
	/// publisher set it.
	/// </summary>
	internal sealed class RepairDisconnectedCategoryEvent : CompositePresentationEvent<RepairDisconnectedCategoryEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<RepairDisconnectedCategoryEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<RepairDisconnectedCategoryEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<RepairDisconnectedCategoryEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<RepairDisconnectedCategoryEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<RepairDisconnectedCategoryEvent>().Unregister(token);
		}

		internal static void Publish(RepairDisconnectedCategoryEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<RepairDisconnectedCategoryEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// The only event here typed on plain EventArgs: it carries no payload, so subscribers learn
	/// only that it was raised, and a publisher can pass EventArgs.Empty.
	/// </summary>
	internal sealed class RanDisconnectCategoriesEvent : CompositePresentationEvent<EventArgs>
	{
		public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<RanDisconnectCategoriesEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<EventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<RanDisconnectCategoriesEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<RanDisconnectCategoriesEvent>().Unregister(token);
		}

		internal static void Publish(EventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<RanDisconnectCategoriesEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// The new name arrives in IndoorsRenameEventArgs.Name, paired with the item's Id.
	/// </summary>
	internal sealed class RenameCategoryEvent : CompositePresentationEvent<IndoorsRenameEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsRenameEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<RenameCategoryEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsRenameEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<RenameCategoryEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<RenameCategoryEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsRenameEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<RenameCategoryEvent>().Broadcast(eventArgs);
		}
	}

	internal sealed class BulkCategoryChangesEvent : CompositePresentationEvent<IndoorsBulkCategoryChangesEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsBulkCategoryChangesEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<BulkCategoryChangesEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsBulkCategoryChangesEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<BulkCategoryChangesEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<BulkCategoryChangesEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsBulkCategoryChangesEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<BulkCategoryChangesEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Each broadcast pairs one item id with exactly one UpdatedProperty value.
	/// </summary>
	internal sealed class UpdateCategoryPropertyEvent : CompositePresentationEvent<IndoorsUpdateItemEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsUpdateItemEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<UpdateCategoryPropertyEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsUpdateItemEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdateCategoryPropertyEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdateCategoryPropertyEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsUpdateItemEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdateCategoryPropertyEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// One broadcast carries two separately copied lists, group ids and category ids, where
	/// RemoveGroupsEvent and RemoveCategoriesEvent each carry a single list.
	/// </summary>
	internal sealed class RemoveGroupsAndCategoriesEvent : CompositePresentationEvent<IndoorsRemoveGroupsAndCategoriesEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<IndoorsRemoveGroupsAndCategoriesEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<RemoveGroupsAndCategoriesEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<IndoorsRemoveGroupsAndCategoriesEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveGroupsAndCategoriesEvent>().Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveGroupsAndCategoriesEvent>().Unregister(token);
		}

		internal static void Publish(IndoorsRemoveGroupsAndCategoriesEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveGroupsAndCategoriesEvent>().Broadcast(eventArgs);
		}
	}
	#endregion
}
