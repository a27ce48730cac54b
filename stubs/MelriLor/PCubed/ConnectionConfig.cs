// Stand-in for the SDK's game server connection settings (MelriLor.PCubed.ConnectionConfig): the stand-in server needs none.
using UnityEngine;

namespace MelriLor.PCubed
{
	public class ConnectionConfig : ScriptableObject
	{
	}
}
