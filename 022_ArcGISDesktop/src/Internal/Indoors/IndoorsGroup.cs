/*
 * A category node that holds a list of child categories and groups, and can produce an independent
 * copy of a whole tree of them. DeepCopy copies the identity and icon fields, then walks the
 * children and copies each one by its runtime type, recursing into nested groups. Dispose sets a
 * flag so the finalizer won't dispose the instance a second time.
 */
using System;
using System.Collections.Generic;


namespace ArcGIS.Desktop.Internal.Indoors
{
	internal class IndoorsGroup : CategoryBase, IDisposable
	{
		private List<CategoryBase> _categories = new List<CategoryBase>();
		private bool _disposed;

		public List<CategoryBase> Categories
		{
			get => _categories;
			set => this.SetProperty(ref _categories, value, () => Categories);
		}

		/// <summary>
		/// The finalizer disposes only when Dispose was never called explicitly.
		/// </summary>
		~IndoorsGroup()
		{
			if (!_disposed)
			{
				Dispose();
			}
		}

		/// <summary>
		/// A null or empty child list gives the copy an empty list, not null. Null entries are
		/// skipped, so the copy can have fewer children than the original. The original is passed
		/// by ref but never reassigned.
		/// </summary>
		public static IndoorsGroup DeepCopy(ref IndoorsGroup original)
		{
			IndoorsGroup result = new IndoorsGroup
			{
				Id = original.Id,
				Name = original.Name,
				SmallIconName = original.SmallIconName,
				HandleSmallIcon = CopyHandle(original.HandleSmallIcon),
				SmallIcon = (original.SmallIcon == null) ? null : original.SmallIcon.Clone(),
				MediumIconName = original.MediumIconName,
				HandleMediumIcon = CopyHandle(original.HandleMediumIcon),
				MediumIcon = (original.MediumIcon == null) ? null : original.MediumIcon.Clone(),
				LargeIconName = original.LargeIconName,
				HandleLargeIcon = CopyHandle(original.HandleLargeIcon),
				LargeIcon = (original.LargeIcon == null) ? null : original.LargeIcon.Clone()
			};

			result.Categories = new List<CategoryBase>();
			if (original.Categories != null && original.Categories.Count > 0)
			{
				foreach (var item in original.Categories)
				{
					var category = item as IndoorsCategory;
					if (category != null)
					{
						result.Categories.Add(IndoorsCategory.DeepCopy(ref category));
					}
					else
					{
						var group = item as IndoorsGroup;
						if (group != null)
						{
							// Nested groups recurse, so the copy is as deep as the source tree.
							result.Categories.Add(IndoorsGroup.DeepCopy(ref group));
						}
						else if (item != null)
						{
							CategoryBase tmpItem = item;
							result.Categories.Add(CategoryBase.DeepCopy(ref tmpItem));
						}
					}
				}
			}

			return result;
		}

		public override void Dispose()
		{
			base.Dispose();
			// The flag is set after base.Dispose, so the finalizer skips disposal from then on.
			_disposed = true;
		}
	}
}
