/*
 * Serializable record of a game's score, time, bonus and combo totals, with a list of entries each
 * pairing a word with its spell time.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class WatchGameRecordEntry
{
	public string word;
	public float spell_time;
	
	public WatchGameRecordEntry()
	{
		word = string.Empty;
		spell_time = 0.0f;
	}
	
	public WatchGameRecordEntry( string new_word, float new_spell_time )
	{
		word = new_word;
		spell_time = new_spell_time;
	}
}

[System.Serializable]
public class WatchGameRecord
{
	public int score;
	public float play_time;
	public int bonus_points;
	public int best_speed_combo;
	public List< WatchGameRecordEntry > entries = new List< WatchGameRecordEntry >();
	
	public WatchGameRecord()
	{
		score = 0;
		play_time = 0.0f;
		bonus_points = 0;
		best_speed_combo = 0;
		// Replaces the list from the field initializer, so each new record starts with no entries.
		entries = new List< WatchGameRecordEntry >();
	}
}
