/*
 * Builds scene 0 in code: the managers, the space view with the ship, the main menu, the role
 * windows, the chat, the network test panel and the accountant's office. Clip creates silent mono
 * clips at 8000 Hz on first request and caches them by name. Load clears that cache first and then
 * hands every named clip to the SoundManager. Buttons are wired by method name, and the
 * ContextManager's fields are filled as the matching objects are made. The office is only listed
 * in the accountant's list, and the janitor's list is left empty.
 */
using System.Collections.Generic;
using Norvatra.UIAnimations;
using NORSAREL.Networking;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
	/// <summary>
	/// Scene 0: the managers, the space view, the menus and windows, the chat and the accountant's office.
	/// </summary>
	public static class MenuScene
	{
		/// <summary>Blank placeholder clips, named as the code plays them, with their lengths in seconds.</summary>
		static readonly Dictionary<string, float> ClipLengths = new Dictionary<string, float>
		{
			{ "Jani1", 3f }, { "Jani2", 3f }, { "Jani3", 3f }, { "Jani4", 3f }, { "Jani5", 2f },
			{ "Acct1", 3f }, { "Acct2", 2f }, { "Acct3", 2f }, { "Acct4", 3f }, { "Acct5", 2f },
			{ "keyboardLong", 1f }, { "explosion", 2f }, { "Alarm", 1.5f }, { "SUCCESS", 1f }, { "GameSparks", 1f },
			{ "DoorOpen", 1f }, { "Button", 0.2f }, { "teleport", 1f }, { "fuse", 0.3f }, { "unfuse", 0.3f },
			{ "Click", 0.1f }, { "Music", 60f }, { "Office", 60f }
		};
		static readonly Dictionary<string, AudioClip> Clips = new Dictionary<string, AudioClip>();

		public static AudioClip Clip(string name)
		{
			if (!Clips.TryGetValue(name, out var clip) || clip == null)
			{
				// The sample count is the length times 8000. For example, "Click" at 0.1 s gives
				// 800 samples and "Music" at 60 s gives 480000. A name missing from ClipLengths
				// throws. A cached clip that compares equal to null is created again.
				clip = Clips[name] = AudioClip.Create(name, (int)(ClipLengths[name] * 8000), 1, 8000, false);
			}
			return clip;
		}

		public static void Load()
		{
			// Clips from an earlier load of the scene are not reused.
			Clips.Clear();
			Obj("Directional Light").AddComponent<Light>();
			var context = Add<ContextManager>("ContextManager");
			Add<UIManager>("UIManager");
			var sound = Add<SoundManager>("SoundManager");
			foreach (var name in ClipLengths.Keys)
			{
				// Every name in ClipLengths is created here and added to the SoundManager in the
				// dictionary's order.
				sound.Clips.Add(Clip(name));
			}
			var excellent = Add<ExcellentManager>("ExcellentManager");
			// Server and client sit on the manager's own object, with the mode set to Server and
			// automatic start off.
			excellent.Server = excellent.gameObject.AddComponent<NetworkServer>();
			excellent.Client = excellent.gameObject.AddComponent<NetworkClient>();
			excellent.Mode = ExcellentManager.ConnectionMode.Server;
			excellent.AutoStartServer = false;
			Add<SelreliaSceneLoaderManager>("SelreliaSceneLoaderManager");

			context.SpaceView = Obj("SpaceView");
			// The ship sits 20 units ahead along z, under SpaceView.
			var ship = Obj("Ship", context.SpaceView.transform, 0, 0, 20);
			ship.AddComponent<Animator>();
			ship.AddComponent<ShipShake>().Amplitude = Vector3.one * 0.05f;

			var music = Add<AudioSource>("Music");
			music.clip = Clip("Music");
			music.loop = true;
			var musicItem = music.gameObject.AddComponent<MusicManagerItem>();

			var canvas = Obj("Canvas").transform;
			var menu = Add<UIMainMenu>("MainMenu", canvas);
			context.UIMainMenu = menu;
			var menuContent = Obj("Content", menu.transform).transform;
			Button("Single player", menuContent, menu, "OnSinglePlayerPressed");
			Button("Multiplayer", menuContent, menu, "OnMultiPlayerPressed");
			Button("Exit", menuContent, menu, "OnExitGamePressed");
			var transition = Add<AnimationEventTrigger>("MenuTransition", menu.transform);
			transition.Event = new UnityEvent();
			// When the menu transition fires, its event calls Play on the music item.
			transition.Event.AddPersistentListener(musicItem, "Play");
			menu.TransitionAnimation = transition;
			menu.endingText = Label("EndingText", canvas, "Thanks for playing!").gameObject;
			// The ending text starts hidden.
			menu.endingText.SetActive(false);

			var group = Add<UIWindowGroup>("RoleWindows", canvas);
			var selectRole = context.UISelectRole = Add<UISelectRole>("SelectRole", group.transform);
			var connect = context.UIConnectToJanitor = Add<UIConnectToJanitor>("ConnectToJanitor", group.transform);
			var waiting = context.UIWaitingForAccountant = Add<UIWaitingForAccountant>("WaitingForAccountant", group.transform);
			// Each window gets the group and a Content object as its first child, which
			// GetChild(0) reads below.
			foreach (UIWindow window in new UIWindow[] { selectRole, connect, waiting })
			{
				window.UIWindowGroup = group;
				Obj("Content", window.transform);
			}
			var roleContent = selectRole.transform.GetChild(0);
			// The Janitor button shows the waiting window and the Accountant button shows the
			// connection window, as wired here. Back calls Back on the role window.
			Button("Janitor", roleContent, waiting, "Show");
			Button("Accountant", roleContent, connect, "Show");
			Button("Back", roleContent, selectRole, "Back");
			var connectContent = connect.transform.GetChild(0);
			Label("Title", connectContent, "Janitor's IP");
			connect.InputFieldIP = Add<TMP_InputField>("IP", connectContent);
			Button("Connect", connectContent, connect, "ValidateIP");
			Label("Title", waiting.transform.GetChild(0), "Waiting for the accountant...");

			var chat = Add<ChatController>("Chat", canvas);
			chat.JanitorBubble = Obj("JanitorBubble", chat.transform);
			chat.JanitorText = Label("JanitorText", chat.JanitorBubble.transform, "");
			chat.AccountantBubble = Obj("AccountantBubble", chat.transform);
			chat.AccountantText = Label("AccountantText", chat.AccountantBubble.transform, "");

			var networkTest = Add<NetworkTest>("NetworkTest", canvas);
			networkTest.ExcellentManager = excellent;
			networkTest.MyIP = Add<Text>("MyIP", networkTest.transform);
			networkTest.ServerIP = Add<InputField>("ServerIP", networkTest.transform);
			Button("Start server", networkTest.transform, networkTest, "OnStartServer");
			Button("Start client", networkTest.transform, networkTest, "OnStartClient");
			Button("Test server", networkTest.transform, networkTest, "TestServerMessage");
			Button("Test client", networkTest.transform, networkTest, "TestClientMessage");

			context.JanitorStuffToActive = new List<GameObject>();
			context.AccountantStuffToActive = new List<GameObject> { Office(menu) };
		}

		/// <summary>The accountant's side: the office camera on its shaking rig, the computer, BOX, the real sheet and the fake one.</summary>
		static GameObject Office(UIMainMenu menu)
		{
			var office = Obj("Office");
			var officeSound = office.AddComponent<AudioSource>();
			officeSound.clip = Clip("Office");
			officeSound.loop = true;
			office.AddComponent<PlayAudioSourceOnEnable>();
			// BOX starts inactive, with a green Image.
			menu.BOX = Obj("BOX", office.transform, active: false);
			menu.BOX.AddComponent<Image>().color = Color.green;
			var shake = Add<CameraShake>("OfficeCameraRig", office.transform);
			// The shake progress falls linearly from 1 to 0.
			shake.ProgressCurve = AnimationCurve.Linear(0, 1, 1, 0);
			var camera = Add<Camera>("OfficeCamera", shake.transform, 0, 1, -2);
			// The camera sits at (0, 1, -2) under the rig, while its single-player spot is a
			// separate object at (0, 1, -1.5) in the office.
			camera.gameObject.AddComponent<ExcelSceneCamera>().SinglePlayerCameraPositionAndRotation = Obj("CameraSpot", office.transform, 0, 1, -1.5f).transform;
			Add<ExcelComputer>("ExcelComputer", office.transform, 0, 0.5f, 0);

			var sheet = Sheet("RealSheet", office.transform, false);
			sheet.CameraShake = shake;
			Button("Close", sheet.Content, sheet, "CloseExcelWindow");
			Button("Love", sheet.Content, sheet, "SetSendLoveCell");
			// The switch and undo buttons are kept as GameObjects, and the undo slider is a child
			// of the undo button.
			sheet.ButtonSwitchToJanitor = Button("Switch to janitor", sheet.Content, sheet, "SwitchCharacter").gameObject;
			sheet.ButtonUndo = Button("Undo", sheet.Content, sheet, "Undo").gameObject;
			sheet.ButtonUndoSlider = Add<Slider>("UndoSlider", sheet.ButtonUndo.transform);
			// The fake sheet gets no buttons and no camera shake.
			Sheet("FakeSheet", office.transform, true);
			return office;
		}

		/// <summary>
		/// A sheet of 10 lines of 6 columns (row numbers, then A to E). A cell: an Image background, then its
		/// number field, its true/false dropdown and the glitch image.
		/// </summary>
		static UIExcel Sheet(string name, Transform parent, bool isFake)
		{
			var sheet = Add<UIExcel>(name, parent);
			sheet.IsFake = isFake;
			sheet.LineCount = 10;
			sheet.FakeUpdateInterval = 0.2f;
			sheet.Content = Obj("Content", sheet.transform).transform;
			// The line model sits under a Lines object inside Content.
			var line = sheet.ExcelLineModel = Add<UIExcelLine>("Line", Obj("Lines", sheet.Content).transform);
			// The count of 6 includes the row-number column.
			line.ColumCount = 6;
			line.CellRowNumberModel = Add<UIExcelCellRowNumber>("RowNumber", line.transform);
			line.CellRowNumberModel.LabelData = line.CellRowNumberModel.gameObject.AddComponent<TextMeshProUGUI>();
			line.CellColumnLetterModel = Add<UIExcelCellColumnLetter>("ColumnLetter", line.transform);
			line.CellColumnLetterModel.LabelData = line.CellColumnLetterModel.gameObject.AddComponent<TextMeshProUGUI>();
			var cell = line.CellModel = Add<UIExcelCell>("Cell", line.transform);
			Add<Image>("Background", cell.transform).color = Color.white;
			cell.CellViewFloat = Add<CellViewFloat>("CellViewFloat", cell.transform);
			var field = cell.CellViewFloat.InputFieldValue = cell.CellViewFloat.gameObject.AddComponent<TMP_InputField>();
			// The field accepts decimal numbers, and ending an edit calls OnEndEditFloat on the
			// cell.
			field.contentType = TMP_InputField.ContentType.DecimalNumber;
			field.onEndEdit.AddPersistentListener(cell, "OnEndEditFloat");
			cell.CellViewBool = Add<CellViewBool>("CellViewBool", cell.transform);
			var dropdown = cell.CellViewBool.DropdownValue = cell.CellViewBool.gameObject.AddComponent<TMP_Dropdown>();
			// Option 0 is "false" and option 1 is "true", so "choose" with 1 picks true.
			dropdown.options.Add(new TMP_Dropdown.OptionData("false"));
			dropdown.options.Add(new TMP_Dropdown.OptionData("true"));
			dropdown.onValueChanged.AddPersistentListener(cell, "OnEndEditBool");
			cell.ImageGlitch = Add<Image>("ImageGlitch", cell.transform).gameObject;
			return sheet;
		}
	}
}
