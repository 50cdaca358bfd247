/*
 * Caches server-driven settings from a GameSparks handshake response and answers gameplay
 * questions from them: whether to show an interstitial at a given spot, whether to prompt for an
 * update, which news item or special gift is pending, and whether SmartBeat reporting is on. A
 * single lazily built instance first loads persisted values from PlayerPrefs in Init, then
 * ProcessHandShakeResponse overwrites them and persists some back. Ad decisions combine
 * per-location attempt counters with Chartboost cache checks, and after each handshake a one-time
 * cache request is made for each location that is turned on.
 */
using System;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using Baklava;
using ChartboostSDK;

public class HandShakeManager
{
    private static HandShakeManager _shared;

    /// <summary>
    /// Created on first access; Init runs right after construction, so persisted values are loaded
    /// before any caller reads them.
    /// </summary>
    public static HandShakeManager shared {
        get {
            if (_shared == null) {
                _shared = new HandShakeManager();
                _shared.Init();
            }
            return _shared;
        }
    }

    /// <summary>
    /// Highest news id GetNews has handed out, persisted under lastShownNewsId; Init restores it
    /// and GetNews only raises it through Mathf.Max.
    /// </summary>
    private int _lastShownNewsId = 0;
    public int lastShownNewsId {
        get { return _lastShownNewsId; }
    }
    
    public class NewsItem {
        public bool leftAligned = false;
        public int newsId = 0;
        public string title = "title";
        public string text = "text";
        public string buttonText = "OK";
        public int fontSize = 60;
    }
    /// <summary>
    /// Pending news from the latest handshake, or null; each handshake carrying news replaces it,
    /// and GetNews consumes it.
    /// </summary>
    private NewsItem newsToShow = null;
    
    /// <summary>
    /// One-shot read: returns the pending item and clears it, so a second call returns null until
    /// another handshake brings news. The id is recorded with Max, so showing an older item (id 3
    /// after id 5) leaves the stored value at 5.
    /// </summary>
    public NewsItem GetNews() {
        NewsItem returnValue = newsToShow;
        newsToShow = null;
        if (returnValue != null) {
            _lastShownNewsId = Mathf.Max(_lastShownNewsId, returnValue.newsId);
            PlayerPrefs.SetInt("lastShownNewsId", _lastShownNewsId);
        }
        return returnValue;
    }
    
    /// <summary>
    /// Set at the end of every ProcessHandShakeResponse call, even when parsing threw or ScriptData
    /// was null.
    /// </summary>
    public bool didReceiveHandShake = false;
    public BaklavaData.SpecialGift specialGift = null;

    /// <summary>
    /// Starts at 1, so SmartBeat counts as enabled before any value was stored or received; zero or
    /// negative means disabled.
    /// </summary>
    private int _smartBeatsDivisor = 1;
    public bool smartBeatsEnabled { get { return _smartBeatsDivisor > 0; } }

    /// <summary>
    /// Per-placement schedule: a frequency of 0 disables the placement, firstShow is the first
    /// attempt index that can show, and currentAttempt counts ShouldShowAd calls for this placement
    /// during the session.
    /// </summary>
    public class AdLocation {
        public int frequency = 0;
        public int firstShow = 0;
        public int currentAttempt = 0;
        public bool didCallInitialCache = false;

        /// <summary>
        /// Only keys present in the data are applied, so a missing frequency or firstShow keeps its
        /// previous value; the numbers are truncated to int.
        /// </summary>
        public void LoadGSData(GSData data) {
            var frequency = data.GetNumber("frequency");
            var firstShow = data.GetNumber("firstShow");
            if (frequency != null) {
                this.frequency = (int)frequency.Value;
            }
            if (firstShow != null) {
                this.firstShow = (int)firstShow.Value;
            }
        }
    }
    private AdLocation mapLocation = new AdLocation();
    private AdLocation levelLostLocation = new AdLocation();
    private AdLocation levelWonLocation = new AdLocation();
    private AdLocation pauseMenuRestartLocation = new AdLocation();
    
    /// <summary>
    /// Minimum build the server requires; restored from PlayerPrefs, so the update prompt still
    /// works before a handshake arrives.
    /// </summary>
    private int _minBuildVersion = 0;

    public bool shouldPromptUpdate {
        get {
            return _minBuildVersion > UIController.BuildVersion();
        }
    }

    /// <summary>
    /// Session-only switch; it is never persisted and nothing here turns it back off.
    /// </summary>
    private bool disableInterstitialAdsForThisSession = false;
    public void DisableInterstitialAdsForThisSession() {
        disableInterstitialAdsForThisSession = true;
    }

    /// <summary>
    /// The check happens before the increment, so attempts are numbered from 0. With frequency 3
    /// and firstShow 2, attempts 0 and 1 return false, 2 returns true, 3 and 4 false, 5 true. A
    /// frequency of 0 or less returns false while the counter still advances; when ads are disabled
    /// for the session it returns before the increment, so the counter stands still.
    /// </summary>
    public bool ShouldShowAd(AdLocation adLocation) {
        if (disableInterstitialAdsForThisSession) {
            return false;
        }
        bool returnValue = false;
        if (adLocation.frequency > 0) {
            if (adLocation.currentAttempt >= adLocation.firstShow) {
                if ((adLocation.currentAttempt - adLocation.firstShow) % adLocation.frequency == 0) {
                    returnValue = true;
                }
            }
        }
        adLocation.currentAttempt++;
        return returnValue;
    }
    /// <summary>
    /// The placement counter advances even when no interstitial is cached, so a slot missed for
    /// lack of a cached ad is not retried on the next call; true means an ad was actually shown.
    /// </summary>
    public bool ShouldShowMapAd() {
        if (ShouldShowAd(mapLocation)) {
            if (Chartboost.hasInterstitial(CBLocation.MapScene)) {
                Chartboost.showInterstitial(CBLocation.MapScene);
                return true;
            }
        }
        return false;
    }
    
    public bool ShouldShowPauseMenuRestartAd() {
        if (ShouldShowAd(pauseMenuRestartLocation)) {
            if (Chartboost.hasInterstitial(CBLocation.PauseMenuRestart)) {
                Chartboost.showInterstitial(CBLocation.PauseMenuRestart);
                return true;
            }
        }
        return false;
    }

    public bool ShouldShowLevelLostAd() {
        if (ShouldShowAd(levelLostLocation)) {
            if (Chartboost.hasInterstitial(CBLocation.LevelLost)) {
                Chartboost.showInterstitial(CBLocation.LevelLost);
                return true;
            }
        }
        return false;
    }

    public bool ShouldShowLevelWonAd() {
        if (ShouldShowAd(levelWonLocation)) {
            if (Chartboost.hasInterstitial(CBLocation.LevelWon)) {
                Chartboost.showInterstitial(CBLocation.LevelWon);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Keys that were never written leave the field defaults in place. The SmartBeat divisor is
    /// only loaded here, not applied to SmartBeat.
    /// </summary>
    void Init() {
        if (PlayerPrefs.HasKey("lastShownNewsId")) {
            _lastShownNewsId = PlayerPrefs.GetInt("lastShownNewsId");
        }
        
        if (PlayerPrefs.HasKey("sbd")) {
            _smartBeatsDivisor = PlayerPrefs.GetInt("sbd");
        }

        if (PlayerPrefs.HasKey("MinBuildVersion")) {
            _minBuildVersion = PlayerPrefs.GetInt("MinBuildVersion");
        }
    }
    
    /// <summary>
    /// All steps run in order inside one try block, so if one throws, the values applied before it
    /// stay and the rest are skipped; the exception is logged and the handshake is still marked
    /// received.
    /// </summary>
    public void ProcessHandShakeResponse(GSTypedResponse response) {
        try {
            GSData data = response.ScriptData;
            if (data != null) {
                var playerId = data.GetString("playerId");
                var sbd = data.GetInt("sbd");
                // SmartBeat is toggled and the value persisted only when the server value differs
                // from the cached one: cached 1 and received 0 stores 0 and disables it, while
                // receiving 1 again does nothing.
                if (sbd.HasValue && sbd.Value != _smartBeatsDivisor) {
                    PlayerPrefs.SetInt("sbd", sbd.Value);
                    _smartBeatsDivisor = sbd.Value;
                    if (_smartBeatsDivisor <= 0) {
                        SmartBeat.SmartBeat.disable();
                    } else {
                        SmartBeat.SmartBeat.enable();
                    }
                }

                var promotion = data.GetString("promotion");
                // A missing or empty promotion keeps the previous corner-ad setting; any other
                // value turns it on only if it contains that substring.
                if (!string.IsNullOrEmpty(promotion)) {
                    if (promotion.Contains("smoothie_swipe")) {
                        _shouldShowCornerAd = true;
                    } else {
                        _shouldShowCornerAd = false;
                    }
                }

                // Each placement is updated only when its own object is present under ads2, so
                // placements absent from the response keep their earlier schedule; currentAttempt
                // is not reset.
                var ads2 = data.GetObject("ads2");
                if (ads2 != null) {

                    var mapData = ads2.GetObject("MapScene");
                    if (mapData != null) {
                        mapLocation.LoadGSData(mapData);
                    }
                    var levelWonData = ads2.GetObject("LevelWon");
                    if (levelWonData != null) {
                        levelWonLocation.LoadGSData(levelWonData);
                    }
                    var levelLostData = ads2.GetObject("LevelLost");
                    if (levelLostData != null) {
                        levelLostLocation.LoadGSData(levelLostData);
                    }
                    var pauseMenuRestartData = ads2.GetObject("PauseMenuRestart");
                    if (pauseMenuRestartData != null) {
                        pauseMenuRestartLocation.LoadGSData(pauseMenuRestartData);
                    }
                }


                // Stored both in memory and in PlayerPrefs so Init can restore it on the next
                // launch.
                var minBuild = data.GetInt("MinBuildVersion");
                if (minBuild.HasValue) {
                    _minBuildVersion = minBuild.Value;
                    PlayerPrefs.SetInt("MinBuildVersion", minBuild.Value);
                }
                
                // Session setup runs before any of the cache requests below.
                if (_shouldShowCornerAd || mapLocation.frequency > 0 || levelWonLocation.frequency > 0 || levelLostLocation.frequency > 0) {
                    LanbeVanAdManager.SetupChartboostSession();
                }
                
                // Each placement is cached at most once per session: the flag is set after the
                // first request, so later handshakes skip it even if the frequency changes.
                if (_shouldShowCornerAd && !_didCallInitialCacheForCornerAd) {
                    Chartboost.cacheInterstitial(CBLocation.CornerPromotion);
                    _didCallInitialCacheForCornerAd = true;
                }
                if (mapLocation.frequency > 0 && !mapLocation.didCallInitialCache) {
                    Chartboost.cacheInterstitial(CBLocation.MapScene);
                    mapLocation.didCallInitialCache = true;
                }
                if (levelWonLocation.frequency > 0 && !levelWonLocation.didCallInitialCache) {
                    Chartboost.cacheInterstitial(CBLocation.LevelWon);
                    levelWonLocation.didCallInitialCache = true;
                }
                if (levelLostLocation.frequency > 0 && !levelLostLocation.didCallInitialCache) {
                    Chartboost.cacheInterstitial(CBLocation.LevelLost);
                    levelLostLocation.didCallInitialCache = true;
                }
                if (pauseMenuRestartLocation.frequency > 0 && !pauseMenuRestartLocation.didCallInitialCache) {
                    Chartboost.cacheInterstitial(CBLocation.PauseMenuRestart);
                    pauseMenuRestartLocation.didCallInitialCache = true;
                }

                // A gift is built only when code, HGain and the response's playerId are all
                // present; title and description may be null. Without a complete gift the previous
                // specialGift value is left as it was.
                var specialGiftData = data.GetObject("SpecialGift");
                if (specialGiftData != null) {
                    string deviceId = specialGiftData.GetString("DeviceID");
                    long? hGain = specialGiftData.GetNumber("HGain");
                    string giftCode = specialGiftData.GetString("Code");
                    string title = specialGiftData.GetString("title");
                    string description = specialGiftData.GetString("description");
                    if (giftCode != null && hGain != null && playerId != null) {
                        specialGift = new BaklavaData.SpecialGift();
                        specialGift.hGain = hGain.Value;
                        specialGift.giftCode = giftCode;
                        specialGift.playerId = playerId;
                        specialGift.title = title;
                        specialGift.description = description;
                    }
                }
                
                // String fields take whatever GetString returns, replacing the defaults, while
                // fontSize, newsId and leftAligned keep their defaults when absent. The item is
                // stored regardless of lastShownNewsId; comparing ids is left to callers.
                var newsData = data.GetObject("news");
                if (newsData != null) {
                    newsToShow = new NewsItem();
                    newsToShow.title = newsData.GetString("title");
                    newsToShow.text = newsData.GetString("text");
                    newsToShow.buttonText = newsData.GetString("buttonText");
                    int? fontSize = newsData.GetInt("fontSize");
                    if (fontSize.HasValue) {
                        newsToShow.fontSize = fontSize.Value;
                    }
                    int? newsId = newsData.GetInt("newsId");
                    if (newsId.HasValue) {
                        newsToShow.newsId = newsId.Value;
                    }
                    bool? isLeftAligned = newsData.GetBoolean("leftAligned");
                    if (isLeftAligned.HasValue) {
                        newsToShow.leftAligned = isLeftAligned.Value;
                    }
                }
            }
        } catch (Exception ex) {
            Debug.LogException(ex);
        }
        
        // Runs whether or not the parsing above succeeded.
        didReceiveHandShake = true;
        AuthenticationManager.shared.RetryPushId();
    }
    
    /// <summary>
    /// Set only from the promotion field of a handshake; false until then.
    /// </summary>
    private bool _shouldShowCornerAd = false;
    public bool shouldShowCornerAd { get { return _shouldShowCornerAd; } }
    private bool _didCallInitialCacheForCornerAd = false;

}
