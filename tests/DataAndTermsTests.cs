/*
 * Checks the mapping helpers of DataFunctions and TextResources: power-up short codes and message
 * type strings in both directions, the message data string, and the localisation terms chosen for
 * power-ups, bosses and level start text. No scene is started. OrdersLevel only edits a level
 * object loaded for index 0, so each case can set its own type and goals.
 */
using System.Collections.Generic;
using Baklava;
using BaklavaData;
using Xunit;

public class DataAndTermsTests
{
	[Fact]
	public void PowerUpShortCodesMapBothWaysAndUnknownsFallBack()
	{
		foreach (PowerUpType puType in new[] { PowerUpType.Glove, PowerUpType.Knife, PowerUpType.Mixer, PowerUpType.Spatula, PowerUpType.Sponge })
		{
			// Every named power-up must survive the round trip from type to short code and back.
			Assert.Equal(puType, DataFunctions.PowerUpTypeForShortCode(DataFunctions.ShortCodeForPowerUpType(puType)));
		}
		Assert.Equal("PUGlove", DataFunctions.ShortCodeForPowerUpType(PowerUpType.Glove));
		// Lookup is case-sensitive: the lower-case code and null both fall back to None, and None
		// has no code.
		Assert.Equal(PowerUpType.None, DataFunctions.PowerUpTypeForShortCode("puglove"));
		Assert.Equal(PowerUpType.None, DataFunctions.PowerUpTypeForShortCode(null));
		Assert.Null(DataFunctions.ShortCodeForPowerUpType(PowerUpType.None));
	}

	[Fact]
	public void MessageStringsMapBothWaysWithTheStoredLifeRequestName()
	{
		Assert.Equal("LifeRequest", DataFunctions.MessageStringFromMessageType(BaklavaMessageType.LifeRequested));
		// LifeRequested is stored as "LifeRequest", so only that string maps back, and the enum's
		// own name reads as Unknown.
		Assert.Equal(BaklavaMessageType.LifeRequested, DataFunctions.MessageTypeFromString("LifeRequest"));
		Assert.Equal(BaklavaMessageType.Unknown, DataFunctions.MessageTypeFromString("LifeRequested"));
		foreach (BaklavaMessageType type in new[] { BaklavaMessageType.LifeSent, BaklavaMessageType.RoadBlockPassSent, BaklavaMessageType.RoadBlockPassRequested, BaklavaMessageType.AppInvite })
		{
			Assert.Equal(type, DataFunctions.MessageTypeFromString(DataFunctions.MessageStringFromMessageType(type)));
		}
		Assert.Null(DataFunctions.MessageStringFromMessageType(BaklavaMessageType.Unknown));
	}

	[Fact]
	public void MessageDataStringAddsTheParameterEvenToAnUnmappedType()
	{
		// The type string and the parameter are joined with a dash, and a null parameter leaves
		// the dash out. An unmapped type still gives "-3", because its string is null.
		Assert.Equal("LifeSent-3", DataFunctions.MessageDataString(BaklavaMessageType.LifeSent, 3));
		Assert.Equal("AppInvite", DataFunctions.MessageDataString(BaklavaMessageType.AppInvite, null));
		Assert.Equal("-3", DataFunctions.MessageDataString(BaklavaMessageType.Unknown, 3));
	}

	[Fact]
	public void PowerUpAndBossTermsNameEachType()
	{
		Assert.Equal("POWERUP/KNIVES", TextResources.PluralPowerUpNameTerm(PowerUpType.Knife));
		Assert.Equal("POWERUP/FREE_SPONGES", TextResources.FreePowerupsTerm(PowerUpType.Sponge));
		// Types without a term give an INVALID term or null, depending on the helper, and four
		// stars have no success string.
		Assert.Equal("POWERUP/FREE_INVALID", TextResources.FreePowerupsTerm(PowerUpType.None));
		Assert.Equal("POWERUP/MIXER_DESC", TextResources.PowerUpPurchaseDescriptionTerm(PowerUpType.Mixer));
		Assert.Null(TextResources.PowerUpPurchaseDescriptionTerm(PowerUpType.Undefined));
		Assert.Equal("BOSSSTART/SLEEPY", TextResources.BossLevelDescriptionTerm(BossType.Sleepy));
		Assert.Null(TextResources.LevelSuccessStringForNumStars(4));
	}

	[Fact]
	public void LevelTextTermFollowsTheFirstTwoGoalsOrTheBoss()
	{
		Assert.Equal("LEVELSTART/TORTILLA", TextResources.LevelTextTerm(OrdersLevel(GoalType.ClearTiles)));
		// Only the first two goals decide: two pizza goals give the pizza term even with a tile
		// goal third, and two different goals give MULTIPLE.
		Assert.Equal("LEVELSTART/PIZZA_SLICE", TextResources.LevelTextTerm(OrdersLevel(GoalType.PizzaSliceCollect, GoalType.PizzaSliceCollect, GoalType.ClearTiles)));
		Assert.Equal("LEVELSTART/MULTIPLE", TextResources.LevelTextTerm(OrdersLevel(GoalType.PieceCollect, GoalType.ToGoCollect)));

		LevelData boss = LevelData.LevelDataForLevelIndex(0);
		// A tug-of-war level takes its term from the boss type instead of the goals.
		boss.levelType = LevelData.LevelType.TugOfWar;
		boss.tugGoal = new TugOfWarGoal();
		boss.tugGoal.bossType = BossType.Queen;
		Assert.Equal("LEVELSTART/QUEEN", TextResources.LevelTextTerm(boss));

		LevelData tutorial = LevelData.LevelDataForLevelIndex(0);
		tutorial.levelType = LevelData.LevelType.Tutorial;
		// A tutorial level has no term and gets the fallback text.
		Assert.Equal("Text not entered!", TextResources.LevelTextTerm(tutorial));
	}

	/// <summary>
	/// Loads level index 0 and makes it a regular level whose goals are exactly the given types, in
	/// order.
	/// </summary>
	static LevelData OrdersLevel(params GoalType[] goalTypes)
	{
		LevelData level = LevelData.LevelDataForLevelIndex(0);
		level.levelType = LevelData.LevelType.Regular;
		level.goals = new List<BaklavaGoal>();
		foreach (GoalType goalType in goalTypes)
		{
			BaklavaGoal goal = new BaklavaGoal();
			goal.goalType = goalType;
			level.goals.Add(goal);
		}
		return level;
	}
}
