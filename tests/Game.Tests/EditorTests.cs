using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
	// The level editor from the start (Main → LoadEditor → Loading → MapEditor), driven through the host's scene table.
	public class EditorTests
	{
		string data;

		static Level_EX Level => Global.activeLevel;
		static MapEditor Editor => GameObject.Find("MapEditor").GetComponent<MapEditor>();
		static string Label(string path) => Text("MapEditor/" + path);
		static int[] Types(int x, int y) => Level.GetCell(x, y)?.Objects.Select(o => o.type).ToArray() ?? new int[0];
		static Link[] Links(int x, int y, int type) => Level.FindObject_type(x, y, type).linkedObjects.ToArray();
		static (int, int, int) Target(Link l) => (l.x, l.y, l.type);

		// A first start on a fresh data folder, past the prologue to Main, then into the editor with a new map.
		void Start()
		{
			data = Fresh();
			Do("run 3", "call PrologueManager Prologue.Skip", "run 3", "call MainScene MainScene.LoadEditor", "run 3");
			Assert.Equal("MapEditor", Scene);
		}

		// The screen point of grid cell (column, row) through the main camera, a little inside the cell.
		static string At(int x, int y)
		{
			float wx = x - 4, wy = 2 - y;
			var p = Camera.main.WorldToScreenPoint(new Vector3(wx + (wx < 0 ? -0.2f : 0.2f), wy + (wy < 0 ? -0.2f : 0.2f), 0f));
			return FormattableString.Invariant($"{p.x} {p.y}");
		}

		// Chooses a tool by its button, then touches each cell.
		static void Place(string tool, params (int x, int y)[] cells)
		{
			Do("call MapEditor MapEditor.ToggleEditObject_temp MapEditor/" + tool);
			foreach (var (x, y) in cells) Do("touch " + At(x, y));
		}

		// Types a value into a setting's input and confirms it.
		static void Set(string input, string value) =>
			Do($"call MapEditor/{input} UIInput.set_value {value}", "call MapEditor MapEditor.setValue_temp MapEditor/" + input);

		// A fox, a goal, two stars and a warp whose entry (3, 1) and exit (2, 0) are linked.
		static void MakeLevel()
		{
			Place("TogglePlayer", (4, 2));
			Place("ToggleBluePortal", (6, 0));
			Place("ToggleStar", (5, 1), (5, 2));
			Place("ToggleWarp_Enter", (3, 1));
			Place("ToggleWarp_Out", (2, 0));
			Place("LinkObjects", (3, 1), (2, 0));
		}

		[Fact]
		public void NewMapStartsAnEmptyDefaultLevel()
		{
			Start();
			Assert.Equal("45", Label("buttons7/Text"));
			Assert.Equal("3", Label("buttons0/Text"));
			Assert.Equal("1", Label("txt_Gravity"));
			Place("TogglePlayer", (4, 2));
			Assert.Equal(new[] { 0 }, Types(4, 2));

			Do("call MapEditor MapEditor.NewMap", "run 1");
			Assert.Equal("None", Global.sCurrentFile);
			Assert.Equal(Global.Mode.MapEditor_Edit, Global.nMode);
			Assert.Equal((45, 23, 45), (Level.width, Level.height, Level.layout.Count));
			Assert.Empty(Types(4, 2));
			Assert.Null(GameObject.Find("Player(Clone)_0"));
			Place("TogglePlayer", (4, 2));   // the fox may be placed again on the new map
			Assert.Equal(new[] { 0 }, Types(4, 2));
			Assert.Empty(EngineHost.Errors);
		}

		[Fact]
		public void ToolsPlaceOneFoxPaintBlocksEraseAndLinkObjects()
		{
			Start();
			Place("TogglePlayer", (4, 2), (5, 3));
			Assert.Empty(Types(5, 3));   // one fox at most
			MakeLevel();
			Do("call MapEditor MapEditor.ToggleEditObject_temp MapEditor/ToggleBlock", "drag " + At(2, 4) + " " + At(6, 4));
			Assert.All(Enumerable.Range(2, 5), x => Assert.Equal(new[] { 1 }, Types(x, 4)));
			Assert.Equal(new[] { 2 }, Types(6, 0));
			Assert.Equal(new[] { 3 }, Types(5, 2));
			var link = Assert.Single(Links(3, 1, 14));
			Assert.Equal(((2, 0, 15), Level.FindObject_type(2, 0, 15).id), (Target(link), link.id));
			Assert.Equal((3, 1, 14), Target(Assert.Single(Links(2, 0, 15))));

			Place("ToggleEraser", (5, 1), (2, 0), (4, 2));
			Do("run 0.1");
			Assert.Empty(Types(5, 1));
			Assert.Empty(Types(2, 0));
			Assert.Empty(Links(3, 1, 14));   // the entry lost its link to the erased exit
			Assert.Single(EngineHost.RootObjects, g => g.name == "Star(Clone)_3");
			Assert.Null(GameObject.Find("Player(Clone)_0"));
			Assert.Null(GameObject.Find("Orb(Clone)"));
			Place("TogglePlayer", (5, 3));   // with the fox erased another may be placed
			Assert.Equal(new[] { 0 }, Types(5, 3));
			Assert.Empty(EngineHost.Errors);
		}

		// A block drag released outside the grid ends there: a later star drag places only its first star.
		[Fact]
		public void ADragReleasedOutsideTheGridStopsPainting()
		{
			Start();
			Do("call MapEditor MapEditor.ToggleEditObject_temp MapEditor/ToggleBlock", "drag " + At(2, 4) + " " + At(-2, 4));
			Assert.All(new[] { 0, 1, 2 }, x => Assert.Equal(new[] { 1 }, Types(x, 4)));
			Do("call MapEditor MapEditor.ToggleEditObject_temp MapEditor/ToggleStar", "drag " + At(2, 6) + " " + At(6, 6));
			Assert.Equal(new[] { 3 }, Types(2, 6));
			Assert.Empty(Types(6, 6));
			Assert.Empty(EngineHost.Errors);
		}

		[Fact]
		public void SettingsChangeTheLevelAndTheirLabels()
		{
			Start();
			Set("buttons0/ToggleWhiteInput", "-1");
			Set("buttons2/ToggleRedInput", "7");
			Set("buttons6/CloneInput", "5");
			Set("buttons7/WidthInput", "70");
			Assert.Equal((-1, false, 7, true), (Level.nInkAmount[0], Level.bActiveInk[0], Level.nInkAmount[2], Level.bActiveInk[2]));
			Assert.Equal((5, "5"), (Level.nCloneCount, Label("buttons6/Text")));
			Assert.Equal((70, 70, "70"), (Level.width, Level.layout.Count, Label("buttons7/Text")));

			Do("call MapEditor MapEditor.ModifyDrag MapEditor/PlusDrag", "call MapEditor MapEditor.ModifyGravity MapEditor/MinusGravity",
				"call MapEditor MapEditor.ModifyMap MapEditor/PlusMap");
			Assert.Equal(("0.1", "0.9", "1", 1), (Label("txt_Drag"), Label("txt_Gravity"), Label("txt_Map"), Level.nTerrain));
			Assert.True(Editor.backGrounds[1].activeSelf);
			Assert.False(Editor.backGrounds[0].activeSelf);

			Do("call MapEditor MapEditor.ToggleTerrains");
			Assert.True(Editor.terrainList.activeSelf);
			Place("TogglePlayer", (4, 2));
			Assert.Empty(Types(4, 2));   // nothing is drawn while the terrain list is open
			Do("call MapEditor MapEditor.PopupClose");
			Place("TogglePlayer", (4, 2));
			Do("call MapEditor MapEditor.ToggleEditObject_temp MapEditor/TogglePlayer", "call MapEditor MapEditor.ToggleEditObject_temp MapEditor/TogglePlayer");
			Assert.Equal((-1, -0.8f), (Level.nFoxDirection, GameEngine.Fox.localScale.x));

			Do("call MapEditor MapEditor.GridOnOff");
			Assert.Equal("OFF", GameObject.Find("txt_GridStat").GetComponent<UILabel>().text);
			Assert.False(Editor.GridButton.activeSelf);

			Do("call MapEditor MapEditor.ToggleCamera", "drag 700 600 20 600");
			Assert.Equal(Global.Mode.MapEditor_Edit_Camera, Global.nMode);
			float x = Editor.LevelCam.transform.position.x;
			Do("drag 700 600 20 600");
			Assert.True(Editor.LevelCam.transform.position.x > x && x >= 18);
			for (int i = 0; i < 15; i++) Do("drag 700 600 20 600");
			Assert.Equal(43f, Editor.LevelCam.transform.position.x);   // held at width - 27
			Assert.Equal(1, Level.layout.Sum(c => c.column.Count(cell => cell != null)));   // panning placed nothing
			Do("call MapEditor MapEditor.ToggleCamera");
			Assert.Equal(Global.Mode.MapEditor_Edit, Global.nMode);
			Assert.Empty(EngineHost.Errors);
		}

		[Fact]
		public void SaveWritesANewFileThenOverwritesItAndANewMapTakesTheNextName()
		{
			Start();
			MakeLevel();
			Do("call MapEditor MapEditor.Save");
			string first = Global.sUserID + "_1.xml";
			Assert.Equal(first, Global.sCurrentFile);
			Place("ToggleStar", (6, 2));
			Do("call MapEditor MapEditor.Save");
			Assert.Equal(first, Global.sCurrentFile);
			Assert.Equal(new[] { first }, Directory.GetFiles(Path.Combine(data, "Levels")).Select(Path.GetFileName));
			Assert.Equal(3, File.ReadAllText(Path.Combine(data, "Levels", first)).Split("<type>3</type>").Length - 1);   // three stars

			Do("call MapEditor MapEditor.NewMap", "run 1", "call MapEditor MapEditor.Save");
			Assert.Equal(Global.sUserID + "_2.xml", Global.sCurrentFile);
			Assert.Equal(2, Directory.GetFiles(Path.Combine(data, "Levels")).Length);
			Assert.Empty(EngineHost.Errors);
		}

		[Fact]
		public void SavedLevelsAreListedAndLoadBackWithTheirObjectsAndLinks()
		{
			Start();
			Do("call MapEditor MapEditor.LoadLevels", "run 1");   // before any save: an empty list
			Assert.Null(Find("LevelManager/Spacer/levelbutton(Clone)"));
			Assert.Empty(EngineHost.Errors);
			Do("call LevelManager LevelManager.Back", "run 3");
			Assert.Equal("MapEditor", Scene);
			MakeLevel();
			Do("call MapEditor MapEditor.Save", "call MapEditor MapEditor.LoadLevels", "run 1");
			Assert.Equal("MapEditorLevel", Scene);
			Assert.Equal(Global.sUserID + "\n1", Text("LevelManager/Spacer/levelbutton(Clone)/LevelText"));

			Do("press LevelManager/Spacer/levelbutton(Clone)/LevelButton", "run 1");
			Assert.Equal("MapEditor", Scene);
			Assert.Equal((Global.sUserID + "_1.xml", Global.Mode.MapEditor_Edit), (Global.sCurrentFile, Global.nMode));
			Assert.Equal(new[] { 0, 2, 3 }, Types(4, 2).Concat(Types(6, 0)).Concat(Types(5, 1)));
			Assert.Equal((2, 0, 15), Target(Assert.Single(Links(3, 1, 14))));
			Assert.Equal((3, 1, 14), Target(Assert.Single(Links(2, 0, 15))));
			Assert.NotNull(GameObject.Find("WarpEnter(Clone)_14_-2_2"));   // named after its exit's place

			Place("ToggleStar", (6, 2));
			var ids = Level.layout.SelectMany(c => c.column).Where(c => c != null).SelectMany(c => c.Objects).Select(o => o.id).ToList();
			Assert.Equal(ids.Count, ids.Distinct().Count());   // the new star's id is not a loaded one
			Do("call MapEditor MapEditor.ToggleEditObject_temp MapEditor/TogglePlayer");
			Assert.Equal(1, Level.nFoxDirection);   // the loaded fox counts as placed: its button turns it
			Assert.Empty(EngineHost.Errors);
		}

		[Fact]
		public void TestPlayBuildsTheLevelInGameSceneAndReturnsToTheEditorThenExitGoesToMain()
		{
			Start();
			MakeLevel();
			Place("terrainList/spike_up", (7, 2));   // the terrain list's tools
			Place("terrainList/air_spike", (8, 2));
			Do("call MapEditor MapEditor.Save");
			string saved = File.ReadAllText(Path.Combine(data, "Levels", Global.sCurrentFile));
			Assert.True(saved.Contains("<type>5</type>") && saved.Contains("<type>20</type>"));
			Do("call MapEditor MapEditor.ModifyMap MapEditor/PlusMap", "call MapEditor MapEditor.TogglePlay", "run 2");
			Assert.Equal(("GameScene", Global.Mode.MapEditor_Play, 1), (Scene, Global.nMode, Level.nTerrain));
			Assert.NotNull(GameObject.Find("WarpOut(Clone)_15_-1_1"));
			Assert.NotNull(GameObject.Find("Goal(Clone)_2"));
			Assert.NotNull(GameObject.Find("AirSpikes(Clone)_20"));
			Do("call GameEngine GameEngine.TogglePlay", "run 1.5", "collide Player(Clone)_0 Spikes(Clone)_5", "run 3");
			Assert.True(Find("GameEngine/Result_Fail").activeInHierarchy);

			Do("call GameEngine GameEngine.Exit", "run 3");
			Assert.Equal(("MapEditor", Global.Mode.MapEditor_Edit), (Scene, Global.nMode));
			Assert.NotNull(GameObject.Find("Player(Clone)_0"));
			Assert.Equal(new[] { 0 }, Types(4, 2));
			Do("call MapEditor MapEditor.Exit", "run 2");
			Assert.Equal("Main", Scene);
			Assert.Empty(EngineHost.Errors);
		}

		// setWidth drops the columns past the new width with every object in them, and their links from the kept objects.
		[Fact]
		public void ShrinkingTheWidthDropsCellsHoldingSeveralObjectsAndTheirLinks()
		{
			Start();
			Set("buttons7/WidthInput", "70");
			Do("call MapEditor MapEditor.ToggleCamera");
			for (int i = 0; i < 12; i++) Do("drag 700 600 20 600");
			Do("call MapEditor MapEditor.ToggleCamera");
			Place("ToggleStar", (47, 5));
			Place("ToggleBlock", (47, 5));
			Place("ToggleWarp_Enter", (48, 6));
			Place("ToggleWarp_Out", (45, 6));
			Place("LinkObjects", (48, 6), (45, 6));
			Assert.Equal(new[] { 3, 1 }, Types(47, 5));
			Assert.Single(Links(45, 6, 15));

			Set("buttons7/WidthInput", "46");
			Assert.Equal((46, 46, "46"), (Level.width, Level.layout.Count, Label("buttons7/Text")));
			Assert.Empty(Links(45, 6, 15));
			Set("buttons7/WidthInput", "70");   // the columns come back with empty cells: erasing there removes nothing
			Place("ToggleEraser", (47, 5));
			Assert.Empty(EngineHost.Errors);
		}
	}
}
