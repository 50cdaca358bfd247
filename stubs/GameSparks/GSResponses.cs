// Stand-in for the GameSparks SDK's typed responses: each reads its fields out of the answer's data
// ("error", "scriptData", "userId", ...), which the stand-in backend (GSBackend) fills in.
using System;
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Core
{
	public class GSTypedResponse
	{
		GSData _response = new GSData();

		public GSTypedResponse() { }
		public GSTypedResponse(GSData data) { SetBaseData(data); }

		// Used by the stand-in to fill a response of any type it creates with Activator.
		internal void SetBaseData(GSData data) { _response = data ?? new GSData(); }

		public GSData BaseData { get { return _response; } }
		public string JSONString { get { return _response.JSON; } }
		public bool HasErrors { get { return _response.ContainsKey("error"); } }
		public GSData Errors { get { return _response.GetObject("error"); } }
		public GSData ScriptData { get { return _response.GetObject("scriptData"); } }
		public string RequestId { get { return _response.GetString("requestId"); } }
	}
}

namespace GameSparks.Api
{
	// The game imports this namespace; the SDK keeps its message classes here.
	internal static class ApiNamespace { }
}

namespace GameSparks.Api.Responses
{
	public class AuthenticationResponse : GSTypedResponse
	{
		public AuthenticationResponse() { }
		public AuthenticationResponse(GSData data) : base(data) { }
		public string UserId { get { return BaseData.GetString("userId"); } }
		public string AuthToken { get { return BaseData.GetString("authToken"); } }
		public string DisplayName { get { return BaseData.GetString("displayName"); } }
		public bool? NewPlayer { get { return BaseData.GetBoolean("newPlayer"); } }
	}

	public class LogEventResponse : GSTypedResponse
	{
		public LogEventResponse() { }
		public LogEventResponse(GSData data) : base(data) { }
	}

	public class PushRegistrationResponse : GSTypedResponse
	{
		public PushRegistrationResponse() { }
		public PushRegistrationResponse(GSData data) : base(data) { }
		public string RegistrationId { get { return BaseData.GetString("registrationId"); } }
	}
}
