/*
 * Keeps cached sorted sets of file extensions for the preview and extract-text options, built
 * lazily from the backstage option list and cleared by ResetFileExtensions. It also opens a URL
 * through the system shell and checks whether a string is an absolute URI.
 */
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Cache;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal static partial class Utilities
	{
		internal static partial class DocumentHelper
		{
			/// <summary>
			/// Loads the list of external file extensions for the given BackStage option type.
			/// </summary>
			private static SortedSet<string> LoadExternalFileExtensions(BackStageOptionType type, string[] extensionList)
			{
				// Stays null when the input is null, empty, or yields no accepted extension, so
				// the caller can fall back to its defaults.
				SortedSet<string> extensions = null;

				if (extensionList != null)
				{
					if (extensionList.Length > 0)
					{
						if (type == BackStageOptionType.ExtractText)
						{
							// The unfiltered list is cached in the field for the option type;
							// PreviewFileExtensionSet then overwrites the preview field with this
							// method's return value.
							_extractTextFileExtension = new SortedSet<string>(extensionList);
						}
						else
						{
							_previewFileExtension = new SortedSet<string>(extensionList);
						}

						extensions = new SortedSet<string>();
						extensionList.ForEach(extension =>
						{
							// CanAddFileExtension judges each entry against the set built so far
							// and hands back the string to store, which is added only when the
							// flag is true.
							var (canAdd, extensionToAdd) = CanAddFileExtension(extensions, extension);
							if (canAdd)
							{
								extensions.Add(extensionToAdd);
							}
						});

						if (extensions.Count == 0)
						{
							extensions = null;
						}
					}
				}

				return extensions;
			}

			internal static void OpenUrl(string url)
			{
				try
				{
					// GetPathFromUrl supplies the target; UseShellExecute lets the system's
					// default handler open it, and any exception is swallowed, so the caller never
					// learns of a failure.
					ProcessStartInfo startInfo = new ProcessStartInfo(GetPathFromUrl(url)) 
					{ 
						ErrorDialog = true, 
						UseShellExecute = true
					};
					System.Diagnostics.Process.Start(startInfo);
				}
				catch (Exception)
				{
				}
			}
			#region Properties
			internal static SortedSet<string> PreviewFileExtensionSet
			{
				get
				{
					if (_previewFileExtension == null)
					{
						// When no option list exists, an empty array reaches the loader, which
						// returns null and so selects the defaults below.
						string[] list = new string[0];
						if (BackStageOptions.PreviewFilesList != null)
						{
							list = new string[BackStageOptions.PreviewFilesList.Count];
							BackStageOptions.PreviewFilesList.CopyTo(list, 0);
						}

						_previewFileExtension = LoadExternalFileExtensions(BackStageOptionType.Preview, list);

						if (_previewFileExtension == null)
						{
							// The constant exclusion list is the fallback whenever the options
							// give no usable extension.
							_previewFileExtension = new SortedSet<string>(KnowledgeGraphConstants.PreviewExcludeFileExtensions);
						}
					}
					return _previewFileExtension;
				}
			}
			#endregion

			/// <summary>
			/// The next read of PreviewFileExtensionSet rebuilds the preview set from the current
			/// options.
			/// </summary>
			public static void ResetFileExtensions()
			{
				_extractTextFileExtension = null;
				_previewFileExtension = null;
			}

			internal static bool ValidateURL(string url)
			{
				try
				{
					// Relative strings fail TryCreate and return false; an absolute URI passes if
					// its original text is well formed, or if it is a file or UNC path even when
					// it is not.
					if (Uri.TryCreate(url, UriKind.Absolute, out var validUrl))
					{
						// Valid URLs are created here for scheme http//  or https:// or file:///  or file://server/share or file:////server/share
						if (validUrl.IsWellFormedOriginalString() || (validUrl.IsFile || validUrl.IsUnc))
						{
							return true;
						}
					}
				}
				catch (Exception)
				{
				}
				return false;
			}
		}
	}
}
