/*
 * Checks rules that need no scene on bare GameObjects, with Host reset before each test: cell
 * values and locks in server mode, window groups and Escape, and network readiness. The network
 * test runs a real server and client on one GameObject and uses Until to keep frames running while
 * it waits for each state.
 */
using System;
using System.Threading;
using LiteNetLib.Utils;
using NORSAREL.Networking;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Rules that need no scene: the sheet's cells in server mode, the window groups and the network's readiness.</summary>
	public class RulesTests
	{
		public RulesTests()
		{
			Host.Reset();
		}

		[Fact]
		public void CellsInServerModeSetLockAndReadMissingAsLockedZero()
		{
			var manager = new GameObject("ExcellentManager").AddComponent<ExcellentManager>();
			manager.Mode = ExcellentManager.ConnectionMode.Server;
			// A cell that was never set reads as locked with value 0.
			var missing = manager.GetCellValue(3, 3);
			Assert.True(missing.Locked);
			Assert.Equal(0, missing.Value);

			manager.SetCellValue(4, 1, 1001, false);
			// After both calls the cell holds 12 and is unlocked.
			manager.SetCellValue(4, 1, 12, true);
			Assert.Equal(12, manager.GetCellValue(4, 1).Value);
			Assert.False(manager.GetCellValue(4, 1).Locked);

			manager.LockCell(4, 1, true);
			Assert.True(manager.GetCellValue(4, 1).Locked);
			Assert.Equal(12, manager.GetCellValue(4, 1).Value);
			// The message carries row, column, a float value and a lock flag, in the order the
			// manager reads them; a 7 from client 0 sets the cell and leaves it unlocked.
			var setCell = new NetDataWriter();
			setCell.Put(4);
			setCell.Put(1);
			setCell.Put(7f);
			setCell.Put(false);
			manager.OnMessageReceived(OpCodes.SetCell, new NetDataReader(setCell), 0);
			Assert.Equal(7, manager.GetCellValue(4, 1).Value);
			Assert.False(manager.GetCellValue(4, 1).Locked);
			// LockCell with a value sets that value as well as the lock state.
			manager.LockCell(1, 3, false, 5);
			Assert.Equal(5, manager.GetCellValue(1, 3).Value);
			Assert.False(manager.GetCellValue(1, 3).Locked);
		}

		[Fact]
		public void ShowingAWindowHidesTheOtherOfItsGroupAndEscapeGoesBack()
		{
			new GameObject("UIManager").AddComponent<UIManager>();
			var group = new GameObject("Group").AddComponent<UIWindowGroup>();
			var first = Window<UISelectRole>(group);
			var second = Window<UISelectRole>(group);
			// This window has no group, so showing grouped windows never hides it.
			var other = new GameObject("Other").AddComponent<UISelectRole>();
			new GameObject("Content").transform.SetParent(other.transform);

			other.Show();
			first.Show();
			Assert.True(first.IsVisible);
			// Registering the second window of the group hides the first one.
			UIManager.Instance.RegisterActiveWindow(second);
			Assert.False(first.IsVisible);
			Assert.True(other.IsVisible);

			other.Show();
			UIManager.Instance.RegisterActiveWindow(first);
			// Escape hides the registered window and leaves the ungrouped one showing.
			Host.PressKey(KeyCode.Escape);
			Host.Frame(0.1f);
			Assert.False(first.IsVisible);
			Assert.True(other.IsVisible);
		}

		[Fact]
		public void ReadinessEndsWhenEitherSideLeavesAndRetriesEndInATimeout()
		{
			var network = new GameObject("Network");
			var server = network.AddComponent<NetworkServer>();
			var client = network.AddComponent<NetworkClient>();
			try
			{
				server.StartServer();
				client.Connect("127.0.0.1");
				Until(() => server.ConnectionReady);
				// Readiness ends when the client leaves, and, after a reconnect, the client ends
				// up Disconnected when the server stops.
				client.StopSession();
				Until(() => !server.ConnectionReady);

				client.Connect("127.0.0.1");
				Until(() => server.ConnectionReady && client.IsClientReady);
				server.StopServer();
				Until(() => client.GetConnectionState == NetworkClient.ConnectionState.Disconnected);

				bool timedOut = false;
				client.ConnectTimeout += () => timedOut = true;
				// Against a stopped server, six restarts are enough for ConnectTimeout to fire;
				// the handler is added first so the event is not missed.
				for (int i = 0; i < 6; i++)
				{
					client.RestartSession();
				}
				Assert.True(timedOut);
			}
			finally
			{
				// Both sides are stopped even when an assert fails, so no socket is left open for
				// the next test.
				client.StopSession();
				server.StopServer();
			}
		}

		static void Until(Func<bool> condition)
		{
			// Waits at most 10 s, running a 0.02 s frame and sleeping 20 ms between checks; an
			// assert fails the test once time is up.
			for (var until = DateTime.Now.AddSeconds(10); !condition(); Thread.Sleep(20))
			{
				Assert.True(DateTime.Now < until);
				Host.Frame(0.02f);
			}
		}

		static T Window<T>(UIWindowGroup group) where T : UIWindow
		{
			var window = new GameObject(typeof(T).Name).AddComponent<T>();
			window.transform.SetParent(group.transform);
			window.UIWindowGroup = group;
			// Each window gets a child named Content, like the lone window in the test.
			new GameObject("Content").transform.SetParent(window.transform);
			return window;
		}
	}
}
