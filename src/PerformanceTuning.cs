/*
 * At start, sets Unity's target frame rate from an inspector table of settings keyed by device
 * class.
 */
using UnityEngine;
using MelriLor.Core;
using System;

public class PerformanceTuning : Singleton<PerformanceTuning> 
{
	public enum DeviceSpec
	{
		Low,
		Standard,
		High
	}

	[System.Serializable]
	public struct PerformanceSettings
	{
		public int	FrameRate;
	}

	[System.Serializable]
	public class SpecPerformanceMapping
	{
		public DeviceSpec DeviceSpec;
		public PerformanceSettings Settings;
	}

	[SerializeField]
	private SpecPerformanceMapping[] m_performanceMappings = new SpecPerformanceMapping[0];
	

	void Start()
	{
		// Apply the performance settings based on our device
		DeviceSpec currentSpec = GetCurrentDeviceSpec();
		// Array.Find returns the first entry for the spec. With no match, the frame rate is left
		// untouched.
		SpecPerformanceMapping mapping = Array.Find(m_performanceMappings, delegate(SpecPerformanceMapping m){
			return m.DeviceSpec == currentSpec;
		});
		if(mapping != null)
		{
			PerformanceSettings settings = mapping.Settings;
			Application.targetFrameRate = settings.FrameRate;
		}
	}
	
	/// <summary>
	/// Returns Standard for every device, so only the Standard mapping is ever applied.
	/// </summary>
	public DeviceSpec GetCurrentDeviceSpec()
	{
		return DeviceSpec.Standard;
	}
}
