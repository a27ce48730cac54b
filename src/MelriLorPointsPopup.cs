using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using MelriLor.Core;

public class MelriLorPointsPopup : MonoBehaviour
{
    public UILocalise title;
    public Image large_image;
    public GameObject pikpokpoints_image;
    public GameObject small_bubble;
    public GameObject large_bubble;
    public List<UILocalise> bubble_text;
    public List<UILocalise> word_subtext;
    public GameObject pikpokpoints_logo;

    public void SetLargeImage(Sprite image)
    {
        if (large_image != null)
        {
            large_image.sprite = image;
            large_image.gameObject.SetActive(image != null);

            if (image != null)
            {
                SetMelriLorPointsImageVisible(false);
            }
        }
    }

    public void SetMelriLorPointsImageVisible(bool visible)
    {
        if (pikpokpoints_image != null)
        {
            pikpokpoints_image.SetActive(visible);
        }
    }

    public void SetTitle(string title_key)
    {
        if (title != null)
        {
            title.SetKey(title_key);
        }
    }

    public void SetBubbleText(string text_key, string format_param, bool show_large_bubble)
    {
        if (bubble_text == null) return;

        foreach (var bt in bubble_text)
        {
            if (bt != null)
            {
                bt.SetKeyWithArgs(text_key, new object[] { format_param });
            }
        }

        small_bubble.SetActive(!show_large_bubble);
        large_bubble.SetActive(show_large_bubble);
    }

    public void SetWordSubText(string text_key, string format_param)
    {
		if (word_subtext != null) 
		{
			foreach (var wst in word_subtext) 
			{
				if (wst != null) 
				{
					wst.SetKeyWithArgs (text_key, new[]{ format_param });
				}
			}
		}
    }

    public void SetExampleWord(string word)
    {
        List<List<Text>> letter_texts = new List<List<Text>>();

        for (int i = 0; i < 4; i++)
        {
            List<Text> texts = new List<Text>();
            texts.Add(gameObject.transform.Find(string.Format("ClueHolder/LetterHolder/Letter{0}/Text", (i + 1).ToString("D2"))).gameObject.GetComponent<Text>());
            texts.Add(gameObject.transform.Find(string.Format("ClueHolderLarge/LetterHolder/Letter{0}/Text", (i + 1).ToString("D2"))).gameObject.GetComponent<Text>());
            letter_texts.Add(texts);
        }

        for (int i = 0; i < letter_texts.Count; i++)
        {
            foreach (var t in letter_texts[i])
            {
                if (t != null)
                {
                    t.text = "" + word[i];
                }
            }
        }
    }

    public void SetMelriLorPointsSmallLogoVisible(bool visible)
    {
        if (pikpokpoints_logo != null)
        {
            pikpokpoints_logo.SetActive(visible);
        }
    }

    public void LaunchPopup()
    {
        gameObject.SetActive(true);
    }

}
