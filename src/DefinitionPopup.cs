/*
 * Popup showing a word's letters, definition and example sentence, with the word highlighted
 * inside the example, plus a grid of the entry's other normal words. SetEntry must be called
 * before the screen opens. OnScreenEntry then builds one grid item per eligible word, and Refresh
 * fills the text and binds each item to its word. ChangeWord, reached from a clicked grid item,
 * swaps the shown word without rebuilding the grid, and exiting destroys the grid items.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class DefinitionPopup : UISceneBase
{
    private GameObject word_container;

    private DictionaryManager.DictionaryEntry current_entry;

    private DictionaryManager.SingleWord current_word;

    public GameObject prefab_definitionWordItem;

    private List<GameObject> other_words;

    public void Awake()
    {
        word_container = base.transform.Find("Panel/OtherWordsContainer").gameObject;
    }

	public void SetEntry(DictionaryManager.DictionaryEntry entry, DictionaryManager.SingleWord word)
	{
        current_entry = entry;
        current_word = word;
	}

    void StripGrid()
    {
        // Looks the container up again when Awake has not set it.
        if (word_container == null)
        {
            word_container = base.transform.Find("Panel/OtherWordsContainer").gameObject;
        }

        List<GameObject> to_destroy = new List<GameObject>();

        for (int i = 0; i < word_container.transform.childCount; i ++)
        {
            // We don't want to destroy it immediately in case it breaks 
            // the enumerator, so we add it to list
            to_destroy.Add(word_container.transform.GetChild(i).gameObject);
        }

        foreach (GameObject child in to_destroy)
        {
            Destroy(child);
        }

        other_words = null;
    }

	public void OnScreenEntry()
	{
        Populate();
		Refresh();
	}

    public void OnScreenExit()
    {
        StripGrid();
    }

    void Populate()
    {
        StripGrid();

        // Items are created in the same order and with the same two filters that Refresh later
        // uses to index other_words; if the filters diverge, Refresh can bind the wrong item or
        // index past the list.
        other_words = new List<GameObject>();

        foreach (DictionaryManager.SingleWord word in current_entry.words)
        {
            if (word == current_word)
            {
                continue;
            }

            if (word.classification != DictionaryManager.WordClassification.Normal)
            {
                continue;
            }

            // We do spell_count handling in DefinitionWordItem instead because
            // if word is collected, but not spelled, we still have to show it
            // as uncollected for current entry in the dictionary

            GameObject word_object = Instantiate(prefab_definitionWordItem);
            word_object.transform.SetParent(word_container.transform);
            // Resets scale after reparenting, since SetParent keeps world scale by default and can
            // leave the item scaled by the container.
            word_object.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            other_words.Add(word_object);
        }

        GameObject title = base.transform.Find("Panel/OtherWordsTitle").gameObject;
        if (other_words.Count == 0)
        {
            // Hide title if no related words
            title.SetActive(false);
        }
        else
        {
            title.SetActive(true);
        }
    }

    void Refresh()
    {
		GameObject word_text_object = base.transform.Find("Panel/Word").gameObject;
		Text word_text = word_text_object.GetComponent<Text>();

		word_text.text = current_word.letters;

		GameObject definition_text_object = base.transform.Find("Panel/Definition").gameObject;
		Text definition_text = definition_text_object.GetComponent<Text>();

		definition_text.text = current_word.definition;

		// Highlight the word in the example

		GameObject example_text_object = base.transform.Find("Panel/Example").gameObject;
		Text example_text = example_text_object.GetComponent<Text>();

		string example = current_word.example;

		// Whole-word, case-insensitive match of the word's letters, so "cat" matches "Cat" but not
		// "catalog".
		Regex bold_word = new Regex(String.Format(@"\b{0}\b", current_word.letters), RegexOptions.IgnoreCase);

		// Opening a definition marks it seen and saves at once, which clears the NewBadge on its
		// grid item.
		if (!current_word.definition_viewed)
		{
			current_word.definition_viewed = true;		
			Singleton<DictionaryManager>.Instance.Save();
		}

		string boldleft = "<color=black>";
		string boldright = "</color>";

		Match m = bold_word.Match(example);
		// Example: in "A cat sat", "cat" matches at 2. The 13-character opening tag goes in at 2
		// and the 8-character closing tag at 2+13+3=18. The next search starts at 2+13+3+8=26,
		// just past the inserted markup, so the same occurrence is not matched again.
		while (m.Success)
		{
			example = example.Insert(m.Index, boldleft);
			example = example.Insert(m.Index + boldleft.Length + current_word.letters.Length, boldright);

			// Match must start from the end of new text
			m = bold_word.Match(example, m.Index + boldleft.Length + current_word.letters.Length + boldright.Length);
		}

		example_text.text = example;

        int i = 0;
        foreach (DictionaryManager.SingleWord word in current_entry.words)
        {
            if (word == current_word)
            {
                continue;
            }

            if (word.classification != DictionaryManager.WordClassification.Normal)
            {
                continue;
            }

            // i counts only words that pass the filters; because the skipped word is whichever is
            // current, after ChangeWord the clicked word leaves the grid and a normal previous
            // word takes its slot.
            GameObject word_object = other_words[i];

            DefinitionWordItem word_item = word_object.GetComponent<DefinitionWordItem>();
            word_item.SetWord(word);
            word_item.Refresh();

            i += 1;
        }
    }

    public void ChangeWord(DictionaryManager.SingleWord new_word)
    {
        current_word = new_word;
        Refresh();
    }
}
