/*
 * End-to-end tests that drive the game through a Driver using scripted commands ("click", "key",
 * "wait" with seconds) and then check the screen text, the logged output lines, sheet cell values
 * and the shared ContextManager.Instance state. Each test starts from a new Driver. The intro test
 * checks in stages: waiting alone never triggers the explosion, and only after Return do the boom,
 * the explosion sound and cutscene completion appear.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsTheMainMenuAndFadesTheMusicIn()
		{
			var game = new Driver();
			game.Run("wait 0.2");
			var screen = game.Screen();
			Assert.Contains("MainMenu/Content/Single player/Label: Single player", screen);
			Assert.Contains("Multiplayer", screen);
			Assert.Contains("Exit", screen);
			Assert.Contains("[sound] Music", game.Lines);
			// Assert.Equal on sequences is order-sensitive, so Spaceship must come before Janitor.
			Assert.Equal(new[] { "Spaceship", "Janitor" }, ContextManager.Instance.JanitorStuffToActive.Select(g => g.name));
		}

		[Fact]
		public void IntroRunsToTheExplosionOnEnter()
		{
			var game = new Driver();
			var lines = game.Run("click Single player", "wait 18");
			Assert.Equal(60, game.Cell(1, 1).Value);
			Assert.Equal(-129, game.Cell(2, 1).Value);
			Assert.Equal(1001, game.Cell(4, 1).Value);
			// Music is filtered out of the log so that only the intro's own cues are compared, in
			// exact order.
			Assert.Equal(new[] { "[sound] Click", "[sound] Office", "[sound] Jani1", "[sound] Acct1", "[sound] Jani2", "[sound] Acct2", "[sound] keyboardLong" }, lines.Where(l => l.StartsWith("[sound]") && l != "[sound] Music"));
			var screen = game.Screen();
			Assert.Contains("Cell4_4/CellViewFloat: 3011/0=", screen);
			Assert.Contains("Cell3_5/CellViewFloat: Zero", screen);
			Assert.Equal(UnityEngine.Color.green, game.Find("Cell3_5").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color);
			Assert.True(game.Find("BOX").activeInHierarchy);
			// Five more seconds with no input must still leave the ship intact, so the explosion
			// depends on the key press below.
			game.Run("wait 5");
			Assert.False(ContextManager.Instance.IsShipExploded);

			lines = game.Run("key Return", "wait 15");
			Assert.Equal(666, game.Cell(2, 3).Value);
			Assert.Contains("[animator] Ship: Boom", lines);
			Assert.Contains("[sound] explosion", lines);
			Assert.Contains("[sound] Acct4", lines);
			Assert.True(ContextManager.Instance.IsCutsceneDone);
			Assert.Null(game.Find("BOX"));
		}

		[Fact]
		public void F8SkipsTheIntroWaitsAndTheCountdownRuns()
		{
			var game = new Driver().AfterIntro();
			Assert.True(ContextManager.Instance.IsCutsceneDone);
			Assert.Contains("[animator] Ship: Boom", game.Lines);
			// Office has to appear after the Boom entry, not merely somewhere in the log.
			Assert.Contains("[sound] Office", game.Lines.SkipWhile(l => l != "[animator] Ship: Boom"));
			float countdown = game.Cell(1, 1).Value;
			game.Run("wait 2");
			// Exact float equality: after waiting 2 seconds the cell must read exactly countdown
			// minus 2.
			Assert.Equal(countdown - 2, game.Cell(1, 1).Value);
			Assert.Contains("RealSheet/Content/Lines/Line(Clone)[1]/Cell(Clone)[0]/CellViewFloat: " + (countdown - 2), game.Screen());

			// Switching to the janitor view with Tab must not replay Office, while switching back
			// with Tab does.
			Assert.DoesNotContain("[sound] Office", game.Run("key Tab", "wait 0.1"));
			Assert.True(ContextManager.Instance.IsJanitor);
			Assert.Contains("SelfDestructPanel/Countdown: " + (countdown - 2), game.Screen());
			Assert.Contains("[sound] Office", game.Run("key Tab", "wait 0.1"));
			// After F2 leaves single-player mode, Tab no longer puts the player in the janitor
			// role.
			game.Run("key F2", "key Tab");
			Assert.False(ContextManager.Instance.IsSinglePlayerMode);
			Assert.False(ContextManager.Instance.IsJanitor);
		}

		[Fact]
		public void ExitQuits()
		{
			var game = new Driver();
			game.Run("click Exit");
			Assert.True(UnityEngine.Host.QuitRequested);
			Assert.Contains("[application] Quit", game.Lines);
		}

		[Fact]
		public void RoleWindowsShowOneAtATimeAndGoBack()
		{
			var game = new Driver();
			game.Run("click Multiplayer");
			Assert.Contains("SelectRole/Content/Janitor", game.Screen());
			game.Run("click Back");
			Assert.DoesNotContain("SelectRole", game.Screen());
			// Escape must close the role window just as Back does.
			game.Run("click Multiplayer", "key Escape");
			Assert.DoesNotContain("SelectRole", game.Screen());

			game.Run("click Multiplayer", "click Accountant");
			var screen = game.Screen();
			Assert.Contains("ConnectToJanitor/Content/Connect", screen);
			Assert.DoesNotContain("SelectRole", screen);
		}
	}
}
