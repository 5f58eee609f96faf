// P7, the tools: each job loads its tool scene through SceneManager as the host does, runs frames, taps
// through the UI stand-in and checks what the tool's code computed. Scene files are not written, so a
// test hands a scene the data its file would hold (SceneFile.Set) before the scene's Start runs.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELBEVEX.Network;
using Xunit;

namespace Marine.Tests
{
    [Collection("EngineLoop")]
    public class P7ToolsTests
    {
        public P7ToolsTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "marine-p7-tests-" + Guid.NewGuid().ToString("N"));
            Host.Scenes.Register();
            EngineLoop.Tick();
        }

        /// <summary>What a scene file gives a scene object: the values of its serialized fields.</summary>
        static class SceneFile
        {
            public static void Set(object target, string field, object value)
            {
                for (var t = target.GetType(); t != null; t = t.BaseType)
                {
                    var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    if (f != null)
                    {
                        f.SetValue(target, value);
                        return;
                    }
                }
                throw new ArgumentException(target.GetType().Name + " has no field " + field);
            }

            public static T Get<T>(object target, string field)
            {
                for (var t = target.GetType(); t != null; t = t.BaseType)
                {
                    var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    if (f != null) return (T)f.GetValue(target);
                }
                throw new ArgumentException(target.GetType().Name + " has no field " + field);
            }
        }

        /// <summary>Loads the scene as the host does and returns its root component of type T once
        /// the scene is there; `beforeStart` runs before the roots' Start (the scene file's part).</summary>
        static T LoadScene<T>(string name, LoadSceneMode mode = LoadSceneMode.Single, Action<T> beforeStart = null) where T : Component
        {
            T root = null;
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> loaded = (scene, m) =>
            {
                if (scene.name != name) return;
                // GetComponents: asking a scene-made object for a component it lacks would add it.
                root = scene.GetRootGameObjects().SelectMany(go => go.GetComponents<T>()).FirstOrDefault();
                if (root != null && beforeStart != null) beforeStart(root);
            };
            SceneManager.sceneLoaded += loaded;
            try
            {
                SceneManager.LoadScene(name, mode);
                Assert.True(EngineLoop.RunUntil(() => root != null, 10), "scene " + name + " did not load " + typeof(T).Name);
            }
            finally
            {
                SceneManager.sceneLoaded -= loaded;
            }
            return root;
        }

        /// <summary>Starts the game as Boot does (GameManager.Initialize, login through the server
        /// stand-in, started in-process) unless it runs already; the tools that wait for
        /// GameManager's InitializedEvent are opened from a started game.</summary>
        static void StartGame()
        {
            if (GameManager.Instance != null) return;
            var config = Path.Combine(AppContext.BaseDirectory, "Resources", NetworkConfig.ConfigName + ".json");
            var server = GameServer.Server.FromClientConfig(config);
            server.Start(0);
            try
            {
                NetworkManager.Reset();
                NetworkManager.BaseApiUrl = server.BaseUrl;
                var initialized = false;
                GameManager.Initialize();
                GameManager.Instance.InitializedEvent += () => initialized = true;
                Assert.True(EngineLoop.RunUntil(() => initialized, 600), "the game did not start");
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>The environment's prefabs as its scene holds them: a sea with its renderer, the
        /// underwater overlay's material, and the rain and snow weather presets.</summary>
        static Marine.Environment.EnvironmentManager EnvironmentSceneData(Marine.Environment.EnvironmentManager env)
        {
            var sea = Resources.Load<Marine.Environment.Sea.SeaView>("Environment/SeaModel");
            var seaRenderer = sea.GetComponent<MeshRenderer>();
            if (seaRenderer.sharedMaterial == null) seaRenderer.sharedMaterial = new Material(Shader.Find("Marine/Sea"));
            var seaManager = SceneFile.Get<Marine.Environment.Sea.SeaInstanceManager>(env, "seaManager");
            foreach (var spec in new[] { "Low", "Medium", "High" }) SceneFile.Set(seaManager, "seaModelPrefab" + spec + "Spec", sea.transform);

            var underwater = Resources.Load<Marine.UnderwaterCutScene.UnderwaterCutSceneManager>("UnderwaterCutSceneManager");
            SceneFile.Get<MeshRenderer>(underwater, "cameraOverlayMeshRenderer").sharedMaterial = new Material(Shader.Find("Marine/UnderwaterOverlay"));

            var weather = SceneFile.Get<Marine.Environment.Weather.WeatherManager>(env, "weatherManager");
            JsonUtility.FromJsonOverwrite("{\"particleType\":1,\"cloudCover01\":0.9}", SceneFile.Get<Marine.Environment.Weather.WeatherPreset>(weather, "rainPreset"));
            JsonUtility.FromJsonOverwrite("{\"particleType\":2,\"cloudCover01\":0.8}", SceneFile.Get<Marine.Environment.Weather.WeatherPreset>(weather, "snowPreset"));
            return env;
        }

        static void SetUpEnvironment(Marine.Skybox.SkyboxTime time, Marine.Weather.WeatherKind weather)
        {
            var env = Marine.Environment.EnvironmentManager.Instance;
            var loaded = false;
            Action onLoaded = () => loaded = true;
            env.LoadCompletedEvent += onLoaded;
            env.Setup(time, weather);
            Assert.True(EngineLoop.RunUntil(() => loaded, 120), "the environment did not load " + time + " " + weather);
            env.LoadCompletedEvent -= onLoaded;
        }

        /// <summary>A model prefab as the art would give it: named objects (markers) under a root,
        /// "A/B" for a marker under another one.</summary>
        static Transform Model(string name, params string[] markers)
        {
            var root = new GameObject(name).transform;
            foreach (var path in markers)
            {
                var parent = root;
                foreach (var part in path.Split('/'))
                {
                    var child = parent.Find(part);
                    if (child == null)
                    {
                        child = new GameObject(part).transform;
                        child.SetParent(parent, false);
                        child.localPosition = new Vector3(0.1f * parent.childCount, 0.2f, 0.3f * root.childCount);
                    }
                    parent = child;
                }
            }
            root.position = new Vector3(0, -100, 0);
            return root;
        }

        /// <summary>What the viewer's file dialog does in the editor (FileOpener opens nothing in a
        /// player build): hands the chosen asset to the load presenter's stream.</summary>
        static void ChooseFile<T>(object loadPresenter, string stream, T asset)
        {
            SceneFile.Get<UniRx.Subject<T>>(loadPresenter, stream).OnNext(asset);
        }

        /// <summary>The null-point edit screen prefab with the ten null buttons and labels its file
        /// holds.</summary>
        static Transform NullPointEditPrefab()
        {
            var prefab = Resources.Load<Marine.ShipModelViewer.ShipNullPointEdit.NullPointEditPresenter>("P7/ShipModelViewer/NullPointEdit");
            var buttons = SceneFile.Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectButtonCoreView>(
                SceneFile.Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectButtonCorePresenter>(prefab, "nullObjectButton"), "view");
            var labels = SceneFile.Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectTextCoreView>(
                SceneFile.Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectTextCorePresenter>(prefab, "nullObjectText"), "view");
            if (SceneFile.Get<Array>(buttons, "nullObjectButtonArray").Length == 0)
            {
                var buttonArray = Enumerable.Range(1, 10)
                    .Select(i => Resources.Load<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectButton>("P7/ShipModelViewer/NullObjectButton" + i)).ToArray();
                foreach (var button in buttonArray) button.Button.image = button.Button.gameObject.AddComponent<Image>();
                SceneFile.Set(buttons, "nullObjectButtonArray", buttonArray);
                SceneFile.Set(labels, "textTransformArray", Enumerable.Range(1, 10)
                    .Select(i => (RectTransform)Resources.Load<Text>("P7/ShipModelViewer/NullObjectText" + i).transform).ToArray());
            }
            return prefab.transform;
        }

        static GameObject RootObject(string name)
        {
            return SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(go => go.name == name);
        }

        static Color ColorOf(UIVertex v)
        {
            return v.color;
        }

        // Job 5: the custom UI graphics build their meshes on the vertex helper: the tree line as one
        // straight band or three runs with a jog, the outline as a frame with U once round it, and the
        // gradations colour the corners of each quad.
        [Fact]
        public void P7CustomUiGraphicsBuildTheirMeshes()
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
        public void P7AssetBundleDemoLoadsAndUnloadsTheMvrpExampleWhoseViewFollowsItsModel()
        {
            var demo = LoadScene<VELBEVEX.AssetBundle.Demo.ExampleDemo>("ExampleDemo");
            EngineLoop.Tick();

            var loadButton = SceneFile.Get<Button>(demo, "loadButton");
            var unloadButton = SceneFile.Get<Button>(demo, "unloadButton");
            loadButton.onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetSceneByName("Mvrp").isLoaded, 30), "Mvrp did not load");
            Assert.Equal("ExampleDemo", SceneManager.GetActiveScene().name);

            var presenter = SceneManager.GetSceneByName("Mvrp").GetRootGameObjects()
                .SelectMany(go => go.GetComponents<VELBEVEX.Mvrp.Example.ExamplePresenter>()).First();
            EngineLoop.Tick();
            var view = SceneFile.Get<VELBEVEX.Mvrp.Example.ExampleView>(presenter, "view");
            var model = VELBEVEX.Mvrp.Example.ExampleModel.Instance;
            var start = model.HpReadctiveProperty.Value;
            Assert.Equal(start.ToString(), view.HpTextField.text);

            view.HpUpButton.onClick.Invoke();
            Assert.Equal(start + 10, model.HpReadctiveProperty.Value);
            Assert.Equal((start + 10).ToString(), view.HpTextField.text);

            view.HpTextField.text = "25";
            view.HpTextField.onEndEdit.Invoke("25");
            Assert.Equal(25, model.HpReadctiveProperty.Value);
            view.HpUpButton.onClick.Invoke();
            Assert.Equal("35", view.HpTextField.text);

            unloadButton.onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => !SceneManager.GetSceneByName("Mvrp").isLoaded, 30), "Mvrp did not unload");
            Assert.True(presenter == null);
            Assert.True(demo != null);
        }

        // Job 4, the network demo: its OnGUI screen lists the game's commands; a command's button opens its
        // request, Play sends it to the server stand-in and the answer is logged.
        [Fact]
        public void P7NetworkDemoSendsAListedCommandAndLogsTheAnswer()
        {
            Game.Setup();
            var demo = LoadScene<VELBEVEX.Network.Example.Demo>("Demo");
            EngineLoop.Tick();
            var listed = SceneFile.Get<Type[]>(demo, "apiTypes");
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
                var command = Assert.IsType<Player>(SceneFile.Get<CommandBase>(demo, "currentCommand"));
                Assert.Contains("\"api\"", SceneFile.Get<string>(demo, "requestJson"));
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
            Assert.Equal("player", SceneFile.Get<string>(demo, "currentLogName"));
            Assert.Contains("player", NetworkLog.LogIndexes);
        }

        // Job 3: the weather test switches the weather kinds (label, rain and snow), the BGM loop test
        // plays a looped BGM and fades its volume, the underwater test shows the cut scene over the
        // sea (underwater mode on), and hiding it turns the mode off.
        [Fact]
        public void P7WeatherBgmLoopAndUnderwaterTests()
        {
            StartGame();
            LoadScene<Marine.WeatherTest.WeatherTestManager>("WeatherTest", LoadSceneMode.Single,
                _ => EnvironmentSceneData(Marine.Environment.EnvironmentManager.Instance));
            var weather = SceneFile.Get<Marine.Environment.Weather.WeatherManager>(Marine.Environment.EnvironmentManager.Instance, "weatherManager");
            var label = SceneFile.Get<Marine.Weather.WeatherView>(SceneFile.Get<Marine.Weather.WeatherPresenter>(weather, "weatherPresenter"), "view").WeatherText;
            SetUpEnvironment(Marine.Skybox.SkyboxTime.Daytime, Marine.Weather.WeatherKind.Rain);
            Assert.Equal(Marine.Weather.WeatherKind.Rain, weather.CurrentWeather);
            Assert.Equal("雨", label.text);
            Assert.NotNull(weather.RainInstance);
            SetUpEnvironment(Marine.Skybox.SkyboxTime.Night, Marine.Weather.WeatherKind.Snow);
            Assert.Equal("雪", label.text);
            Assert.Null(weather.RainInstance);
            Assert.True(Marine.Environment.EnvironmentManager.Instance.IsNight());
            SetUpEnvironment(Marine.Skybox.SkyboxTime.Morning, Marine.Weather.WeatherKind.Cloudy);
            Assert.Equal("くもり", label.text);
            Assert.Equal(Marine.Skybox.SkyboxTime.Morning, Marine.Environment.EnvironmentManager.Instance.CurrentTime);

            var button = new GameObject("Bgm1Button").AddComponent<Button>();
            var bgm = Resources.Load<VELBEVEX.Sound.BgmDataScriptableObject>("P7/BgmLoopTest/bgm_loop_test");
            var bgmTest = LoadScene<Marine.BgmLoopTest.BgmLoopTestManager>("BgmLoopTest", LoadSceneMode.Single, root =>
            {
                SceneFile.Set(root, "buttonArray", new[] { button });
                SceneFile.Set(root, "bgmDataArray", new[] { bgm });
            });
            EngineLoop.Tick();
            button.onClick.Invoke();
            var sound = VELBEVEX.Sound.SoundManager.Instance;
            var source = SceneFile.Get<AudioSource>(sound, "bgmSource");
            Assert.True(source.isPlaying);
            Assert.True(source.loop);
            Assert.Same(bgm.Clip, source.clip);
            // Fades in over half a second to the full rate, then the volume button halves it.
            Assert.True(EngineLoop.RunUntil(() => SceneFile.Get<float>(sound, "bgmRate") == 1f, 120));
            SceneFile.Get<Button>(bgmTest, "volumeRateButton").onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => SceneFile.Get<float>(sound, "bgmRate") == 0.5f, 120));
            Assert.True(source.volume < SceneFile.Get<float>(sound, "bgmTargetRate") + 0.01f);

            LoadScene<Marine.UnderwaterTestManager>("UnderwaterTest", LoadSceneMode.Single,
                _ => EnvironmentSceneData(Marine.Environment.EnvironmentManager.Instance));
            var cutScene = Marine.UnderwaterCutScene.UnderwaterCutSceneManager.Instance;
            Assert.True(EngineLoop.RunUntil(() => cutScene.gameObject.activeSelf, 120), "the underwater cut scene was not shown");
            var env = Marine.Environment.EnvironmentManager.Instance;
            Assert.False(SceneFile.Get<Marine.Environment.Weather.WeatherManager>(env, "weatherManager").gameObject.activeSelf);
            EngineLoop.Tick();
            Assert.Equal(Camera.main.transform.position, SceneFile.Get<Transform>(cutScene, "cameraOverlayMeshParentTransform").position);
            cutScene.HideCutScene();
            Assert.False(cutScene.gameObject.activeSelf);
            Assert.True(SceneFile.Get<Marine.Environment.Weather.WeatherManager>(env, "weatherManager").gameObject.activeSelf);
        }

        // Job 2: the ship model checker steps through its test models (category from the name,
        // wakes, flag and smoke on the markers, weapons fired from their markers, the submarine's
        // underwater switch); the camera work test moves both fleets of the chosen engage type and
        // frames them side on; the cut-scene camera test plays the camera works of its ship in turn.
        [Fact]
        public void P7CheckersAndCameraTestsStepThroughTheirLists()
        {
            var checker = LoadScene<ShipModelChecker.Ship3DModelCheckSceneManager>("Ship3DModelCheckScene", LoadSceneMode.Single,
                root => SceneFile.Set(root, "testModelPrefabTrArray", new[]
                {
                    Model("bb_test", "FRT01", "SCW01", "FLAG01", "SMK01", "SMK02", "AAGUNF01/AABARREL01/AAGF01"),
                    Model("ss_test", "FRT01", "SCW01", "SSSUM01/SUMF01"),
                }));
            EngineLoop.Tick();
            var holder = SceneFile.Get<Transform>(checker, "shipModelHolderTr");
            var categoryText = SceneFile.Get<Text>(checker, "shipCategoryText");
            var messageText = SceneFile.Get<Text>(checker, "messageText");
            Assert.Contains("艦モデルをShipHolder直下においてください", messageText.text);

            SceneFile.Get<Button>(checker, "testModelButton").onClick.Invoke();
            var model = holder.GetChild(0);
            Assert.Equal("bb_test(Clone)", model.name);
            Assert.Equal("戦艦", categoryText.text);
            // Front and rear wake, flag and two smokes are added as clones beside the markers.
            Assert.Equal(5, model.Cast<Transform>().Count(t => t.name.EndsWith("(Clone)")));
            var frontWake = model.Cast<Transform>().First(t => t.name.StartsWith("shipTrailFrontPrefabTr"));
            Assert.Equal(new Vector3(model.Find("FRT01").localPosition.x, 0.04f, model.Find("FRT01").localPosition.z), frontWake.localPosition);
            SceneFile.Get<Button>(checker, "aagunButton").onClick.Invoke();
            var flash = RootObject("aagunPrefabTr(Clone)");
            Assert.NotNull(flash);
            Assert.Equal(model.Find("AAGUNF01/AABARREL01/AAGF01").position, flash.transform.position);
            SceneFile.Get<Button>(checker, "moveShipButton").onClick.Invoke();
            EngineLoop.Tick();
            EngineLoop.Tick();
            Assert.True(holder.position.z > 0f);

            SceneFile.Get<Button>(checker, "testModelButton").onClick.Invoke();
            EngineLoop.Tick();
            Assert.Equal(1, holder.childCount);
            model = holder.GetChild(0);
            Assert.Equal("ss_test(Clone)", model.name);
            Assert.Equal("潜水艦", categoryText.text);
            Assert.Contains("FLAG01が直下にありません", messageText.text);
            SceneFile.Get<Button>(checker, "torpedoButton").onClick.Invoke();
            var torpedo = RootObject("torpedoPrefabTr(Clone)");
            Assert.NotNull(torpedo);
            Assert.Equal(model.Find("SSSUM01/SUMF01").position, torpedo.transform.position);
            SceneFile.Get<Button>(checker, "switchUnderwaterButton").onClick.Invoke();
            EngineLoop.Tick();
            Assert.False(SceneFile.Get<Transform>(checker, "seaTr").gameObject.activeSelf);
            Assert.DoesNotContain(model.Cast<Transform>(), t => t.name.EndsWith("(Clone)"));
            // The list wraps round to the first model.
            SceneFile.Get<Button>(checker, "testModelButton").onClick.Invoke();
            EngineLoop.Tick();
            Assert.Equal("bb_test(Clone)", holder.GetChild(0).name);

            var battleParameter = Resources.Load<Marine.Battle.BattleParameter>("P7/TestCameraWork/BattleParameter");
            var cameraWork = LoadScene<Marine.TestCameraWork.TestCameraWorkManager>("TestCameraWork", LoadSceneMode.Single, root =>
            {
                SceneFile.Set(root, "battleParameter", battleParameter);
                SceneFile.Set(root, "engageType", 1);
                foreach (var fleet in new[] { "playerShipsTr", "enemyShipsTr" })
                {
                    for (int i = 0; i < 3; i++)
                    {
                        var ship = new GameObject("Ship" + i).transform;
                        ship.SetParent(SceneFile.Get<Transform>(root, fleet), false);
                        ship.localPosition = new Vector3(0, 0, -10f * i);
                    }
                }
            });
            var player = SceneFile.Get<Transform>(cameraWork, "playerShipsTr");
            var enemy = SceneFile.Get<Transform>(cameraWork, "enemyShipsTr");
            var cameraTr = SceneFile.Get<Transform>(cameraWork, "cameraObjectTr");
            EngineLoop.Tick();
            Assert.Equal(180f, enemy.eulerAngles.y, 3);
            var enemyStart = battleParameter.FleetPositionAndSpeedList[1].EnemyShipsPositionWhenSDBattleStart;
            EngineLoop.RunUntil(() => false, 10);
            Assert.True(player.position.z > 0f);
            Assert.True(enemy.position.z < enemyStart.z);
            var middle = Vector3.Lerp(player.position, enemy.position, 0.5f);
            Assert.Equal(middle.y + 20f, cameraTr.position.y, 3);
            Assert.Equal((float)Math.Sqrt(30f * 30f + 20f * 20f), Vector3.Distance(middle, cameraTr.position), 1);
            Assert.True(SceneFile.Get<Camera>(cameraWork, "mainCamera").fieldOfView >= 35f);

            // The battle camera checker, opened from the started game: its debug panel steps through
            // the engage types and formations; each step lays both fleets out from the formation
            // table and places the camera from the camera table. (The ship models it loads for the
            // first layout are art this build lacks; the fleets' ships carry a stand-in model.)
            StartGame();
            var battleChecker = LoadScene<BattleCameraChecker.BattleCameraCheckerManager>("BattleCameraChecker", LoadSceneMode.Single, root =>
            {
                EnvironmentSceneData(Marine.Environment.EnvironmentManager.Instance);
                SceneFile.Set(root, "battleParameter", Resources.Load<Marine.Battle.BattleParameter>("P7/BattleCameraChecker/BattleParameter"));
                var controller = SceneFile.Get<BattleCameraChecker.BattleCameraCheckerCameraController>(root, "cameraController");
                SceneFile.Set(controller, "sdBattleCameraBasePosition", Resources.Load<Marine.Battle.SDBattleCameraBasePositionExcelData>("P7/BattleCameraChecker/SDBattleCameraBasePosition"));
                foreach (var side in new[] { "player", "enemy" })
                {
                    var fleet = SceneFile.Get<Transform>(root, side + "ShipsTr");
                    var ships = new System.Collections.Generic.List<Transform>();
                    for (int i = 0; i < 3; i++)
                    {
                        var ship = new GameObject("Ship" + i).transform;
                        ship.SetParent(fleet, false);
                        new GameObject("Model").transform.SetParent(ship, false);
                        ships.Add(ship);
                    }
                    SceneFile.Set(root, side + "ShipTrList", ships);
                    SceneFile.Set(controller, side == "player" ? "playersTr" : "enemiesTr", fleet);
                    foreach (var marker in new[] { "Front", "Rear", "Right", "Left" })
                        SceneFile.Set(controller, side + "Ships" + marker + "Tr", SceneFile.Get<Transform>(root, side + "Ships" + marker + "Tr"));
                }
            });
            var environment = Marine.Environment.EnvironmentManager.Instance;
            Assert.True(EngineLoop.RunUntil(() => environment.CurrentField == Marine.Environment.Field.FieldType.Strait, 30));
            var debugPanel = SceneFile.Get<Marine.Battle.BattleDebugManager>(battleChecker, "debugManager");
            var situation = SceneFile.Get<Text>(battleChecker, "situationText");
            var playerShips = SceneFile.Get<System.Collections.Generic.List<Transform>>(battleChecker, "playerShipTrList");
            var checkerCamera = SceneFile.Get<BattleCameraChecker.BattleCameraCheckerCameraController>(battleChecker, "cameraController").transform;
            var diagonal = (float)Math.Sqrt(0.5);

            SceneFile.Get<Button>(debugPanel, "reverseButton").onClick.Invoke();
            Assert.Equal("engageType:3\nplayerFormationId:1\nenemyFormationId:1", situation.text);
            Assert.Equal(new Vector3(70, 0, 60), SceneFile.Get<Transform>(battleChecker, "enemyShipsTr").position);
            // Line ahead, centred on the fleet: 8 ahead, 0, 8 astern; the markers at the ends.
            Assert.Equal(new[] { 8f, 0f, -8f }, playerShips.Select(t => t.localPosition.z));
            Assert.Equal(new Vector3(0, 0, 8), SceneFile.Get<Transform>(battleChecker, "playerShipsFrontTr").localPosition);
            // Camera row (3,1,1): 25 back and 12 left of the fleet along the line to the enemy, 15 up.
            var expected = new Vector3(10 - 25 * diagonal - 12 * diagonal, 15, -25 * diagonal + 12 * diagonal);
            Assert.True(Vector3.Distance(expected, checkerCamera.position) < 0.01f, checkerCamera.position.ToString());

            SceneFile.Get<Button>(debugPanel, "pf2Button").onClick.Invoke();
            Assert.Equal("engageType:3\nplayerFormationId:2\nenemyFormationId:1", situation.text);
            Assert.Equal(new[] { new Vector3(0, 0, 3), new Vector3(-6, 0, -3), new Vector3(6, 0, -3) }, playerShips.Select(t => t.localPosition));
            expected = new Vector3(10 - 30 * diagonal + 8 * diagonal, 18, -30 * diagonal - 8 * diagonal);
            Assert.True(Vector3.Distance(expected, checkerCamera.position) < 0.01f, checkerCamera.position.ToString());

            // Its weather buttons switch the environment.
            SceneFile.Get<Button>(debugPanel, "rainyButton").onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => environment.CurrentWeather == Marine.Weather.WeatherKind.Rain, 30));

            // The cut-scene camera test loads its ship (model 2, a battleship whose art has a turret and a torpedo
            // mount) with the airplanes, lists the camera works of the ship's attacks and plays them all in turn.
            var cutSceneTest = LoadScene<Marine.Battle.BattleCutSceneCameraTestManager>("BattleCutSceneCameraTest", LoadSceneMode.Single, root =>
            {
                EnvironmentSceneData(Marine.Environment.EnvironmentManager.Instance);
                SceneFile.Set(root, "attackerModelId", 2);
                SceneFile.Set(root, "cutSceneCameraAnimatorScriptableObject", Resources.Load<Marine.BattleCutSceneCameraAnimatorScriptableObject>("P7/BattleCutSceneCameraTest/BattleCutSceneCameraAnimator"));
                SceneFile.Set(root, "shipImageIdExcel", Resources.Load<Marine.AssetBundle.Excel.ShipImageIdExcel>("P7/ShipModelViewer/ShipImageIdExcel"));
                foreach (var ship in new[] { "attackerShipTr", "receiverShipTr", "centerDummyShipTr" })
                    SceneFile.Get<Transform>(root, ship).GetComponent<LODGroup>().SetLODs(new LOD[2]);
                var art = Model("bb_test", "TURRET01", "SUM01").gameObject.AddComponent<Marine.Battle.Model.BattleShipModelBB>();
                SceneFile.Set(art, "nullObjectInfo", Resources.Load<NullObjectAssetInfo>("P7/ShipModelViewer/bb_test_null"));
                foreach (var quality in new[] { "High", "Low" })
                    SceneFile.Set(Resources.Load<Marine.Ship.ShipAssetInfo>("Ships/" + quality + "/Data/ShipAssetInfo_00002").MeshAssetInfo, "prefab", art.gameObject);
            });
            var cutScenes = SceneFile.Get<System.Collections.IList>(cutSceneTest, "cutSceneCameraWorkList");
            Assert.True(EngineLoop.RunUntil(() => cutScenes.Count > 0, 120), "the cut-scene list stayed empty");
            Assert.Equal(new[] { "CannonAttack 0", "CannonAttack 1", "DestroyShipTorpedoAttack 0", "AirplaneBombAttack 0" },
                cutScenes.Cast<object>().Select(c => c.GetType().GetProperty("CutSceneType").GetValue(c) + " " + c.GetType().GetProperty("Index").GetValue(c)));
            var played = new System.Collections.Generic.List<int>();
            SceneFile.Get<Button>(cutSceneTest, "playAllCutsceneButton").onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() =>
            {
                if (SceneFile.Get<bool>(cutSceneTest, "isCutscenePlaying") && !played.Contains(SceneFile.Get<int>(cutSceneTest, "playingCutsceneIndex")))
                    played.Add(SceneFile.Get<int>(cutSceneTest, "playingCutsceneIndex"));
                return played.Count > 0 && !SceneFile.Get<bool>(cutSceneTest, "isAllCutscenePlaying");
            }, 600), "the cut scenes did not all play");
            Assert.Equal(new[] { 0, 1, 2, 3 }, played);
            Assert.True(SceneFile.Get<RectTransform>(cutSceneTest, "uiGroupTr").gameObject.activeSelf);
            // The last, the bombing, is wired to the ship being attacked (and the dummy in the middle).
            var bombed = SceneFile.Get<Animator>(cutSceneTest, "cameraAnimator").GetComponent<Marine.Battle.CameraWork.BattleCutSceneCameraAnimatorController>().damagedByBombAction;
            Assert.Equal(new Component[] { SceneFile.Get<Transform>(cutSceneTest, "receiverShipTr").GetComponentInChildren<Marine.Battle.Model.BattleShipModel>(),
                SceneFile.Get<Transform>(cutSceneTest, "centerDummyShipTr").GetComponentInChildren<Marine.Battle.Model.BattleShipModel>() },
                bombed.GetInvocationList().Select(d => (Component)d.Target));
        }

        // Job 1: the ship model viewer lists the models of its image-id table, loads a ship model,
        // its textures and its null points, and opens the null-point editor over the ship in the
        // day-time sea; a new null point placed and moved there is saved back to the ship's data.
        [Fact]
        public void P7ShipModelViewerLoadsAShipAndEditsAndSavesItsNullPoints()
        {
            StartGame();
            var viewer = LoadScene<Marine.ShipModelViewer.ShipModelViewerManager>("ShipModelViewer", LoadSceneMode.Single, root =>
            {
                SceneFile.Set(root, "shipImageIdExcel", Resources.Load<Marine.AssetBundle.Excel.ShipImageIdExcel>("P7/ShipModelViewer/ShipImageIdExcel"));
                SceneFile.Set(root, "nullPointEditPrefab", NullPointEditPrefab());
                EnvironmentSceneData(Marine.Environment.EnvironmentManager.Instance);
            });
            EngineLoop.Tick();

            // The model selection window has one button per mesh of the table and filters them.
            var selectWindow = SceneFile.Get<Marine.ShipModelViewer.DataSelectWindowPresenter>(viewer, "modelSelectWindow");
            var shipButtons = SceneFile.Get<System.Collections.Generic.List<Marine.ShipModelViewer.DataSelectShipButton>>(selectWindow, "shipButtons");
            Assert.Equal(new[] { "bb_test", "ca_test" }, shipButtons.Select(b => b.Text));
            Assert.False(selectWindow.gameObject.activeSelf);
            SceneFile.Get<Marine.ShipModelViewer.DataSelectWindowView>(selectWindow, "view").SearchUI.InputField.text = "ca";
            Assert.Equal(new[] { false, true }, shipButtons.Select(b => b.gameObject.activeSelf));

            var instruction = SceneFile.Get<RectTransform>(viewer, "instructionTransform");
            SceneFile.Get<Button>(viewer, "instructionOpenButton").onClick.Invoke();
            Assert.True(instruction.gameObject.activeSelf);
            SceneFile.Get<Button>(viewer, "instructionCloseButton").onClick.Invoke();
            Assert.False(instruction.gameObject.activeSelf);

            // Loading: the mesh (its prefab is the ship with its null-point asset), the textures and
            // the null points; the edit button opens once a mesh is there.
            var editUI = SceneFile.Get<Marine.ShipModelViewer.NullObjectEditUIPresenter>(viewer, "nullObjectEditUI");
            var editButton = SceneFile.Get<Marine.ShipModelViewer.NullObjectEditUIView>(editUI, "view").Button;
            Assert.False(editButton.interactable);
            var ship = Resources.Load<Marine.Battle.Model.BattleShipModelBB>("P7/ShipModelViewer/bb_test");
            ship.NullObjectInfo.Initialize();
            var mesh = Resources.Load<Marine.Ship.MeshAssetInfo>("P7/ShipModelViewer/MeshAssetInfo");
            SceneFile.Set(mesh, "prefab", ship.gameObject);
            var dataLoad = SceneFile.Get<Marine.ShipModelViewer.DataLoadWindowPresenter>(viewer, "dataLoadUI");
            ChooseFile(SceneFile.Get<Marine.ShipModelViewer.ShipModelLoadUIPresenter>(dataLoad, "shipModelLoadUI"), "onLoadModelSubject", mesh);
            Assert.True(editButton.interactable);
            Assert.Same(ship, Marine.ShipModelViewer.SharedData.Instance.BattleShipModel);
            var texture = Resources.Load<Marine.Ship.TextureAssetInfo>("P7/ShipModelViewer/TextureAssetInfo");
            ChooseFile(SceneFile.Get<Marine.ShipModelViewer.ShipTextureLoadUIPresenter>(dataLoad, "shipTextureLoadUI"), "onLoadModelSubject", texture);
            Assert.Same(texture, Marine.ShipModelViewer.SharedData.Instance.TextureAssetInfo);
            var nullPoints = Resources.Load<NullObjectAssetInfo>("P7/ShipModelViewer/bb_test_null");
            ChooseFile(SceneFile.Get<Marine.ShipModelViewer.NullObjectLoadUIPresenter>(dataLoad, "nullObjectLoadUI"), "onLoadSubject", nullPoints);
            var apData = ship.NullObjectInfo.NullDataArray[0];
            Assert.Equal(NullObjectType.AP, apData.Type);
            Assert.True(apData.IsExist[1]);
            Assert.Equal(new Vector3(0.5f, 0.25f, -1.5f), apData.LocalPositionArray[1]);
            Assert.NotSame(nullPoints.NullDataArray[0], apData);

            editButton.onClick.Invoke();
            var edit = RootObject("NullPointEdit(Clone)");
            Assert.NotNull(edit);
            Assert.False(SceneFile.Get<Canvas>(viewer, "canvas").gameObject.activeSelf);
            var shipInstance = Marine.ShipModelViewer.SharedData.Instance.ShipInstantiateTransform.GetComponentInChildren<Marine.Battle.Model.BattleShipModelBB>();
            Assert.NotNull(shipInstance);
            Assert.All(shipInstance.GetComponentsInChildren<MeshCollider>(true), c => Assert.False(c.enabled));
            var env = Marine.Environment.EnvironmentManager.Instance;
            Assert.Equal(Marine.Skybox.SkyboxTime.Daytime, env.CurrentTime);
            Assert.Equal(Marine.Weather.WeatherKind.Sunny, env.CurrentWeather);
            Assert.Equal(Marine.Environment.Field.FieldType.HomeIslands, env.CurrentField);
            EngineLoop.Tick();

            // The editor shows the loaded parking (AP) point in slot 2; slot 4 gets a new point,
            // typed to a position, and saved.
            var presenter = edit.GetComponents<Marine.ShipModelViewer.ShipNullPointEdit.NullPointEditPresenter>().Single();
            var buttons = SceneFile.Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectButtonCoreView>(
                SceneFile.Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectButtonCorePresenter>(presenter, "nullObjectButton"), "view").NullObjectButtonArray;
            Assert.Equal("選択", buttons[1].Text.text);
            Assert.Equal("新規", buttons[3].Text.text);
            Assert.Equal("ヌル 4", buttons[3].HeaderText.text);
            var cursor = SceneFile.Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectCursorCorePresenter>(presenter, "nullObjectCursor");
            Assert.Equal(new Vector3(0.5f, 0.25f, -1.5f), cursor.GetLocalPosition(1));
            buttons[3].Button.onClick.Invoke();
            Assert.Equal("再生", buttons[3].Text.text);
            Assert.True(cursor.Exists(3));
            var position = SceneFile.Get<Marine.ShipModelViewer.ShipNullPointEdit.PositionUIView>(
                SceneFile.Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectControllUIView>(
                    SceneFile.Get<Marine.ShipModelViewer.ShipNullPointEdit.NullObjectControllUIPresenter>(presenter, "nullObjectControllUI"), "view").PositionUIPresenter, "view");
            position.FieldX.text = "1.5";
            position.FieldY.text = "0.75";
            position.FieldZ.text = "-2";
            Assert.Equal(new Vector3(1.5f, 0.75f, -2f), cursor.GetLocalPosition(3));
            Assert.False(apData.IsExist[3]);

            SceneFile.Get<Marine.ShipModelViewer.ShipNullPointEdit.NullPointEditView>(presenter, "view").SaveButton.onClick.Invoke();
            apData = ship.NullObjectInfo.NullDataArray[0];
            Assert.True(apData.IsExist[1]);
            Assert.True(apData.IsExist[3]);
            Assert.Equal(new Vector3(1.5f, 0.75f, -2f), apData.LocalPositionArray[3]);
            EngineLoop.Tick();
            Assert.True(SceneFile.Get<Canvas>(viewer, "canvas").gameObject.activeSelf);
            Assert.True(edit == null);
            Assert.True(shipInstance == null);
            Assert.False(env.gameObject.activeSelf);
        }
    }
}
