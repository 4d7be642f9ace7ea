using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the game through the player's own scenes and commands, unpaced, and keeps what it prints.
	/// </summary>
	public class Driver
	{
		public readonly List<string> Lines = new List<string>();

		public Driver()
		{
			Host.Output = line => { lock (Lines) { Lines.Add(line); } };
			Commands.Start();
		}

		/// <summary>Runs the commands and returns the lines they printed.</summary>
		public List<string> Run(params string[] commands)
		{
			int from = Lines.Count;
			foreach (var command in commands)
			{
				Commands.Execute(command);
			}
			return Lines.Skip(from).ToList();
		}

		public string Screen()
		{
			return string.Join("\n", Run("screen"));
		}

		public CellData Cell(int row, int column)
		{
			return ExcellentManager.Instance.GetCellValue(row, column);
		}

		public GameObject Find(string name)
		{
			return Commands.Find(name);
		}

		/// <summary>Single player through the intro, F8 skipping its waits; the accountant's sheet is then shown.</summary>
		public Driver AfterIntro()
		{
			Run("key F8", "click Single player", "wait 5");
			return this;
		}

		/// <summary>After the intro, Tab to the janitor in the ship.</summary>
		public Driver AsJanitor()
		{
			AfterIntro().Run("key Tab", "wait 0.2");
			return this;
		}
	}
}
