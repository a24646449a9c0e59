/*
 * Keeps a list of misspelled words for the active layout and lets the user fix a word or zoom to
 * where it appears. A refresh clears the list if the active pane is not a layout and updates
 * Enabled. It then gathers the layout's text graphic elements and checks them on a background
 * task, which groups each misspelled word with the elements that contain it. While connected, the
 * class listens for layout-view changes and for text-related element events, and each of these
 * calls Refresh. Applying a suggestion rewrites every associated element in one bulk update, and
 * zooming selects those elements by name.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  internal class LayoutSpellCheckDockPaneVM : SpellCheckDockPaneVMBase
  {
    /// <summary>
    /// Reassigned on every word search to the layout whose elements are being checked.
    /// </summary>
    private Layout _layout;
    public LayoutSpellCheckDockPaneVM()
        : base(Resources.AllTextElements, Resources.DisabledSpellCheckMessage)
    {
      // Passes this class's layout-specific apply and zoom handlers to the inherited delegate
      // properties.
      ApplySuggestionFunc = ApplySuggestion;
      ZoomToFunc = ZoomTo;
    }

    ~LayoutSpellCheckDockPaneVM()
    {
    }

    public static new LayoutSpellCheckDockPaneVM GetPane()
    {
      // The "as" cast yields null when the registered pane is not this view-model type.
      return SpellCheckDockPaneVMBase.GetPane("esri_layouts_spellCheckDockPane") as LayoutSpellCheckDockPaneVM;
    }

    public override async Task RefreshAsync()
    {
      // Drops the results when a non-layout pane becomes active, so words from a layout no longer
      // shown do not linger.
      if (!(FrameworkApplication.Panes?.ActivePane is LayoutPaneViewModel) && WordItems != null)
      {
        WordItems.Clear();
        WordItems = null;
      }

      var enabled = FrameworkApplication.Panes?.ActivePane is LayoutPaneViewModel && FrameworkApplication.ApplicationProperties.IsSpellCheckingEnabled;

      // The change notification is raised only when the value actually flips.
      if (enabled != Enabled)
      {
        Enabled = enabled;
        NotifyPropertyChanged("Enabled");
      }

      // The word search runs before the base refresh, so the base sees the updated WordItems.
      await FindMispelledWords();
      await base.RefreshAsync();
    }

    protected override void Connect()
    {
      ActiveLayoutViewChangedEvent.Subscribe(OnActiveLayoutChanged);
      ElementEvent.Subscribe(OnElementEvent);
      base.Connect();
    }

    protected override void Disconnect()
    {
      ActiveLayoutViewChangedEvent.Unsubscribe(OnActiveLayoutChanged);
      ElementEvent.Unsubscribe(OnElementEvent);
      base.Disconnect();
    }

    public override OperationManager OperationManager
    {
      get
      {
        // Returns null when there is no active layout, so operations are recorded on the active
        // layout's own undo stack or nowhere.
        if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.Layout == null)
          return null;
        return LayoutsModule.ActiveLayoutView.Layout.OperationManager;
      }
    }

    private void OnElementEvent(ElementEventArgs args)
    {
      switch (args?.Hint)
      {
        case ElementEventHint.ElementAdded:
        case ElementEventHint.ElementRemoved:
        case ElementEventHint.ContentsInvalidated:
          // The first test catches text elements that were added, removed or invalidated directly.
          if (args?.Elements?.OfType<Element>().Where(e => Element.IsTextElement(e)).Any() == true)
          {
            Refresh();
          }

          // The second test looks inside containers through their flattened contents. A single
          // event can pass both tests and call Refresh twice.
          if (args?.Elements?.OfType<Element>().Where(e =>
          {
            if (e is IElementContainer)
            {
              return (e as IElementContainer).GetFlattenedElements()?.Cast<Element>().Where(se => Element.IsTextElement(se)).Any() == true;
            }

            return false;
          }).Any() == true)
          {
            Refresh();
          }
          break;
      }
    }
    
    private void OnActiveLayoutChanged(LayoutViewEventArgs args)
    {
      Refresh();
    }

    private async Task FindMispelledWords()
    {
      // The existing collection is cleared in place, so a disabled or empty layout leaves an empty
      // list rather than null.
      if (WordItems != null)
        WordItems.Clear();
      if (!FrameworkApplication.ApplicationProperties.IsSpellCheckingEnabled)
        return;
      _layout = LayoutsModule.ActiveLayoutView?.Layout;
      var elements = _layout?.GetFlattenedElements()?.OfType<GraphicElement>().Where(e => e.Graphic is CIMTextGraphicBase);
      if (elements == null || !elements.Any())
        return;

      ObservableCollection<WordItem> wordItems = new ObservableCollection<WordItem>();
      IsChecking = true;
      // The placeholder collection is replaced by the background result, which is null when
      // nothing is misspelled.
      wordItems = await CheckSpellingAsync(elements);
      WordItems = wordItems;
      IsChecking = false;
    }

    private Task<ObservableCollection<WordItem>> CheckSpellingAsync(IEnumerable<GraphicElement> elements)
    {
      return BackgroundTask.Run(default(TaskPriority), () =>
      {
        var words = new List<WordItem>();

        foreach (var element in elements)
        {
          var textBoxString = element.GetText();

          // The set is built per element, so an element is linked to a word at most once even if
          // the word repeats in its text.
          var set = new HashSet<string>();
          var stringList = DynamicTextUtil.Parse(textBoxString);

          if (stringList != null && stringList.Any())
          {
            foreach (var item in stringList)
            {
              // Whole segments containing dynamic-text tags are skipped rather than checked.
              if (item.IndexOf("<dyn") >= 0)
                continue;

              // Lazy matching removes each tag separately. For example, "<BOL>Teh</BOL> map,"
              // becomes "Teh map,", which splits into "Teh" and "map," and is trimmed with {','}
              // to "Teh" and "map".
              var sentence = Regex.Replace(item, "<.*?>", string.Empty);

              if (sentence != null)
              {
                var punctuation = sentence.Where(char.IsPunctuation).Distinct().ToArray();
                var wordSplit = sentence.Split().Select(x => x.Trim(punctuation));

                if (wordSplit != null)
                {
                  foreach (var word in wordSplit)
                  {
                    if (SpellCheckUtil.IsMisspelled(word))
                      set.Add(word);
                  }
                }
              }
            }

            if (set.Any())
            {
              foreach (var word in set)
              {
                // This is a linear, case-sensitive match across all words found so far, and it
                // merges elements that share the same misspelling.
                var wordItem = words.Find(i => i.Word == word);

                if (wordItem != null)
                {
                  wordItem.AssociatedObjects.Add(element);
                }
                else
                {
                  words.Add(new WordItem(word, element));
                }
              }
            }
          }
        }

        if (words.Any())
        {
          // The order comes from WordItem's own comparison.
          words.Sort();
          return new ObservableCollection<WordItem>(words);
        }

        return null;
      }, BackgroundProgressor.None, TaskContinuationOptions.None);
    }

    public async void ApplySuggestion(WordItem wordItem, string suggestion)
    {
      if (wordItem == null || string.IsNullOrEmpty(suggestion))
        return;

      var layoutView = LayoutsModule.ActiveLayoutView;
      if (layoutView?.Layout == null)
        return;        

      // Elements are addressed by name, and the edit runs as a single named operation over all of
      // them.
      await Layout.DoBulkUpdateAsync(layoutView.Layout, wordItem.AssociatedObjects.Select(e => (e as Element).Name).ToArray(),
            true, Resources.OperationUpdateTexts, (cimElement, i) =>
            {
              var cimGraphicElement = cimElement as CIMGraphicElement;
              var textGraphic = cimGraphicElement?.Graphic as CIMTextGraphicBase;
              if (textGraphic != null)
                textGraphic.Text = ReplaceWord(textGraphic.Text, wordItem.Word, suggestion);
            }
        );
    }

    /// <summary>
    /// Only whole-word matches are replaced. For example, ReplaceWord("teh tehx teh.", "teh",
    /// "the") replaces at 0 because it sits between the string start and a space. It keeps " teh"
    /// at 4 because 'x' follows it. It replaces at 9 because '.' follows it, and then appends the
    /// final ".", giving "the tehx the.".
    /// </summary>
    private static string ReplaceWord(string oldSentence, string oldWord, string newWord)
    {
      string result = "";

      for (int i = 0; i < oldSentence.Length;)
      {
        // If we find our "oldword" starting at index i
        int j = oldSentence.IndexOf(oldWord, i);
        if (j < 0)
        {
          // append the remaining characters from the old sentence
          result += oldSentence.Substring(i, oldSentence.Length - i);
          break;
        }

        // The start and end of the string count as spaces, so matches at either edge can be
        // boundaries.
        char precedingChar = j == 0 ? ' ' : oldSentence[j - 1];
        char followingChar = j + oldWord.Length < oldSentence.Length ? oldSentence[j + oldWord.Length]
                                                                     : ' ';
        // and if it's a word of its own - not a subword
        if (char.IsWhiteSpace(precedingChar) || char.IsPunctuation(precedingChar) || precedingChar == '>')
        {
          if (char.IsWhiteSpace(followingChar) || char.IsPunctuation(followingChar) || followingChar == '<')
          {
            // Then append everything up until our word we're searching for
            result += oldSentence.Substring(i, j - i);
            // and append the replacement
            result += newWord;
            // and move on - continue searching through the old sentence at the end of the word we replaced
            i = j + oldWord.Length;
            continue;
          }
        }
        // append the substring we've parsed so far (between start of sentence to end of our word) 
        result += oldSentence.Substring(i, j + oldWord.Length - i);
        // and move on - continue searching through the old sentence after the word we just checked
        i = j + oldWord.Length;
      }
      return result;
    }

    public async void ZoomTo(WordItem wordItem)
    {
      if (wordItem == null)
        return;

      var layoutView = LayoutsModule.ActiveLayoutView;
      if (layoutView?.Layout == null)
        return;

      // Selects every element linked to the word by name, so the zoom frames all of its
      // occurrences.
      layoutView.Layout.SelectElements(wordItem.AssociatedObjects.Select(e => (e as Element).Name).ToArray(), true, true);

      await ElementUtil.ZoomToSelectedElements();
    }
  }
}
