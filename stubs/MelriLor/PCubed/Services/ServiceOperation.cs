// Stand-in for the SDK's pending server request (returned by RemoteConfigService.DownloadConfigPayloads).
using System.Collections;

namespace MelriLor.PCubed.Services
{
	public class ServiceOperation
	{
		public bool IsSuccessful { get; internal set; }

		public IEnumerator Wait()
		{
			while (!IsSuccessful)
			{
				yield return null;
			}
		}
	}
}
