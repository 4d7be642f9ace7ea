/*
 * Builds scene 1 in code: a ship of four rooms spaced 10 units apart along z, a sliding door at
 * the far end of each room, the puzzles, consoles and lights in each room, and the janitor. Each
 * door and room is added to the controller's lists, so index i matches Room i and Door i. Puzzles
 * are linked to the doors and consoles they act on as they are made. The janitor is a separate
 * root, and his camera is tagged MainCamera and used as his head.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static Player.Build;

namespace Player
{
	/// <summary>
	/// Scene 1: the ship, four rooms in a row along +z with a sliding door after each, and the janitor.
	/// </summary>
	public static class ShipScene
	{
		public static void Load()
		{
			var ship = Add<SpaceshipController>("Spaceship");
			ship.InteractionLabel = Add<TextMeshProUGUI>("InteractionLabel", ship.transform);
			ship.doors = new List<SlidingDoor>();
			ship.rooms = new List<GameObject>();
			for (int i = 0; i < 4; i++)
			{
				// Door i sits at z 10(i+1). For example, Door0 is at z 10, between Room0 at z 0
				// and Room1 at z 10.
				var door = Add<SlidingDoor>("Door" + i, ship.transform, 0, 0, 10 * (i + 1));
				// At a scale of 0.01, the leaves' local offsets of ±60 become ±0.6 in world units.
				door.transform.localScale = Vector3.one * 0.01f;
				door.LeftDoor = Obj("LeftDoor", door.transform, -60).transform;
				door.RightDoor = Obj("RightDoor", door.transform, 60).transform;
				ship.doors.Add(door);
				ship.rooms.Add(Obj("Room" + i, ship.transform, 0, 0, 10 * i));
				// The wall lights alternate sides: even rooms at x -2.5 and odd rooms at x +2.5.
				var lamp = Add<WallLightDestroyer>("WallLight" + i, ship.rooms[i].transform, i % 2 == 0 ? -2.5f : 2.5f, 2.5f, 5);
				Add<Light>("Lamp", lamp.transform);
			}

			var room = ship.rooms[0].transform;
			// The Add on the left runs before the right-hand side, so room.Find("Monitor") finds
			// the monitor just made and the text becomes its child.
			Add<FirstRoomMonitor>("Monitor", room, -2, 1.6f, 5).text = Text3D("MonitorText", room.Find("Monitor"), "");
			var selfDestruct = Add<SelfDestructPanel>("SelfDestructPanel", room, 2, 1.6f, 5);
			selfDestruct.text = Text3D("Countdown", selfDestruct.transform, "");
			selfDestruct.subtext = Text3D("SelfDestructLabel", selfDestruct.transform, "SELF-DESTRUCT", 0, -0.3f);
			var mount = Obj("CableMount", room, 0, 1.2f, 6).transform;
			var cable = Add<RepairableSubsystem>("Cable", mount);
			cable.outletTarget = Obj("Outlet", mount).transform;
			cable.sparksParticles = Particles("Sparks", cable.transform);
			Box(cable.gameObject, 0.2f, 0.2f, 0.8f);
			var panel = Add<DoorUnlockedPanel>("Door0Panel", room, 1.5f, 1.6f, 9);
			// This panel is tied to the first door, and the puzzle in Room1 is tied to the second.
			panel.door = ship.doors[0];
			panel.text = Text3D("Door0State", panel.transform, "");

			room = ship.rooms[1].transform;
			Add<ExcelDoorPuzzle>("Door1Puzzle", room, -1.5f, 1.6f, 9).door = ship.doors[1];
			var platform = Add<TeleporterPlatform>("TeleporterPlatform", room, 0, 0, 4);
			platform.particles = Particles("PlatformParticles", platform.transform);
			// The platform's box is a trigger of 2 by 0.5 by 2.
			Box(platform.gameObject, 2, 0.5f, 2, true);
			var console = Add<TeleporterConsole>("TeleporterConsole", room, 0, 1.2f, 6.5f);
			console.teleporterPlatform = platform;
			console.idleParticles = Particles("ConsoleIdleParticles", console.transform);
			console.activeParticles = Particles("ConsoleActiveParticles", console.transform);
			Box(console.gameObject, 1, 1, 0.3f);

			room = ship.rooms[2].transform;
			var core = Add<ReactorCorePuzzle>("ReactorCore", room, 0, 1, 7);
			core.coreLights = Obj("CoreLights", core.transform).transform;
			core.allLights = new Light[3];
			for (int i = 0; i < 3; i++)
			{
				core.allLights[i] = Add<Light>("CoreLight" + i, core.coreLights);
			}
			var reactorConsole = Add<CorePuzzleConsole>("ReactorConsole", room, 2, 1.2f, 4);
			reactorConsole.corePuzzle = core;
			reactorConsole.stateA = Text3D("ReactorConsoleStateA", reactorConsole.transform, "Reactor unstable").gameObject;
			reactorConsole.stateB = Text3D("ReactorConsoleStateB", reactorConsole.transform, "Reactor stable").gameObject;
			// The console starts with only "Reactor unstable" shown.
			reactorConsole.stateB.SetActive(false);
			Box(reactorConsole.gameObject, 0.6f, 0.6f, 0.6f);

			room = ship.rooms[3].transform;
			Box(Add<BreakerPuzzle>("Breaker", room, -2, 1.2f, 3).gameObject, 0.6f, 0.6f, 0.6f);
			Box(Add<ArmConsole>("ArmConsole", room, 2, 1.2f, 6).gameObject, 0.6f, 0.6f, 0.6f);
			// ZModule sits at z 45, past Door3 at z 40.
			Add<ZModuleSin>("ZModule", ship.transform, 0, 0, 45);

			var janitor = Add<FirstPersonCharacter>("Janitor", null, 0, 0, 4);
			// The box is 1.8 tall and centred at 0.9, so its bottom is level with the janitor's
			// feet.
			Box(janitor.gameObject, 0.6f, 1.8f, 0.6f).center = new Vector3(0, 0.9f, 0);
			// The camera is 1.6 units up and serves as Head, which Commands.Face turns.
			var camera = Add<Camera>("JanitorCamera", janitor.transform, 0, 1.6f, 0);
			camera.tag = "MainCamera";
			janitor.Head = camera.transform;
		}
	}
}
