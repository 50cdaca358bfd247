/*
 * Reads level definitions from Levels.xml. The file is parsed once and its level elements are
 * cached. LevelDataForLevelIndex checks the index and runs the private constructor, which reads
 * the attributes into fields and then walks the child elements to fill rows, tiles, goals, the tug
 * goal and tutorial steps. A missing required attribute or an unknown enum name throws while
 * parsing.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Baklava;

/// <summary>
/// One level of Resources/Levels.xml; the levels are the file's elements in order, so a level's
/// index is its position. Each call builds a fresh copy, so changing one (bossBoost) never changes
/// another.
/// </summary>
public class LevelData
{
	public enum LevelType
	{
		Goals,
		/// <summary>
		/// An alias: a type attribute of Regular parses to the same value as Goals.
		/// </summary>
		Regular = Goals,
		TugOfWar,
		Tutorial,
	}

	public int levelIndex;
	public LevelData.LevelType levelType;

	public bool doesHaveMoveLimit;
	public int movesLeft;
	public bool doesHaveTimeLimit;
	public float timeLeft;

	public int scoreForOneStar;
	public int scoreForTwoStars;
	public int scoreForThreeStars;
	public bool instantThreeStars;

	// One string a row: a digit is an item type, a to f a product of item type 0 to 5, P a pizza
	// slice and '.' a hole.
	public List<string> rows = new List<string>();
	// Item types that new pieces are drawn from
	public List<int> itemTypes = new List<int>();
	public List<TileDescriptor> tiles = new List<TileDescriptor>();

	public List<BaklavaGoal> goals = new List<BaklavaGoal>();
	public TugOfWarGoal tugGoal;
	public int numItemsForBossCover;
	public int bossBoost;

	public bool hasTutorial;
	public List<string> tutorialSteps;
	public bool endLevelAfterTutorialComplete;

	public PowerUpType powerUpUnlock = PowerUpType.None;
	public int roadBlockHours;

	/// <summary>
	/// Shared by every instance and loaded on first use; nothing resets it, so changes to the file
	/// after that are not seen.
	/// </summary>
	static XmlNodeList levelNodes;

	static XmlNodeList LevelNodes() {
		if (levelNodes == null) {
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels.xml"));
			levelNodes = doc.DocumentElement.SelectNodes("level");
		}
		return levelNodes;
	}

	public static int numLevels {
		get { return LevelNodes().Count; }
	}

	/// <summary>
	/// Out-of-range indexes give null; for example, with 40 levels both -1 and 40 return null.
	/// </summary>
	public static LevelData LevelDataForLevelIndex(int levelIndex) {
		if (levelIndex < 0 || levelIndex >= numLevels) {
			return null;
		}
		return new LevelData((XmlElement)LevelNodes()[levelIndex], levelIndex);
	}

	LevelData(XmlElement node, int index) {
		levelIndex = index;
		// Enum.Parse is case-sensitive here and throws on a name that LevelType lacks.
		levelType = (LevelType)Enum.Parse(typeof(LevelType), node.GetAttribute("type"));
		if (node.HasAttribute("moves")) {
			doesHaveMoveLimit = true;
			movesLeft = XmlConvert.ToInt32(node.GetAttribute("moves"));
		}
		if (node.HasAttribute("seconds")) {
			doesHaveTimeLimit = true;
			// Read as a whole number of seconds, then stored in the float.
			timeLeft = XmlConvert.ToInt32(node.GetAttribute("seconds"));
		}
		// GetAttribute returns an empty string for a missing attribute, and XmlConvert.ToInt32
		// throws on it, so all three thresholds are required.
		scoreForOneStar = XmlConvert.ToInt32(node.GetAttribute("oneStar"));
		scoreForTwoStars = XmlConvert.ToInt32(node.GetAttribute("twoStars"));
		scoreForThreeStars = XmlConvert.ToInt32(node.GetAttribute("threeStars"));
		// Only the exact text true turns this on; True or 1 leave it false.
		instantThreeStars = node.GetAttribute("instantThreeStars") == "true";
		// items is required too, since IntList throws on an empty string.
		itemTypes = IntList(node.GetAttribute("items"));
		if (node.HasAttribute("unlock")) {
			powerUpUnlock = (PowerUpType)Enum.Parse(typeof(PowerUpType), node.GetAttribute("unlock"));
		}
		if (node.HasAttribute("roadBlock")) {
			roadBlockHours = XmlConvert.ToInt32(node.GetAttribute("roadBlock"));
		}

		// Children are read in document order, and element names this switch lacks are ignored.
		foreach (XmlElement child in node.SelectNodes("*")) {
			switch (child.Name) {
			case "row":
				rows.Add(child.InnerText.Trim());
				break;
			case "tile":
				TileDescriptor tile = new TileDescriptor();
				// Every tile in the file becomes a Tortilla tile.
				tile.tileType = TileType.Tortilla;
				tile.row = XmlConvert.ToInt32(child.GetAttribute("row"));
				tile.col = XmlConvert.ToInt32(child.GetAttribute("col"));
				tile.numLayers = XmlConvert.ToInt32(child.GetAttribute("layers"));
				tiles.Add(tile);
				break;
			case "goal":
				GoalType goalType = (GoalType)Enum.Parse(typeof(GoalType), child.GetAttribute("type"));
				CollectionGoal goal;
				if (goalType == GoalType.ToGoCollect) {
					ToGoGoal toGo = new ToGoGoal();
					toGo.isDynamic = child.GetAttribute("dynamic") == "true";
					goal = toGo;
				} else {
					goal = new CollectionGoal();
				}
				goal.goalType = goalType;
				// -1 marks a goal with no item; CustomerOrder.SetIcon then leaves the icon as it
				// is.
				goal.itemType = child.HasAttribute("item") ? XmlConvert.ToInt32(child.GetAttribute("item")) : -1;
				goal.itemsToCollect = XmlConvert.ToInt32(child.GetAttribute("count"));
				goal.orderID = XmlConvert.ToInt32(child.GetAttribute("order"));
				goals.Add(goal);
				break;
			case "tug":
				// A second tug element replaces the first.
				tugGoal = new TugOfWarGoal();
				tugGoal.bossType = (BossType)Enum.Parse(typeof(BossType), child.GetAttribute("boss"));
				tugGoal.goodItems = IntList(child.GetAttribute("good"));
				tugGoal.normalizer = XmlConvert.ToInt32(child.GetAttribute("normalizer"));
				numItemsForBossCover = XmlConvert.ToInt32(child.GetAttribute("cover"));
				break;
			case "tutorial":
				hasTutorial = true;
				endLevelAfterTutorialComplete = child.GetAttribute("endLevel") == "true";
				tutorialSteps = new List<string>();
				foreach (XmlNode step in child.SelectNodes("step")) {
					tutorialSteps.Add(step.InnerText.Trim());
				}
				break;
			}
		}
	}

	/// <summary>
	/// Splits on commas and trims each part, so "2, 0,5" gives [2, 0, 5]; an empty part throws.
	/// </summary>
	static List<int> IntList(string text) {
		List<int> list = new List<int>();
		foreach (string part in text.Split(',')) {
			list.Add(XmlConvert.ToInt32(part.Trim()));
		}
		return list;
	}
}
