// Stand-in for the SDK's remote config resource (returned by RemoteConfigService.GetResource): its payload's asset bundle
// holds the asset built from the data file, with its string tables, and blank clips and sprites.
using System.Collections.Generic;
using UnityEngine;

namespace MelriLor.PCubed.Services
{
	public class RemoteConfigResource
	{
		public WWW Payload { get; private set; }

		public RemoteConfigResource(string name, ServerData.Resource resource)
		{
			MelriLor.BrandCampaign.BrandCampaignData asset = resource.BrandCampaignData;
			asset.campaign_word_spelled_audio_clip = new AudioClip();
			asset.campaign_results_music_clip = new AudioClip();
			asset.results_banner_image = new Sprite();
			asset.campaign_upsell_popup_image = new Sprite();

			GameObject tables_object = new GameObject("BrandCampaignStringTables");
			tables_object.SetActive(false);
			BrandCampaignStringTables tables = tables_object.AddComponent<BrandCampaignStringTables>();
			tables.string_tables = new List<BrandCampaignStringTable>();
			foreach (KeyValuePair<string, string> table in resource.StringTables)
			{
				tables.string_tables.Add(new BrandCampaignStringTable { language = table.Key, string_table = new TextAsset(table.Value) });
			}
			asset.brand_campaign_string_tables = tables_object;

			AssetBundle bundle = new AssetBundle();
			bundle.AddAsset(asset.GetType().Name, asset);
			Payload = new WWW("pcubed://resources/" + name);
			Payload.assetBundle = bundle;
		}
	}
}
