/*
 * Walks the janitor through the ship and checks how each console, door and effect reads or locks
 * the sheet's cells: the cable, doors 0 to 3, the platform and teleporter console, the reactor,
 * the breaker, the arm console and the explosion. Hint is the interaction label's prefix, A2 and
 * A4 are command prefixes that take an appended value, and Closed is Door0's status text while
 * closed. Door reads a door's left leaf local x; the tests treat -130 or less as open and -60 as
 * closed.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ShipTests
	{
		const string Hint = "InteractionLabel: ", A2 = "choose RealSheet/Line(Clone)[2]/Cell(Clone)[0] ", A4 = "type RealSheet/Line(Clone)[4]/Cell(Clone)[0] ",
			Closed = "Door0State: true | <color=red>false</color>";

		[Fact]
		public void WalkTurnLookAndROnlyOnWhatIsLookedAt()
		{
			var game = new Driver().AsJanitor();
			var janitor = game.Find("Janitor").transform;
			game.Run("hold W 1", "mouse 10 0");
			// One second of W ends at z ≈ 7, and 10 mouse units turn 20 degrees.
			Assert.Equal(7, janitor.position.z, 1);
			Assert.Equal(20, janitor.eulerAngles.y, 1);
			game.Run("face Cable");
			Assert.Contains(Hint + "Press R to repair", game.Screen());
			// Looking away hides the hint, and R then does nothing.
			game.Run("mouse 60 0");
			Assert.DoesNotContain(Hint, game.Screen());
			Assert.DoesNotContain("[sound] SUCCESS", game.Run("key R", "wait 1.5"));
		}

		[Fact]
		public void CableSparksUntilRPlugsItAndUnlocksA1A2()
		{
			var game = new Driver().AsJanitor();
			var cable = game.Find("Cable").transform;
			var sparks = game.Find("Sparks").GetComponent<ParticleSystem>();
			Assert.True(sparks.isPlaying);
			// Until plugged, more than one spark sound plays in 4 s and A1 and A2 are locked.
			Assert.True(game.Run("wait 4").Count(l => l == "[sound] GameSparks") > 1);
			Assert.True(game.Cell(1, 1).Locked && game.Cell(2, 1).Locked);
			// The plug takes one second: no success sound at 0.9 s, one by 1.0 s.
			Assert.DoesNotContain("[sound] SUCCESS", game.Run("face Cable", "key R", "wait 0.9"));
			Assert.Contains("[sound] SUCCESS", game.Run("wait 0.1"));
			Assert.Equal(game.Find("Outlet").transform.position, cable.position);
			Assert.False(game.Cell(1, 1).Locked || game.Cell(2, 1).Locked || sparks.isPlaying);
			Assert.DoesNotContain("[sound] GameSparks", game.Run("wait 4"));
		}

		[Fact]
		public void Door0FollowsA2AndSoundsOnce()
		{
			var game = new Driver().AsJanitor();
			Assert.Contains(Closed, game.Screen());
			// Choosing 1 opens door 0, 0 shuts it, and 3 set directly opens it again; across all
			// three the door sound plays once.
			var lines = game.Run("face Cable", "key R", "wait 1.1", "key Tab", "wait 0.3", A2 + 1, "key Tab", "wait 1");
			Assert.Contains("Door0State: <color=green>true", game.Screen());
			Assert.True(Door(game, 0) <= -130);
			lines.AddRange(game.Run("key Tab", A2 + 0, "key Tab", "wait 1"));
			Assert.Contains(Closed, game.Screen());
			Assert.Equal(-60, Door(game, 0), 0);
			ExcellentManager.Instance.SetCellValue(2, 1, 3);
			lines.AddRange(game.Run("wait 1"));
			Assert.True(Door(game, 0) <= -130);
			Assert.Single(lines, "[sound] DoorOpen");
		}

		[Fact]
		public void Door1OpensOnlyWhileA4Is12()
		{
			var game = new Driver().AfterIntro();
			// A4 at 12 opens door 1 and 13 shuts it.
			game.Run(A4 + 12, "key Tab", "wait 1");
			Assert.True(Door(game, 1) <= -130);
			game.Run("key Tab", A4 + 13, "key Tab", "wait 1");
			Assert.Equal(-60, Door(game, 1), 0);
		}

		[Fact]
		public void PlatformUnlocksC1E1AndConsoleSendsThere()
		{
			var game = new Driver().AsJanitor();
			var janitor = game.Find("Janitor").transform;
			var particles = game.Find("PlatformParticles").GetComponent<ParticleSystem>();
			// After 3.4 s of walking the janitor stands on the platform, C1 to E1 are unlocked and
			// particles play; 0.4 s more locks them, stops the particles and hides the console
			// hint.
			game.Run("hold W 3.4");
			Assert.True(particles.isPlaying);
			Assert.False(game.Cell(1, 3).Locked || game.Cell(1, 4).Locked || game.Cell(1, 5).Locked);
			game.Run("hold W 0.4", "face TeleporterConsole");
			Assert.True(game.Cell(1, 3).Locked && game.Cell(1, 4).Locked && game.Cell(1, 5).Locked);
			Assert.False(particles.isPlaying);
			Assert.DoesNotContain(Hint, game.Screen());
			Assert.DoesNotContain("[sound] teleport", game.Run("key R"));

			game.Run("hold S 0.4", "face TeleporterConsole");
			Assert.Contains(Hint + "Press R to relocate", game.Screen());
			// Cells (1,3), (1,4) and (1,5) give the destination (2, 1, 25); the janitor is still
			// at z ≈ 14.2 at first and reaches it after 0.2 s more.
			ExcellentManager.Instance.SetCellValue(1, 3, 2);
			ExcellentManager.Instance.SetCellValue(1, 4, 1);
			ExcellentManager.Instance.SetCellValue(1, 5, 25);
			var lines = game.Run("key R", "hold W 0.9");
			Assert.Contains("[sound] Button", lines);
			Assert.Contains("[sound] teleport", lines);
			Assert.Equal(14.2f, janitor.position.z, 1);
			game.Run("wait 0.2");
			Assert.Equal(new Vector3(2, 1, 25), janitor.position);
			game.Run("hold W 1");
			Assert.Equal(28, janitor.position.z, 1);
		}

		[Fact]
		public void ReactorConsoleSpeedsCoreOpensDoor2()
		{
			var game = new Driver().AsJanitor();
			game.Run("hold W 6", "face ReactorConsole");
			Assert.Contains(Hint + "Press R to repair", game.Screen());
			Assert.Contains("[sound] DoorOpen", game.Run("key R"));
			Assert.True(game.Find("ReactorConsoleStateB").activeSelf);
			Assert.True(game.Find("JaugeGame").activeInHierarchy);

			// The manager is put back to None directly instead of by winning the jauge.
			MiniGamesManager.Instance.CurrentMiniGame = CurrentMiniGame.None;
			var core = game.Find("CoreLights").transform;
			game.Run("wait 0.1");
			float angle = core.localEulerAngles.y;
			game.Run("wait 1");
			// Mathf.Repeat folds the wrap past 360, so the core turns 200 degrees in one second.
			Assert.Equal(200, Mathf.Repeat(core.localEulerAngles.y - angle, 360), 0);
			Assert.True(core.GetComponentInChildren<Light>().intensity > 5);
			Assert.True(Door(game, 2) <= -130);
		}

		[Fact]
		public void BreakerOpensDoor3ArmConsoleStartsArm()
		{
			var game = new Driver().AsJanitor();
			// 10.3 s of walking reaches the breaker; R opens a door and the fusible game.
			Assert.Contains("[sound] DoorOpen", game.Run("hold W 10.3", "face Breaker", "key R"));
			Assert.True(game.Find("FusibleGame").activeInHierarchy);

			MiniGamesManager.Instance.CurrentMiniGame = CurrentMiniGame.None;
			game.Run("wait 1", "face ArmConsole");
			Assert.True(Door(game, 3) <= -130);
			Assert.Contains(Hint + "Press R to use Reach and Reconnect module", game.Screen());
			game.Run("key R", "wait 0.1");
			Assert.True(game.Find("ArmGame").activeInHierarchy);
		}

		[Fact]
		public void ExplosionChangesMonitorPanelLightsZModule()
		{
			var game = new Driver();
			game.Run("click Single player", "wait 2.5", "key Tab", "wait 0.1");
			Assert.Contains("MonitorText: Space Routine Day 2020, Nothing To Report", game.Screen());

			game.Run("key Tab", "wait 16", "key Return", "wait 15");
			// Seeding Unity's random generator before the explosion makes the lamp pattern
			// asserted below the same on every run.
			Random.InitState(22);
			var lines = game.Run("key Tab", "wait 4");
			// A trailing newline lets the countdown match end right after the value.
			var screen = game.Screen() + "\n";
			Assert.Contains("MonitorText: CTRL center and Z Capsule disconnected", screen);
			Assert.Contains("Countdown: " + game.Cell(1, 1).Value + "\n", screen);
			Assert.True(lines.Count(l => l == "[sound] Alarm") > 1);
			var glow = game.Find("MonitorText").GetComponent<TextMeshPro>().fontMaterial;
			float before = glow.GetFloat("_GlowPower");
			game.Run("wait 0.1");
			Assert.NotEqual(before, glow.GetFloat("_GlowPower"));
			// The Z module's height follows the sine of the current time.
			Assert.Equal(Mathf.Sin(Time.time), game.Find("ZModule").transform.localPosition.y, 4);

			ExcellentManager.Instance.SetCellValue(6, 4, 64);
			game.Run("wait 0.1");
			// With cell (6,4) at 64 the four wall lights read dead, white, red, dead.
			Assert.Equal("dead white red dead", string.Join(" ", Enumerable.Range(0, 4).Select(i => Lamp(game.Find("WallLight" + i)))));
		}

		static string Lamp(GameObject wall)
		{
			var light = wall.GetComponentInChildren<Light>();
			// A dead lamp has lost both its light and its WallLightDestroyer; a red light may
			// range from 0 to 3, a white one must be exactly 0.5.
			if (light == null)
			{
				Assert.Null(wall.GetComponent<WallLightDestroyer>());
				return "dead";
			}
			Assert.InRange(light.intensity, light.color == Color.red ? 0 : 0.5f, light.color == Color.red ? 3 : 0.5f);
			return light.color == Color.red ? "red" : "white";
		}

		static float Door(Driver game, int door)
		{
			return game.Find("Door" + door + "/LeftDoor").transform.localPosition.x;
		}
	}
}
