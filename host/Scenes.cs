using UnityEngine;

/// <summary>
/// The scene builders: what the scenes and prefabs of the Unity project held, made from blank
/// objects. Tests build the same scenes through these.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.scenes["Entry"] = BuildEntry;
		Engine.scenes["Map"] = BuildMap;
		Engine.scenes["Game"] = BuildGame;
	}

	/// <summary>
	/// Registers the scenes and loads the entry scene; UIController.Start then brings the app up
	/// and loads the map on the first frames.
	/// </summary>
	public static void Start()
	{
		Register();
		Engine.LoadSceneNow("Entry");
	}

	/// <summary>
	/// UIController with its two cameras on a kept object, AuthenticationManager (kept too), and the
	/// GameSparks object, inactive until AuthenticationManager.Init turns it on.
	/// </summary>
	public static void BuildEntry()
	{
		GameObject auth = new GameObject("AuthenticationManager");
		auth.AddComponent<AuthenticationManager>();
		Object.DontDestroyOnLoad(auth);

		GameObject ui = Engine.Blank("UIController");
		ui.SetActive(false);
		UIController controller = ui.AddComponent<UIController>();
		controller.gameSparks.gameObject.SetActive(false);
		controller.mainCamera.gameObject.tag = "MainCamera";
		controller.mainCamera.orthographicSize = 8f;
		controller.mainCamera.transform.position = new Vector3(0, 0, -10);
		controller.uiCamera.orthographicSize = 568f;
		controller.uiCamera.transform.position = new Vector3(0, 0, -100);
		ui.SetActive(true);
	}

	/// <summary>
	/// The map's buttons are UIController handlers, so the scene holds nothing of its own.
	/// </summary>
	public static void BuildMap()
	{
		new GameObject("Map");
	}

	/// <summary>
	/// GameController with its Board (and BoardInput), the power-up panel and the two top panels,
	/// inactive until GameController.Start turns on the one the level needs. The cameras are
	/// UIController's.
	/// </summary>
	public static void BuildGame()
	{
		GameObject go = Engine.Blank("GameController");
		GameController gameController = go.AddComponent<GameController>();

		gameController.board.gameObject.name = "Board";
		gameController.board.gameObject.AddComponent<BoardInput>();

		gameController.ordersBackground.SetActive(false);
		gameController.ordersBackground.AddComponent<GameTopPanel>();
		gameController.tugBackground.SetActive(false);
		gameController.tugBackground.AddComponent<TugTopPanel>();
		// The mixer, the shuffling text and the level-complete animations show only when the game turns them on
		gameController.mixer.SetActive(false);
		gameController.shufflingLabel.SetActive(false);
		gameController.levelCompleteAnimation.SetActive(false);
		gameController.levelCompleteBadgeAnimation.SetActive(false);
	}
}
