/*
 * Displays an initial-letter achievement as a grid of alphabet letters, 3 rows of 9 slots,
 * colouring each letter by whether it has been collected. After refreshing the shared title, stars
 * and badge, it takes the collected letters from the state's comma-separated completion string and
 * shows the whole grid dimmed and green-backed once the state is complete.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsScreenItem_InitialLetter : AchievementsScreenItem
{
    #region Methods

    public override void Populate()
    {
        
    }

    public override void Refresh()
    {
        SetAchievementTextCommon(string.Empty, string.Empty);
        SetTierCommon();
        SetNewBadgeCommon();



        List<string> initialLetters = null;
        // The list is only built while the state is incomplete; when complete it stays null, but
        // the complete branch below is always tested first, so it is never read.
        if (!achievement_state.IsComplete())
        {
            initialLetters = new List<string>(achievement_state.CompletionString.Split(','));
        }



        for (int rowIndex = 0; rowIndex < 3; ++rowIndex)
        {
            GameObject row = transform.Find("Lines/ValueLine" + rowIndex).gameObject;

            // Slots map to alphabet positions row by row. With a 26-letter alphabet, row 2, slot 8
            // is index 26 and is hidden.
            int firstLetterIndex = rowIndex * 9;
            for (int i = 0; i < 9; ++i)
            {
                GameObject line_item = row.transform.Find("Value" + i).gameObject;

                int letterIndex = firstLetterIndex + i;
                if (letterIndex < GameDefines.Alphabet.Length)
                {
                    line_item.SetActive(true);

                    UnityEngine.UI.Text text = line_item.GetComponent<UnityEngine.UI.Text>();
                    string letter = GameDefines.Alphabet.Substring(letterIndex, 1);
                    text.text = letter;

                    if (achievement_state.IsComplete())
                    {
                        text.color = colour_complete;
                    }
                    else if (initialLetters.Contains(letter))
                    {
                        text.color = colour_collected;
                    }
                    else
                    {
                        text.color = colour_uncollected;
                    }
                }
                else
                {
                    line_item.SetActive(false);
                }
            }
        }

        // Marks the whole grid as complete; nothing here turns the check back off or restores the
        // background colour.
        if (achievement_state.IsComplete())
        {
            UnityEngine.UI.Image background = transform.Find("Lines").gameObject.GetComponent<UnityEngine.UI.Image>();
            background.color = colour_bg_complete;

            GameObject check = transform.Find("Lines/Complete").gameObject;
            check.SetActive(true);
        }
    }

    #endregion
}
