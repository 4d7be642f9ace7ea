using UnityEngine;
using static Player.Build;

namespace Player
{
	/// <summary>
	/// Scene 2: the three mini-games, away from the ship, seen by their own camera looking along +z.
	/// </summary>
	public static class MiniGamesScene
	{
		public static void Load()
		{
			var manager = Add<MiniGamesManager>("MiniGames", null, 100);
			Add<Camera>("MiniGameCamera", manager.transform, 0, 0, -10).tag = "MainCamera";
			manager.JaugeGame = Jauge(manager.transform);
			manager.FusibleGame = Fusible(manager.transform);
			manager.ArmGame = Arm(manager.transform);
		}

		/// <summary>The energy core and three switch/jauge pairs on cells C4, D4 and E4.</summary>
		static GameObject Jauge(Transform parent)
		{
			var game = Obj("JaugeGame", parent);
			Solid(Add<EnergyCore>("EnergyCore", game.transform, 0, 2, 0.5f).gameObject, Color.red);
			int[] goodValues = { 50, 70, 30 };
			for (int k = 0; k < 3; k++)
			{
				string cell = (char)('C' + k) + "4";
				var pair = Obj("Jauge" + cell, game.transform, -2 + 2 * k, 0, 0.5f).transform;
				var energySwitch = Add<EnergySwitch>("Switch" + cell, pair, 0, -1.5f);
				energySwitch.tag = "EnergySwitch";
				energySwitch.ExcelLine = 4;
				energySwitch.ExcelColumn = 3 + k;
				Box(energySwitch.gameObject, 0.5f, 0.5f, 0.2f);
				Obj("Switch_StateA", energySwitch.transform);
				Obj("Switch_StateB", energySwitch.transform, active: false);
				var jauge = Add<EnergyJauge>("EnergyJauge", pair);
				jauge.tag = "EnergyJauge";
				jauge.Row = 4;
				jauge.Column = 3 + k;
				jauge.GoodValue = goodValues[k];
				Solid(Obj("JaugeBar", jauge.transform), Color.red);
			}
			return game;
		}

		/// <summary>The fuse panel (target 12), four sockets (3, 4, 5 and 8) and three loose fuses, all at z 0.3.</summary>
		static GameObject Fusible(Transform parent)
		{
			var game = Obj("FusibleGame", parent);
			Add<FusiblePanel>("FusiblePanel", game.transform, 0, -1.5f, 0.3f).TargetValue = 12;
			int[] values = { 3, 4, 5, 8 };
			for (int k = 0; k < values.Length; k++)
			{
				var socket = Add<FusibleInput>("Socket" + values[k], game.transform, -3 + 2 * k, 1, 0.3f);
				socket.FusibleValue = values[k];
				Box(socket.gameObject, 0.5f, 0.5f, 0.2f);
			}
			for (int k = 0; k < 3; k++)
			{
				Box(Add<Fusible>("Fuse" + (k + 1), game.transform, -2 + 2 * k, -3, 0.3f).gameObject, 0.4f, 0.4f, 0.2f);
			}
			return game;
		}

		/// <summary>
		/// Two arms (ArmMove, its rotated-X child, the telescopic child and the tip), their buttons, and the
		/// targets where the tips reach at left (45, 45) and right (-45, 45), not at the seeded angles.
		/// </summary>
		static GameObject Arm(Transform parent)
		{
			var game = Obj("ArmGame", parent);
			Add<ArmPlane>("ArmPlane", game.transform);
			foreach (var (side, x, angleX) in new[] { ("Left", -2f, 45f), ("Right", 2f, -45f) })
			{
				var arm = Add<ArmMove>(side + "Arm", game.transform, x);
				arm.TransformRotatedX = Obj(side + "ArmRotatedX", arm.transform).transform;
				arm.TelescopicArm = Obj(side + "ArmTelescope", arm.TransformRotatedX, 0, 1).transform;
				Box(Obj(side + "ArmTip", arm.TelescopicArm, 0, 0.3f), 0.3f, 0.3f, 0.3f);
				var button = Add<ArmButton>(side + "ArmButton", Obj(side + "ArmButtonBase", game.transform, x, -3).transform);
				button.TargetName = side + "Arm";
				Box(button.gameObject, 0.5f, 0.5f, 0.2f);
				var reach = Quaternion.Euler(45, 0, 0) * (Quaternion.Euler(0, 0, angleX) * new Vector3(0, 2.9f, 0));
				var target = Add<ArmTarget>(side + "ArmTarget", game.transform, x + reach.x, reach.y, reach.z);
				Solid(target.gameObject, Color.white);
				Box(target.gameObject, 0.6f, 0.6f, 0.6f);
			}
			return game;
		}
	}
}
