using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using TMPro;

/// <summary>
/// The player's input, one command a line: wait, tap, drag, back, pause, resume, quit, screen.
/// Each command but wait, screen and quit is followed by half a second of frames.
/// </summary>
public static class Commands
{
	public static float secondsAfterCommand = 0.5f;

	/// <summary>
	/// Runs one command line; false when it was quit.
	/// </summary>
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
		{
			return true;
		}

		switch(words[0])
		{
		case "wait":
			Engine.Run(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : secondsAfterCommand);
			return true;
		case "tap":
			if(words.Length < 2)
			{
				Console.WriteLine("tap needs a method: tap Method [arg] or tap Object/Method [arg]");
				return true;
			}
			Tap(words[1], words.Length > 2 ? words[2] : null);
			break;
		case "drag":
			Drag(words);
			break;
		case "back":
			Engine.KeyDown(KeyCode.Escape);
			break;
		case "pause":
			Engine.ApplicationPause(true);
			break;
		case "resume":
			Engine.ApplicationPause(false);
			break;
		case "quit":
			Engine.ApplicationQuit();
			return false;
		case "screen":
			Console.Write(Screen());
			return true;
		default:
			Console.WriteLine("Unknown command: " + words[0] + " (wait S, tap [Object/]Method [arg], drag r,c r,c ..., back, pause, resume, quit, screen)");
			return true;
		}

		Engine.Run(secondsAfterCommand);
		return true;
	}

	/// <summary>
	/// "Method" goes to the top popup; "Object/Method" to a child of the top popup with that name,
	/// else to the scene object with that name (UIController, AuthenticationManager, GameController).
	/// </summary>
	static void Tap(string target, string arg)
	{
		string method = target;
		GameObject receiver = null;
		BaklavaPopup top = UIController.shared.TopPopup();
		int slash = target.LastIndexOf('/');
		if(slash < 0)
		{
			if(top == null)
			{
				Console.WriteLine("tap: no popup on screen");
				return;
			}
			receiver = top.gameObject;
		}
		else
		{
			string objectName = target.Substring(0, slash);
			method = target.Substring(slash + 1);
			if(top != null)
			{
				receiver = FindChild(top.transform, objectName);
			}
			if(receiver == null)
			{
				receiver = GameObject.Find(objectName);
			}
			if(receiver == null)
			{
				Console.WriteLine("tap: no object named " + objectName);
				return;
			}
		}

		int number;
		if(arg == null)
		{
			receiver.SendMessage(method);
		}
		else if(int.TryParse(arg, out number))
		{
			receiver.SendMessage(method, number);
		}
		else
		{
			receiver.SendMessage(method, arg);
		}
	}

	static GameObject FindChild(Transform parent, string name)
	{
		foreach(Transform child in parent.GetComponentsInChildren<Transform>(true))
		{
			if(child.gameObject.name == name)
			{
				return child.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Presses at the first cell, moves over each next one a frame at a time and releases.
	/// </summary>
	static void Drag(string[] words)
	{
		Board board = (Board)UnityEngine.Object.FindObjectOfType(typeof(Board));
		if(board == null || words.Length < 2)
		{
			Console.WriteLine(board == null ? "drag: no board on screen" : "drag needs cells: drag r,c r,c ...");
			return;
		}

		List<Vector3> points = new List<Vector3>();
		for(int i = 1; i < words.Length; i++)
		{
			string[] cell = words[i].Split(',');
			int row, col;
			if(cell.Length != 2 || !int.TryParse(cell[0], out row) || !int.TryParse(cell[1], out col))
			{
				Console.WriteLine("drag: bad cell " + words[i] + " (row,col)");
				return;
			}
			points.Add(Camera.main.WorldToScreenPoint(board.CellPosition(row, col)));
		}

		Engine.MouseDown(points[0]);
		Engine.Step(Engine.FrameTime);
		for(int i = 1; i < points.Count; i++)
		{
			Engine.MouseMove(points[i]);
			Engine.Step(Engine.FrameTime);
		}
		Engine.MouseUp(points[points.Count - 1]);
		Engine.Step(Engine.FrameTime);
	}

	/// <summary>
	/// What the screen shows: the top popup and its state, the wait layer, every visible label, the
	/// board, coins, lives and the moves or time label.
	/// </summary>
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		UIController controller = UIController.shared;
		BaklavaPopup top = controller.TopPopup();
		sb.AppendLine("scene: " + Application.loadedLevelName);
		sb.AppendLine("popup: " + (top == null ? "none" : top.GetType().Name + " (" + top.popupState + ")"));
		sb.AppendLine("wait layer: " + (controller.waitCount > 0 ? "up" : "down"));

		sb.AppendLine("labels:");
		foreach(TextMeshPro label in UnityEngine.Object.FindObjectsOfType<TextMeshPro>())
		{
			AppendLabel(sb, label, label.text);
		}
		foreach(UnityEngine.UI.Text label in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
		{
			AppendLabel(sb, label, label.text);
		}

		Board board = (Board)UnityEngine.Object.FindObjectOfType(typeof(Board));
		if(board != null)
		{
			AppendBoard(sb, board);
		}

		UserData userData = UserData.current;
		sb.AppendLine("hard coins: " + userData.hardCoins + ", soft coins: " + userData.softCoins + ", lives: " + userData.lives);

		if(UnityEngine.Object.FindObjectOfType(typeof(GameController)) != null)
		{
			TopPanel panel = GameController.shared.currentPanel;
			if(panel != null)
			{
				sb.AppendLine((GameController.shared.levelData.doesHaveTimeLimit ? "time: " : "moves: ") + panel.movesLeft.text);
			}
			AppendPowerUps(sb, GameController.shared);
		}
		return sb.ToString();
	}

	/// <summary>
	/// The power-up panel's buttons (count, + for none, or locked) and the power-up armed for the
	/// next touch.
	/// </summary>
	static void AppendPowerUps(StringBuilder sb, GameController gameController)
	{
		List<string> buttons = new List<string>();
		foreach(PowerUpButton button in gameController.powerUpPanel.GetComponentsInChildren<PowerUpButton>())
		{
			buttons.Add(button.puType + " " + (button.lockIcon.activeSelf ? "locked" : button.countLabel.text));
		}
		sb.AppendLine("power-ups: " + string.Join(", ", buttons) + "; armed: " + gameController.board.GetComponent<BoardInput>().ArmedPowerUp());
	}

	/// <summary>
	/// Labels of a popup count only while it is on top; the others have left the screen or are
	/// leaving it.
	/// </summary>
	static void AppendLabel(StringBuilder sb, Component label, string text)
	{
		BaklavaPopup popup = label.GetComponentInParent<BaklavaPopup>();
		if(!string.IsNullOrEmpty(text) && (popup == null || popup.popupState == PopupState.OnScreenOnTop))
		{
			sb.AppendLine("  " + label.transform.root.name + " > " + label.gameObject.name + ": " + text.Replace("\n", " / "));
		}
	}

	/// <summary>
	/// One cell a column: the item type (. when empty) then P product, K cookie, J jelly, I ice,
	/// c covered, t1/t2 a tortilla tile with its layers, s a pizza slice.
	/// </summary>
	static void AppendBoard(StringBuilder sb, Board board)
	{
		sb.AppendLine("board (" + board.numRows + "x" + board.numCols + "):");
		for(int row = 0; row < board.numRows; row++)
		{
			StringBuilder line = new StringBuilder("  ");
			for(int col = 0; col < board.numCols; col++)
			{
				string cell = ".";
				Piece piece = board.PieceAt(row, col);
				if(piece != null)
				{
					cell = piece.itemType.ToString();
					if(piece.pieceType == PieceType.ProductPiece) cell += "P";
					else if(piece.pieceType == PieceType.CookiePiece) cell += "K";
					else if(piece.pieceType == PieceType.JellyPiece) cell += "J";
					else if(piece.pieceType == PieceType.IcePiece) cell += "I";
					if(piece.isCovered) cell += "c";
				}
				Tile tile = board.TileAt(row, col);
				if(tile != null)
				{
					TortillaTile tortilla = tile as TortillaTile;
					cell += (tortilla != null && tortilla.secondLayer.activeSelf) ? "t2" : "t1";
				}
				if(board.SliceAt(row, col) != null)
				{
					cell += "s";
				}
				line.Append(cell.PadRight(6));
			}
			sb.AppendLine(line.ToString().TrimEnd());
		}
	}
}
