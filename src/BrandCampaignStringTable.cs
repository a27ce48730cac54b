/*
 * Pairs a language name with a string table text asset, and holds a list of these pairs on a
 * component.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BrandCampaignStringTable
{
	public string language;
	public TextAsset string_table;
}


public class BrandCampaignStringTables : MonoBehaviour
{
	public List< BrandCampaignStringTable > string_tables;
}
