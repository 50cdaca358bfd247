/*
 * Plain data holders for gifts and player messages, plus static lookups between server strings and
 * the PowerUpType and BaklavaMessageType enums. All lookups compare exact, case-sensitive strings.
 */
namespace BaklavaData
{
		public class SpecialGift
		{
			public string giftCode, title, description, playerId;
			public long hGain;
		};

		public class Message
		{
			public string fromPlayerId, messageId, displayName;
			public BaklavaMessageType messageType;
			/// <summary>
			/// Optional value; when present, MessageDataString appends it after a dash.
			/// </summary>
			public int? additionalParameter;
			public bool messageStartedProcessing = false, messageCompletedProcessing = false, messageCancelled = false;
		};
		
		public class DataFunctions
		{

			/// <summary>
			/// Unrecognised or null codes map to PowerUpType.None. ShortCodeForPowerUpType is the
			/// inverse and returns null for None.
			/// </summary>
			public static Baklava.PowerUpType PowerUpTypeForShortCode(string shortCode)
			{
				if (shortCode == "PUGlove")
				{
					return Baklava.PowerUpType.Glove;
				}
				else if (shortCode == "PUKnife")
				{
					return Baklava.PowerUpType.Knife;
				}
				else if (shortCode == "PUMixer")
				{
					return Baklava.PowerUpType.Mixer;
				}
				else if (shortCode == "PUSpatula")
				{
					return Baklava.PowerUpType.Spatula;
				}
				else if (shortCode == "PUSponge")
				{
					return Baklava.PowerUpType.Sponge;
				}

				return Baklava.PowerUpType.None;
			}

			public static string ShortCodeForPowerUpType(Baklava.PowerUpType puType)
			{
				switch (puType)
				{
				case Baklava.PowerUpType.Glove: return "PUGlove";
				case Baklava.PowerUpType.Knife: return "PUKnife";
				case Baklava.PowerUpType.Mixer: return "PUMixer";
				case Baklava.PowerUpType.Spatula: return "PUSpatula";
				case Baklava.PowerUpType.Sponge: return "PUSponge";
				
				default: return null;
				}
			}

			/// <summary>
			/// Wire names match the enum names except in one case: LifeRequest maps to
			/// LifeRequested. Any other string, including null, gives Unknown.
			/// </summary>
			public static BaklavaMessageType MessageTypeFromString(string messageString)
			{
				BaklavaMessageType mt = BaklavaMessageType.Unknown;
				if (messageString == "LifeSent")
				{
					mt = BaklavaMessageType.LifeSent;
				}
				else if (messageString == "LifeRequest")
				{
					mt = BaklavaMessageType.LifeRequested;
				}
				else if (messageString == "RoadBlockPassSent")
				{
					mt = BaklavaMessageType.RoadBlockPassSent;
				}
				else if (messageString == "RoadBlockPassRequested")
				{
					mt = BaklavaMessageType.RoadBlockPassRequested;
				}
				else if (messageString == "AppInvite")
				{
					mt = BaklavaMessageType.AppInvite;
				}
				return mt;
			}

			/// <summary>
			/// Inverse of MessageTypeFromString; Unknown and any unlisted value give null.
			/// </summary>
			public static string MessageStringFromMessageType (BaklavaMessageType messageType)
			{
				string ret = null;
				switch (messageType)
				{
				case BaklavaMessageType.LifeRequested:
					ret = "LifeRequest";
					break;
				case BaklavaMessageType.LifeSent:
					ret = "LifeSent";
					break;
				case BaklavaMessageType.RoadBlockPassSent:
					ret = "RoadBlockPassSent";
					break;
				case BaklavaMessageType.RoadBlockPassRequested:
					ret = "RoadBlockPassRequested";
					break;
				case BaklavaMessageType.AppInvite:
					ret = "AppInvite";
					break;
				default:
					break;
				}
				return ret;
			}

			/// <summary>
			/// Example: LifeSent with 3 gives LifeSent-3, and with null just LifeSent. A type with
			/// no string plus 3 gives -3, because concatenating null yields an empty string.
			/// </summary>
			public static string MessageDataString(BaklavaMessageType messageType, int? additionalParameter)
			{
				string ret = MessageStringFromMessageType (messageType);
				if (additionalParameter != null)
				{
					ret += "-" + additionalParameter.ToString ();
				}
				return ret;
			}
		
		}
		
	
}
