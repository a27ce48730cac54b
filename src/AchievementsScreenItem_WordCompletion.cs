using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class to populate the achievements/challenges screen items with the correct info.
/// </summary>
public class AchievementsScreenItem_WordCompletion : AchievementsScreenItem
{
	private const int NumValuesPerLine = 4;

	private List<string> target_words; // This is a list of all of the target words

	/// <summary>
	/// This will be called when the item is being created, so we can do stuff static to this instance of the item, independent of the data it represents.
	/// </summary>
	public override void Populate()
	{
		// Do title / desc
		target_words = new List<string>();
		if(achievement_state.achievement_data.type == AchievementsManager.AchievementType.SecretCollection)
		{
            foreach (DictionaryManager.SingleWord singleWord in achievement_state.dictionary_words)
            {
                target_words.Add(singleWord.letters);
            }
        }
		else
		{
            foreach (DictionaryManager.SingleWord singleWord in achievement_state.dictionary_entry.words)
            {
                target_words.Add(singleWord.letters);
            }
        }

		// We'll only ever show up to four values in one line
		GameObject value_line_gameobject = transform.Find("Lines/ValueLine0").gameObject;
		GameObject complete_line_gameobject = transform.Find("Lines/Complete").gameObject;
		// Rounds up to fit NumValuesPerLine words per line, e.g. 9 words gives 3 lines.
		int num_value_lines = (int)Mathf.Ceil(target_words.Count / (float)NumValuesPerLine);
		List<GameObject> value_lines = new List<GameObject>();
		for(int i = 0; i < num_value_lines; ++i)
		{
			GameObject new_line = null;
			// The first line reuses the existing ValueLine0 object; the rest are clones of it.
			if(i == 0)
				new_line = value_line_gameobject;
			else
				new_line = Instantiate(value_line_gameobject);
			value_lines.Add(new_line);
			new_line.transform.SetParent(transform.Find("Lines"));
		}
		// Moves the Complete line below the last value line, so child indices below
		// num_value_lines are always value lines.
		complete_line_gameobject.transform.SetSiblingIndex(num_value_lines);

		// Resize the height as a lazy way of making the collection grid slightly small
		float num_pixels = 200 + (num_value_lines - 1) * 35;
		GetComponent<LayoutElement>().minHeight = num_pixels;
		GetComponent<LayoutElement>().preferredHeight = num_pixels;
	}

	/// <summary>
	///  This is called when the item is being shown (for instances created new or recycled).
	///  Firstly sets text appropriate to the achievement type, and then sets the tier icon appropriately.
	/// </summary>
	public override void Refresh()
	{
		int integer_data = achievement_state.achievement_data.integer_data;
		SetAchievementTextCommon(integer_data.ToString(), achievement_state.achievement_data.string_data);

		if(achievement_state.IsComplete())
		{
			Image lines_image = transform.Find("Lines").gameObject.GetComponent<Image>();
			lines_image.color = colour_bg_complete;
			GameObject complete_line_gameobject = transform.Find("Lines/Complete").gameObject;
			complete_line_gameobject.SetActive(true);
		}

		SetTierCommon();
		SetNewBadgeCommon();

		// Now to work out which words we should be showing
		List<string> collected_words = null;
		if(!achievement_state.IsComplete())
		{
			// An empty CompletionString splits into one empty entry, so no target word counts as
			// collected.
			collected_words = new List<string>(achievement_state.CompletionString.Split(','));
		}

		int num_value_lines = (int)Mathf.Ceil(target_words.Count / (float)NumValuesPerLine);
		for(int i = 0; i < num_value_lines; ++i)
		{
			// Relies on the value lines being the first children of "Lines", in order; Populate
			// puts Complete just after them.
			GameObject value_line = transform.Find("Lines").GetChild(i).gameObject;
			int target_words_index_first = i * NumValuesPerLine;
			for(int j = 0; j < NumValuesPerLine; ++j)
			{
				GameObject value_gameobject = value_line.transform.Find("Value"+j).gameObject;
				int target_words_index = target_words_index_first + j;
				if(target_words_index < target_words.Count)
				{
					value_gameobject.SetActive(true);

					Text value_text = value_gameobject.GetComponent<Text>();
					string censored_target_word = target_words[target_words_index];

					// Edgy word is always censored
					if(achievement_state.achievement_data.id == AchievementsManager.EdgyAchievementID)
					{
						censored_target_word = "****";
					}

					// This test must come before the collected_words check, because
					// collected_words stays null once complete.
					if(achievement_state.IsComplete())
					{
						value_text.color = colour_complete;
						value_text.text = censored_target_word;
					}
					else if (collected_words.Contains(target_words[target_words_index]))
					{
						value_text.color = colour_collected;
						value_text.text = censored_target_word;
					}
					else
					{
						value_text.color = colour_uncollected;
						value_text.text = "????";
					}
				}
				else
				{
					value_gameobject.SetActive(false);
				}
			}
		}
	}
}
