// Throwaway compile-only declarations (to be replaced by the real stand-ins).
#pragma warning disable
using System; using System.Collections; using System.Collections.Generic;
namespace UnityEngine {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public class Animator : Behaviour {
	public void SetBool(string name, bool value) { }
}
public class Application {
	public static RuntimePlatform platform { get; set; }
	public static string persistentDataPath { get; set; }
}
public class Camera : Behaviour {
	public float orthographicSize { get; set; }
	public static Camera main { get; set; }
	public Vector3 ScreenToWorldPoint(Vector3 position) { return default; }
	public Vector3 WorldToScreenPoint(Vector3 position) { return default; }
}
public class Canvas : Behaviour {
	public Camera worldCamera { get; set; }
}
public struct Color {
	public float a;
	public static Color white { get; set; }
	public Color(float r, float g, float b, float a) { }
}
public class Debug {
	public static void Log(object message) { }
	public static void LogError(object message) { }
	public static void LogWarning(object message) { }
	public static void LogException(Exception exception) { }
	public static bool isDebugBuild { get; set; }
}
public class GameObject : Object {
	public void SetActive(bool value) { }
	public Transform transform { get; set; }
	public T[] GetComponentsInChildren<T>() { return default; }
	public T[] GetComponentsInChildren<T>(bool includeInactive) { return default; }
	public T AddComponent<T>() { return default; }
	public T GetComponent<T>() { return default; }
	public bool activeSelf { get; set; }
	public int layer { get; set; }
	public GameObject() { }
	public GameObject(string name) { }
}
public class Mathf {
	public static int Min(int a, int b) { return default; }
	public static float Max(float a, float b) { return default; }
	public static int Max(int a, int b) { return default; }
	public static int RoundToInt(float f) { return default; }
	public static int Abs(int value) { return default; }
}
public class MonoBehaviour : Behaviour {
	public void Invoke(string methodName, float time) { }
	public Coroutine StartCoroutine(IEnumerator routine) { return default; }
}
public class PlayerPrefs {
	public static int GetInt(string key, int defaultValue) { return default; }
	public static void SetInt(string key, int value) { }
	public static void Save() { }
	public static bool HasKey(string key) { return default; }
	public static int GetInt(string key) { return default; }
}
public class Input {
	public static Vector3 mousePosition { get; set; }
	public static bool GetMouseButtonDown(int button) { return default; }
	public static bool GetMouseButton(int button) { return default; }
	public static bool GetMouseButtonUp(int button) { return default; }
}
public class Random {
	public static int Range(int min, int max) { return default; }
}
public class Renderer : Component {
	public int sortingOrder { get; set; }
	public Bounds bounds { get; set; }
	public string sortingLayerName { get; set; }
	public int sortingLayerID { get; set; }
}
public enum RuntimePlatform { Android, IPhonePlayer }
public class SerializeField : System.Attribute {
	
}
public class Social {
	public static ILocalUser localUser { get; set; }
	public static void ShowAchievementsUI() { }
	public static ISocialPlatform Active { get; set; }
	public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { }
}
public class Sprite : Object {
	
}
public class SpriteRenderer : Renderer {
	public Color color { get; set; }
	public Sprite sprite { get; set; }
}
public enum TextAnchor { UpperLeft }
public class Time {
	public static float deltaTime { get; set; }
}
public class Transform : Component {
	public Vector3 position { get; set; }
	public Transform parent { get; set; }
	public Vector3 localScale { get; set; }
	public Vector3 localPosition { get; set; }
	public Vector3 lossyScale { get; set; }
}
public struct Vector2 {
	public float x;
	public float y;
}
public struct Vector3 {
	public Vector3(float x, float y, float z) { }
	public float y;
	public float z;
	public static Vector3 one { get; set; }
	public static Vector3 zero { get; set; }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return default; }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return default; }
	public Vector3(float x, float y) { }
	public float x;
	public static Vector3 operator *(float d, Vector3 a) { return default; }
	public static Vector3 operator -(Vector3 a) { return default; }
	public static Vector3 operator *(Vector3 a, float d) { return default; }
	public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) { return default; }
	public static bool operator ==(Vector3 a, Vector3 b) { return default; }
	public static bool operator !=(Vector3 a, Vector3 b) { return default; }
}
public class WaitForSeconds {
	public WaitForSeconds(float seconds) { }
}
public class AudioClip : Object {
	
}
public class Behaviour : Component {
	public bool enabled { get; set; }
}
public struct Bounds {
	public Vector3 size { get; set; }
}
public class Component : Object {
	public GameObject gameObject { get; set; }
	public Transform transform { get; set; }
	public T GetComponentInChildren<T>() { return default; }
	public T GetComponent<T>() { return default; }
	public T GetComponentInParent<T>() { return default; }
}
public class Object {
	public static T Instantiate<T>(T o) where T : Object { return o; }
	public static void DontDestroyOnLoad(Object o) { }
	public static implicit operator bool(Object o) { return o != null; }
	public static Object FindObjectOfType(Type type) { return default; }
	public static void Destroy(Object obj) { }
	public static Object Instantiate(Object original) { return default; }
	public string name { get; set; }
}
}
namespace UnityEngine.SocialPlatforms {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public interface ILocalUser : IUserProfile { bool authenticated { get; } void Authenticate(Action<bool> callback); }
public interface ISocialPlatform { ILocalUser localUser { get; } }
public interface IUserProfile { string id { get; } }
}
namespace UnityEngine.UI {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public class Text : UnityEngine.MonoBehaviour {
	public string text { get; set; }
	public TextAnchor alignment { get; set; }
	public int fontSize { get; set; }
}
}
namespace TMPro {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public class TextMeshPro : UnityEngine.MonoBehaviour {
	public Color color { get; set; }
	public string text { get; set; }
}
}
namespace I2.Loc {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public class LocalizationManager {
	public static string CurrentLanguageCode { get; set; }
	public static string GetTermTranslation(string Term) { return default; }
	public static event OnLocalizeCallback OnLocalizeEvent;
	public static string GetTermTranslation(string Term, bool FixForRTL) { return default; }
}
}
namespace Holoville.HOTween {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public enum EaseType { EaseInExpo, EaseOutExpo, Linear, EaseInOutSine }
public class HOTween {
	public static Tweener To(object p_target, float p_duration, TweenParms p_parms) { return default; }
}
public class TweenParms {
	public TweenParms() { }
	public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative) { return default; }
	public TweenParms Ease(EaseType p_easeType) { return default; }
	public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { return default; }
	public TweenParms Delay(float p_delay) { return default; }
	public TweenParms Prop(string p_propName, object p_endVal) { return default; }
	public TweenParms OnStart(TweenDelegate.TweenCallback p_function) { return default; }
	public TweenParms OnComplete(GameObject p_sendMessageTarget, string p_methodName, object p_value) { return default; }
}
}
namespace GameSparks.Api.Requests {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public class FacebookConnectRequest : GameSparks.Core.GSTypedRequest<FacebookConnectRequest, GameSparks.Api.Responses.AuthenticationResponse> {
	public FacebookConnectRequest() { }
	public FacebookConnectRequest SetAccessToken(string accessToken) { return default; }
	public FacebookConnectRequest SetSegments(GSRequestData segments) { return default; }
	public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool doNotLinkToCurrentPlayer) { return default; }
	public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible) { return default; }
}
public class PushRegistrationRequest : GameSparks.Core.GSTypedRequest<PushRegistrationRequest, GameSparks.Api.Responses.PushRegistrationResponse> {
	public PushRegistrationRequest() { }
	public PushRegistrationRequest SetPushId(string pushId) { return default; }
}
}
namespace GameSparks.Api.Responses {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public class LogEventResponse : GameSparks.Core.GSTypedResponse {
	
}
public class AuthenticationResponse : GameSparks.Core.GSTypedResponse {
	
}
public class PushRegistrationResponse : GameSparks.Core.GSTypedResponse {
	
}
}
namespace GameSparks.Core {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public class GS {
	public static Action<bool> GameSparksAvailable { get; set; }
	public static bool Available { get; set; }
	public static bool Authenticated { get; set; }
}
public class GSData {
	public long? GetNumber(string name) { return default; }
	public string GetString(string name) { return default; }
	public int? GetInt(string name) { return default; }
	public GSData GetObject(string name) { return default; }
	public bool? GetBoolean(string name) { return default; }
}
public class GSRequestData : GSData {
	public GSRequestData AddNumber(string n, long v) { return this; }
	public GSRequestData AddObject(string n, GSData v) { return this; }
	public GSRequestData() { }
	public GSRequestData AddString(string paramName, string value) { return default; }
	public GSRequestData(IDictionary<string, object> data) { }
}
public class GSTypedResponse {
	public string JSONString { get; set; }
	public bool HasErrors { get; set; }
	public GSData ScriptData { get; set; }
}
}
namespace SkeletonGlobal { }
public class GameSparksUnity : UnityEngine.MonoBehaviour {
	
}
public class FB {
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) { }
	public static bool IsInitialized { get; set; }
	public static bool IsLoggedIn { get; set; }
	public static void Logout() { }
	public static void ActivateApp() { }
	public static void Login(string scope, FacebookDelegate callback) { }
	public static string AccessToken { get; set; }
}
public class FBResult {
	
}
public class PurchasableItem {
	public string Id { get; set; }
	public string name { get; set; }
	public string isoCurrencySymbol { get; set; }
	public decimal priceInLocalCurrency { get; set; }
}
public class PurchaseEvent {
	public PurchasableItem PurchasedItem { get; set; }
	public string Receipt { get; set; }
}
public enum UnibillState {  }
public class Unibiller {
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;
	public static void Initialise() { }
	public static int GetPurchaseCount(PurchasableItem item) { return default; }
	public static bool Initialised { get; set; }
	public static PurchasableItem GetPurchasableItemById(string id) { return default; }
}
public class FoxPlugin {
	public static void sendStartSession() { }
	public static void sendConversion(string url) { }
	public static void sendLtv(int ltvId) { }
	public static void addParameter(string name, string value) { }
	public static void sendEventPurchase(string eventName, string arg2, string arg3, string arg4, string sku, string itemName, double price, int quantity, string currency) { }
	public static void registerForRemoteNotifications(string senderId) { }
}
public class EtceteraAndroid {
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) { }
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore) { }
	public static void cancelAllNotifications() { }
	public static void cancelNotification(int notificationId) { }
	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon, int requestCode) { return default; }
}
namespace GooglePlayGames {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public class PlayGamesPlatform {
	public static PlayGamesPlatform Activate() { return default; }
}
}
namespace ChartboostSDK {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public class CBLocation {
	public static CBLocation MapScene;
	public static CBLocation PauseMenuRestart;
	public static CBLocation LevelLost;
	public static CBLocation LevelWon;
	public static CBLocation CornerPromotion;
}
public class Chartboost {
	public static bool hasInterstitial(CBLocation location) { return default; }
	public static void showInterstitial(CBLocation location) { }
	public static void cacheInterstitial(CBLocation location) { }
	public static void setShouldPauseClickForConfirmation(bool shouldPause) { }
	public static void setAutoCacheAds(bool autoCacheAds) { }
	public static event Action<CBLocation> didCacheInterstitial;
}
}
namespace SmartBeat {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public class SmartBeat {
	public static void disable() { }
	public static void enable() { }
}
}
namespace Analytics {
using UnityEngine; using UnityEngine.SocialPlatforms; using GameSparks.Core; using GameSparks.Api.Responses; using Holoville.HOTween.Core;
public class Flurry : MonoSingleton<Flurry> {
	public void LogAppVersion(string version) { }
	public void StartSession(string iOSApiKey, string androidApiKey) { }
	public void LogEvent(string eventName, Dictionary<string, string> parameters) { }
	public void LogEvent(string eventName) { }
}
public class FlurryAndroid {
	public static void SetLogEnabled(bool enabled) { }
}
public class FlurryIOS {
	public static void SetDebugLogEnabled(bool enabled) { }
}
}
namespace Holoville.HOTween.Core { public static class TweenDelegate { public delegate void TweenCallback(); } }
namespace Holoville.HOTween.Plugins { class Placeholder { } }
namespace GameSparks.Api { class Placeholder { } }
namespace GooglePlayGames.BasicApi { class Placeholder { } }
namespace I2.Loc { public delegate void OnLocalizeCallback(); }
namespace GameSparks.Core {
public class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse {
	protected GSRequestData request = new GSRequestData();
	public GSTypedRequest(string requestType) { }
	public GSTypedRequest() { }
	public TRequest SetScriptData(GSRequestData scriptData) { return (TRequest)this; }
	public void Send(Action<TResponse> callback) { }
	public void Send(Action<TResponse> success, Action<TResponse> error) { }
}
}
public delegate void FacebookDelegate(FBResult result);
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void InitDelegate();
public class MonoSingleton<T> : UnityEngine.MonoBehaviour { public static T Instance { get; set; } }
namespace Holoville.HOTween { public class Tweener { } }
namespace UnityEngine { public class Coroutine { } public class RequireComponent : System.Attribute { public RequireComponent(Type t) { } } }
