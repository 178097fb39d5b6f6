/*
 * Drives a real Game1 frame by frame with RunOneFrame, checking its private state through
 * reflection. Keys are injected by editing the keyboard's static key list, which every test
 * shares, so parallel test runs are disabled. Each test calls Start first. Fade then runs frames
 * until the fade flag clears, and Answer presses the number key for the right or a wrong choice,
 * so the tests can walk through scoring, passing the turn, the end of the game and restarting.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SchaedelSchaedelSchaedel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Reads a private instance field by name; a misspelled name makes GetField return null and the
	/// call throws.
	/// </summary>
	static T Get<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	static Game1 Start()
	{
		var game = new Game1();
		// Turning off the fixed time step makes RunOneFrame advance the game by real elapsed time
		// instead of waiting for fixed steps.
		game.IsFixedTimeStep = false;
		game.RunOneFrame();
		return game;
	}

	static void Fade(Game1 game)
	{
		// The 300-frame cap turns a fade that never ends into a failed assert instead of a hung
		// test.
		for (int i = 0; i < 300 && Get<bool>(game, "fade"); i++)
			game.RunOneFrame();
		Assert.False(Get<bool>(game, "fade"));
	}

	static void Press(Game1 game, Keys key)
	{
		// The key is held for exactly one frame, and a second frame is run after release so the
		// game sees the key go up before the next press.
		var keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		keys.Add(key);
		game.RunOneFrame();
		keys.Remove(key);
		game.RunOneFrame();
	}

	static void Answer(Game1 game, bool right)
	{
		int rightnum = Get<int>(game, "rightnum");
		// With rightnum 0 to 3 this maps to NumPad1 to NumPad4; a wrong answer takes the next
		// slot, so rightnum 3 wraps to 0 and presses NumPad1.
		Press(game, Keys.NumPad1 + (right ? rightnum : (rightnum + 1) % 4));
	}

	[Fact]
	public void StartLoadsContentAndSetsUpTheFirstRound()
	{
		var game = Start();
		Assert.Equal(2, Get<List<SpriteFont>>(game, "fonts").Count);
		Assert.All(Get<SoundEffect[]>(game, "effects"), Assert.NotNull);
		var polist = Get<List<PouetObject>>(game, "polist");
		Assert.Equal(200, polist.Count);
		Assert.All(polist, p => Assert.InRange(p.Comment.Length, 15, 90));
		var possibilities = Get<PouetObject[]>(game, "possibilities");
		Assert.All(possibilities, Assert.NotNull);
		// The first round always asks about the prod at list position 2.
		Assert.Same(polist[2], possibilities[Get<int>(game, "rightnum")]);
		Assert.True(game.run);
	}

	[Fact]
	public void RightAnswerScoresAndAsksTheNextProd()
	{
		var game = Start();
		Fade(game);
		int index = game.index;
		Answer(game, true);
		Assert.Equal(new[] { 1, 0 }, Get<int[]>(game, "score"));
		Assert.True(Get<bool>(game, "fade"));
		Fade(game);
		Assert.NotEqual(index, game.index);
		Assert.Same(Get<List<PouetObject>>(game, "polist")[game.index], Get<PouetObject[]>(game, "possibilities")[Get<int>(game, "rightnum")]);
	}

	[Fact]
	public void WrongAnswerPassesTheTurn()
	{
		var game = Start();
		Fade(game);
		Answer(game, false);
		Assert.Equal(new[] { 0, 0 }, Get<int[]>(game, "score"));
		Assert.Equal(1, Get<int>(game, "currentplayer"));
		Assert.False(Get<bool>(game, "fade"));
	}

	[Fact]
	public void TwentyRightAnswersEndTheGameAndSpaceRestarts()
	{
		var game = Start();
		Fade(game);
		// A wrong first answer hands the turn to player two, so all twenty right answers score for
		// that player.
		Answer(game, false);
		for (int i = 0; i < 20; i++)
		{
			Assert.False(Get<bool>(game, "gameend"));
			Answer(game, true);
			// No fade is waited for after the twentieth answer because the game ends there.
			if (i < 19)
				Fade(game);
		}
		Assert.True(Get<bool>(game, "gameend"));
		Assert.Equal("Player1: 0 pts.        Player2: 20 pts.", game.comment);
		Assert.Equal("Player2 wins.\nPress Space to restart", game.titleandauthor);
		Press(game, Keys.Space);
		Assert.False(Get<bool>(game, "gameend"));
		Assert.Equal(new[] { 0, 0 }, Get<int[]>(game, "score"));
		Assert.Equal(0, Get<int>(game, "questioncounter"));
	}

	[Fact]
	public void EscapeEndsTheGame()
	{
		var game = Start();
		var platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
		Press(game, Keys.Escape);
		// Pressing Escape makes the platform's exit flag read 1.
		Assert.Equal(1, Get<int>(platform, "_isExiting"));
	}
}
