using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Device authentication whose device fields are all given at once, so none can be left out.
	/// </summary>
	public class ModifiedDeviceAuthenticationRequest : GSTypedRequest<ModifiedDeviceAuthenticationRequest, AuthenticationResponse>
	{
		public ModifiedDeviceAuthenticationRequest(string deviceId, string deviceOS, string deviceType, string operatingSystem) : base("DeviceAuthenticationRequest")
		{
			request.AddString("deviceId", deviceId);
			request.AddString("deviceOS", deviceOS);
			request.AddString("deviceModel", deviceType);
			request.AddString("operatingSystem", operatingSystem);
		}

		public ModifiedDeviceAuthenticationRequest SetSegments(GSRequestData segments)
		{
			request.AddObject("segments", segments);
			return this;
		}
	}
}
