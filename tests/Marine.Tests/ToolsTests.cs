// The tools: each job starts its tool scene by name as the host does (Game.Setup, SceneManager.LoadScene), with
// the scene data of host/Scenes.cs and the assets of src/Resources, taps as a player taps (Game.Tap) and checks
// what the tool's code computed.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELBEVEX.Network;
using Xunit;

namespace Marine.Tests
{
    [Collection("EngineLoop")]
    public class ToolsTests
    {
        /// <summary>Starts the scene by its name as the host does and returns its root T once it is there.</summary>
        static T LoadScene<T>(string name) where T : Component
        {
            Game.Setup();
            SceneManager.LoadScene(name);
            Game.RunUntil(() => SceneManager.GetActiveScene().name == name && Root<T>() != null, "the scene " + name);
            return Root<T>();
        }

        // GetComponents: asking a scene-made object for a component it lacks would add it
        static T Root<T>() where T : Component
        {
            return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(go => go.GetComponents<T>()).FirstOrDefault();
        }

        static T Get<T>(object target, string field) { return Game.Get<T>(target, field); }

        static Color ColorOf(UIVertex v)
        {
            return v.color;
        }

        static Marine.Environment.Weather.WeatherManager Weather()
        {
            return Get<Marine.Environment.Weather.WeatherManager>(Marine.Environment.EnvironmentManager.Instance, "weatherManager");
        }

        // Job 5: the custom UI graphics build their meshes on the vertex helper: the tree line as one
        // straight band or three runs with a jog, the outline as a frame with U once round it, and the
        // gradations colour the corners of each quad.
        [Fact]
        public void CustomUiGraphicsBuildTheirMeshes()
        {
            var canvas = new GameObject("Canvas").AddComponent<Canvas>();

            var line = new GameObject("TreeLine").AddComponent<TreeLine>();
            line.transform.SetParent(canvas.transform, false);
            line.SetPosition(new Vector3(10, 20), new Vector3(310, 20), false);
            var vh = line.Rebuild();
            var v = new UIVertex();
            Assert.Equal(4, vh.currentVertCount);
            Assert.Equal(6, vh.currentIndexCount);
            vh.PopulateUIVertex(ref v, 3);
            Assert.Equal(new Vector3(300, 2.5f), v.position);
            Assert.Equal(0.6f, v.uv0.x, 4);
            Assert.Equal(new Vector3(10, 20), line.transform.localPosition);

            // 300 across and 100 up: a jog at half the width, U over the whole 400-unit path.
            line.SetPosition(new Vector3(10, 20), new Vector3(310, 120), true);
            vh = line.Rebuild();
            Assert.Equal(14, vh.currentVertCount);
            Assert.Equal(30, vh.currentIndexCount);
            vh.PopulateUIVertex(ref v, 2);
            Assert.Equal(new Vector3(147.5f, -2.5f), v.position);
            vh.PopulateUIVertex(ref v, 13);
            Assert.Equal(new Vector3(300, 102.5f), v.position);
            Assert.Equal(0.8f, v.uv0.x, 4);

            var outline = new GameObject("OutlineUV").AddComponent<OutlineUV>();
            outline.transform.SetParent(canvas.transform, false);
            outline.rectTransform.sizeDelta = new Vector2(100, 50);
            vh = outline.Rebuild();
            Assert.Equal(21, vh.currentVertCount);
            Assert.Equal(48, vh.currentIndexCount);
            // Perimeter 300: a corner step is 5/300 of U, the top strip 90/300.
            vh.PopulateUIVertex(ref v, 4);
            Assert.Equal(new Vector3(-45, 25), v.position);
            Assert.Equal(5f / 300f, v.uv0.x, 4);
            vh.PopulateUIVertex(ref v, 5);
            Assert.Equal(new Vector3(45, 25), v.position);
            Assert.Equal(95f / 300f, v.uv0.x, 4);
            vh.PopulateUIVertex(ref v, 20);
            Assert.Equal(new Vector2(1, 1), v.uv0);

            var join = new GameObject("TreeJoin").AddComponent<TreeJoin>();
            join.transform.SetParent(canvas.transform, false);
            join.rectTransform.sizeDelta = new Vector2(10, 20);
            vh = join.Rebuild();
            Assert.Equal(6, vh.currentVertCount);
            Assert.Equal(12, vh.currentIndexCount);
            vh.PopulateUIVertex(ref v, 2);
            Assert.Equal(new Vector3(10, 0), v.position);
            Assert.Equal(0.25f, v.uv0.x, 4);

            var image = new GameObject("Image").AddComponent<Image>();
            image.transform.SetParent(canvas.transform, false);
            image.rectTransform.sizeDelta = new Vector2(40, 10);
            var horizontal = image.gameObject.AddComponent<HorizontalGradation>();
            JsonUtility.FromJsonOverwrite("{\"leftColor\":{\"r\":1,\"g\":0,\"b\":0,\"a\":1},\"rightColor\":{\"r\":0,\"g\":0,\"b\":1,\"a\":1}}", horizontal);
            vh = image.Rebuild();
            vh.PopulateUIVertex(ref v, 0);
            Assert.Equal(Color.red, ColorOf(v));
            Assert.Equal(-20f, v.position.x);
            vh.PopulateUIVertex(ref v, 2);
            Assert.Equal(Color.blue, ColorOf(v));
            Assert.Equal(20f, v.position.x);

            // The vertical one on top of it: top corners (1 and 2 of a quad) get topColor.
            horizontal.enabled = false;
            var vertical = image.gameObject.AddComponent<VerticalGradation>();
            JsonUtility.FromJsonOverwrite("{\"topColor\":{\"r\":0,\"g\":1,\"b\":0,\"a\":1},\"bottomColor\":{\"r\":0,\"g\":0,\"b\":0,\"a\":1}}", vertical);
            vh = image.Rebuild();
            vh.PopulateUIVertex(ref v, 1);
            Assert.Equal(Color.green, ColorOf(v));
            Assert.Equal(5f, v.position.y);
            vh.PopulateUIVertex(ref v, 3);
            Assert.Equal(Color.black, ColorOf(v));

            UnityEngine.Object.Destroy(canvas.gameObject);
            EngineLoop.Tick();
        }

        // Job 4: the MVRP example's view follows its model (the up button adds 10, an edited value is
        // taken over); the asset-bundle demo loads the example scene additively and unloads it.
        [Fact]
        public void AssetBundleDemoLoadsAndUnloadsTheMvrpExampleWhoseViewFollowsItsModel()
        {
            var demo = LoadScene<VELBEVEX.AssetBundle.Demo.ExampleDemo>("ExampleDemo");
            Game.Tap(Get<Button>(demo, "loadButton"));
            Game.RunUntil(() => SceneManager.GetSceneByName("Mvrp").isLoaded, "Mvrp");
            Assert.Equal("ExampleDemo", SceneManager.GetActiveScene().name);

            var presenter = SceneManager.GetSceneByName("Mvrp").GetRootGameObjects()
                .SelectMany(go => go.GetComponents<VELBEVEX.Mvrp.Example.ExamplePresenter>()).First();
            EngineLoop.Tick();
            var view = Get<VELBEVEX.Mvrp.Example.ExampleView>(presenter, "view");
            var model = VELBEVEX.Mvrp.Example.ExampleModel.Instance;
            var start = model.HpReadctiveProperty.Value;
            Assert.Equal(start.ToString(), view.HpTextField.text);
            Game.Tap(view.HpUpButton);
            Assert.Equal(start + 10, model.HpReadctiveProperty.Value);
            Assert.Equal((start + 10).ToString(), view.HpTextField.text);
            // an edit ended with words changes nothing, and the next number still reaches the model
            view.HpTextField.text = "abc";
            view.HpTextField.onEndEdit.Invoke("abc");
            view.HpTextField.text = "25";
            view.HpTextField.onEndEdit.Invoke("25");
            Game.Tap(view.HpUpButton);
            Assert.Equal("35", view.HpTextField.text);

            Game.Tap(Get<Button>(demo, "unloadButton"));
            Game.RunUntil(() => !SceneManager.GetSceneByName("Mvrp").isLoaded, "Mvrp to unload");
            Assert.True(presenter == null);
        }

        // Job 4, the network demo: its OnGUI screen lists the game's commands; a command's button opens its
        // request, Play sends it to the server stand-in and the answer is logged.
        [Fact]
        public void NetworkDemoSendsAListedCommandAndLogsTheAnswer()
        {
            Game.Setup();
            var demo = LoadScene<VELBEVEX.Network.Example.Demo>("Demo");
            EngineLoop.Tick();
            var listed = Get<Type[]>(demo, "apiTypes");
            Assert.Contains(typeof(Player), listed);
            Assert.All(listed, t => Assert.True(t.IsSubclassOf(typeof(CommandBase)) && !t.IsAbstract));

            var sent = new System.Collections.Generic.List<string>();
            var logged = new System.Collections.Generic.List<string>();
            Game.Server.Received = (api, json) => { lock (sent) sent.Add(api); };
            Application.LogCallback log = (text, trace, type) => logged.Add(text);
            Application.logMessageReceived += log;
            try
            {
                // LogOut first (the client back on its settings' server, under the initial key), then the command.
                foreach (var label in new[] { "LogOut", "Player" })
                {
                    GUI.Click(label);
                    EngineLoop.Tick();
                }
                var command = Assert.IsType<Player>(Get<CommandBase>(demo, "currentCommand"));
                Assert.Contains("\"api\"", Get<string>(demo, "requestJson"));
                GUI.Click("Play");
                Assert.True(EngineLoop.RunUntil(() => logged.Contains("Succeeded"), 300), "the answer was not logged");
                lock (sent) Assert.Contains("player", sent);
                Assert.NotNull(command.ResponseData);
            }
            finally
            {
                Application.logMessageReceived -= log;
                Game.Server.Received = null;
            }
            Assert.Equal("player", Get<string>(demo, "currentLogName"));
            Assert.Contains("player", NetworkLog.LogIndexes);
        }

        // Job 4: the ship model simulator demo, once the game has started, shows ship 1's model; the change
        // button brings ship 2's in: its image slides in shown, ship 1's out hidden.
        [Fact]
        public void ShipModelSimulatorDemoChangesTheShipShown()
        {
            var demo = LoadScene<Marine.ShipModelSimulatorDemo>("ShipModelSimulatorDemo");
            var shown = Get<Transform>(Get<object>(demo, "simulator"), "shipTarget");
            Game.RunUntil(() => shown.childCount == 1 && shown.GetChild(0).name == "ShipAssetInfo_00001(Clone)", "ship 1");
            Game.Tap(Get<Button>(demo, "changeButton"));
            Game.RunUntil(() => shown.childCount == 1 && shown.GetChild(0).name == "ShipAssetInfo_00002(Clone)", "ship 2");
            Func<string, float> alpha = image => Get<RawImage>(demo, image).GetComponent<CanvasGroup>().alpha;
            Game.RunUntil(() => alpha("imageB") == 1f && alpha("imageA") == 0f, "ship 2 shown and ship 1 hidden");
        }

        // Job 3: the weather test's panel switches the weather (label, rain, snow) and the time of day.
        [Fact]
        public void WeatherTestSwitchesTheWeather()
        {
            var panel = LoadScene<Marine.Battle.BattleDebugManager>("WeatherTest");
            var label = Get<Marine.Weather.WeatherView>(Get<Marine.Weather.WeatherPresenter>(Weather(), "weatherPresenter"), "view").WeatherText;
            Game.Tap(Get<Button>(panel, "rainyButton"));
            Game.RunUntil(() => label.text == "雨", "rain");
            Assert.NotNull(Weather().RainInstance);
            Game.Tap(Get<Button>(panel, "snowButton"));
            Game.RunUntil(() => label.text == "雪", "snow");
            Assert.Null(Weather().RainInstance);
            Game.Tap(Get<Button>(panel, "nightButton"));
            Game.RunUntil(() => Marine.Environment.EnvironmentManager.Instance.IsNight(), "the night");
            Assert.Equal(Marine.Weather.WeatherKind.Snow, Weather().CurrentWeather);
        }

        // Job 3: the BGM loop test plays its BGM looped and fades it in; the volume button halves it.
        [Fact]
        public void BgmLoopTestPlaysAndFadesItsBgm()
        {
            var test = LoadScene<Marine.BgmLoopTest.BgmLoopTestManager>("BgmLoopTest");
            Game.Tap(Get<Button[]>(test, "buttonArray")[0]);
            var sound = VELBEVEX.Sound.SoundManager.Instance;
            var source = Get<AudioSource>(sound, "bgmSource");
            Assert.True(source.isPlaying);
            Assert.True(source.loop);
            Assert.Same(Get<VELBEVEX.Sound.BgmDataScriptableObject[]>(test, "bgmDataArray")[0].Clip, source.clip);
            Game.RunUntil(() => Get<float>(sound, "bgmRate") == 1f, "the fade in");
            Game.Tap(Get<Button>(test, "volumeRateButton"));
            Game.RunUntil(() => Get<float>(sound, "bgmRate") == 0.5f, "the half volume");
        }

        // Job 3: the underwater test, once the game has started, shows the underwater cut scene over the
        // sea (underwater mode: no weather) with its overlay at the main camera.
        [Fact]
        public void UnderwaterTestShowsTheCutScene()
        {
            LoadScene<Marine.UnderwaterTestManager>("UnderwaterTest");
            Game.RunUntil(() => Marine.UnderwaterCutScene.UnderwaterCutSceneManager.Instance.gameObject.activeSelf, "the underwater cut scene");
            var cutScene = Marine.UnderwaterCutScene.UnderwaterCutSceneManager.Instance;
            Assert.False(Weather().gameObject.activeSelf);
            Assert.Equal(Marine.Environment.Field.FieldType.Ocean, Marine.Environment.EnvironmentManager.Instance.CurrentField);
            EngineLoop.Tick();
            Assert.Equal(Camera.main.transform.position, Get<Transform>(cutScene, "cameraOverlayMeshParentTransform").position);
        }

        // Job 2: the ship model checker steps through its placeholder models (category from the name,
        // the markers the model lacks listed), moves the ship, and the submarine's underwater switch
        // hides the sea; the list wraps round.
        [Fact]
        public void ShipModelCheckerStepsThroughItsModels()
        {
            var checker = LoadScene<ShipModelChecker.Ship3DModelCheckSceneManager>("Ship3DModelCheckScene");
            var holder = Get<Transform>(checker, "shipModelHolderTr");
            var category = Get<Text>(checker, "shipCategoryText");
            var message = Get<Text>(checker, "messageText");
            var next = Get<Button>(checker, "testModelButton");
            Game.Tap(next);
            Assert.Equal("bb_test(Clone)", holder.GetChild(0).name);
            Assert.Equal("戦艦", category.text);
            Assert.EndsWith("\nFRT01が直下にありません\nSCW01が直下にありません\nFLAG01が直下にありません\nSMK0Xが直下にひとつもありません", message.text);
            Game.Tap(Get<Button>(checker, "moveShipButton"));
            Game.RunUntil(() => holder.position.z > 0f, "the ship to move");

            foreach (var code in new[] { "cv", "ca", "cl", "dd", "ss" }) Game.Tap(next);
            EngineLoop.Tick();
            Assert.Equal(1, holder.childCount);
            Assert.Equal("ss_test(Clone)", holder.GetChild(0).name);
            Assert.Equal("潜水艦", category.text);
            Game.Tap(Get<Button>(checker, "switchUnderwaterButton"));
            Assert.False(Get<Transform>(checker, "seaTr").gameObject.activeSelf);
            Game.Tap(next);
            EngineLoop.Tick();
            Assert.Equal("bb_test(Clone)", holder.GetChild(0).name);
        }

        // Job 2: the camera work test moves both fleets of its engage type (the battle's first: the enemy
        // at 140,0,35 heading 270) and frames them side on from 20 above their middle.
        [Fact]
        public void CameraWorkTestFollowsBothFleets()
        {
            var test = LoadScene<Marine.TestCameraWork.TestCameraWorkManager>("TestCameraWork");
            var player = Get<Transform>(test, "playerShipsTr");
            var enemy = Get<Transform>(test, "enemyShipsTr");
            var camera = Get<Transform>(test, "cameraObjectTr");
            EngineLoop.RunUntil(() => false, 10);
            Assert.Equal(270f, enemy.eulerAngles.y, 3);
            Assert.True(player.position.z > 0f);
            Assert.True(enemy.position.x < 140f);
            var middle = Vector3.Lerp(player.position, enemy.position, 0.5f);
            Assert.Equal(middle.y + 20f, camera.position.y, 3);
            Assert.Equal((float)Math.Sqrt(30f * 30f + 20f * 20f), Vector3.Distance(middle, camera.position), 1);
            Assert.True(Get<Camera>(test, "mainCamera").fieldOfView >= 35f);
        }

        // Job 2: the battle camera checker, once the game has started, lays both fleets out from the
        // battle's parameter and places the camera from the camera table; its panel steps through the
        // engage types and formations.
        [Fact]
        public void BattleCameraCheckerLaysOutTheFleetsAndPlacesTheCamera()
        {
            var checker = LoadScene<BattleCameraChecker.BattleCameraCheckerManager>("BattleCameraChecker");
            var situation = Get<Text>(checker, "situationText");
            Game.RunUntil(() => situation.text.StartsWith("engageType:1"), "the first layout");
            var panel = Get<Marine.Battle.BattleDebugManager>(checker, "debugManager");
            var ships = Get<System.Collections.Generic.List<Transform>>(checker, "playerShipTrList");
            var camera = Get<BattleCameraChecker.BattleCameraCheckerCameraController>(checker, "cameraController").transform;
            var toEnemy = new Vector3(130, 0, 35).normalized;
            Func<float, float, float, Vector3> cameraAt = (front, right, up) =>
                new Vector3(10, 0, 0) + toEnemy * front + Quaternion.Euler(0, 90, 0) * toEnemy * right + Vector3.up * up;

            Game.Tap(Get<Button>(panel, "reverseButton"));
            Assert.Equal("engageType:3\nplayerFormationId:1\nenemyFormationId:1", situation.text);
            Assert.Equal(new Vector3(140, 0, 35), Get<Transform>(checker, "enemyShipsTr").position);
            // two columns, centred on the fleet: 8 ahead to 8 astern; the markers at the ends
            Assert.Equal(new[] { 8f, 8f, 0f, 0f, -8f, -8f }, ships.Select(t => t.localPosition.z));
            Assert.Equal(new Vector3(0, 0, 8), Get<Transform>(checker, "playerShipsFrontTr").localPosition);
            Assert.True(Vector3.Distance(cameraAt(-22, 12, 13), camera.position) < 0.01f, camera.position.ToString());

            Game.Tap(Get<Button>(panel, "pf2Button"));
            Assert.Equal("engageType:3\nplayerFormationId:2\nenemyFormationId:1", situation.text);
            Assert.Equal(new[] { -20f, -12f, -4f, 4f, 12f, 20f }, ships.Select(t => t.localPosition.x));
            Assert.Equal(new Vector3(20, 0, 0), Get<Transform>(checker, "playerShipsRightTr").localPosition);
            Assert.True(Vector3.Distance(cameraAt(-24, 12, 13), camera.position) < 0.01f, camera.position.ToString());
        }

        // Job 2: the cut-scene camera test, once the game has started, loads its ship (a placeholder: no
        // turret or torpedo mount, so the bombing alone is listed), offers the ships whose data is there, plays
        // its cut scene (the bombing, wired to the ship attacked and the dummy in the middle) and its camera
        // works in turn.
        [Fact]
        public void CutSceneCameraTestListsAndPlaysTheShipsCutScenes()
        {
            var test = LoadScene<Marine.Battle.BattleCutSceneCameraTestManager>("BattleCutSceneCameraTest");
            var cutScenes = Get<System.Collections.IList>(test, "cutSceneCameraWorkList");
            Game.RunUntil(() => cutScenes.Count > 0, "the cut-scene list");
            Assert.Equal(new[] { "AirplaneBombAttack 0" },
                cutScenes.Cast<object>().Select(c => c.GetType().GetProperty("CutSceneType").GetValue(c) + " " + c.GetType().GetProperty("Index").GetValue(c)));

            Assert.Equal(new[] { "ship00001" }, Get<System.Collections.Generic.List<Marine.ShipModelViewer.DataSelectShipButton>>(
                Get<object>(test, "shipSelectWindow"), "shipButtons").Select(b => b.Text));

            Game.Tap(Get<Button>(test, "playCutsceneButton"));
            Game.RunUntil(() => Get<bool>(test, "isCutscenePlaying"), "the cut scene to play");
            Assert.False(Get<RectTransform>(test, "uiGroupTr").gameObject.activeSelf);
            var bombed = Get<Animator>(test, "cameraAnimator").GetComponent<Marine.Battle.CameraWork.BattleCutSceneCameraAnimatorController>().damagedByBombAction;
            Assert.Equal(new Component[] { Get<Transform>(test, "receiverShipTr").GetComponentInChildren<Marine.Battle.Model.BattleShipModel>(),
                Get<Transform>(test, "centerDummyShipTr").GetComponentInChildren<Marine.Battle.Model.BattleShipModel>() },
                bombed.GetInvocationList().Select(d => (Component)d.Target));
            Game.RunUntil(() => !Get<bool>(test, "isCutscenePlaying"), "the cut scene to end", 30f);
            Game.Tap(Get<Button>(test, "playAllCutsceneButton"));
            Game.RunUntil(() => Get<bool>(test, "isAllCutscenePlaying"), "the cut scenes to play");
            Game.RunUntil(() => !Get<bool>(test, "isAllCutscenePlaying"), "the cut scenes to end", 30f);
            Assert.True(Get<RectTransform>(test, "uiGroupTr").gameObject.activeSelf);
        }

        // Job 1: the ship model viewer lists the models of its table, loads the ship whose mesh data is
        // there (its mesh, textures and null points), opens the null-point editor over the ship in the
        // day-time sea; a new null point placed and moved there is saved back to the ship's data, and a move
        // taken back by the undo is not saved.
        [Fact]
        public void ShipModelViewerLoadsAShipAndEditsAndSavesItsNullPoints()
        {
            var viewer = LoadScene<Marine.ShipModelViewer.ShipModelViewerManager>("ShipModelViewer");
            var window = Get<Marine.ShipModelViewer.DataSelectWindowPresenter>(viewer, "modelSelectWindow");
            var shipButtons = Get<System.Collections.Generic.List<Marine.ShipModelViewer.DataSelectShipButton>>(window, "shipButtons");
            var dataLoad = Get<Marine.ShipModelViewer.DataLoadWindowPresenter>(viewer, "dataLoadUI");
            var editButton = Get<Marine.ShipModelViewer.NullObjectEditUIView>(Get<object>(viewer, "nullObjectEditUI"), "view").Button;
            Assert.False(editButton.interactable);
            Action<Button> load = button =>
            {
                Game.Tap(button);
                // one click (a second within 0.23 s would confirm at once), then OK
                var clicked = Time.time;
                Game.RunUntil(() => Time.time - clicked > 0.23f, "the double-click time");
                Game.Tap(shipButtons[0].Button);
                Game.Tap(Get<Marine.ShipModelViewer.DataSelectWindowView>(window, "view").OKButton);
            };

            load(Get<Marine.ShipModelViewer.ShipModelLoadUIView>(Get<object>(dataLoad, "shipModelLoadUI"), "view").Button);
            Assert.Equal(9, shipButtons.Count);
            Assert.Equal(new[] { "ship00001" }, shipButtons.Where(b => b.Button.interactable).Select(b => b.Text));
            Assert.True(editButton.interactable);
            var ship = Marine.ShipModelViewer.SharedData.Instance.BattleShipModel;
            load(Get<Marine.ShipModelViewer.ShipTextureLoadUIView>(Get<object>(dataLoad, "shipTextureLoadUI"), "view").Button);
            Assert.Equal("ship00001", Marine.ShipModelViewer.SharedData.Instance.TextureAssetInfo.ShipName);
            load(Get<Marine.ShipModelViewer.NullObjectLoadUIView>(Get<object>(dataLoad, "nullObjectLoadUI"), "view").Button);
            var parking = ship.NullObjectInfo.NullDataArray[0];
            Assert.Equal(NullObjectType.AP, parking.Type);
            Assert.True(parking.IsExist[1]);
            Assert.Equal(new Vector3(0.5f, 0.25f, -1.5f), parking.LocalPositionArray[1]);

            Game.Tap(editButton);
            var edit = SceneManager.GetActiveScene().GetRootGameObjects().Single(go => go.name == "NullPointEdit(Clone)")
                .GetComponents<Marine.ShipModelViewer.ShipNullPointEdit.NullPointEditPresenter>().Single();
            var env = Marine.Environment.EnvironmentManager.Instance;
            Assert.Equal(Marine.Environment.Field.FieldType.HomeIslands, env.CurrentField);
            Assert.Equal(Marine.Skybox.SkyboxTime.Daytime, env.CurrentTime);
            EngineLoop.Tick();

            // the loaded parking point shows in slot 2; slot 4 gets a new point, typed to a position, and saved
            var buttons = Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectButtonCoreView>(Get<object>(edit, "nullObjectButton"), "view").NullObjectButtonArray;
            Assert.Equal("選択", buttons[1].Text.text);
            Assert.Equal("新規", buttons[3].Text.text);
            Game.Tap(buttons[3].Button);
            Assert.Equal("再生", buttons[3].Text.text);
            var position = Get<Marine.ShipModelViewer.ShipNullPointEdit.PositionUIView>(
                Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectControllUIView>(Get<object>(edit, "nullObjectControllUI"), "view").PositionUIPresenter, "view");
            position.FieldX.text = "1.5";
            position.FieldY.text = "0.75";
            position.FieldZ.text = "-2";
            Assert.False(ship.NullObjectInfo.NullDataArray[0].IsExist[3]);
            Game.Tap(Get<Marine.ShipModelViewer.ShipNullPointEdit.NullPointEditView>(edit, "view").SaveButton);
            parking = ship.NullObjectInfo.NullDataArray[0];
            Assert.True(parking.IsExist[1]);
            Assert.True(parking.IsExist[3]);
            Assert.Equal(new Vector3(1.5f, 0.75f, -2f), parking.LocalPositionArray[3]);
            EngineLoop.Tick();
            Assert.True(edit == null);
            Assert.False(env.gameObject.activeSelf);

            // the editor again: slot 5 gets a new point, its X typed into the focused field moves it twice, the undo
            // takes the second move back, and the point is saved where the first move left it
            Game.Tap(editButton);
            edit = SceneManager.GetActiveScene().GetRootGameObjects().Single(go => go.name == "NullPointEdit(Clone)")
                .GetComponents<Marine.ShipModelViewer.ShipNullPointEdit.NullPointEditPresenter>().Single();
            EngineLoop.Tick();
            buttons = Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectButtonCoreView>(Get<object>(edit, "nullObjectButton"), "view").NullObjectButtonArray;
            Game.Tap(buttons[4].Button);
            var placed = Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectCursorCorePresenter>(edit, "nullObjectCursor").GetLocalPosition(4);
            position = Get<Marine.ShipModelViewer.ShipNullPointEdit.PositionUIView>(
                Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectControllUIView>(Get<object>(edit, "nullObjectControllUI"), "view").PositionUIPresenter, "view");
            Game.Tap(position.FieldX);
            position.FieldX.text = (placed.x + 1.5f).ToString();
            position.FieldX.text = (placed.x + 3f).ToString();
            Game.Tap(Get<Button>(Get<object>(edit, "undoUI"), "undoButton"));
            Game.Tap(Get<Marine.ShipModelViewer.ShipNullPointEdit.NullPointEditView>(edit, "view").SaveButton);
            parking = ship.NullObjectInfo.NullDataArray[0];
            Assert.True(parking.IsExist[4]);
            Assert.Equal(placed + new Vector3(1.5f, 0, 0), parking.LocalPositionArray[4]);
        }
    }
}
