// Stand-in for the GameSparks SDK's typed responses: each reads its fields out of the answer's data
// ("error", "scriptData", "userId", ...), which the stand-in backend (GSBackend) fills in.
using System;
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Core
{
	public class GSTypedResponse
	{
		public GSData BaseData { get; internal set; } = new GSData();
		public string JSONString { get { return BaseData.JSON; } }
		public bool HasErrors { get { return BaseData.ContainsKey("error"); } }
		public GSData Errors { get { return BaseData.GetObject("error"); } }
		public GSData ScriptData { get { return BaseData.GetObject("scriptData"); } }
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
		public string UserId { get { return BaseData.GetString("userId"); } }
		public string AuthToken { get { return BaseData.GetString("authToken"); } }
	}

	public class LogEventResponse : GSTypedResponse { }

	public class PushRegistrationResponse : GSTypedResponse { }
}
