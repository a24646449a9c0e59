/*
 * Holds an indoor group: a CategoryBase with a list of child entries, plus a recursive deep copy
 * that the group and category operations use when they capture a group.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Indoors
{
  internal sealed class IndoorsGroup : CategoryBase
  {
    bool _disposed = false;
    /// <summary>
    /// Calls Dispose only if Dispose has not already run.
    /// </summary>
    ~IndoorsGroup()
    {
      if (_disposed == false)
      {
        Dispose();
      }
    }
    public override void Dispose()
    {
      base.Dispose();
      _disposed = true; //only do full dispose once
    }

    private List<CategoryBase> _categories = new List<CategoryBase>();
    public List<CategoryBase> Categories
    {
      get { return _categories; }
      set { base.SetProperty(ref _categories, value, () => Categories); }
    }

    /// <summary>
    /// The original must not be null. Ids, names and icon names are copied, each bitmap handle is
    /// duplicated through IndoorsCategory.CopyBitmapHandle, and each non-null icon is cloned. The
    /// children are then copied by type.
    /// </summary>
    public static IndoorsGroup DeepCopy(ref IndoorsGroup original)
    {
      IndoorsGroup groupCopy = new IndoorsGroup
      {
        Id = original.Id,
        Name = original.Name,
        SmallIconName = original.SmallIconName,
        HandleSmallIcon = IndoorsCategory.CopyBitmapHandle(original.HandleSmallIcon),
        SmallIcon = (original.SmallIcon == null) ? null : original.SmallIcon.Clone(),
        MediumIconName = original.MediumIconName,
        HandleMediumIcon = IndoorsCategory.CopyBitmapHandle(original.HandleMediumIcon),
        MediumIcon = (original.MediumIcon == null) ? null : original.MediumIcon.Clone(),
        LargeIconName = original.LargeIconName,
        HandleLargeIcon = IndoorsCategory.CopyBitmapHandle(original.HandleLargeIcon),
        LargeIcon = (original.LargeIcon == null) ? null : original.LargeIcon.Clone()
      };

      // A null or empty source list still gives an empty, non-null list.
      groupCopy.Categories = new List<CategoryBase>();
      if (original.Categories != null && original.Categories.Count > 0)
      {
        // Children are copied by type: categories through IndoorsCategory.DeepCopy, nested groups
        // by recursion, and other CategoryBase entries through CategoryBase.DeepCopy. Null entries
        // are dropped, so a list of category, null and subgroup copies to two entries.
        foreach (CategoryBase cat in original.Categories)
        {
          var indoorsCategory = cat as IndoorsCategory;
          if (indoorsCategory != null)
          {
            groupCopy.Categories.Add(IndoorsCategory.DeepCopy(ref indoorsCategory));
          }
          else
          {
            var indoorsGroup = cat as IndoorsGroup;
            if (indoorsGroup != null)
            {
              groupCopy.Categories.Add(DeepCopy(ref indoorsGroup));
            }
            else
            {
              if (cat != null)
              {
                CategoryBase catBase = cat;
                groupCopy.Categories.Add(CategoryBase.DeepCopy(ref catBase));
              }
            }
          }
        }
      }

      return groupCopy;
    }
  }
}
