// Stand-ins for Unity namespaces that the scripts import without using anything from them (a namespace of a
// referenced assembly exists only through a type in it).
namespace UnityEngine.Profiling
{
	static class Marker
	{
	}
}

namespace UnityEngine.SceneManagement
{
	static class Marker
	{
	}
}

namespace UnityEngine.Serialization
{
	static class Marker
	{
	}
}
