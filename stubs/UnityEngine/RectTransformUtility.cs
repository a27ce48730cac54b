// Stand-in for Unity's RectTransformUtility: screen points are the rects' own plain values (no canvas maths).
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 centre = rect.anchoredPosition;
			Vector2 size = rect.sizeDelta;
			return System.Math.Abs(screenPoint.x - centre.x) <= size.x / 2f && System.Math.Abs(screenPoint.y - centre.y) <= size.y / 2f;
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return new Vector2(worldPoint.x, worldPoint.y);
		}
	}
}
