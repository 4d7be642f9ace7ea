/*
 * Plays the ship's three mini-games, jauge, fusible and arm, as the janitor, opening each with a
 * function key (F5, F6 and F7 here). In the jauge and arm games cell values come from the
 * accountant: SetCell tabs to the sheet, types into the real sheet and tabs back. Dragging fuses
 * onto numbered sockets sets cell (6,1) to the sum of the socket numbers. A game counts as won
 * when the success sound plays once and AssertClosed finds the manager back at None, the game
 * object inactive and the spaceship active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The three mini-games of scene 2, played by the janitor with the accountant setting the cells.</summary>
	public class MiniGamesTests
	{
		/// <summary>
		/// A fresh Driver per test instance, already switched to the janitor.
		/// </summary>
		readonly Driver game = new Driver().AsJanitor();

		/// <summary>The accountant types value into the cell (row, column) of the real sheet; returns what the typing printed.</summary>
		List<string> SetCell(int row, int column, int value)
		{
			// Line indices in the path match row numbers while cell indices start at 0, hence
			// column - 1: row 4, column 3 becomes Line(Clone)[4]/Cell(Clone)[2]. The 0.3 s wait
			// lets the sheet open before typing.
			var lines = game.Run("key Tab", "wait 0.3", "type RealSheet/Line(Clone)[" + row + "]/Cell(Clone)[" + (column - 1) + "] " + value);
			// Returns to the janitor; only the typing's output is returned, so errors such as an
			// unreachable cell can be checked.
			game.Run("key Tab", "wait 0.1");
			return lines;
		}

		Color ColourOf(string name)
		{
			return game.Find(name).GetComponent<Renderer>().material.color;
		}

		void AssertClosed(string gameName)
		{
			// The manager must already be at None, while the scene objects are checked only after
			// a further 0.1 s.
			Assert.Equal(CurrentMiniGame.None, MiniGamesManager.Instance.CurrentMiniGame);
			game.Run("wait 0.1");
			Assert.False(game.Find(gameName).activeInHierarchy);
			Assert.True(game.Find("Spaceship").activeInHierarchy);
		}

		[Fact]
		public void JaugeIsWonWithTheThreeCellsAtTheirGoodValues()
		{
			game.Run("key F5", "wait 0.1");
			// Each switch unlocks its cell in row 4 before the accountant types into it; the three
			// values together win.
			foreach (var (cell, column, value) in new[] { ("C4", 3, 50), ("D4", 4, 70), ("E4", 5, 30) })
			{
				game.Run("click Switch" + cell);
				SetCell(4, column, value);
			}
			Assert.Equal(Color.green, ColourOf("EnergyCore"));
			Assert.Single(game.Lines, "[sound] SUCCESS");
			AssertClosed("JaugeGame");
		}

		[Fact]
		public void OneSwitchAtATimeUnlocksItsCellAndTheJaugeKeepsToItsRange()
		{
			game.Run("key F5", "wait 0.1");
			var lines = game.Run("click SwitchD4");
			// One click on SwitchD4 prints four button sounds.
			Assert.Equal(4, lines.Count(l => l == "[sound] Button"));
			Assert.True(game.Find("SwitchD4/Switch_StateB").activeSelf);
			Assert.Equal(Color.green, ColourOf("JaugeD4/EnergyJauge/JaugeBar"));
			Assert.False(game.Cell(4, 4).Locked);
			// 170 is typed into the unlocked cell; the jauge reads 100 while the cell keeps 170.
			SetCell(4, 4, 170);
			Assert.Equal(100, game.Find("JaugeD4/EnergyJauge").GetComponent<EnergyJauge>().GetCurrentValue());

			// Clicking another switch turns D4 back: state A, red bar and a locked cell, so the
			// next typing is refused and the cell stays at 170.
			game.Run("click SwitchC4");
			Assert.True(game.Find("SwitchD4/Switch_StateA").activeSelf);
			Assert.False(game.Find("SwitchD4/Switch_StateB").activeSelf);
			Assert.Equal(Color.red, ColourOf("JaugeD4/EnergyJauge/JaugeBar"));
			Assert.Contains("CellViewFloat cannot be reached", SetCell(4, 4, 70));
			Assert.Equal(170, game.Cell(4, 4).Value);

			// Clicking C4 again prints a single button sound and leaves C4 locked with a red bar;
			// the game stays open.
			lines = game.Run("click SwitchC4");
			Assert.Equal(new[] { "[sound] Button" }, lines);
			Assert.True(game.Cell(4, 3).Locked);
			Assert.Equal(Color.red, ColourOf("JaugeC4/EnergyJauge/JaugeBar"));
			Assert.Equal(CurrentMiniGame.Jauge, MiniGamesManager.Instance.CurrentMiniGame);
		}

		[Fact]
		public void FusibleIsWonWithTwelveInTheSockets()
		{
			game.Run("key F6", "wait 0.1");
			// Sockets 4 and 8 make 12, a win; the exact order of the printed lines is part of the
			// check.
			var lines = game.Run("drag Fuse1 Socket4", "drag Fuse2 Socket8");
			Assert.Equal(new[] { "[sound] fuse", "[sound] fuse", "YOU WIN", "[sound] SUCCESS" }, lines);
			Assert.Equal(12, game.Cell(6, 1).Value);
			var fuse = game.Find("Fuse2").transform;
			Assert.True(game.Find("Socket8").transform.position == fuse.position);
			// A seated fuse sits on its socket turned upside down, its up vector pointing down.
			Assert.Equal(-1, (fuse.rotation * Vector3.up).y, 3);
			AssertClosed("FusibleGame");
		}

		[Fact]
		public void AWrongSumGoesOnAndAFuseTakenOutOrDroppedAwayStaysLoose()
		{
			// Sockets 5 and 8 make 13, so the game stays open.
			game.Run("key F6", "wait 0.1", "drag Fuse1 Socket5", "drag Fuse2 Socket8", "wait 0.2");
			Assert.Equal(13, game.Cell(6, 1).Value);
			Assert.Equal(CurrentMiniGame.Fusible, MiniGamesManager.Instance.CurrentMiniGame);

			// Pulling Fuse2 out prints unfuse and leaves 5 with its rotation back to zero; Fuse3
			// was never seated, so dropping it on the panel only moves it there and prints
			// nothing.
			var lines = game.Run("drag Fuse2 FusiblePanel", "drag Fuse3 FusiblePanel", "wait 0.2");
			Assert.Equal(new[] { "[sound] unfuse" }, lines);
			Assert.Equal(5, game.Cell(6, 1).Value);
			Assert.Equal(game.Find("FusiblePanel").transform.position, game.Find("Fuse3").transform.position);
			Assert.Equal(Vector3.zero, game.Find("Fuse2").transform.localEulerAngles);
			Assert.Equal(CurrentMiniGame.Fusible, MiniGamesManager.Instance.CurrentMiniGame);
		}

		[Fact]
		public void ArmsAreWonOnTargetAtTheCellsAngles()
		{
			game.Run("key F7", "wait 0.1");
			// Row 8, columns 2 to 5, take the arm angles; 405 turns out the same as 45 in the left
			// arm's euler angles.
			SetCell(8, 2, 405);
			SetCell(8, 3, 45);
			SetCell(8, 4, -45);
			SetCell(8, 5, 45);
			Assert.Equal("(45.00, 0.00, 45.00)", game.Find("LeftArmRotatedX").transform.eulerAngles.ToString());
			// The left arm alone hits its target, turning it green and reaching out past 2.5, but
			// no success sound plays until the right arm also hits.
			game.Run("click LeftArmButton", "wait 2");
			Assert.Equal(Color.green, ColourOf("LeftArmTarget"));
			Assert.True(game.Find("LeftArmTelescope").transform.localPosition.y > 2.5f);
			Assert.DoesNotContain("[sound] SUCCESS", game.Lines);

			game.Run("click RightArmButton", "wait 2");
			Assert.Equal(72, game.Cell(9, 1).Value);
			Assert.Single(game.Lines, "[sound] SUCCESS");
			AssertClosed("ArmGame");
		}

		[Fact]
		public void AnArmThatMissesComesBack()
		{
			// With no cells set the left arm misses: out past 2 after 0.3 s, back below 1.02 two
			// seconds later, the target still white and the game still open.
			game.Run("key F7", "wait 0.1", "click LeftArmButton", "wait 0.3");
			var telescope = game.Find("LeftArmTelescope").transform;
			Assert.True(telescope.localPosition.y > 2);
			game.Run("wait 2");
			Assert.True(telescope.localPosition.y < 1.02f);
			Assert.Equal(Color.white, ColourOf("LeftArmTarget"));
			Assert.False(game.Find("LeftArm").GetComponent<ArmMove>().IsArmSuccess);
			Assert.Equal(CurrentMiniGame.Arm, MiniGamesManager.Instance.CurrentMiniGame);
		}
	}
}
