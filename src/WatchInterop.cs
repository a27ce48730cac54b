/*
 * Answers every watch query with zero games and an empty string; clearing does nothing.
 */
using UnityEngine;

public class WatchInterop : Singleton<WatchInterop>
{
	public int GetNumWatchGames()
	{
		return 0;
	}
	
	public string GetWatchGameString( int index )
	{
		return string.Empty;
	}
	
	public void ClearWatchGames()
	{
	}
}
