/*
 * Exposes a dataset's survey profiles through the data-source interface that the data browser
 * reads. The survey categories come from the survey profile service on first use and stay cached
 * for the source's lifetime. Each category's table name serves as its group ID, as the ID of its
 * single collection and as that collection's items' collection ID. Lookups, search, counts and the
 * grouped listing each rebuild a ProfilesCollection from the cached categories. Popular variables,
 * new-and-notable counts, filters, cancellation and semantic search all return nothing, zero or
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Tools;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  /// <summary>
  /// The survey profiles of a data source as the engine's survey profile service lists them: each
  /// survey category is a group with one collection, its profiles the items. Read it on the queued task.
  /// </summary>
  internal class SurveyProfilesSource : IDataSource<ISurveyProfile>
  {
    private readonly DataSourceInfo _info;
    /// <summary>
    /// Null until GetSurveys first runs. After that the same list is returned, so a later change to
    /// the segment-name setting does not reach this source.
    /// </summary>
    private List<ISurveyCategory> _surveys;

    public SurveyProfilesSource(DataSourceInfo info)
    {
      _info = info;
    }

    private IEnumerable<ISurveyCategory> GetSurveys()
    {
      if (_surveys == null)
      {
        // Without a target marketing service, segment names are not used.
        bool useSegmentNames = BAServicesManager.Instance.TargetMarketingService?.GetUseSegmentNames() ?? false;
        IDatasetSurveys surveys = BAServicesManager.Instance.SurveyProfileService.GetDatasetSurveys(_info, useSegmentNames);
        _surveys = EnumerableTools.MakeList(surveys.SurveyCount, surveys.GetSurveyCategory);
      }
      return _surveys;
    }

    public IDataCollectionInfo<ISurveyProfile> LoadCollectionByID(ICollectionID id)
    {
      // A collection ID matches a category when its value equals the category's table name. An
      // unknown ID gives null rather than an exception.
      ISurveyCategory survey = GetSurveys().FirstOrDefault(s => s.TableName == id.Value);
      return survey == null ? null : new ProfilesCollection(survey, new DataCollectionHeader(survey.SurveyDescription, id));
    }

    public Task<IDataCollectionInfo<ISurveyProfile>> LoadCollectionByIDAsync(ICollectionID id)
    {
      return Task.FromResult(LoadCollectionByID(id));
    }

    public IEnumerable<IDataCollectionHeader> LoadCollectionHeadersByGroupID(ICollectionsGroupID id)
    {
      // Group IDs carry the table name too, so each group yields at most one header. Its
      // collection ID pairs the group ID with that same table name.
      ISurveyCategory survey = GetSurveys().FirstOrDefault(s => s.TableName == id.Value);
      if (survey != null)
        yield return new DataCollectionHeader(survey.SurveyDescription, new CollectionID(id, survey.TableName));
    }

    public IEnumerable<ICollectionsGroup> LoadAllGroups()
    {
      return GetSurveys().Select(s => new CollectionsGroup(s.SurveyDescription, new SurveysGroupID(s.TableName, s.Icon), 0)).ToList();
    }

    public IEnumerable<IDataItem<ISurveyProfile>> GetPopularVariables(ICollectionID id)
    {
      yield break;
    }

    public IEnumerable<IDataItem<ISurveyProfile>> Search(ICollectionID id, string text, bool fastSearch = true, bool semanticSearch = false)
    {
      // Matches text anywhere in the alias, ignoring case in the current culture; fastSearch and
      // semanticSearch are ignored. For example, "own" matches "Homeowners". An item with a null
      // alias compares as null >= 0, which is false, so it never matches. An unknown collection
      // gives an empty sequence.
      return LoadCollectionByID(id)?.Variables.Where(item => item.Alias?.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
        ?? Enumerable.Empty<IDataItem<ISurveyProfile>>();
    }

    public void Cancel()
    {
    }

    public bool IsLicensed()
    {
      return BAServicesManager.Instance.DataSourceService.IsDatasetLicensed(_info);
    }

    public bool IsSemanticSearchSupported()
    {
      return false;
    }

    public int GetVariableCount(ICollectionID id)
    {
      // Builds the whole collection only to count it; an unknown collection counts 0.
      return LoadCollectionByID(id)?.Variables.Count ?? 0;
    }

    public int GetNewAndNotableCount(ICollectionID id)
    {
      return 0;
    }

    public IEnumerable<IGrouping<string, IDataItem<object>>> LoadAllGroupedVariables()
    {
      // Each category's collection is rebuilt with IDs formed as in
      // LoadCollectionHeadersByGroupID. Items are then grouped by collection ID value, which is
      // the table name. A category without profiles therefore gives no group.
      return GetSurveys()
        .SelectMany(s => new ProfilesCollection(s, new DataCollectionHeader(s.SurveyDescription,
          new CollectionID(new SurveysGroupID(s.TableName, s.Icon), s.TableName))).Variables)
        .GroupBy(item => item.ID.CollectionID.Value, item => (IDataItem<object>)item)
        .ToList();
    }

    /// <summary>
    /// The profiles of one survey category.
    /// </summary>
    private class ProfilesCollection : IDataCollectionInfo<ISurveyProfile>
    {
      public ProfilesCollection(ISurveyCategory survey, IDataCollectionHeader header)
      {
        Header = header;
        // Profiles are read once here, from the category's ProfileCount and GetProfile, and each
        // one is tagged with the header's collection ID.
        Variables = EnumerableTools.MakeSequence(survey.ProfileCount, survey.GetProfile)
          .Select(profile => (IDataItem<ISurveyProfile>)new ProfileItem(profile, header.DataCollectionID)).ToList();
      }

      public IDataCollectionHeader Header { get; }

      /// <summary>
      /// Profiles have no filters, and each access returns a new empty array.
      /// </summary>
      public IList<IEnumerableFilter> EnumerableFilters => new IEnumerableFilter[0];

      public IList<IRangeFilter> RangeFilters => new IRangeFilter[0];

      public IList<IDataItem<ISurveyProfile>> Variables { get; }

      /// <summary>
      /// This non-generic view copies into a new list on each access, so changes to it do not reach
      /// Variables.
      /// </summary>
      IList<IDataItem<object>> IDataCollectionInfo.Variables => Variables.Cast<IDataItem<object>>().ToList();

      public IFilters Filters => FiltersImpl.Empty();

      public IFilter GetFilter(string id) => null;
    }

    /// <summary>
    /// A profile, known by its code, listed under its base.
    /// </summary>
    private class ProfileItem : IDataItem<ISurveyProfile>
    {
      public ProfileItem(ISurveyProfile profile, ICollectionID collectionID)
      {
        Data = profile;
        Alias = profile.Name;
        Category = new BaseCategory(profile.Base);
        // The profile code is passed for both of the ID's arguments after the collection ID.
        ID = new DataItemID(collectionID, profile.Code, profile.Code);
      }

      public string Alias { get; }

      public IDataItemID ID { get; }

      public ICategory Category { get; }

      public int Popularity => 0;

      public double Similarity => -1;

      public int Decimals => 0;

      public bool NewAndNotable => false;

      public IList<IFilteredValue> FilterValues { get; } = new List<IFilteredValue>();

      public ISurveyProfile Data { get; }

      object IItem.Data => Data;
    }
  }
}
