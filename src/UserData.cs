using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using Baklava;
using BaklavaData;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

/// <summary>
/// The player's profile: coins, lives, level progress, power-ups, gifts, starter packs and the
/// purchase receipts the server has not confirmed yet. Kept in one file under
/// persistentDataPath, encrypted with Crypto; every change is saved at once.
/// </summary>
public class UserData
{
	private static UserData _current = null;
	public static UserData current
	{
		get
		{
			if (_current == null)
			{
				_current = new UserData();
			}
			return _current;
		}
	}

	public const int maxLives = 5;
	public const int secondsPerLife = 30 * 60;
	/// <summary>
	/// Power-ups come in threes: with an unlock, with the daily gift and with a purchase.
	/// </summary>
	public const int powerUpBundle = 3;

	/// <summary>
	/// Saved progress of one level. firstWon (UTC) is the time it was first won on this device;
	/// a road block on the next level counts from it.
	/// </summary>
	public class LevelStatus
	{
		public int starsGained;
		public int bestScore;
		public DateTime firstWon;
	}

	public class PendingReceipt
	{
		public string receipt;
		public string productId;
	}

	public string userId;
	public bool linkedFacebook;
	public int hardCoins;
	public int softCoins;
	private int _lives;
	/// <summary>
	/// UTC time the next life comes back, while lives are below maxLives.
	/// </summary>
	public DateTime nextLifeAt;
	public Dictionary<int, LevelStatus> levelStatuses;
	public Dictionary<PowerUpType, int> powerUps;
	public List<PowerUpType> unlockedPowerUps;
	/// <summary>
	/// The calendar day (local) the daily gift was last claimed.
	/// </summary>
	public DateTime lastDailyGift;
	public bool[] starterPackIntroduced;
	public bool[] starterPackBought;
	public List<PendingReceipt> pendingReceipts = new List<PendingReceipt>();

	private bool ready = false;
	private bool waitingForPurchase = false;

	static readonly PowerUpType[] allPowerUps = new PowerUpType[] {PowerUpType.Glove, PowerUpType.Spatula, PowerUpType.Sponge, PowerUpType.Mixer, PowerUpType.Knife};

	UserData()
	{
		Clear();
	}

	public void Init()
	{
		Load();
		ready = true;
	}

	public bool IsReady()
	{
		return ready;
	}

	/// <summary>
	/// A fresh profile. Pending receipts are not part of it: they are purchases made on this
	/// device and stay until the server confirms them.
	/// </summary>
	void Clear()
	{
		userId = null;
		linkedFacebook = false;
		hardCoins = 0;
		softCoins = 0;
		_lives = maxLives;
		nextLifeAt = default(DateTime);
		levelStatuses = new Dictionary<int, LevelStatus>();
		powerUps = new Dictionary<PowerUpType, int>();
		unlockedPowerUps = new List<PowerUpType>();
		lastDailyGift = default(DateTime);
		starterPackIntroduced = new bool[2];
		starterPackBought = new bool[2];
	}

	void Changed()
	{
		Save();
		EventManager.UserDataUpdated();
	}

	#region Save and load

	string ProfilePath()
	{
		return Application.persistentDataPath + "/profile";
	}

	/// <summary>
	/// XML: a "profile" element with the scalar values as attributes and one child element per
	/// level, power-up and pending receipt. Times are saved as ticks.
	/// </summary>
	public void Save()
	{
		try
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("profile");
			doc.AppendChild(root);
			root.SetAttribute("userId", userId ?? "");
			SetAttr(root, "facebook", linkedFacebook);
			SetAttr(root, "hardCoins", hardCoins);
			SetAttr(root, "softCoins", softCoins);
			SetAttr(root, "lives", _lives);
			SetAttr(root, "nextLife", nextLifeAt.Ticks);
			SetAttr(root, "dailyGift", lastDailyGift.Ticks);
			for (int i = 0; i < 2; i++)
			{
				SetAttr(root, "starterPack" + (i + 1) + "Introduced", starterPackIntroduced[i]);
				SetAttr(root, "starterPack" + (i + 1) + "Bought", starterPackBought[i]);
			}
			foreach (KeyValuePair<int, LevelStatus> pair in levelStatuses)
			{
				XmlElement e = doc.CreateElement("level");
				SetAttr(e, "index", pair.Key);
				SetAttr(e, "stars", pair.Value.starsGained);
				SetAttr(e, "score", pair.Value.bestScore);
				SetAttr(e, "firstWon", pair.Value.firstWon.Ticks);
				root.AppendChild(e);
			}
			foreach (PowerUpType puType in allPowerUps)
			{
				XmlElement e = doc.CreateElement("powerUp");
				e.SetAttribute("type", puType.ToString());
				SetAttr(e, "amount", AmountLeftForPowerUp(puType));
				SetAttr(e, "unlocked", IsPowerUpUnlocked(puType));
				root.AppendChild(e);
			}
			foreach (PendingReceipt pending in pendingReceipts)
			{
				XmlElement e = doc.CreateElement("receipt");
				e.SetAttribute("product", pending.productId);
				e.InnerText = pending.receipt;
				root.AppendChild(e);
			}
			File.WriteAllBytes(ProfilePath(), Crypto.Encrypt(doc.OuterXml, UserDData.GP11()));
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// A missing or unreadable file leaves a fresh profile.
	/// </summary>
	void Load()
	{
		Clear();
		pendingReceipts = new List<PendingReceipt>();
		try
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Crypto.DecryptFile(ProfilePath(), UserDData.GP12()));
			XmlElement root = doc.DocumentElement;
			userId = root.GetAttribute("userId");
			if (userId == "")
			{
				userId = null;
			}
			linkedFacebook = bool.Parse(root.GetAttribute("facebook"));
			hardCoins = IntAttr(root, "hardCoins");
			softCoins = IntAttr(root, "softCoins");
			_lives = IntAttr(root, "lives");
			nextLifeAt = new DateTime(long.Parse(root.GetAttribute("nextLife")), DateTimeKind.Utc);
			lastDailyGift = new DateTime(long.Parse(root.GetAttribute("dailyGift")));
			for (int i = 0; i < 2; i++)
			{
				starterPackIntroduced[i] = bool.Parse(root.GetAttribute("starterPack" + (i + 1) + "Introduced"));
				starterPackBought[i] = bool.Parse(root.GetAttribute("starterPack" + (i + 1) + "Bought"));
			}
			foreach (XmlElement e in root.ChildNodes)
			{
				if (e.Name == "level")
				{
					LevelStatus ls = new LevelStatus();
					ls.starsGained = IntAttr(e, "stars");
					ls.bestScore = IntAttr(e, "score");
					ls.firstWon = new DateTime(long.Parse(e.GetAttribute("firstWon")), DateTimeKind.Utc);
					levelStatuses[IntAttr(e, "index")] = ls;
				}
				else if (e.Name == "powerUp")
				{
					PowerUpType puType = (PowerUpType)Enum.Parse(typeof(PowerUpType), e.GetAttribute("type"));
					powerUps[puType] = IntAttr(e, "amount");
					if (bool.Parse(e.GetAttribute("unlocked")))
					{
						unlockedPowerUps.Add(puType);
					}
				}
				else if (e.Name == "receipt")
				{
					PendingReceipt pending = new PendingReceipt();
					pending.productId = e.GetAttribute("product");
					pending.receipt = e.InnerText;
					pendingReceipts.Add(pending);
				}
			}
			Debug.Log("UserData: profile loaded for " + userId);
		}
		catch (Exception e)
		{
			Debug.Log("UserData: no saved profile (" + e.GetType().Name + "), starting a new one");
			Clear();
			pendingReceipts = new List<PendingReceipt>();
		}
	}

	static void SetAttr(XmlElement e, string name, object value)
	{
		e.SetAttribute(name, Convert.ToString(value, CultureInfo.InvariantCulture));
	}

	static int IntAttr(XmlElement e, string name)
	{
		return int.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture);
	}

	#endregion

	#region User and authentication

	public string GetUserID()
	{
		return userId;
	}

	/// <summary>
	/// Short hash of the user id and this device's id: lets support find the player without
	/// showing either.
	/// </summary>
	public string GetBridgeID()
	{
		using (SHA256 sha = SHA256.Create())
		{
			byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(userId + "/" + SystemInfo.deviceUniqueIdentifier));
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < 8; i++)
			{
				sb.Append(hash[i].ToString("x2"));
			}
			return sb.ToString();
		}
	}

	public bool HasLinkedFBAccount()
	{
		return linkedFacebook;
	}

	public void StartAuthenticationProcess()
	{
		AuthenticationManager.shared.DeviceAuthenticate(SystemInfo.deviceUniqueIdentifier, AuthenticationManager.shared.PlatformString(), SystemInfo.deviceModel, SystemInfo.operatingSystem);
	}

	public bool HandlePossibleUserChangeAfterDeviceAuth(GSTypedResponse response)
	{
		return HandlePossibleUserChange(response, false);
	}

	public bool HandlePossibleUserChangeAfterFacebookAuth(GSTypedResponse response)
	{
		return HandlePossibleUserChange(response, true);
	}

	/// <summary>
	/// The first player to sign in takes over the profile played so far; a different player than
	/// the stored one starts a fresh profile. Returns whether the profile was replaced.
	/// </summary>
	bool HandlePossibleUserChange(GSTypedResponse response, bool facebook)
	{
		AuthenticationResponse authResponse = response as AuthenticationResponse;
		string newUserId = authResponse == null ? null : authResponse.UserId;
		if (string.IsNullOrEmpty(newUserId))
		{
			return false;
		}
		bool freshGame = false;
		if (newUserId != userId)
		{
			if (userId != null)
			{
				Debug.Log("UserData: user changed from " + userId + " to " + newUserId + ", fresh profile");
				Clear();
				freshGame = true;
			}
			userId = newUserId;
		}
		if (facebook)
		{
			linkedFacebook = true;
		}
		Save();
		if (freshGame)
		{
			EventManager.CurrentUserChanged();
			EventManager.LivesChanged();
			EventManager.LevelProgressUpdated();
		}
		EventManager.UserDataUpdated();
		return freshGame;
	}

	#endregion

	#region Lives

	public int lives
	{
		get
		{
			UpdateLives();
			return _lives;
		}
	}

	/// <summary>
	/// Gives back every life whose time has come.
	/// </summary>
	void UpdateLives()
	{
		bool changed = false;
		DateTime now = DateTime.UtcNow;
		while (_lives < maxLives && now >= nextLifeAt)
		{
			_lives++;
			nextLifeAt = nextLifeAt.AddSeconds(secondsPerLife);
			changed = true;
		}
		if (changed)
		{
			LivesUpdated();
		}
	}

	void LivesUpdated()
	{
		Save();
		EventManager.LivesChanged();
		EventManager.UserDataUpdated();
	}

	public bool UseLifeForLevelStart()
	{
		UpdateLives();
		if (_lives <= 0)
		{
			return false;
		}
		if (_lives >= maxLives)
		{
			nextLifeAt = DateTime.UtcNow.AddSeconds(secondsPerLife);
		}
		_lives--;
		LivesUpdated();
		return true;
	}

	public void RefundLifeAfterLevelWon()
	{
		UpdateLives();
		if (_lives < maxLives)
		{
			_lives++;
			LivesUpdated();
		}
	}

	public long TimeLeftForLifeRefill()
	{
		UpdateLives();
		if (_lives >= maxLives)
		{
			return 0;
		}
		return (long)Math.Ceiling((nextLifeAt - DateTime.UtcNow).TotalSeconds);
	}

	/// <summary>
	/// "m:ss", e.g. "29:59".
	/// </summary>
	public string TimeLeftForLifeRefillString()
	{
		long seconds = TimeLeftForLifeRefill();
		return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
	}

	public long TimeLeftForFullLifeRefill()
	{
		long next = TimeLeftForLifeRefill();
		if (_lives >= maxLives)
		{
			return 0;
		}
		return next + (long)(maxLives - _lives - 1) * secondsPerLife;
	}

	#endregion

	#region Spending

	/// <summary>
	/// Hard-coin spends go through the server: Now when the request is sent (the wait layer shows;
	/// both callbacks end it), Impossible without a GameSparks session, NeedsHardCoins when short.
	/// On success the coins are taken and apply runs before the success callback.
	/// </summary>
	BaklavaTransactions.TransactionPossibility SpendHardCoins(LogEventRequest request, int hardCoinCost, Action apply, Action<LogEventResponse> success, Action<LogEventResponse> fail)
	{
		if (!AuthenticationManager.shared.IsGameSparksLoggedIn())
		{
			return BaklavaTransactions.TransactionPossibility.Impossible;
		}
		if (hardCoins < hardCoinCost)
		{
			return BaklavaTransactions.TransactionPossibility.NeedsHardCoins;
		}
		StartWait();
		request.SetEventAttribute("COST", hardCoinCost).Send((response) => {
			hardCoins -= hardCoinCost;
			if (apply != null)
			{
				apply();
			}
			Changed();
			success(response);
		}, (response) => {
			Debug.LogError("UserData: spend failed: " + response.JSONString);
			fail(response);
		});
		return BaklavaTransactions.TransactionPossibility.Now;
	}

	public BaklavaTransactions.TransactionPossibility BuyExtraMovesWithHardCoin(int hardCoinCost, Action<LogEventResponse> success, Action<LogEventResponse> fail)
	{
		return SpendHardCoins(new LogEventRequest().SetEventKey("BuyExtraMoves"), hardCoinCost, null, success, fail);
	}

	public BaklavaTransactions.TransactionPossibility RefillLivesWithHardCoin(int hardCoinCost, Action<LogEventResponse> success, Action<LogEventResponse> fail)
	{
		return SpendHardCoins(new LogEventRequest().SetEventKey("RefillLives"), hardCoinCost, () => {
			_lives = maxLives;
			EventManager.LivesChanged();
		}, success, fail);
	}

	public BaklavaTransactions.TransactionPossibility BuyPowerUpWithHardCoin(PowerUpType puType, int hardCoinCost, Action<LogEventResponse> success, Action<LogEventResponse> fail)
	{
		LogEventRequest request = new LogEventRequest().SetEventKey("BuyPowerUp").SetEventAttribute("POWERUP", DataFunctions.ShortCodeForPowerUpType(puType));
		return SpendHardCoins(request, hardCoinCost, () => {
			AddPowerUps(puType, powerUpBundle);
		}, success, fail);
	}

	/// <summary>
	/// Soft coins are spent here at once. The boss popup reports the achievement itself.
	/// </summary>
	public BaklavaTransactions.TransactionPossibility BuyBossBoostWithSoftCoin(int softCoinCost, int boostLevel, int levelNumber)
	{
		if (softCoins < softCoinCost)
		{
			return BaklavaTransactions.TransactionPossibility.NeedsSoftCoins;
		}
		softCoins -= softCoinCost;
		Debug.Log("UserData: boss boost " + boostLevel + " for level " + levelNumber + ", " + softCoinCost + " soft coins");
		Changed();
		return BaklavaTransactions.TransactionPossibility.NoProblem;
	}

	public void ExtraMovesUsed()
	{
		BaklavaAchievementManager.shared.ExtraFiveMovesPurchased();
	}

	void StartWait()
	{
		if (UIController.shared != null)
		{
			UIController.shared.StartWait(true);
		}
	}

	void EndWait()
	{
		if (UIController.shared != null)
		{
			UIController.shared.EndWait();
		}
	}

	#endregion

	#region Levels and road blocks

	/// <summary>
	/// Never null: a level not played yet has a blank status.
	/// </summary>
	public UserData.LevelStatus GetLevelStatus(int levelIndex)
	{
		LevelStatus ls;
		if (!levelStatuses.TryGetValue(levelIndex, out ls))
		{
			ls = new LevelStatus();
		}
		return ls;
	}

	bool IsLevelWon(int levelIndex)
	{
		return GetLevelStatus(levelIndex).starsGained > 0;
	}

	public bool IsLevelUnlocked(int levelIndex)
	{
		return levelIndex == 0 || IsLevelWon(levelIndex - 1);
	}

	/// <summary>
	/// The better stars and score are kept and the reward goes to the soft coins.
	/// </summary>
	public void LevelCompleteWithStats(LevelStats stats)
	{
		int levelIndex = stats.levelData.levelIndex;
		LevelStatus ls = GetLevelStatus(levelIndex);
		bool firstWin = ls.starsGained <= 0;
		if (firstWin)
		{
			ls.firstWon = DateTime.UtcNow;
		}
		ls.starsGained = Mathf.Max(ls.starsGained, stats.stars);
		ls.bestScore = Mathf.Max(ls.bestScore, stats.score);
		levelStatuses[levelIndex] = ls;
		softCoins += stats.reward;
		Changed();
		EventManager.LevelProgressUpdated();
		if (firstWin && SecondsTillLevelOpens(levelIndex + 1) > 0)
		{
			EventManager.RoadBlocksUpdated();
		}
	}

	/// <summary>
	/// Merges progress from the server: better stars and scores are kept.
	/// </summary>
	public void MergeLevelProgress(int levelIndex, int stars, int score)
	{
		LevelStatus ls = GetLevelStatus(levelIndex);
		ls.starsGained = Mathf.Max(ls.starsGained, stars);
		ls.bestScore = Mathf.Max(ls.bestScore, score);
		levelStatuses[levelIndex] = ls;
	}

	/// <summary>
	/// Seconds until a road-blocked level opens: roadBlockHours after the level before it was first
	/// won. 0 for a level without a road block or one whose previous level is not won yet.
	/// </summary>
	public long SecondsTillLevelOpens(int levelIndex)
	{
		LevelData levelData = LevelData.LevelDataForLevelIndex(levelIndex);
		if (levelData == null || levelData.roadBlockHours <= 0 || !IsLevelUnlocked(levelIndex) || IsLevelWon(levelIndex))
		{
			return 0;
		}
		DateTime opens = GetLevelStatus(levelIndex - 1).firstWon.AddHours(levelData.roadBlockHours);
		return Math.Max(0, (long)Math.Ceiling((opens - DateTime.UtcNow).TotalSeconds));
	}

	/// <summary>
	/// The nearest road block still holding a level, 0 if none.
	/// </summary>
	public long SecondsTillRoadBlockPass()
	{
		long nearest = 0;
		for (int i = 1; i < LevelData.numLevels; i++)
		{
			long seconds = SecondsTillLevelOpens(i);
			if (seconds > 0 && (nearest == 0 || seconds < nearest))
			{
				nearest = seconds;
			}
		}
		return nearest;
	}

	#endregion

	#region Power-ups

	public int AmountLeftForPowerUp(PowerUpType puType)
	{
		int amount;
		powerUps.TryGetValue(puType, out amount);
		return amount;
	}

	public bool IsPowerUpUnlocked(PowerUpType puType)
	{
		return unlockedPowerUps.Contains(puType);
	}

	void AddPowerUps(PowerUpType puType, int amount)
	{
		powerUps[puType] = AmountLeftForPowerUp(puType) + amount;
	}

	/// <summary>
	/// Takes one used in a level from the player's.
	/// </summary>
	public void UsePowerUp(PowerUpType puType)
	{
		AddPowerUps(puType, -1);
		Changed();
	}

	/// <summary>
	/// The power-up this level unlocks, the first time it starts (the unlock and three free ones
	/// come with it); PowerUpType.Undefined otherwise.
	/// </summary>
	public PowerUpType ShouldDisplayPowerUpUnlockAtLevelStart(LevelData levelData)
	{
		PowerUpType puType = levelData.powerUpUnlock;
		if (puType == PowerUpType.None || puType == PowerUpType.Undefined || IsPowerUpUnlocked(puType))
		{
			return PowerUpType.Undefined;
		}
		unlockedPowerUps.Add(puType);
		AddPowerUps(puType, powerUpBundle);
		Changed();
		EventManager.PowerUpUnlockChange();
		return puType;
	}

	#endregion

	#region Daily gift

	/// <summary>
	/// 0 once today's gift is claimed, else today's code 1..5 (the codes take turns, a day each).
	/// </summary>
	public int DailyBonusCodeToShow()
	{
		DateTime today = DateTime.Today;
		if (lastDailyGift == today)
		{
			return 0;
		}
		return (int)((today - new DateTime(2000, 1, 1)).TotalDays % 5) + 1;
	}

	/// <summary>
	/// Adds today's power-ups (three, as the gift popup says). The popup reports the achievement.
	/// </summary>
	public void ClaimDailyBonus()
	{
		int code = DailyBonusCodeToShow();
		if (code == 0)
		{
			return;
		}
		AddPowerUps(DailyGiftPopup.PowerUpTypeForBonusCode(code), powerUpBundle);
		lastDailyGift = DateTime.Today;
		Changed();
	}

	#endregion

	#region Starter packs

	/// <summary>
	/// The first pack is offered once, at a level start after level index 4 is won, unless bought.
	/// </summary>
	public bool ShouldIntroduceFirstStarterPack()
	{
		return ShouldIntroduceStarterPack(0, 4);
	}

	/// <summary>
	/// The second pack is offered once, at a level start after level index 9 is won, unless bought.
	/// </summary>
	public bool ShouldIntroduceSecondStarterPack()
	{
		return ShouldIntroduceStarterPack(1, 9);
	}

	bool ShouldIntroduceStarterPack(int pack, int afterLevelIndex)
	{
		if (starterPackIntroduced[pack] || starterPackBought[pack] || !IsLevelWon(afterLevelIndex))
		{
			return false;
		}
		starterPackIntroduced[pack] = true;
		Save();
		EventManager.StarterPackStatusChanged();
		return true;
	}

	#endregion

	#region Purchases

	/// <summary>
	/// Starts a Unibill purchase; the answer comes through AuthenticationManager's handlers.
	/// False when billing isn't ready or the product is unknown.
	/// </summary>
	public bool MakeIAP(string unibillId)
	{
		if (!Unibiller.Initialised || Unibiller.GetPurchasableItemById(unibillId) == null)
		{
			Debug.LogWarning("UserData: can't buy " + unibillId + " now");
			return false;
		}
		if (!waitingForPurchase)
		{
			waitingForPurchase = true;
			StartWait();
		}
		Unibiller.initiatePurchase(unibillId);
		return true;
	}

	void PurchaseAnswered()
	{
		if (waitingForPurchase)
		{
			waitingForPurchase = false;
			EndWait();
		}
	}

	/// <summary>
	/// Credits the product at once and keeps the receipt until the server has taken it.
	/// </summary>
	public void IAPReceiptReceived(string receipt, PurchasableItem item)
	{
		PurchaseAnswered();
		string productId = item.Id;
		PendingReceipt pending = new PendingReceipt();
		pending.receipt = receipt;
		pending.productId = productId;
		pendingReceipts.Add(pending);

		hardCoins += IAPS.HardCoinsForProduct(productId);
		int pack = IAPS.StarterPackNumber(productId);
		if (pack > 0)
		{
			starterPackBought[pack - 1] = true;
			foreach (PowerUpType puType in allPowerUps)
			{
				AddPowerUps(puType, IAPS.PowerUpsForProduct(productId));
			}
		}
		Changed();
		if (pack > 0)
		{
			EventManager.StarterPackStatusChanged();
		}
		EventManager.HardCoinPurchased();
		LanbeVanAdManager.PurchaseComplete(productId);
		SendReceipt(pending);
	}

	void SendReceipt(PendingReceipt pending)
	{
		if (!AuthenticationManager.shared.IsGameSparksLoggedIn())
		{
			return;
		}
		new LogEventRequest().SetEventKey("ValidateReceipt")
			.SetEventAttribute("RECEIPT", pending.receipt)
			.SetEventAttribute("PRODUCT", pending.productId)
			.Send((response) => {
				pendingReceipts.Remove(pending);
				Save();
			}, (response) => {
				Debug.LogError("UserData: receipt not taken, kept for a retry: " + response.JSONString);
			});
	}

	public void RetryReceipts()
	{
		foreach (PendingReceipt pending in pendingReceipts.ToArray())
		{
			SendReceipt(pending);
		}
	}

	public void IAPCancelled()
	{
		Debug.Log("UserData: purchase cancelled");
		PurchaseAnswered();
	}

	public void IAPDeferred()
	{
		Debug.Log("UserData: purchase deferred");
		PurchaseAnswered();
	}

	public void IAPFailed()
	{
		Debug.Log("UserData: purchase failed");
		PurchaseAnswered();
	}

	/// <summary>
	/// Claims a special gift from the server; its hard coins are added when the server agrees.
	/// </summary>
	public void ClaimGift(SpecialGift gift)
	{
		new LogEventRequest().SetEventKey("ClaimSpecialGift").SetEventAttribute("CODE", gift.giftCode).Send((response) => {
			hardCoins += (int)gift.hGain;
			Changed();
		}, (response) => {
			Debug.LogError("UserData: special gift not claimed: " + response.JSONString);
		});
	}

	#endregion
}
