// Stand-in for the GameSparks SDK's typed requests: a request is its data (with "@class" naming the
// request kind); Send hands it to the stand-in backend (GSBackend), which answers on the next frame.
using System;
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Core
{
	public class GSTypedRequest<TRequest, TResponse>
		where TRequest : GSTypedRequest<TRequest, TResponse>
		where TResponse : GSTypedResponse
	{
		protected GSRequestData request = new GSRequestData();

		public GSTypedRequest(string requestType) { request.AddString("@class", requestType); }

		public GSRequestData RequestData { get { return request; } }

		public TRequest SetScriptData(GSRequestData scriptData) { request.AddObject("scriptData", scriptData); return (TRequest)this; }
		public TRequest SetDurable(bool durable) { request.AddBoolean("durable", durable); return (TRequest)this; }
		public TRequest SetRequestTimeoutSeconds(int timeoutSeconds) { return (TRequest)this; }

		[Obsolete("Use Send(success, error)")]
		public void Send(Action<TResponse> callback) { GSBackend.Send(request, Make, callback, callback); }

		public void Send(Action<TResponse> successCallback, Action<TResponse> errorCallback)
		{
			GSBackend.Send(request, Make, successCallback, errorCallback);
		}

		static TResponse Make(GSData data)
		{
			TResponse response = (TResponse)Activator.CreateInstance(typeof(TResponse), true);
			response.SetBaseData(data);
			return response;
		}
	}
}

namespace GameSparks.Api.Requests
{
	public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
	{
		public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest") { }
		public DeviceAuthenticationRequest SetDeviceId(string deviceId) { request.AddString("deviceId", deviceId); return this; }
		public DeviceAuthenticationRequest SetDeviceModel(string deviceModel) { request.AddString("deviceModel", deviceModel); return this; }
		public DeviceAuthenticationRequest SetDeviceName(string deviceName) { request.AddString("deviceName", deviceName); return this; }
		public DeviceAuthenticationRequest SetDeviceOS(string deviceOS) { request.AddString("deviceOS", deviceOS); return this; }
		public DeviceAuthenticationRequest SetDeviceType(string deviceType) { request.AddString("deviceType", deviceType); return this; }
		public DeviceAuthenticationRequest SetOperatingSystem(string operatingSystem) { request.AddString("operatingSystem", operatingSystem); return this; }
		public DeviceAuthenticationRequest SetDisplayName(string displayName) { request.AddString("displayName", displayName); return this; }
		public DeviceAuthenticationRequest SetSegments(GSRequestData segments) { request.AddObject("segments", segments); return this; }
	}

	public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
	{
		public FacebookConnectRequest() : base("FacebookConnectRequest") { }
		public FacebookConnectRequest SetAccessToken(string accessToken) { request.AddString("accessToken", accessToken); return this; }
		public FacebookConnectRequest SetCode(string code) { request.AddString("code", code); return this; }
		public FacebookConnectRequest SetSegments(GSRequestData segments) { request.AddObject("segments", segments); return this; }
		public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool doNotLinkToCurrentPlayer) { request.AddBoolean("doNotLinkToCurrentPlayer", doNotLinkToCurrentPlayer); return this; }
		public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible) { request.AddBoolean("switchIfPossible", switchIfPossible); return this; }
		public FacebookConnectRequest SetSyncDisplayName(bool syncDisplayName) { request.AddBoolean("syncDisplayName", syncDisplayName); return this; }
	}

	public class PushRegistrationRequest : GSTypedRequest<PushRegistrationRequest, PushRegistrationResponse>
	{
		public PushRegistrationRequest() : base("PushRegistrationRequest") { }
		public PushRegistrationRequest SetPushId(string pushId) { request.AddString("pushId", pushId); return this; }
		public PushRegistrationRequest SetDeviceOS(string deviceOS) { request.AddString("deviceOS", deviceOS); return this; }
	}

	public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
	{
		public LogEventRequest() : base("LogEventRequest") { }
		public LogEventRequest SetEventKey(string eventKey) { request.AddString("eventKey", eventKey); return this; }
		public LogEventRequest SetEventAttribute(string key, string value) { request.AddString(key, value); return this; }
		public LogEventRequest SetEventAttribute(string key, long value) { request.AddNumber(key, value); return this; }
		public LogEventRequest SetEventAttribute(string key, GSData value) { request.AddObject(key, value); return this; }
	}
}
