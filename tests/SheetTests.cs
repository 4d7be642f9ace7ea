/*
 * Plays the accountant's sheet in the running game: values and glitch overlays shown, typing and
 * dropdown choices into cells, the close button, the heart, the role switch, the undo ending, the
 * fake sheet before the intro ends, and refresh. Cells are found by path; the constants name A1 to
 * A4, the first column of rows 1 to 4.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class SheetTests
	{
		/// <summary>
		/// Line(Clone)[n] is row n and Cell(Clone)[0] is column 1, so A4 is cell (4,1).
		/// </summary>
		const string A1 = "RealSheet/Line(Clone)[1]/Cell(Clone)[0]", A2 = "RealSheet/Line(Clone)[2]/Cell(Clone)[0]";
		const string A3 = "RealSheet/Line(Clone)[3]/Cell(Clone)[0]", A4 = "RealSheet/Line(Clone)[4]/Cell(Clone)[0]";

		[Fact]
		public void SheetShowsValuesTheDropdownAndGlitchesOverEmptyAndLockedCells()
		{
			var game = new Driver().AfterIntro();
			var screen = game.Screen();
			Assert.Contains("Line(Clone)[0]/ColumnLetter(Clone)[4]: E", screen);
			Assert.Contains("Line(Clone)[9]/RowNumber(Clone): 9", screen);
			Assert.Contains("Line(Clone)[4]/Cell(Clone)[0]/CellViewFloat: 1001", screen);
			Assert.Contains("Line(Clone)[2]/Cell(Clone)[0]/CellViewBool: false", screen);
			// The glitch overlay covers A1 and A3 but not A4.
			Assert.True(game.Find(A1 + "/ImageGlitch").activeSelf);
			Assert.True(game.Find(A3 + "/ImageGlitch").activeSelf);
			Assert.False(game.Find(A4 + "/ImageGlitch").activeSelf);
			// A2 cannot be chosen, so the cell keeps -129.
			Assert.Contains("CellViewBool cannot be reached", game.Run("choose " + A2 + " 1"));
			Assert.Equal(-129, game.Cell(2, 1).Value);
		}

		[Fact]
		public void TypedNumbersAndTheDropdownSetCellsAndA4At12OpensDoor1()
		{
			var game = new Driver().AsJanitor();
			// Plugging the cable first makes A2 choosable, then Tab returns to the sheet.
			game.Run("face Cable", "key R", "wait 1.5", "key Tab", "wait 0.3");
			// Non-numeric text leaves the cell and its display at 1001.
			game.Run("type " + A4 + " abc");
			Assert.Equal(1001, game.Cell(4, 1).Value);
			Assert.Contains("Cell(Clone)[0]/CellViewFloat: 1001", game.Screen());
			game.Run("type " + A4 + " 12", "choose " + A2 + " 1");
			Assert.Equal(12, game.Cell(4, 1).Value);
			Assert.Equal(1, game.Cell(2, 1).Value);
			// Dropdown option 1 gives 1 and option 0 gives -1.
			game.Run("choose " + A2 + " 0");
			Assert.Equal(-1, game.Cell(2, 1).Value);

			game.Run("key Tab", "wait 1.5");
			Assert.True(game.Find("Door1/LeftDoor").transform.localPosition.x < -100);
		}

		[Fact]
		public void CloseHidesTheSheetThenShakesAndLoveShowsAHeartOnce()
		{
			var game = new Driver().AfterIntro();
			var camera = game.Find("OfficeCamera").transform;
			var rest = camera.position;
			// At 0.9 s the sheet is gone and the camera has not moved; by 1.1 s it shakes; by 1.3
			// s the Love button is shown.
			game.Run("click Close", "wait 0.9");
			Assert.DoesNotContain("RealSheet", game.Screen());
			Assert.Equal(rest, camera.position);
			game.Run("wait 0.2");
			Assert.NotEqual(rest, camera.position);
			game.Run("wait 0.2");
			Assert.Contains("RealSheet/Content/Love", game.Screen());

			game.Run("wait 1", "click Love");
			// Clicking Love sets cell (2,5) to 1; once the janitor's side shows the heart the cell
			// is back to 0, and the heart is gone 2 s later.
			Assert.Equal(1, game.Cell(2, 5).Value);
			Assert.NotEqual(rest, camera.position);
			game.Run("key Tab", "wait 0.5");
			Assert.Contains("AccountantText: <3", game.Screen());
			Assert.Equal(0, game.Cell(2, 5).Value);
			game.Run("wait 2");
			Assert.DoesNotContain("<3", game.Screen());
		}

		[Fact]
		public void SwitchToJanitorSwapsRolesOnlyInSinglePlayer()
		{
			var game = new Driver().AfterIntro();
			game.Run("click Switch to janitor");
			Assert.True(ContextManager.Instance.IsJanitor);
			// Tab and F2 set IsJanitor back to false, and the switch button is not shown.
			game.Run("key Tab", "key F2", "wait 0.1");
			Assert.False(ContextManager.Instance.IsJanitor);
			Assert.DoesNotContain("Switch to janitor", game.Screen());
		}

		[Fact]
		public void ThirtyUndosStartTheEndingAndTheGameQuits()
		{
			var game = new Driver().AfterIntro();
			Assert.DoesNotContain("Undo", game.Screen());
			// F11 sets cell (9,1) to 72 and brings up Undo.
			game.Run("key F11", "wait 0.1");
			Assert.Equal(72, game.Cell(9, 1).Value);
			// After 29 undos cell (6,5) counts 29, the slider stands at 29/30 and cell (2,4) is
			// still 953; the thirtieth sets it to 777 and starts the ending.
			game.Run(Enumerable.Repeat("click Undo", 29).ToArray());
			Assert.Equal(29, game.Cell(6, 5).Value);
			Assert.Equal(29 / 30f, game.Find("UndoSlider").GetComponent<Slider>().value);
			Assert.Equal(953, game.Cell(2, 4).Value);

			var lines = game.Run("click Undo", "wait 2.1");
			Assert.Equal(777, game.Cell(2, 4).Value);
			Assert.True(game.Find("SpaceView").activeSelf);
			Assert.Contains("[animator] Ship: mooB", lines);
			var screen = game.Screen();
			Assert.Contains("JanitorText: Agreed", screen);
			Assert.Contains("AccountantText: Let's not do that again", screen);
			Assert.Contains("EndingText: Thanks for playing!", screen);
			Assert.DoesNotContain("RealSheet", screen);
			// The quit request comes between 9.8 s and 10.1 s after the 2.1 s wait.
			game.Run("wait 9.8");
			Assert.False(Host.QuitRequested);
			game.Run("wait 0.3");
			Assert.True(Host.QuitRequested);
			Assert.Contains("[application] Quit", game.Lines);
		}

		[Fact]
		public void FakeSheetShowsNumbersAndABlankReadOnlyCellAndIgnoresEnterBeforeZero()
		{
			var game = new Driver();
			game.Run("click Single player", "wait 2.5");
			var screen = game.Screen();
			for (int row = 1; row < 10; row++)
			{
				for (int column = 1; column < 6; column++)
				{
					string view = row == 2 && column == 1 ? "CellViewBool: " : "CellViewFloat: ";
					// Every cell from (1,1) to (9,5) shows a view except (4,4); (2,1) is the only
					// bool view.
					Assert.Equal(row != 4 || column != 4, screen.Contains("Cell" + row + "_" + column + "/" + view));
				}
			}
			Assert.Contains("Cell4_4 is read-only", game.Run("type Cell4_4 5"));
			// Return here leaves cell (2,3) other than 666 and the fake sheet still active.
			game.Run("key Return", "wait 0.1");
			Assert.NotEqual(666, game.Cell(2, 3).Value);
			Assert.True(game.Find("FakeSheet").activeSelf);
		}

		[Fact]
		public void RefreshShowsNewValuesButSkipsCellsAtZero()
		{
			var game = new Driver().AfterIntro();
			ExcellentManager.Instance.SetCellValue(6, 4, 5);
			game.Run("wait 0.25");
			Assert.Contains("Line(Clone)[6]/Cell(Clone)[3]/CellViewFloat: 5", game.Screen());
			// Setting the cell back to 0 is not shown: the display keeps 5.
			ExcellentManager.Instance.SetCellValue(6, 4, 0);
			game.Run("wait 0.3");
			Assert.Contains("Line(Clone)[6]/Cell(Clone)[3]/CellViewFloat: 5", game.Screen());
		}
	}
}
