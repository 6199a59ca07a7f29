// The rules the rooms rest on (RoomRule through RoomDescription, as the GameDesign worlds build them)
// and the room counting of RoomIndex and GameRoomGenerator.
using System.Collections.Generic;
using Xunit;

public class RuleTests
{
	const Token R = Token.red, B = Token.blue, G = Token.green, W = Token.white, T = Token.transparent;

	// the good moves among up, right, down, left and staying (nothing), as letters "URDLN"
	static string goodMoves(RoomDescription _room)
	{
		string moves = string.Empty;
		foreach (Token move in new[] { Token.up, Token.right, Token.down, Token.left, Token.nothing })
			if (_room.isGood(move)) moves += "URDLN"[(int)move];
		Assert.Equal(moves.TrimEnd('N').Length == 0, _room.isImpossible());
		return moves;
	}

	static string goodMoves(Token[] _rule, Token[] _doors)
	{
		return goodMoves(new RoomDescription(new RoomRule(new List<Token>(_rule)), _doors));
	}

	[Theory]
	[InlineData(new[] { Token.up }, "U")]
	[InlineData(new[] { Token.not, Token.up }, "RDL")]
	[InlineData(new[] { Token.not, Token.not, Token.left }, "L")]
	[InlineData(new[] { Token.nothing }, "N")]
	[InlineData(new[] { Token.not, Token.nothing }, "URDL")]
	[InlineData(new[] { Token.not, Token.not, Token.nothing }, "N")]
	public void NotFlipsByItsParityAndNothingAsksToStay(Token[] _rule, string _good)
	{
		Assert.Equal(_good, goodMoves(_rule, null));
	}

	[Theory]
	[InlineData(new[] { Token.red }, "UL")]
	[InlineData(new[] { Token.not, Token.red }, "RD")]
	public void ColourRulesLookAtTheDoorColours(Token[] _rule, string _good)
	{
		Assert.Equal(_good, goodMoves(_rule, new[] { R, B, W, R }));
	}

	[Theory]
	[InlineData(new[] { Token.up, Token.or, Token.blue }, "UR")]
	[InlineData(new[] { Token.not, Token.red, Token.or, Token.left }, "RL")]
	[InlineData(new[] { Token.red, Token.or, Token.nothing }, "UDN")]
	[InlineData(new[] { Token.red, Token.and, Token.not, Token.up }, "D")]
	public void OrAndJoinTheirTwoHalves(Token[] _rule, string _good)
	{
		Assert.Equal(_good, goodMoves(_rule, new[] { R, B, R, G }));
	}

	// the lie negates the whole rule: or and and swap (De Morgan), a then negates only its first part
	[Theory]
	[InlineData(new[] { Token.lie, Token.up }, "RDL")]
	[InlineData(new[] { Token.lie, Token.nothing }, "URDL")]
	[InlineData(new[] { Token.lie, Token.red, Token.or, Token.nothing }, "RL")]
	[InlineData(new[] { Token.lie, Token.down, Token.and, Token.red }, "URL")]
	[InlineData(new[] { Token.lie, Token.not, Token.up, Token.then, Token.not, Token.down }, "U")]
	public void TheLiarNegatesTheWholeRule(Token[] _rule, string _good)
	{
		RoomDescription room = new RoomDescription(new RoomRule(new List<Token>(_rule)), new[] { R, B, R, G });
		Assert.True(room.isALie());
		Assert.Equal(_good, goodMoves(room));
	}

	// "A then B": this room keeps A, the next room keeps B with its words hidden (transparent tokens)
	[Theory]
	[InlineData(new[] { Token.up, Token.then, Token.down }, "U", "D")]
	[InlineData(new[] { Token.not, Token.red, Token.then, Token.not, Token.blue }, "RL", "UDL")]
	public void ThenKeepsItsFirstPartAndTheNextRoomTheRest(Token[] _rule, string _good, string _nextGood)
	{
		Token[] doors = { R, B, R, G };
		List<Token> rule = new List<Token>(_rule);
		RoomDescription room = new RoomFromFuncs(new RoomRule(rule), () => doors).getRoom();
		List<Token> rest = rule.GetRange(rule.IndexOf(Token.then) + 1, rule.Count - rule.IndexOf(Token.then) - 1);
		RoomDescription next = new RoomFromFuncs(new RoomRule(rest), () => doors, rest.ConvertAll(_token => T).ToArray()).getRoom();
		Assert.Equal(_good, goodMoves(room));
		Assert.Equal(_nextGood, goodMoves(next));
		Assert.False(room.hasTransparentToken());
		Assert.True(next.hasTransparentToken());
	}

	// a transparent door (missing door) is never good, whatever the negations; a room with no good door is impossible
	[Theory]
	[InlineData(new[] { Token.not, Token.up }, new[] { W, T, W, W }, "DL")]
	[InlineData(new[] { Token.up, Token.or, Token.down }, new[] { T, W, W, W }, "D")]
	[InlineData(new[] { Token.lie, Token.not, Token.left }, new[] { R, R, R, T }, "")]
	[InlineData(new[] { Token.not, Token.nothing }, new[] { T, T, T, T }, "")]
	public void TransparentDoorsAreNeverGood(Token[] _rule, Token[] _doors, string _good)
	{
		Assert.Equal(_good, goodMoves(_rule, _doors));
	}

	[Fact]
	public void RoomIndexWalksRoomsThenLevelsThenWorlds()
	{
		List<List<LevelDef>> levels = new List<List<LevelDef>> {
			new List<LevelDef> { new LevelDef(2, null) },
			new List<LevelDef> { new LevelDef(1, null), new LevelDef(2, null) } };
		RoomIndex index = new RoomIndex(levels);
		string walk = string.Empty;
		while (index.next())
			walk += "" + index.mi_world + index.mi_level + index.mi_room + (index.hasChangedLevel() ? "+" : "") + (index.willChangeLevel() ? "!" : "") + " ";
		Assert.Equal("000+ 001! 100+! 110+ 111! ", walk);

		index.reset();
		index.next();
		index.previous();
		index.previous();
		Assert.Equal(-1, index.mi_room);

		RoomIndex world1level0 = new RoomIndex(levels) { mi_world = 1 };
		Assert.True(world1level0.levelLowerOrEqual(new RoomIndex(levels) { mi_world = 0, mi_level = 2 }));
		Assert.True(world1level0.levelLowerOrEqual(new RoomIndex(levels) { mi_world = 1 }));
		Assert.False(world1level0.levelLowerOrEqual(new RoomIndex(levels) { mi_world = 1, mi_level = 1 }));
	}

	// each story level, as LevelManager starts it: the counter goes down to 1, the last room announces the change
	[Fact]
	public void StoryLevelsCountTheirRoomsDown()
	{
		LevelData.lt_levelType = LevelType.story;
		GameRoomGenerator generator = new GameRoomGenerator(LevelType.story);
		List<List<LevelDef>> levels = LevelData.getLevelsDef();
		for (int world = 0; world < levels.Count; world++)
			for (int level = 0; level < levels[world].Count; level++)
			{
				int count = levels[world][level].roomCount;
				generator.reset(3, world, level);
				for (int room = 0; room < count; room++)
				{
					Assert.NotNull(generator.nextRoomDescription());
					Assert.Equal((world, level, room, count - room, room == count - 1),
						(generator.getCurrentWorld(), generator.getCurrentLevel(), generator.getCurrentRoom(), generator.getRoomCountBeforeEnd(), generator.willChangeLevel()));
				}
			}
	}

	// endless counts the rooms passed (+2) across its levels, and at the end of the last level the whole run
	[Fact]
	public void EndlessCountsRoomsAcrossLevels()
	{
		LevelData.lt_levelType = LevelType.endless;
		try
		{
			GameRoomGenerator generator = new GameRoomGenerator(LevelType.endless);
			generator.reset(5, 0, 0);
			int passed = 0, levelChanges = 0;
			while (generator.nextRoomDescription() != null)
			{
				Assert.Equal(passed + 2, generator.getRoomCountBeforeEnd());
				if (generator.willChangeLevel()) levelChanges++;
				passed++;
			}
			Assert.Equal((777, 10, 777 + 2), (passed, levelChanges, generator.getRoomCountForTheEndOfTheGame()));
		}
		finally
		{
			LevelData.lt_levelType = LevelType.story;
		}
	}

	// the randomizer is brought back to a saved state by replaying its draws from the seed, a shuffle's draws among them
	[Fact]
	public void RandomizerReplaysItsDrawsFromSeedAndCount()
	{
		Randomizer random = new Randomizer(7);
		random.shuffleArray(new[] { 1, 2, 3, 4 });
		random.shuffleList(new List<int> { 1, 2, 3 });
		random.range(0, 10);
		Randomizer replay = new Randomizer(7);
		replay.setCount(random.getCount());
		Assert.Equal(new[] { random.range(0, 1000), random.range(0, 1000) }, new[] { replay.range(0, 1000), replay.range(0, 1000) });
	}

	// after a death in a room whose words are hidden, the run goes back to the room that showed the then rule
	[Fact]
	public void RewindGoesBackToTheThenRoom()
	{
		LevelData.lt_levelType = LevelType.story;
		GameRoomGenerator generator = new GameRoomGenerator(LevelType.story);
		generator.reset(11, 8, 0);
		RoomDescription before = generator.nextRoomDescription(), hidden = generator.nextRoomDescription();
		// past room 1: from there a rewind reaches room -1 and the level's first sequence is drawn anew
		while (generator.getCurrentRoom() < 2 || !hidden.hasTransparentToken())
		{
			before = hidden;
			hidden = generator.nextRoomDescription();
		}
		int room = generator.getCurrentRoom(), counter = generator.getRoomCountBeforeEnd();

		generator.rewindToTheClosestThenRuleRoom();
		Assert.Same(before, generator.nextRoomDescription());
		Assert.Equal((room - 1, counter + 1), (generator.getCurrentRoom(), generator.getRoomCountBeforeEnd()));
		Assert.Same(hidden, generator.nextRoomDescription());
	}
}
