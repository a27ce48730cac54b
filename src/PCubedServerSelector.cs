/*
 * On start, connects the PCubedManager on the same object using the production connection config
 * set in the inspector.
 */
using UnityEngine;
using static GameDefines;
using MelriLor.PCubed;

[RequireComponent(typeof(PCubedManager))]
public class PCubedServerSelector : MonoBehaviour
{
	[SerializeField]
	private ConnectionConfig m_productionServer;
	
	[SerializeField]
	private ConnectionConfig m_qaServer;
	

	void Start()
	{
		GetComponent<PCubedManager>().Connect(m_productionServer);
	}
}
