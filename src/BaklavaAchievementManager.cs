/*
 * Tracks game achievements for each Google Play player, reports them to the platform and keeps
 * progress in an encrypted XML file under the app's persistent data folder. Game events enter
 * through the singleton's public methods, which pass them to the record of the player who is
 * logged in now; that record updates its cumulative counters and reports any achievement whose
 * condition is met. Each report is first kept as achieved but unsent and moves to sent only when
 * the platform confirms it, so unconfirmed reports can be retried later. Init loads every saved
 * record, and a successful login picks or creates the logged-in player's record, while Save writes
 * all records back to the file.
 */
using UnityEngine;
using System.IO;


using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System;

using System.Xml;


/// <summary>
/// Each constant is an achievement id passed unchanged to Social.ReportProgress, and it is also
/// used as an XML element name when progress is saved.
/// </summary>
public class Achievements
{
	public const string STF_ROOKIE = "CgkI7oi2nPIFEAIQJg";
	public const string STF_COFFEE_BREAK = "CgkI7oi2nPIFEAIQMQ";
	public const string STF_TEA_PARTY = "CgkI7oi2nPIFEAIQPA";
	public const string STF_DONUT_WORRY_BE_HAPPY = "CgkI7oi2nPIFEAIQRQ";
	public const string STF_FROZEN_LOVE = "CgkI7oi2nPIFEAIQRg";
	public const string STF_SANDWICH_CLUB = "CgkI7oi2nPIFEAIQRw";
	public const string STF_TOMATO_FEST = "CgkI7oi2nPIFEAIQSA";
	public const string STF_BARISTA = "CgkI7oi2nPIFEAIQSQ"; 
	public const string STF_TEA_AMO = "CgkI7oi2nPIFEAIQSg";
	public const string STF_PASTRY_CHEF = "CgkI7oi2nPIFEAIQJw";
	public const string STF_SCOOP_DOGG = "CgkI7oi2nPIFEAIQKA";
	public const string STF_SOUPER_BOWL = "CgkI7oi2nPIFEAIQKQ"; 

	public const string STF_FAST_HANDS = "CgkI7oi2nPIFEAIQKg"; // 15 gloves
	public const string STF_FLIPPER = "CgkI7oi2nPIFEAIQKw"; // 15 spatulas
	public const string STF_NEAT_FREAK = "CgkI7oi2nPIFEAIQLA"; // 15 sponges
	public const string STF_SWAP_FOR_COFFEE = "CgkI7oi2nPIFEAIQLQ";
	public const string STF_DONUT_HUNT = "CgkI7oi2nPIFEAIQLg";
	public const string STF_BLENDER = "CgkI7oi2nPIFEAIQLw";

	public const string STF_CHEFS_KNIVES = "CgkI7oi2nPIFEAIQMA";
	public const string STF_SWEET_THREES = "CgkI7oi2nPIFEAIQMg";
	public const string STF_CHEFS_SPECIAL = "CgkI7oi2nPIFEAIQSw";
	public const string STF_CHEFS_ON_CALL = "CgkI7oi2nPIFEAIQTA";

	public const string STF_COOKIE_MONSTER = "CgkI7oi2nPIFEAIQNg"; // 50 crumble cookies
	public const string STF_ICEBREAKER = "CgkI7oi2nPIFEAIQNw"; // 250 ice cubes
	public const string STF_JELLY_POP = "CgkI7oi2nPIFEAIQOA"; // 100 jellies
	public const string STF_BRAIN_FREEZE = "CgkI7oi2nPIFEAIQOQ";

	public const string STF_DOUBLE_FLAVOUR = "STF_DOUBLE_FLAVOUR";
	 
	public const string STF_THE_MEXICAN = "CgkI7oi2nPIFEAIQOw"; // 300 totillas
	 
	public const string STF_DOUBLE_BAKER = "CgkI7oi2nPIFEAIQPQ"; // 100 double totillas

	public const string STF_BOLD_SOUP = "CgkI7oi2nPIFEAIQPg";
	public const string STF_WAKE_UP = "CgkI7oi2nPIFEAIQPw";
	public const string STF_QUICK_CHEF = "CgkI7oi2nPIFEAIQQA"; // win with 7 moves left

	public const string STF_FORTUNE_COOKIE = "CgkI7oi2nPIFEAIQTg";
	 
	public const string STF_Z_REPORT = "CgkI7oi2nPIFEAIQQg"; // 100 orders completed

	public const string STF_CHEFS_TREAT = "CgkI7oi2nPIFEAIQQw"; // bought sleepy boost
	public const string STF_OVERTIME = "CgkI7oi2nPIFEAIQRA"; // bought extra 5 moves

	public const string STF_CHEERS = "CgkI7oi2nPIFEAIQTw"; // collected 2 bottles at once
 
}

public class BaklavaAchievementManager {

	public delegate void GameServiceAuthStatusChange();
	/// <summary>
	/// Raised after a login succeeds, once the current player's record has been chosen.
	/// </summary>
	public static event GameServiceAuthStatusChange OnGameServiceLoggedIn;

	static private BaklavaAchievementManager _shared = null;
	/// <summary>
	/// The instance is created on first access and then reused for the rest of the run.
	/// </summary>
	public static BaklavaAchievementManager shared {
		get {
			if(_shared == null) {
				_shared = new BaklavaAchievementManager();
			}

			return _shared;
		}
	}

	/// <summary>
	/// Gives null when there is no local user, when the id is empty, or when the id is "0", so
	/// callers can treat any non-null value as a real player.
	/// </summary>
	public static string LoggedInPlayerId() {
		string pid = null;
		ILocalUser user = Social.localUser;
		if(user != null) {
			string pidTmp = user.id;
			if(!string.IsNullOrEmpty(pidTmp) && pidTmp != "0") {
				pid = pidTmp;
			}
		}

		return pid;
	}

	public void TestSendAchievement() {
		ReportAchievement("CgkIx-zl8NQWEAIQAg");
	}

	/// <summary>
	/// Record of the player who is logged in now; it stays null until a login resolves to a player
	/// id, and every forwarding method below does nothing while it is null.
	/// </summary>
	AchievementData currentAchievementData;

	public void ReportAchievement(string achievementId) {

		if(currentAchievementData != null) {
			currentAchievementData.ReportAchievement(achievementId);
		}
	}

	public void LevelWonWithStats(LevelStats stats) {
		if(currentAchievementData != null) {
			currentAchievementData.ProcessLevelStats(stats);
		}
	}

	/// <summary>
	/// Lost levels go through the same processing as won levels, so their stats also add to the
	/// counters and can trigger achievements.
	/// </summary>
	public void LevelLostWithStats(LevelStats stats) {
		if(currentAchievementData != null) {
			currentAchievementData.ProcessLevelStats(stats);
		}
	}

	public void BossBoostPurchased(int boostLevel, LevelData levelData) {
		if(currentAchievementData != null) {
			// Only a level-1 boost on a level with a Sleepy boss earns this achievement; other
			// levels or boss types report nothing.
			if(boostLevel == 1) {
				if(levelData.tugGoal.bossType == BossType.Sleepy) {
					currentAchievementData.ReportAchievement(Achievements.STF_CHEFS_TREAT);
				}
			}
		}
	}

	public void ExtraFiveMovesPurchased() {
		if(currentAchievementData != null) {
			currentAchievementData.ReportAchievement(Achievements.STF_OVERTIME);
		}
	}

	public void GiftedLife() {
		if(currentAchievementData != null) {
			currentAchievementData.ReportAchievement(Achievements.STF_CHEFS_SPECIAL);
		}
	}

	public void RequestedLifeFromThreeFriends() {
		if(currentAchievementData != null) {
			currentAchievementData.ReportAchievement(Achievements.STF_CHEFS_ON_CALL);
		}
	}

	public void DailyGiftCollected() {
		if(currentAchievementData != null) {
			currentAchievementData.DailyGiftCollected();
		}
	}

	public void LevelTwoHundredComplete() {
	}

	private string AchievementsDataPath() {
		return Application.persistentDataPath + "/achievements";
		
	}

	/// <summary>
	/// Reverses XmlNameFromPlayerId by dropping the first character, for example "P12345" gives
	/// "12345"; a null name or one of a single character gives null.
	/// </summary>
	private string PlayerIdFromXmlName(string xmlName) {
		if(xmlName != null && xmlName.Length > 1) {
			return xmlName.Substring(1);
		}
		
		return null;
		
	}

	/// <summary>
	/// The prefix means the element name does not begin with the id itself, which would be an
	/// invalid XML name if the id started with a digit.
	/// </summary>
	private string XmlNameFromPlayerId(string playerId) {
		return "P" + playerId;
	}

	/// <summary>
	/// Builds one XML document with a child element per player record, then encrypts the text and
	/// writes it over the achievements file.
	/// </summary>
	public void Save() {

		try {
			XmlDocument doc = new XmlDocument();
			
			XmlNode docNode = doc.CreateNode(XmlNodeType.Element, "AchievementDatas", string.Empty);
			
			foreach(string playerId in achievementDataByPlayerId.Keys) {
				AchievementData data = achievementDataByPlayerId[playerId];
				
				XmlNode dataNode = doc.CreateNode(XmlNodeType.Element, XmlNameFromPlayerId(data.playerId), string.Empty);
				
				data.SaveIntoNode(dataNode, doc);
				
				docNode.AppendChild(dataNode);
			}
			
			doc.AppendChild(docNode);
			
			
			// Any exception from building, encrypting or writing is caught and discarded, so
			// callers get no sign that saving failed.
			byte[] encryptedBytes = Crypto.Encrypt(doc.OuterXml, UserDData.GP11());
			File.WriteAllBytes(AchievementsDataPath(), encryptedBytes);
		}
		catch(Exception) {
		}
		
	}

	/// <summary>
	/// Every record known this run, both those loaded from the file and those created at login,
	/// keyed by player id.
	/// </summary>
	private Dictionary<string, AchievementData> achievementDataByPlayerId = new Dictionary<string, AchievementData>(2);
	public void Load() {

		// Logs the problem but continues, so loaded records replace any existing entries that have
		// the same player id.
		if(achievementDataByPlayerId.Count > 0) {
			Debug.LogError("There is already an AchievementData during time of loading!");
		}
		
		string decryptedString = null;
		try {
			// A missing or unreadable file makes the call throw, and that leaves the string null,
			// so nothing is loaded and all players start with empty records.
			decryptedString = Crypto.DecryptFile(AchievementsDataPath(), UserDData.GP12());
		}
		catch(Exception) {
			decryptedString = null;
		}
		if(decryptedString != null) {
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(decryptedString);

			XmlNode docNode = doc.DocumentElement;
			
			foreach(XmlNode dataNode in docNode.ChildNodes) {
				AchievementData data = new AchievementData(dataNode, PlayerIdFromXmlName(dataNode.Name));
				achievementDataByPlayerId[data.playerId] = data;
			}
		}
		
	}

	public void ShowAchievementsViewController() {

		// Resends pending reports before the UI opens; while not authenticated the retry returns
		// at once.
		if(currentAchievementData != null) {
			currentAchievementData.RetrySendingAchievements();
		}
		
		if(!Authenticated()) {
			GooglePlayLogin();
		}
		
		else {
			Social.ShowAchievementsUI();
		}

	}

	/// <summary>
	/// Makes currentAchievementData match the logged-in player: nothing happens if the id is
	/// unchanged, otherwise all records are saved first and then the player's existing record is
	/// reused or a new empty one is created and stored in the map.
	/// </summary>
	private void UpdateCurrentPlayer() {
		try {
			
			string pid = null;
			
			pid = LoggedInPlayerId();

			string currentPid =  currentAchievementData == null ? null : currentAchievementData.playerId;

			if(currentPid == pid) {
				return;
			}

			if(currentAchievementData != null) {
				Save();
			}
			
			
			// When no player is logged in, the previous record stays current after saving.
			if(pid != null) {
				
				AchievementData data = null;
				bool loaded = achievementDataByPlayerId.TryGetValue(pid, out data);
				
				if(loaded) {
					currentAchievementData = data;
					// A player whose record was loaded may have reports that never reached the
					// platform, so they are resent on switching to that player.
					currentAchievementData.RetrySendingAchievements();
				}
				else {
					currentAchievementData = new AchievementData(pid);
					achievementDataByPlayerId[pid] = currentAchievementData;
				}

				
			}
			
		}
		catch(Exception e) {
			Debug.LogException(e);
		}
		
	}

	public void ResetAchievements() {
	}

	/// <summary>
	/// Any exception while reading the platform's local user counts as not authenticated.
	/// </summary>
	public static bool Authenticated()
	{
		bool authenticated = false;

		try {

			authenticated = Social.Active.localUser.authenticated;

		}
		catch(Exception) {
		}
		
		return authenticated;

	}

	/// <summary>
	/// PlayerPrefs key holding 1 after a successful login and 0 otherwise;
	/// GameInittedToSplashScreen tries an automatic login only when it is 1.
	/// </summary>
	const string UserWantsGooglePlay = "UWGP";

	public void Init() {

		// Saved records must be in the map before the platform is activated and a login can pick
		// the current player from them.
		Load();
		
		PlayGamesPlatform.Activate();
	}

	public void GameInittedToSplashScreen() {
		if(PlayerPrefs.GetInt(UserWantsGooglePlay, 0) != 0 && !Authenticated()) {
			GooglePlayLogin();
		}
	}

	public void GooglePlayLoginButtonPressed() {
		GooglePlayLogin();
	}

	private bool authenticating = false;

	public void GooglePlayLogin() { 
		
		Debug.Log("GP Authentication might start");
		
		if(Authenticated()) {
			return;
		}

		// Stops a second login from starting while the callback of the first has not yet run.
		if(authenticating) {
			return;
		}
		Debug.Log("GP Authentication will start");

		authenticating = true;
		// Cleared before the attempt so that an attempt which never completes is not retried
		// automatically at the next start.
		PlayerPrefs.SetInt(UserWantsGooglePlay, 0);
		// The callback clears the busy flag, stores the outcome in PlayerPrefs and flushes them to
		// disk; either outcome re-syncs the current player.
		Social.localUser.Authenticate((bool success) => {
			authenticating = false;
			if(success) {
				Debug.Log("GP Authentication success");
				PlayerPrefs.SetInt(UserWantsGooglePlay, 1);
				OnPlayerAuthenticated();
				PlayerPrefs.Save();
			}
			else {
				Debug.Log("GP Authentication fail");
				PlayerPrefs.SetInt(UserWantsGooglePlay, 0);
				OnPlayerFailedToAuthenticate(LoggedInPlayerId());
				PlayerPrefs.Save();
			}
		});

		Debug.Log("GP Authentication did start");
		
	}

	private void OnAchievementReported(string achievementId) {
		if(currentAchievementData != null) {
			currentAchievementData.AchievementReported(achievementId);
		}
	}

	private void OnPlayerAuthenticated() {
		
		UpdateCurrentPlayer();
		
		if(OnGameServiceLoggedIn != null) {
			OnGameServiceLoggedIn();
		}
	}
	
	private void OnPlayerFailedToAuthenticate(string playerId) {
		
		UpdateCurrentPlayer();
		
		

	}

	private void OnPlayerLoggedOut() {
		
		UpdateCurrentPlayer();
	}
	
	/// <summary>
	/// Progress of one player: cumulative counters from all played levels plus two maps from
	/// achievement id to progress, where 100 is the only value stored.
	/// </summary>
	private class AchievementData {
		
		private string _playerId;
		
		/// <summary>
		/// Ids the platform has confirmed; ReportAchievement never sends these again.
		/// </summary>
		private Dictionary<string, int> sent = new Dictionary<string, int>(5);
		/// <summary>
		/// Ids that were earned but not yet confirmed; RetrySendingAchievements resends them.
		/// </summary>
		private Dictionary<string, int> achievedButUnsent = new Dictionary<string, int>(5);
		
		int gloveUses = 0;
		int spatulaUses = 0;
		int spongeUses = 0;
		int mixerUses = 0;

		int cookiesCollected = 0;
		int iceCubesBroken = 0;
		int jelliesSplashed = 0;
		int tortillasCollected = 0;
		int doubleTortillasCollected = 0;

		int ordersCompleted = 0;
		int dailyGiftsCollected = 0;

		/// <summary>
		/// Per-kind totals over all processed levels, indexed 0 to 6 to match
		/// LevelStats.itemsCollected and LevelStats.productsCollected.
		/// </summary>
		int[] itemsCollected = new int[7];
		int[] productsCollected = new int[7];

		/// <summary>
		/// Counts retry passes for this record; it is not saved, so it starts at zero with each
		/// load or creation.
		/// </summary>
		int retryCount = 0;

		public AchievementData(string aPlayerId) {
			_playerId = aPlayerId;
		}

		/// <summary>
		/// Unknown element names are skipped and missing ones keep their zero defaults, so files
		/// with fewer fields still load.
		/// </summary>
		public AchievementData(XmlNode dataNode, string playerId) {
			
			_playerId = playerId;
			
			foreach(XmlNode status in dataNode.ChildNodes) {
				if(status.Name == "gloveUses") {
					gloveUses = XmlConvert.ToInt32(status.InnerText);
				}
				else  if(status.Name == "spatulaUses") {
					spatulaUses = XmlConvert.ToInt32(status.InnerText);
				}
				else  if(status.Name == "spongeUses") {
					spongeUses = XmlConvert.ToInt32(status.InnerText);
				}
				else  if(status.Name == "mixerUses") {
					mixerUses = XmlConvert.ToInt32(status.InnerText);
				}
				else  if(status.Name == "cookiesCollected") {
					cookiesCollected = XmlConvert.ToInt32(status.InnerText);
				}
				else  if(status.Name == "iceCubesBroken") {
					iceCubesBroken = XmlConvert.ToInt32(status.InnerText);
				}
				else  if(status.Name == "jelliesSplashed") {
					jelliesSplashed = XmlConvert.ToInt32(status.InnerText);
				}
				else  if(status.Name == "tortillasCollected") {
					tortillasCollected = XmlConvert.ToInt32(status.InnerText);
				}
				else  if(status.Name == "doubleTortillasCollected") {
					doubleTortillasCollected = XmlConvert.ToInt32(status.InnerText);
				}
				else  if(status.Name == "ordersCompleted") {
					ordersCompleted = XmlConvert.ToInt32(status.InnerText);
				}
				else  if(status.Name == "dailyGiftsCollected") {
					dailyGiftsCollected = XmlConvert.ToInt32(status.InnerText);
				}


				else  if(status.Name == "itemsCollected") {
					
					int entryCount = itemsCollected.Length;
					int index = 0;
					foreach(XmlNode entry in status.ChildNodes) {
						// Entries beyond the array's seven slots are ignored, and if there are
						// fewer, the remaining slots stay zero.
						if(index < entryCount) {
							itemsCollected[index] = XmlConvert.ToInt32(entry.InnerText);
						}
						index++;
					}
				}

				else  if(status.Name == "productsCollected") {
					
					int entryCount = productsCollected.Length;
					int index = 0;
					foreach(XmlNode entry in status.ChildNodes) {
						if(index < entryCount) {
							productsCollected[index] = XmlConvert.ToInt32(entry.InnerText);
						}
						index++;
					}
				}


				else if(status.Name == "sent") {
					
					foreach(XmlNode sentItem in status.ChildNodes) {
						
						sent[sentItem.Name] = XmlConvert.ToInt32(sentItem.InnerText);
						
					}
				}
				
				else if(status.Name == "achievedButUnsent") {
					
					foreach(XmlNode unsent in status.ChildNodes) {
						
						achievedButUnsent[unsent.Name] = XmlConvert.ToInt32(unsent.InnerText);
						
					}
				}
			}
			
		}
		
		public string playerId { get {return _playerId;} }
		
		/// <summary>
		/// Called when the platform confirms a report, and it moves the id from unsent to sent.
		/// </summary>
		public void AchievementReported(string achievementId) {
			
			sent[achievementId] = 100;
			
			if(achievedButUnsent.ContainsKey(achievementId)) {
				achievedButUnsent.Remove(achievementId);
			}
			
		}

		public bool Authenticated() {
			return Social.Active.localUser.authenticated;
		}
		
		/// <summary>
		/// Only the first call for an id does anything, so callers can report each time a threshold
		/// is passed without sending duplicates.
		/// </summary>
		public void ReportAchievement(string achievementId) {
			
			if(!sent.ContainsKey(achievementId) && !achievedButUnsent.ContainsKey(achievementId)) {
				
				// Recorded as unsent before sending, so calls made while the request is pending
				// are ignored, and a failed or skipped send stays queued for a retry.
				achievedButUnsent[achievementId] = 100;
				
				if(Authenticated()) {
					Social.ReportProgress(achievementId, 100, (bool success) => {
						if(success) {
							AchievementReported(achievementId);
						}
						
					});
				}
				
			}
			
			return;
			
		}

		/// <summary>
		/// Adds one level's stats to the cumulative counters and then checks each threshold on the
		/// new totals; for example, 10 stored glove uses plus 6 from this level give 16, which
		/// meets 15 and reports STF_FAST_HANDS.
		/// </summary>
		public void ProcessLevelStats(LevelStats stats) {


			for(int i=0; i<7; i++) {
				itemsCollected[i] += stats.itemsCollected[i];
				productsCollected[i] += stats.productsCollected[i];

				// An item total reaches an achievement at 250 only for kinds 0 to 5; kind 6 has
				// none.
				if(itemsCollected[i] >= 250) {
					if(i == 0) {ReportAchievement(Achievements.STF_COFFEE_BREAK); }
					else if(i == 1) {ReportAchievement(Achievements.STF_TEA_PARTY); }
					else if(i == 2) {ReportAchievement(Achievements.STF_DONUT_WORRY_BE_HAPPY); }
					else if(i == 3) {ReportAchievement(Achievements.STF_FROZEN_LOVE); }
					else if(i == 4) {ReportAchievement(Achievements.STF_SANDWICH_CLUB); }
					else if(i == 5) {ReportAchievement(Achievements.STF_TOMATO_FEST); }
				}

				// A product total reaches an achievement at 25 only for kinds 0, 1, 2, 3 and 5.
				if(productsCollected[i] >= 25) {
					if(i == 0) {ReportAchievement(Achievements.STF_BARISTA); }
					else if(i == 1) {ReportAchievement(Achievements.STF_TEA_AMO); }
					else if(i == 2) {ReportAchievement(Achievements.STF_PASTRY_CHEF); }
					else if(i == 3) {ReportAchievement(Achievements.STF_SCOOP_DOGG); }
					else if(i == 5) {ReportAchievement(Achievements.STF_SOUPER_BOWL); }
				}

			}

			int gloves = stats.NumPowerUpsUsed(Baklava.PowerUpType.Glove);
			gloveUses += gloves;
			if(gloveUses >= 15) {ReportAchievement(Achievements.STF_FAST_HANDS); }

			int spatulas = stats.NumPowerUpsUsed(Baklava.PowerUpType.Spatula);
			spatulaUses += spatulas;
			if(spatulaUses >= 15) {ReportAchievement(Achievements.STF_FLIPPER); }

			int sponges = stats.NumPowerUpsUsed(Baklava.PowerUpType.Sponge);
			spongeUses += sponges;
			if(spongeUses >= 15) {ReportAchievement(Achievements.STF_NEAT_FREAK); }

			int mixers = stats.NumPowerUpsUsed(Baklava.PowerUpType.Mixer);
			mixerUses += mixers;
			if(mixerUses >= 15) {ReportAchievement(Achievements.STF_BLENDER); }

			if(stats.coffeeTomatoSwap) {
				ReportAchievement(Achievements.STF_SWAP_FOR_COFFEE);
			}

			cookiesCollected += stats.cookiesCollected;
			if(cookiesCollected >= 50) {ReportAchievement(Achievements.STF_COOKIE_MONSTER); }

			iceCubesBroken += stats.iceCubesBroken;
			if(iceCubesBroken >= 250) {ReportAchievement(Achievements.STF_ICEBREAKER); }

			jelliesSplashed += stats.jelliesCollected;
			if(jelliesSplashed >= 100) {ReportAchievement(Achievements.STF_JELLY_POP); }

			tortillasCollected += stats.tortillaChipsCollected;
			if(tortillasCollected >= 300) {ReportAchievement(Achievements.STF_THE_MEXICAN); }

			doubleTortillasCollected += stats.doubleTortillaChipsCollected;
			if(doubleTortillasCollected >= 100) {ReportAchievement(Achievements.STF_DOUBLE_BAKER); }

			ordersCompleted += stats.ordersCompleted;
			if(ordersCompleted >= 100) {ReportAchievement(Achievements.STF_Z_REPORT); }



			// levelIndex counts from zero, so index 14 is level 15, which earns STF_ROOKIE; level
			// 33 earns STF_SWEET_THREES only with 3 stars.
			int levelNumber = stats.levelData.levelIndex + 1;
			if(levelNumber == 15) {ReportAchievement(Achievements.STF_ROOKIE); }
			else if(levelNumber == 33) {
				if(stats.stars == 3) {
					ReportAchievement(Achievements.STF_SWEET_THREES); 
				}
			}

			if(stats.collectedTwoBottlesAtOnce) {
				ReportAchievement(Achievements.STF_CHEERS);
			}

			if(stats.collectedTwoCupcakesAtOnce) {
				ReportAchievement(Achievements.STF_DOUBLE_FLAVOUR);
			}

			LevelData levelData = stats.levelData;

			if(levelData.levelType == LevelData.LevelType.TugOfWar) {
				if(levelData.tugGoal.bossType == BossType.Sleepy) {
					if(stats.movesLeftWhenGoalsComplete > 0) {
						ReportAchievement(Achievements.STF_WAKE_UP);
					}
				}
				else if(levelData.tugGoal.bossType == BossType.Kid) {
					// These checks use this level's own product counts, not the totals, so one
					// product of kind 3 against the Kid boss, or of kind 5 against the Queen boss,
					// is enough.
					if(stats.productsCollected[3] > 0) {
						ReportAchievement(Achievements.STF_BRAIN_FREEZE);
					}
				}
				else if(levelData.tugGoal.bossType == BossType.Queen) {
					if(stats.productsCollected[5] > 0) {
						ReportAchievement(Achievements.STF_BOLD_SOUP);
					}
				}
			}

			// It must be exactly 7 moves left; 8 or more do not count.
			if(stats.movesLeftWhenGoalsComplete == 7) {
				ReportAchievement(Achievements.STF_QUICK_CHEF);
			}

		}

		public void DailyGiftCollected() {
			dailyGiftsCollected++;

			if(dailyGiftsCollected >= 15) {
				ReportAchievement(Achievements.STF_FORTUNE_COOKIE);
			}
		}

		/// <summary>
		/// Resends every unsent id, but only when authenticated, only for a record that belongs to
		/// the logged-in player, and at most twice for each record instance.
		/// </summary>
		public void RetrySendingAchievements() {
			
			if(!Authenticated()) {
				return;
			}
			
			if(retryCount < 2 && playerId == BaklavaAchievementManager.LoggedInPlayerId()) {

				// The ids are copied first because a success callback removes its id from
				// achievedButUnsent, and changing the dictionary while it is being enumerated
				// would throw.
				List<string> keys = new List<string>(10);

				foreach(string key in achievedButUnsent.Keys) {
					keys.Add(key);
				}

				foreach(string id in keys) {
					string key = id; // Rest of closure looks for this value
					Social.ReportProgress(key, 100, (bool success) => {
						if(success) {
							AchievementReported(key);
						}
					});
				}
				
				
				
				retryCount++;
			}
		}
		
		/// <summary>
		/// Writes the element names that the XmlNode constructor reads back, so a name changed here
		/// must be changed there too.
		/// </summary>
		public void SaveIntoNode(XmlNode node, XmlDocument doc) {
			
			XmlNode sentNode = doc.CreateNode(XmlNodeType.Element, "sent", string.Empty);
			
			foreach(string achievementId in sent.Keys) {
				XmlNode itemNode = doc.CreateNode(XmlNodeType.Element, achievementId, string.Empty);
				
				// Every sent entry is written as 100, the only progress value that
				// ReportAchievement records.
				itemNode.InnerText = "100";
				
				sentNode.AppendChild(itemNode);
			}
			
			node.AppendChild(sentNode);
			
			XmlNode unsentNode = doc.CreateNode(XmlNodeType.Element, "achievedButUnsent", string.Empty);
			
			foreach(string achievementId in achievedButUnsent.Keys) {
				XmlNode itemNode = doc.CreateNode(XmlNodeType.Element, achievementId, string.Empty);
				itemNode.InnerText = achievedButUnsent[achievementId].ToString();
				
				unsentNode.AppendChild(itemNode);
			}
			
			node.AppendChild(unsentNode);


			SaveInt("gloveUses", gloveUses, node, doc);
			SaveInt("spatulaUses", spatulaUses, node, doc);
			SaveInt("spongeUses", spongeUses, node, doc);
			SaveInt("mixerUses", mixerUses, node, doc);

			SaveInt("cookiesCollected", cookiesCollected, node, doc);
			SaveInt("iceCubesBroken", iceCubesBroken, node, doc);
			SaveInt("jelliesSplashed", jelliesSplashed, node, doc);
			SaveInt("tortillasCollected", tortillasCollected, node, doc);
			SaveInt("doubleTortillasCollected", doubleTortillasCollected, node, doc);

			SaveInt("ordersCompleted", ordersCompleted, node, doc);
			SaveInt("dailyGiftsCollected", dailyGiftsCollected, node, doc);

			SaveIntArray("itemsCollected", itemsCollected, node, doc);
			SaveIntArray("productsCollected", productsCollected, node, doc);

		}

		void SaveInt(string name, int value, XmlNode parentNode, XmlDocument doc) {
			XmlNode itemNode = doc.CreateNode(XmlNodeType.Element, name, string.Empty);			
			itemNode.InnerText = value.ToString();			
			parentNode.AppendChild(itemNode);
		}

		/// <summary>
		/// Writes one "entry" child per slot in index order, so the loader can rebuild the array by
		/// position.
		/// </summary>
		void SaveIntArray(string name, int[] values, XmlNode parentNode, XmlDocument doc) {

			XmlNode itemNode = doc.CreateNode(XmlNodeType.Element, name, string.Empty); 

			for(int i=0; i<values.Length; i++) {
				XmlNode entryNode = doc.CreateNode(XmlNodeType.Element, "entry", string.Empty);			
				entryNode.InnerText = values[i].ToString();			
				itemNode.AppendChild(entryNode);	
			}

			parentNode.AppendChild(itemNode);

		}

	}
}
