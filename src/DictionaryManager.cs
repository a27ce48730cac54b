using System;
using System.Collections.Generic;
using UnityEngine;
using MelriLor.Core;
using MelriLor.Core.Storage;

public class DictionaryManager : Singleton<DictionaryManager>
{
	// Normal words are listed and counted; Hidden (edgy) ones are playable but never listed.
	public enum WordClassification
	{
		Normal,
		Hidden
	}

	[Serializable]
	public class SingleWord
	{
		public string letters;
		public WordClassification classification;
		public string category = "";
		public string definition;
		public string example;

		// progress, kept in the profile
		public int spell_count;
		public bool definition_viewed;
	}

	// Four letters and every word they spell, least obscure first; difficulty is the pool (0 to 4) it is picked from.
	[Serializable]
	public class DictionaryEntry
	{
		public string letters;
		public int difficulty;
		public List<SingleWord> words = new List<SingleWord>();

		public int GetWordCountNormal()
		{
			return words.FindAll(word => word.classification == WordClassification.Normal).Count;
		}

		public bool ContainsUnlocked()
		{
			return words.Exists(word => word.spell_count > 0);
		}

		public SingleWord GetLeastObscureWordNonEdgy()
		{
			return words.Find(word => word.classification == WordClassification.Normal);
		}
	}

	// Profile keys: one pair a word, e.g. d:PLAY_s (spell count) and d:PLAY_v (definition viewed).
	const string ProfileKey_SpellCount = "d:{0}_s";
	const string ProfileKey_DefinitionViewed = "d:{0}_v";

	public event Action EventDictionaryReloadedEvent;

	List<DictionaryEntry> dictionary = new List<DictionaryEntry>();

	// The entries not yet picked in the current game.
	List<DictionaryEntry> unused_entries = new List<DictionaryEntry>();

	public List<DictionaryEntry> Dictionary
	{
		get { return dictionary; }
	}

	// The remote config resource version the dictionary was loaded with.
	public string CurrentRemoteConfigVersion { get; private set; }

	// Loads the dictionary data, then each word's progress from the profile.
	public void Initialise()
	{
		TextAsset asset = Resources.Load("dictionary") as TextAsset;
		dictionary = JSON.Deserialise<DictionaryAsset>(asset.text).Entries;
		CurrentRemoteConfigVersion = RemoteConfigSettings.Instance.CurrentRemoteConfigResourceVersion;

		foreach (DictionaryEntry entry in dictionary)
		{
			foreach (SingleWord word in entry.words)
			{
				word.spell_count = (int)KeyValueStorage.GetValue(string.Format(ProfileKey_SpellCount, word.letters), 0);
				word.definition_viewed = (bool)KeyValueStorage.GetValue(string.Format(ProfileKey_DefinitionViewed, word.letters), false);
			}
		}

		Log.Debug("DictionaryManager loaded " + dictionary.Count + " entries");
	}

	// Reloads the data for the current remote config, keeping the progress.
	public void ReloadDictionaryWithConfig()
	{
		Save();
		Initialise();

		if (EventDictionaryReloadedEvent != null)
		{
			EventDictionaryReloadedEvent();
		}
	}

	// Writes every word's progress and saves the profile (the definition popup and the dictionary call this alone).
	public void Save()
	{
		foreach (DictionaryEntry entry in dictionary)
		{
			foreach (SingleWord word in entry.words)
			{
				KeyValueStorage.SetValue(string.Format(ProfileKey_SpellCount, word.letters), word.spell_count);
				KeyValueStorage.SetValue(string.Format(ProfileKey_DefinitionViewed, word.letters), word.definition_viewed);
			}
		}

		KeyValueStorage.Flush();
	}

	// A game begins with every entry unused.
	public void StartGameMode(GameDefines.EGameMode game_mode)
	{
		unused_entries = new List<DictionaryEntry>(dictionary);
	}

	// The game is over: no entry is picked until the next game starts.
	public void OnGameEnd()
	{
		unused_entries.Clear();
	}

	// Takes a random unused entry of pools pool_min to pool_max, refilling those pools when all are used.
	public DictionaryEntry GetDictionaryEntry(int pool_min, int pool_max, out int pool_size)
	{
		Predicate<DictionaryEntry> in_pools = entry => entry.difficulty >= pool_min && entry.difficulty <= pool_max;

		List<DictionaryEntry> pool = unused_entries.FindAll(in_pools);
		if (pool.Count == 0)
		{
			pool = dictionary.FindAll(in_pools);
			unused_entries.AddRange(pool);
		}

		pool_size = pool.Count;

		DictionaryEntry picked = pool[UnityEngine.Random.Range(0, pool.Count)];
		unused_entries.Remove(picked);
		return picked;
	}

	public DictionaryEntry GetSpecificDictionaryEntry(string letters)
	{
		return dictionary.Find(entry => entry.letters == letters);
	}

	// The unused entry with these letters, taken out of the game's set; null when the game has used it.
	public DictionaryEntry GetSpecificActiveDictionaryEntry(string letters)
	{
		DictionaryEntry found = unused_entries.Find(entry => entry.letters == letters);
		unused_entries.Remove(found);
		return found;
	}

	public List<SingleWord> GetAllWordsInCategory(string category)
	{
		List<SingleWord> words = new List<SingleWord>();
		foreach (DictionaryEntry entry in dictionary)
		{
			words.AddRange(entry.words.FindAll(word => word.category == category));
		}
		return words;
	}

	// Collected normal words as a fraction of all normal words.
	public float GetCompletion()
	{
		int collected_words;
		int uncollected_words;
		GetOverallStats(out collected_words, out uncollected_words);
		return (float)collected_words / (collected_words + uncollected_words);
	}

	// Counts the normal words spelled at least once and those never spelled.
	public void GetOverallStats(out int collected_words, out int uncollected_words)
	{
		collected_words = 0;
		uncollected_words = 0;
		foreach (DictionaryEntry entry in dictionary)
		{
			foreach (SingleWord word in entry.words)
			{
				if (word.classification != WordClassification.Normal)
				{
					continue;
				}

				if (word.spell_count > 0)
				{
					++collected_words;
				}
				else
				{
					++uncollected_words;
				}
			}
		}
	}

	// True when a listed word is collected but its definition not yet viewed (the dictionary's "new" badge).
	public bool GetAnyNewWords()
	{
		foreach (DictionaryEntry entry in dictionary)
		{
			if (entry.words.Exists(word => word.classification == WordClassification.Normal && word.spell_count > 0 && !word.definition_viewed))
			{
				return true;
			}
		}
		return false;
	}

	public void DebugCollectAllWords()
	{
		foreach (SingleWord word in GetUncollectedWords())
		{
			word.spell_count = 1;
		}
	}

	public void DebugCollectRandomWords(int amount)
	{
		List<SingleWord> uncollected = GetUncollectedWords();
		for (int i = 0; i < amount && uncollected.Count > 0; ++i)
		{
			int index = UnityEngine.Random.Range(0, uncollected.Count);
			uncollected[index].spell_count = 1;
			uncollected.RemoveAt(index);
		}
	}

	List<SingleWord> GetUncollectedWords()
	{
		List<SingleWord> words = new List<SingleWord>();
		foreach (DictionaryEntry entry in dictionary)
		{
			words.AddRange(entry.words.FindAll(word => word.spell_count == 0));
		}
		return words;
	}
}
