/*
 * Shows the dictionary as a paged, filterable list of words. OnScreenEntry flattens
 * DictionaryManager's entries into their Normal-classified words, sorts them by letters, and picks
 * a page size from the device spec. It then runs UpdateFilter, PopulateScreen, RefreshScreen and
 * PopulateFilter in that order. UpdateFilter rebuilds filtered_dictionary and resets paging, and
 * RefreshScreen binds the current page's slice of it to a pool of item objects. The pool starts
 * empty; Update adds one item per frame until it holds a full page, binding each one as it is
 * created.
 */
using Data;
using MelriLor.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DictionaryScreen : UISceneBase
{
	public GameObject prefab_dictionaryEntry;
	public GameObject prefab_filterEntry;
	GameObject scroll_object;
	GameObject container_object;
	List<SortedDictionaryEntry> sorted_dictionary;
	List<SortedDictionaryEntry> filtered_dictionary;
	List<GameObject> entries;
	GameObject filter_all;
	GameObject filter_new;
	GameObject filter_collected;
	GameObject filter_letter;

	private const int NumEntriesPerPage_HighSpec = 96;
	private const int NumEntriesPerPage_StandardSpec = 60;
	private const int NumEntriesPerPage_LowSpec = 36;
	/// <summary>
	/// Stays at the low-spec size until OnScreenEntry reads the device spec.
	/// </summary>
	private int num_entries_per_page = NumEntriesPerPage_LowSpec; 
	int current_page_index;
	int page_count;
	int first_entry_index;
	int last_entry_index;
	int populated_index;

	ActiveFilter active_filter;
	char filter_character;

	public bool m_DebugShowAllUnlocked = true;


	public void Awake()
	{
		scroll_object = transform.Find("ScrollRect").gameObject;
		container_object = transform.Find("ScrollRect/Content").gameObject;

		filter_all = transform.Find("Header/ButtonHolder/AllFilterButton").gameObject;
		filter_new = transform.Find("Header/ButtonHolder/NewFilterButton").gameObject;
		filter_collected = transform.Find("Header/ButtonHolder/CollectedFilterButton").gameObject;
		filter_letter = transform.Find("Header/ButtonHolder/LetterFilterButton").gameObject;
	}


	public void Update()
	{
		// entries is null before OnScreenEntry and after OnScreenExit, so no items are spawned
		// then. Only one item is created per frame, so a page fills in over several frames.
		if (entries != null && entries.Count < num_entries_per_page)
		{
			int index = entries.Count;

			GameObject entry = UnityEngine.Object.Instantiate(prefab_dictionaryEntry);
			entry.transform.SetParent(container_object.transform);
			entry.transform.localScale = new Vector3(1, 1, 1);

			entries.Add(entry);

			// The slot maps to the same word RefreshScreen would give it. Example: with 60 per
			// page, on the second page with 70 filtered words, first is 60 and last is 70. Slot 10
			// gives 70 >= 70, so it is hidden.
			if (first_entry_index + index >= last_entry_index)
			{
				entry.SetActive(false);
			}
			else
			{
				entry.SetActive(true);

				int sorted_entry_index = first_entry_index + index;
				DictionaryWordItem word_item = entry.GetComponent<DictionaryWordItem>();

				word_item.SetWord(filtered_dictionary[sorted_entry_index].entry, filtered_dictionary[sorted_entry_index].word);
				word_item.Refresh();
			}
		}
	}


	public void OnScreenEntry()
	{
		Log.Debug("DictionaryScreen OnScreenEntry");

		var dictionary = DictionaryManager.Instance.Dictionary;
		sorted_dictionary = new List<SortedDictionaryEntry>();
		foreach (DictionaryManager.DictionaryEntry entry in dictionary)
		{
			foreach (DictionaryManager.SingleWord word in entry.words)
			{
				if (word.classification == DictionaryManager.WordClassification.Normal)
				{
					sorted_dictionary.Add(new SortedDictionaryEntry(entry, word));
				}
			}
		}

		// string.CompareTo is culture-sensitive, so the order follows the current culture's
		// collation rather than raw character codes.
		sorted_dictionary.Sort(delegate (SortedDictionaryEntry i, SortedDictionaryEntry j) {
			return i.word.letters.CompareTo(j.word.letters);
		});
		// Needs at least one Normal word; with none, Count-1 is -1 and the indexer throws.
		Log.Debug("Last entry " + sorted_dictionary[sorted_dictionary.Count-1].word.letters);
		if (PerformanceTuning.Instance.GetCurrentDeviceSpec() == PerformanceTuning.DeviceSpec.High)
		{ 
			num_entries_per_page = NumEntriesPerPage_HighSpec; 
		} 
		else if (PerformanceTuning.Instance.GetCurrentDeviceSpec() == PerformanceTuning.DeviceSpec.Standard) 
		{
			num_entries_per_page = NumEntriesPerPage_StandardSpec; 
		} 
		else 
		{
			num_entries_per_page = NumEntriesPerPage_LowSpec; 
		}

		// Initialise 
		active_filter = ActiveFilter.None;

		// Order matters. UpdateFilter needs sorted_dictionary and num_entries_per_page to compute
		// page_count. PopulateScreen must create entries before RefreshScreen iterates it. At this
		// point the pool is empty, so RefreshScreen only updates the footer, header and scroll,
		// and Update binds the items as it spawns them.
		UpdateFilter();
		PopulateScreen();
		RefreshScreen();
		PopulateFilter();
	}

	public void OnScreenExit()
	{
		Log.Debug("DictionaryScreen OnScreenExit");
		// Nulling entries afterwards stops Update from spawning more items into the emptied
		// container.
		StripList();
		sorted_dictionary = null;
		filtered_dictionary = null;
		entries = null;
	}

	public void OnButton_NextPage()
	{
		// Paging wraps in both directions. The buttons are hidden whenever page_count is 1 or
		// less, so these handlers only run with at least two pages.
		current_page_index++;
		if (current_page_index >= page_count)
		{
			current_page_index = 0;
		}

		RefreshScreen();
	}

	public void OnButton_PrevPage()
	{
		current_page_index--;
		if (current_page_index < 0)
		{
			current_page_index = page_count - 1;
		}

		RefreshScreen();
	}

	void StripList()
	{
		if (scroll_object == null || container_object == null)
		{
			// Get the screen pieces
			scroll_object = transform.Find("ScrollRect").gameObject;
			container_object = transform.Find("ScrollRect/Content").gameObject;
		}

		// Delete any existing entries
		List<GameObject> children = new List<GameObject>();
		// Children are gathered into a list first and then destroyed. Destroy takes effect at the
		// end of the frame, so the container still reports them until then.
		for (int i = 0; i < container_object.transform.childCount; i++)
		{
			children.Add(container_object.transform.GetChild(i).gameObject);
		}

		foreach (GameObject child in children)
		{
			UnityEngine.Object.Destroy(child);
		}
	}

	void UpdateFilter()
	{
		// First of all get the correct words
		filtered_dictionary = new List<SortedDictionaryEntry>();
		foreach (SortedDictionaryEntry entry in sorted_dictionary)
		{
			if (active_filter == ActiveFilter.New)
			{
				// "New" keeps words that have been spelled at least once but whose definition has
				// not been viewed yet.
				if (entry.word.definition_viewed || entry.word.spell_count == 0)
				{
					continue;
				}
			}

			if (active_filter == ActiveFilter.Character)
			{
				// Matches only the first character, as an exact, case-sensitive char comparison
				// against the chosen letter.
				if (entry.word.letters.ToCharArray()[0] != filter_character)
				{
					continue;
				}
			}

			if (active_filter == ActiveFilter.Collected)
			{
				if (entry.word.spell_count == 0)
				{
					continue;
				}
			}

			filtered_dictionary.Add(entry);
		}

		// Each filter button's "on" animator flag is set from the active filter, so exactly one
		// button shows as selected.
		filter_all.GetComponent<Animator>().SetBool("on", active_filter == ActiveFilter.None);
		filter_new.GetComponent<Animator>().SetBool("on", active_filter == ActiveFilter.New);
		filter_collected.GetComponent<Animator>().SetBool("on", active_filter == ActiveFilter.Collected);
		filter_letter.GetComponent<Animator>().SetBool("on", active_filter == ActiveFilter.Character);

		if (active_filter == ActiveFilter.Character)
		{
			Text filter_text = filter_letter.transform.Find("button_off/Text").gameObject.GetComponent<Text>();
			filter_text.text = string.Format("{0}", filter_character);
		}

		// Set up the page controls
		current_page_index = 0;
		// Example: 130 words at 60 per page gives ceil(2.17) = 3 pages. An empty result gives 0
		// pages and hides the paging controls.
		page_count = Mathf.CeilToInt((float)filtered_dictionary.Count / num_entries_per_page);
	}

	void PopulateScreen()
	{
		StripList();
	
		entries = new List<GameObject>();
	}

	void RefreshScreen()
	{
		// Update the dictionary entries
		first_entry_index = current_page_index * num_entries_per_page;
		// Clamps the last page to the list length, so slots past the end are hidden instead of
		// indexing out of range.
		last_entry_index = Mathf.Min(first_entry_index + num_entries_per_page, filtered_dictionary.Count);
		populated_index = -1;

		for (int i = 0; i < num_entries_per_page; i++)
		{
			// The pool may still be filling. Slots not created yet are bound by Update when they
			// spawn, using the indices set here.
			if (i >= entries.Count)
			{
				break;
			}

			GameObject entry = entries[i];

			if ((i + first_entry_index) >= last_entry_index)
			{
				entry.SetActive(false);
			}
			else
			{
				entry.SetActive(true);

				int sorted_entry_index = first_entry_index + i;
				DictionaryWordItem word_item = entry.GetComponent<DictionaryWordItem>();

				word_item.SetWord(filtered_dictionary[sorted_entry_index].entry, filtered_dictionary[sorted_entry_index].word);
				word_item.Refresh();
			}
		}

		// Update page info
		Text page_info = transform.Find("Footer/PageInfo").gameObject.GetComponent<Text>();
		GameObject button_prev = transform.Find("Footer/PrevButton").gameObject;
		GameObject button_next = transform.Find("Footer/NextButton").gameObject;
		if (page_count <= 1)
		{
			button_prev.SetActive(false);
			button_next.SetActive(false);
			page_info.text = string.Empty;
		}
		else
		{
			button_prev.SetActive(true);
			button_next.SetActive(true);
			// The page label is one-based, for example "2/3".
			page_info.text = string.Format("{0}/{1}", current_page_index + 1, Mathf.Max(1, page_count));
		}

		// Update header info
		DictionaryManager dictionary_manager = DictionaryManager.Instance;
		int num_user_words;
		int num_locked_words;

		// The header shows overall stats from DictionaryManager and does not change with the
		// active filter.
		dictionary_manager.GetOverallStats(out num_user_words, out num_locked_words);

		int num_total_classified = num_user_words + num_locked_words;

		Text completed = transform.Find("Header/completed_amount").gameObject.GetComponent<Text>();
		completed.text = string.Format("{0}/{1}", num_user_words.ToString("N0"), num_total_classified.ToString("N0"));

		// Reset the scroll position
		container_object = transform.Find("ScrollRect/Content").gameObject;

		ScrollRect scroll_rect = scroll_object.GetComponent<ScrollRect>();
		// A vertical normalized position of 1 scrolls the list to the top after every page or
		// filter change.
		scroll_rect.verticalNormalizedPosition = 1;
		Canvas.ForceUpdateCanvases();
	}

	void PopulateFilter()
	{
		// Rebuilds the letter picker from scratch on each screen entry, with one item per
		// character of GameDefines.Alphabet.
		GameObject filter_container_object = gameObject.transform.Find("FilterPopup/Panel/ScrollRect/Content").gameObject;

		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < filter_container_object.transform.childCount; i++)
		{
			children.Add(filter_container_object.transform.GetChild(i).gameObject);
		}

		foreach (GameObject child in children)
		{
			UnityEngine.Object.Destroy(child);
		}

		string letters = GameDefines.Alphabet;
		for (int i = 0; i < letters.Length; i++)
		{
			GameObject entry = UnityEngine.Object.Instantiate(prefab_filterEntry);
			DictionaryFilterItem filter_item = entry.GetComponent<DictionaryFilterItem>();
			filter_item.SetLetter(letters.Substring(i, 1).ToCharArray()[0]);
			filter_item.Refresh();
			entry.transform.SetParent(filter_container_object.transform);
			entry.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	public void OnButton_ShowFilter()
	{
		GameObject filter_scroll_object = transform.Find("FilterPopup/Panel/ScrollRect").gameObject;
		ScrollRect scroll_rect = filter_scroll_object.GetComponent<ScrollRect>();
		scroll_rect.verticalNormalizedPosition = 1;
		Canvas.ForceUpdateCanvases();

		// The screen's own Animator moves between its filter popup and idle states through the
		// "to_filter" and "to_idle" triggers.
		GetComponent<Animator>().SetTrigger("to_filter");
	}

	public void OnButton_HideFilter()
	{
		GetComponent<Animator>().SetTrigger("to_idle");
	}

	public void OnButton_ApplyLetterFilter(char letter)
	{
		active_filter = ActiveFilter.Character;
		filter_character = letter;

		UpdateFilter();
		RefreshScreen();

		// Only the letter filter closes the popup itself, because it is applied from inside the
		// popup; the other filters come from header buttons.
		GetComponent<Animator>().SetTrigger("to_idle");
	}

	public void OnButton_ApplyNewFilter()
	{
		active_filter = ActiveFilter.New;

		UpdateFilter();
		RefreshScreen();
	}

	public void OnButton_ApplyCollectedFilter()
	{
		active_filter = ActiveFilter.Collected;

		UpdateFilter();
		RefreshScreen();
	}

	public void OnButton_ClearFilter()
	{
		active_filter = ActiveFilter.None;

		UpdateFilter();
		RefreshScreen();
	}

	/// <summary>
	/// The active filter chooses which test UpdateFilter applies; None keeps every sorted word.
	/// </summary>
	private enum ActiveFilter
	{
		None,
		New,
		Character,
		Collected
	}

	/// <summary>
	/// Pairs each word with its owning entry, so the sorted and filtered lists can hand both to
	/// DictionaryWordItem.SetWord.
	/// </summary>
	public class SortedDictionaryEntry
	{
		public DictionaryManager.DictionaryEntry entry;
		public DictionaryManager.SingleWord word;

		public SortedDictionaryEntry(DictionaryManager.DictionaryEntry new_entry, DictionaryManager.SingleWord new_word)
		{
			entry = new_entry;
			word = new_word;
		}
	}
}
