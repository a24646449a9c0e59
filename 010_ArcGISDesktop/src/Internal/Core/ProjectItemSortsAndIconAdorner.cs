using System;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Group sort order in ascending order (low sort order means appears early in the sorted set).
  /// The lower the sort order the closer to the bottom of the stack group
  /// </summary>
  public class ProjectItemSorts
  {
    //special group of folder's container
    public const int GROUP_SORT_ORDER_MAP_CONTAINER = 5000;

    public const int GROUP_SORT_ORDER_GDB = 3000; //special case of a gdb is sorted above folders always
    public const int GROUP_SORT_ORDER_TOOLBOX = 2800;
    /// <summary>
    /// These are adjacent values, 2600 to 2602, so the BIM, CAD and BIM cloud containers sort next
    /// to one another.
    /// </summary>
    public const int GROUP_SORT_ORDER_BIM_CLOUD_CONTAINER = 2602;
    public const int GROUP_SORT_ORDER_CAD_CONTAINER = 2601;
    public const int GROUP_SORT_ORDER_BIM_CONTAINER = 2600; // bridge categorized as BIM
    public const int GROUP_SORT_ORDER_EXCEL_CONTAINER = 2400;
    public const int GROUP_SORT_ORDER_FOLDER_CONTAINER = 100;
    public const int GROUP_SORT_ORDER_DEFAULT_CONTAINER = 500;

    public const int GROUP_SORT_ORDER_MAP = 5000;

    public const int GROUP_SORT_ORDER_MAP_LAYER = 5050;
    public const int GROUP_SORT_ORDER_MAP_STANDALONETABLE = 5040;
    public const int GROUP_SORT_ORDER_GDB_DATASET = 4000;
    public const int GROUP_SORT_ORDER_GDB_FEATURE_CLASS = 3500;

    public const int GROUP_SORT_ORDER_LAYOUT = 2000;
    public const int GROUP_SORT_ORDER_REPORT = 2100;


    public const int GROUP_SORT_ORDER_TOOLSET = 1800;
    public const int GROUP_SORT_ORDER_TOOLS = 1700;

    public const int GROUP_SORT_ORDER_SERVER_CONNECTION = 1500;
    public const int GROUP_SORT_ORDER_STATISTICAL_DATA_COLLECTION = 1400;
    /// <summary>
    /// The values are offsets from statistical data collection, so moving that base moves all four
    /// with it.
    /// </summary>
    public const int GROUP_SORT_ORDER_SEGMENTATION_PROFILE = GROUP_SORT_ORDER_STATISTICAL_DATA_COLLECTION + 1; // 1401
    public const int GROUP_SORT_ORDER_SEGMENTATION_TARGET_GROUP = GROUP_SORT_ORDER_STATISTICAL_DATA_COLLECTION + 2; // 1402
    public const int GROUP_SORT_ORDER_HUFF_MODEL = GROUP_SORT_ORDER_STATISTICAL_DATA_COLLECTION + 3; // 1403
    public const int GROUP_SORT_ORDER_VARIABLE_LIST = GROUP_SORT_ORDER_STATISTICAL_DATA_COLLECTION + 4; // 1404

    public const int GROUP_SORT_ORDER_FOLDER_CONNECTION = 1000;
    
    public const int GROUP_SORT_ORDER_DEFAULT = 500;

    public const int GROUP_SORT_ORDER_GDB_ITEM = 0;

    public const int GROUP_SORT_ORDER_ITEM_INFO_FOLDER = 6000;
    public const int GROUP_SORT_ORDER_ITEM_INFO = 500;
    public const int GROUP_SORT_ORDER_TABLE = 400;
    public const int GROUP_SORT_ORDER_ITEM_INFO_UNKNOWN = 100;

    public const int GROUP_SORT_ORDER_DATASETS = 2500;
  }

  /// <summary>
  /// given any ProjectItem or internal.DataItem, provides an ImageSource for an appropriate badge icon
  /// that should be compositing on the upper left of the returned image (in the catalog view etc)
  /// </summary>
  public class ProjectItemIconAdorner
  {
  }

  /// <summary>
  /// Defines CatalogItemIconAdorner;
  /// Entry point for ArcGIS Desktop 3rd parties to override ProjectItemIconAdorner's behavior
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class ProjectItemIconAdorner<T> : ProjectItemIconAdorner
  {
    /// <summary>
    /// There is one static field per closed type T. It holds the instance that was constructed most
    /// recently.
    /// </summary>
    private static ProjectItemIconAdorner _instance = null;

    public ProjectItemIconAdorner()
    {
      // Every construction replaces the shared instance, so the last adorner built for T wins.
      ProjectItemIconAdorner<T>._instance = this;
    }

    /// <summary>
    /// This static method hides object.GetType. It returns T, not the runtime type of an instance.
    /// </summary>
    public static Type GetType()
    {
      return typeof(T);
    }

    public static ProjectItemIconAdorner Instance
    {
      get
      {
        // Creates T by reflection, which requires a public parameterless constructor. The result
        // is non-null only when T derives from ProjectItemIconAdorner<T>, so that its constructor
        // sets _instance.
        if (ProjectItemIconAdorner<T>._instance == null)
        {
          // create an instance to set it in the constructor - and so object initializers are run
          System.Activator.CreateInstance(GetType());
        }

        // return (note for the most part, clients should be calling the main method in the static class Instance)
        return ProjectItemIconAdorner<T>._instance;
      }
    }
  }

  /// <summary>
  /// This attribute is added to the overriding class, used to indicate what converter it should be associated with
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class ProjectViewAdornerConverterAttribute : Attribute
  {
    /// <summary>
    /// Set only through the constructor.
    /// </summary>
    public Type ConverterType { get; private set; }

    public ProjectViewAdornerConverterAttribute(Type converterType)
    {
      ConverterType = converterType;
    }
  }
}
