using UnityEngine;
using UnityEngine.UI;
using Data;

// Writes the translated, formatted text of its key into the Text on its object, and again when the language changes.
public class UILocalise : MonoBehaviour
{
	private object[] args;
	private string localised_language;

	public string Key { get; set; }

	public void SetKey(string new_key)
	{
		SetKeyWithArgs(new_key);
	}

	public void SetKeyWithArgs(string new_key, params object[] new_args)
	{
		Key = new_key;
		args = new_args;
		OnLocalize();
	}

	public void OnLocalize()
	{
		StringTableData string_table = Database.Instance.GetData<StringTableData>();
		string text = string_table.Translate(Key);
		if (args != null && args.Length > 0)
		{
			text = string.Format(text, args);
		}
		GetComponent<Text>().text = text;
		localised_language = string_table.GetCurrentLanguage();
	}

	void Update()
	{
		if (Key != null && localised_language != Database.Instance.GetData<StringTableData>().GetCurrentLanguage())
		{
			OnLocalize();
		}
	}
}
