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
		where TResponse : GSTypedResponse, new()
	{
		protected GSRequestData request = new GSRequestData();

		public GSTypedRequest(string requestType) { request.AddString("@class", requestType); }

		public TRequest SetScriptData(GSRequestData scriptData) { request.AddObject("scriptData", scriptData); return (TRequest)this; }

		public void Send(Action<TResponse> callback) { Send(callback, callback); }

		public void Send(Action<TResponse> successCallback, Action<TResponse> errorCallback)
		{
			GSBackend.Send(request, data => new TResponse { BaseData = data }, successCallback, errorCallback);
		}
	}
}

namespace GameSparks.Api.Requests
{
	public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
	{
		public FacebookConnectRequest() : base("FacebookConnectRequest") { }
		public FacebookConnectRequest SetAccessToken(string accessToken) { request.AddString("accessToken", accessToken); return this; }
		public FacebookConnectRequest SetSegments(GSRequestData segments) { request.AddObject("segments", segments); return this; }
		public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool doNotLinkToCurrentPlayer) { request.Add("doNotLinkToCurrentPlayer", doNotLinkToCurrentPlayer); return this; }
		public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible) { request.Add("switchIfPossible", switchIfPossible); return this; }
	}

	public class PushRegistrationRequest : GSTypedRequest<PushRegistrationRequest, PushRegistrationResponse>
	{
		public PushRegistrationRequest() : base("PushRegistrationRequest") { }
		public PushRegistrationRequest SetPushId(string pushId) { request.AddString("pushId", pushId); return this; }
	}

	public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
	{
		public LogEventRequest() : base("LogEventRequest") { }
		public LogEventRequest SetEventKey(string eventKey) { request.AddString("eventKey", eventKey); return this; }
		public LogEventRequest SetEventAttribute(string key, string value) { request.AddString(key, value); return this; }
	}
}
