/*
 * Runs two copies of the player as child processes on the loopback address and drives them through
 * standard input with the same commands the Driver uses. Each PlayerProcess collects standard
 * output on a background thread; Send returns the line count from before its commands, and Printed
 * searches only lines from that mark on, polling every 100 ms until the text appears or the time
 * runs out. Cross-process effects are checked by marking one process, sending commands to the
 * other, then waiting on the first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Two players on this machine, each its own process of the player (one process holds one role), on 127.0.0.1.
	/// </summary>
	public class MultiplayerTests
	{
		sealed class PlayerProcess : IDisposable
		{
			readonly Process _process;
			readonly List<string> _lines = new List<string>();

			public PlayerProcess()
			{
				// Player.dll next to the test assembly is started with dotnet, with standard input
				// and output redirected so commands can be written and lines read.
				_process = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
				{
					RedirectStandardInput = true,
					RedirectStandardOutput = true
				});
				// Output arrives on another thread, hence the lock; a null Data marks the end of
				// the stream and is skipped.
				_process.OutputDataReceived += (sender, e) => { lock (_lines) { if (e.Data != null) _lines.Add(e.Data); } };
				_process.BeginOutputReadLine();
			}

			public int Send(params string[] commands)
			{
				int mark;
				// The mark is taken before any command is written, so every line those commands
				// cause comes after it.
				lock (_lines) { mark = _lines.Count; }
				foreach (var command in commands)
				{
					_process.StandardInput.WriteLine(command);
				}
				_process.StandardInput.Flush();
				return mark;
			}

			/// <summary>Whether a line printed after the mark contains the text within the time.</summary>
			public bool Printed(string text, int mark = 0, int seconds = 20)
			{
				// The search runs before the deadline check, so seconds = 0 checks once and
				// returns at once.
				for (var until = DateTime.Now.AddSeconds(seconds); ; Thread.Sleep(100))
				{
					lock (_lines)
					{
						if (_lines.Skip(mark).Any(l => l.Contains(text)))
						{
							return true;
						}
					}
					if (DateTime.Now >= until)
					{
						return false;
					}
				}
			}

			public void Dispose()
			{
				if (!_process.HasExited)
				{
					_process.Kill();
				}
				// Waiting for exit keeps a player from outliving its test.
				_process.WaitForExit();
			}
		}

		[Fact]
		public void JanitorHostsAndTheSheetIsSharedBothWays()
		{
			using var janitor = new PlayerProcess();
			using var accountant = new PlayerProcess();
			// The janitor hosts first; the accountant connects only after the host reports it is
			// starting.
			janitor.Send("key F8", "click Multiplayer", "click Janitor");
			Assert.True(janitor.Printed("Network manager starting."));
			accountant.Send("key F8", "click Multiplayer", "click Accountant", "type IP 127.0.0.1", "click Connect");
			Assert.True(janitor.Printed("Received ConnectionReady from client."));
			Assert.True(accountant.Printed("Peer Connected"));

			int mark = accountant.Send("wait 7", "screen");
			Assert.True(accountant.Printed("RealSheet/Content/Lines/Line(Clone)[1]/Cell(Clone)[0]/CellViewFloat: 5", mark));
			// Send with no commands only records the current line count.
			mark = janitor.Send();
			// A 12 typed into A4 on the accountant's sheet is heard as a door opening on the
			// janitor's side.
			accountant.Send("type RealSheet/Line(Clone)[4]/Cell(Clone)[0] 12");
			Assert.True(janitor.Printed("[sound] DoorOpen", mark));

			accountant.Send("key F11", "wait 1");
			// Thirty undos start the ending on both players; quitting is given up to 30 s.
			accountant.Send(Enumerable.Repeat("click Undo", 30).ToArray());
			Assert.True(janitor.Printed("[animator] Ship: mooB", mark));
			Assert.True(accountant.Printed("[animator] Ship: mooB", mark));
			Assert.True(janitor.Printed("[application] Quit", mark, 30));
		}

		[Fact]
		public void AccountantConnectingBeforeTheJanitorHostsCanConnectAgain()
		{
			using var accountant = new PlayerProcess();
			// With no host yet, the connect panel is still on screen after 2 s.
			int mark = accountant.Send("click Multiplayer", "click Accountant", "type IP 127.0.0.1", "click Connect", "wait 2", "screen");
			Assert.True(accountant.Printed("ConnectToJanitor/Content/Connect", mark));

			using var janitor = new PlayerProcess();
			janitor.Send("click Multiplayer", "click Janitor");
			Assert.True(janitor.Printed("Network manager starting."));
			accountant.Send("click Connect");
			Assert.True(janitor.Printed("Received ConnectionReady from client."));
			mark = accountant.Send("wait 1", "screen", "type Nothing x");
			Assert.True(accountant.Printed("No object named Nothing", mark));
			// Zero seconds makes this a single check of lines already printed since the mark.
			Assert.False(accountant.Printed("ConnectToJanitor", mark, 0));
		}

		[Fact]
		public void NetworkTestPanelStartsServerAndClient()
		{
			using var janitor = new PlayerProcess();
			using var accountant = new PlayerProcess();
			// The network test panel works on its own: one process starts a server, the other a
			// client.
			int mark = janitor.Send("click Start server", "click Test server", "screen");
			Assert.True(janitor.Printed("NetworkTest/MyIP: My IP: ", mark));
			Assert.True(janitor.Printed("[sound] teleport", mark));
			accountant.Send("type ServerIP 127.0.0.1", "click Start client", "click Test client");
			Assert.True(janitor.Printed("Received ConnectionReady from client.", mark));
			Assert.True(accountant.Printed("[sound] SUCCESS"));
		}
	}
}
