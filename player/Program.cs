using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Starts the game on this machine: reads one command a line from standard input while the frames run,
	/// and exits on quit, at the end of input or when the game quits.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			Commands.Paced = true;
			Commands.Start();
			var lines = new BlockingCollection<string>();
			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					lines.Add(line);
				}
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();
			while (!Host.QuitRequested)
			{
				if (lines.TryTake(out var line))
				{
					if (!Commands.Execute(line))
					{
						break;
					}
				}
				else if (lines.IsCompleted)
				{
					break;
				}
				else
				{
					Commands.Frame();
				}
			}
			Host.Reset();
			Environment.Exit(0);
		}
	}
}
