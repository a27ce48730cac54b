// Stand-in for Unity UI's Graphic: holds its colour.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}
}
