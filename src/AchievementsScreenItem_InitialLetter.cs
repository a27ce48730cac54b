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
        if (!achievement_state.IsComplete())
        {
            initialLetters = new List<string>(achievement_state.CompletionString.Split(','));
        }



        for (int rows = 0; rows < 3; ++rows)
        {
            GameObject row = transform.Find("Lines/ValueLine" + rows).gameObject;

            int baseLetter = rows * 9;
            for (int i = 0; i < 9; ++i)
            {
                GameObject line_item = row.transform.Find("Value" + i).gameObject;

                int thisLetter = baseLetter + i;
                if (thisLetter < "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Length)
                {
                    line_item.SetActive(true);

                    UnityEngine.UI.Text text = line_item.GetComponent<UnityEngine.UI.Text>();
                    string letter = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(thisLetter, 1);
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
