using System.Collections.Generic;
using UnityEngine;

// One game's record: the words solved with their times, the misspelled attempts, the game time and the new words.
public class GameStatsTracker : Singleton<GameStatsTracker>
{
	const float QuickSpellTime = 1.0f;

	public class WordTiming
	{
		public string word;
		public float time;
	}

	// Solved words in the order spelled, with the dictionary word each one is (same index).
	// The tutorial's word has time -1: it is not timed.
	List<WordTiming> words_solved = new List<WordTiming>();
	List<DictionaryManager.SingleWord> dictionary_words_solved = new List<DictionaryManager.SingleWord>();
	List<string> misspells = new List<string>();
	List<string> new_words_solved = new List<string>();
	float start_time;
	float end_time;

	public void Reset()
	{
		words_solved.Clear();
		dictionary_words_solved.Clear();
		misspells.Clear();
		new_words_solved.Clear();
		start_time = 0.0f;
		end_time = 0.0f;
	}

	public void StartGame()
	{
		start_time = Time.time;
	}

	public void EndGame()
	{
		end_time = Time.time;
	}

	// Collects the game's solved words in the dictionary: each spelling counts once in its word's spell_count,
	// and a word spelled for the first time is one of the game's new words.
	public void FinaliseGame()
	{
		new_words_solved.Clear();
		foreach (DictionaryManager.SingleWord word in dictionary_words_solved)
		{
			if (word.spell_count == 0)
			{
				new_words_solved.Add(word.letters);
			}
			++word.spell_count;
		}
	}

	// attempts: every word tried on this entry; when solved, the last one is the word spelled.
	public void AddEntry(DictionaryManager.DictionaryEntry entry, float time, List<string> attempts, bool solved)
	{
		int misspell_count = solved ? attempts.Count - 1 : attempts.Count;
		misspells.AddRange(attempts.GetRange(0, misspell_count));

		if (solved)
		{
			string spelled = attempts[attempts.Count - 1];
			words_solved.Add(new WordTiming { word = spelled, time = time });
			dictionary_words_solved.Add(entry.words.Find(word => word.letters == spelled));
		}
	}

	public float GetGameTime()
	{
		return end_time - start_time;
	}

	public int GetWordsSolvedCount()
	{
		return words_solved.Count;
	}

	public int GetWordsSpelledQuicklyCount()
	{
		return words_solved.FindAll(timing => timing.time >= 0.0f && timing.time < QuickSpellTime).Count;
	}

	// Average time of the timed words solved; 0 when there are none.
	public float GetAverageSolveTime()
	{
		List<WordTiming> timed = words_solved.FindAll(timing => timing.time >= 0.0f);
		if (timed.Count == 0)
		{
			return 0.0f;
		}

		float total = 0.0f;
		foreach (WordTiming timing in timed)
		{
			total += timing.time;
		}
		return total / timed.Count;
	}

	public int GetMisspells()
	{
		return misspells.Count;
	}

	public List<string> GetMisspellsList(int max_count)
	{
		return misspells.GetRange(0, Mathf.Min(max_count, misspells.Count));
	}

	// The solved words in the order spelled.
	public List<WordTiming> GetWordsSolvedList()
	{
		return words_solved;
	}

	// The solved words, slowest first (the untimed tutorial word last).
	public List<WordTiming> GetWorstWords(int max_count)
	{
		List<WordTiming> sorted = new List<WordTiming>(words_solved);
		sorted.Sort((a, b) => b.time.CompareTo(a.time));
		return sorted.GetRange(0, Mathf.Min(max_count, sorted.Count));
	}

	public List<WordTiming> GetRandomWords(int max_count)
	{
		List<WordTiming> remaining = new List<WordTiming>(words_solved);
		List<WordTiming> picked = new List<WordTiming>();
		while (picked.Count < max_count && remaining.Count > 0)
		{
			int index = Random.Range(0, remaining.Count);
			picked.Add(remaining[index]);
			remaining.RemoveAt(index);
		}
		return picked;
	}

	// The words spelled for the first time in this game (known once the game is finalised).
	public List<string> GetNewWordsSolved()
	{
		return new_words_solved;
	}
}
