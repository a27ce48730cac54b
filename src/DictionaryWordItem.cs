/*
 * Drives one word slot in the dictionary list, showing either a locked placeholder or the spelled
 * word with a new-definition badge and one circle per normal word in its entry. SetWord stores the
 * entry and word, and it must come before Refresh or OnClick, which both read them. Refresh
 * rebuilds the visuals from that data. OnClick opens the definition popup for spelled words and,
 * on the first view, saves the viewed flag and refreshes to hide the badge.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DictionaryWordItem : MonoBehaviour
{
	DictionaryManager.DictionaryEntry current_entry;
	DictionaryManager.SingleWord current_word;

	public void Refresh()
	{
		GameObject wordOff = transform.Find("WordOff").gameObject;
		GameObject wordOn = transform.Find("WordOn").gameObject;

		// A word counts as unlocked once it has been spelled at least once; otherwise only the
		// placeholder shows.
		if (current_word.spell_count > 0)
		{
			wordOff.SetActive(false);
			wordOn.SetActive(true);

			Text text = wordOn.transform.Find("Text").gameObject.GetComponent<Text>();
			text.text = current_word.letters;

			GameObject new_badge = wordOn.transform.Find("NewBadge").gameObject;
			if (current_word.definition_viewed == false)
			{
				new_badge.SetActive(true);
			}
			else
			{
				new_badge.SetActive(false);
			}


			// Count the number of words including the word itself
			int num_words = current_entry.GetWordCountNormal();

			GameObject circleHolderSingle = wordOn.transform.Find("CircleHolderSingle").gameObject;
			GameObject circleHolderDouble = wordOn.transform.Find("CircleHolderDouble").gameObject;

			List<GameObject> circles = new List<GameObject>();

			// Up to three words fit on one line of three circles; four or more use the two-line
			// holder with six circles.
			if (num_words > 3)
			{
				circleHolderSingle.SetActive(false);
				circleHolderDouble.SetActive(true);

				circles.Add(circleHolderDouble.transform.Find("TopLine/Circle0").gameObject);
				circles.Add(circleHolderDouble.transform.Find("TopLine/Circle1").gameObject);
				circles.Add(circleHolderDouble.transform.Find("TopLine/Circle2").gameObject);

				circles.Add(circleHolderDouble.transform.Find("BottomLine/Circle0").gameObject);
				circles.Add(circleHolderDouble.transform.Find("BottomLine/Circle1").gameObject);
				circles.Add(circleHolderDouble.transform.Find("BottomLine/Circle2").gameObject);
			}
			else
			{
				circleHolderSingle.SetActive(true);
				circleHolderDouble.SetActive(false);

				circles.Add(circleHolderSingle.transform.Find("Circle0").gameObject);
				circles.Add(circleHolderSingle.transform.Find("Circle1").gameObject);
				circles.Add(circleHolderSingle.transform.Find("Circle2").gameObject);
			}

			// Populate spelling circles
			int circle_count = 0;

			// Include original word
			foreach (DictionaryManager.SingleWord item in current_entry.words)
			{
				// Only Normal words get circles. For example, two Normal words with the first
				// spelled give Circle0 filled, Circle1 empty and Circle2 hidden by the loop below.
				// More Normal words than circles in the chosen holder would index past the list
				// and throw.
				if (item.classification != DictionaryManager.WordClassification.Normal)
				{
					continue;
				}

				GameObject circle = circles[circle_count];
				GameObject empty = circle.transform.Find("Empty").gameObject;
				GameObject filled = circle.transform.Find("Filled").gameObject;

				if (item.spell_count > 0)
				{
					empty.SetActive(false);
					filled.SetActive(true);
				}
				else
				{
					empty.SetActive(true);
					filled.SetActive(false);
				}

				++circle_count;
			}

			// Skip any left over spelling circles
			for (int i = circle_count; i < circles.Count; ++i)
			{
				GameObject circle = circles[i];
				circle.SetActive(false);
			}
		}
		else
		{
			wordOn.SetActive(false);
			wordOff.SetActive(true);
		}
	}

	public void OnClick()
	{
		// Locked words ignore clicks, so the popup opens only for words already spelled.
		if (current_word.spell_count > 0)
		{
			AudioController.Instance.PlayMenuButtonClick();

			DefinitionPopup definition_popup = UIController.Instance.transform.Find("Menu/DefinitionPopup").gameObject.GetComponent<DefinitionPopup>();
			definition_popup.SetEntry(current_entry, current_word);
			UIController.Instance.SetMainFlowTrigger("to_definitionPopup");

			// The flag is saved and the item redrawn only on the first view, so later clicks cause
			// no save.
			if (current_word.definition_viewed == false)
			{
				current_word.definition_viewed = true;

				DictionaryManager.Instance.Save();
				Refresh();
			}
		}
	}

	public void SetWord(DictionaryManager.DictionaryEntry entry, DictionaryManager.SingleWord word)
	{
		current_entry = entry;
		current_word = word;
	}
}
