// Stand-in for Unity's RectTransform: plain position and size values (every GameObject's transform is one).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }

		// Corners of the rect centred on anchoredPosition with size sizeDelta: bottom-left, top-left, top-right, bottom-right.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			float half_width = sizeDelta.x / 2f;
			float half_height = sizeDelta.y / 2f;
			Vector2 centre = anchoredPosition;
			fourCornersArray[0] = new Vector3(centre.x - half_width, centre.y - half_height, 0f);
			fourCornersArray[1] = new Vector3(centre.x - half_width, centre.y + half_height, 0f);
			fourCornersArray[2] = new Vector3(centre.x + half_width, centre.y + half_height, 0f);
			fourCornersArray[3] = new Vector3(centre.x + half_width, centre.y - half_height, 0f);
		}
	}
}
