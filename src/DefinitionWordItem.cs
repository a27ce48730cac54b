/*
 * Grid item for one word in the definition popup. It stays blank until the word has been spelled
 * at least once, then shows its letters and a new badge while the definition is unviewed. SetWord
 * must come before Refresh or OnClick. Clicking a spelled word switches the popup found under
 * UIController to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefinitionWordItem : MonoBehaviour
{
    DictionaryManager.SingleWord current_word;

    public void Refresh()
    {
        GameObject unspelledObject = base.transform.Find("Empty").gameObject;
        GameObject spelledObject = base.transform.Find("Full").gameObject;

        // Only spell_count decides, so a collected but unspelled word stays blank here.
        if (current_word.spell_count > 0)
        {
            unspelledObject.SetActive(false);
            spelledObject.SetActive(true);  

            GameObject wordObject = spelledObject.transform.Find("Word").gameObject;
            Text wordText = wordObject.GetComponent<Text>();

            wordText.text = current_word.letters;

            GameObject badgeObject = spelledObject.transform.Find("NewBadge").gameObject;
            if (!current_word.definition_viewed)
            {
                badgeObject.SetActive(true);
            }
            else
            {
                badgeObject.SetActive(false);
            }
        }
        else
        {
            unspelledObject.SetActive(true);
            spelledObject.SetActive(false);   
        }
    }

    public void OnClick()
    {
        // Clicks on unspelled items are ignored, without even the click sound.
        if (current_word.spell_count > 0)
        {
            Singleton<AudioController>.Instance.PlayMenuButtonClick();

            DefinitionPopup popup = Singleton<UIController>.Instance.transform.Find("Menu/DefinitionPopup").gameObject.GetComponent<DefinitionPopup>();

            popup.ChangeWord(current_word);
        }
    }

    public void SetWord(DictionaryManager.SingleWord word)
    {
        current_word = word;
    }
}
