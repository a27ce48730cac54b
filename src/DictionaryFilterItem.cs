/*
 * Shows one letter and applies it as a dictionary filter: SetLetter stores the character, Refresh
 * writes it to the child Text, and OnClick plays a click and hands the letter to the dictionary
 * screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DictionaryFilterItem : MonoBehaviour
{
    char current_letter;

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Call Refresh afterwards to show the new letter on the label.
    /// </summary>
    public void SetLetter(char letter)
    {
        current_letter = letter;
    }

    public void Refresh()
    {
        GameObject textObject = base.transform.Find("Text").gameObject;
        Text t = textObject.GetComponent<Text>();

        t.text = String.Format("{0}", current_letter);
    }

    public void OnClick()
    {
        Singleton<AudioController>.Instance.PlayMenuButtonClick();
        DictionaryScreen dictscreen = Singleton<UIController>.Instance.transform.Find("Menu/Dictionary").gameObject.GetComponent<DictionaryScreen>();

        dictscreen.OnButton_ApplyLetterFilter(current_letter);
    }
}
