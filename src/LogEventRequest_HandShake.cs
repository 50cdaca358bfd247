/*
 * Builds a GameSparks LogEventRequest whose eventKey is HandShake; each setter adds one attribute
 * under its portal name and returns this, so the calls chain before Send.
 */
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// The HandShake event of the GameSparks portal: one setter per event attribute.
	/// </summary>
	public class LogEventRequest_HandShake : GSTypedRequest<LogEventRequest_HandShake, LogEventResponse>
	{
		/// <summary>
		/// The base call names the request type, and the constructor fixes the event key, so every
		/// instance is a HandShake event.
		/// </summary>
		public LogEventRequest_HandShake() : base("LogEventRequest")
		{
			request.AddString("eventKey", "HandShake");
		}

		public LogEventRequest_HandShake Set_Platform(string value)
		{
			request.AddString("Platform", value);
			return this;
		}

		public LogEventRequest_HandShake Set_Region(string value)
		{
			request.AddString("Region", value);
			return this;
		}

		public LogEventRequest_HandShake Set_DeviceID(string value)
		{
			request.AddString("DeviceID", value);
			return this;
		}

		public LogEventRequest_HandShake Set_AppVersion(string value)
		{
			request.AddString("AppVersion", value);
			return this;
		}

		/// <summary>
		/// Build and LastShownNews are sent as numbers; all the other attributes are sent as
		/// strings.
		/// </summary>
		public LogEventRequest_HandShake Set_Build(long value)
		{
			request.AddNumber("Build", value);
			return this;
		}

		public LogEventRequest_HandShake Set_LastShownNews(long value)
		{
			request.AddNumber("LastShownNews", value);
			return this;
		}

		public LogEventRequest_HandShake Set_LanguageCode(string value)
		{
			request.AddString("LanguageCode", value);
			return this;
		}
	}
}
