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
                root = scene.GetRootGameObjects().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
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
                .Select(go => go.GetComponent<VELBEVEX.Mvrp.Example.ExamplePresenter>()).First(p => p != null);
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
    }
}
