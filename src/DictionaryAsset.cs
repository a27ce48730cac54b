/*
 * Stores a list of dictionary entries as a Unity ScriptableObject asset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class DictionaryAsset : ScriptableObject
{	
    public List<DictionaryManager.DictionaryEntry> Entries = new List<DictionaryManager.DictionaryEntry>();
}
