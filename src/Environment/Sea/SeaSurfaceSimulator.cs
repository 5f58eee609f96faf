/*
 * Simulates waves on the GPU around a focus transform and hands the result to the SeaView on the
 * same object, while scrolling that view's normal map every frame. Two render textures ping-pong:
 * each rendered step blits the current one through a copy of the simulator material into the older
 * one and swaps them, passing the focus's movement and one pending explosion as shader vectors.
 * The buffers exist only while waves are simulated and the component is enabled.
 */
using System;
using UnityEngine;

namespace Marine.Environment.Sea
{
	public class SeaSurfaceSimulator : MonoBehaviour
	{
		[SerializeField]
		int size = 128;
		[SerializeField]
		Vector2 worldSpaceSize = new Vector2(10, 10);
		[SerializeField]
		Material waveSimulatorMaterial;

		SeaView seaView;

		Material waveSimulatorMaterialInstance;
		Vector2 normalMapSpeed = new Vector2(-0.03f, 0.02f);
		static readonly Vector2 defaultNormalMapSpeed = new Vector2(-0.03f, 0.02f);

		Vector4 explosionInfo;
		Transform currentFocus;
		Vector3 lastPos;
		Vector2 currentOffset;

		public Texture CurrentTexture => currentBuffer;

		RenderTexture previousBuffer;
		RenderTexture currentBuffer;

		bool didUpdate;
		bool isSimulateWaves;

		public event Action SeaModelUpdated = () => { };

		/// <summary>
		/// Calls the disable and enable handlers directly, so the buffers are released and, when
		/// simulating, recreated cleared, whether or not the component is enabled.
		/// </summary>
		public void SetSimulateWaves (bool isSimulate)
		{
			OnDisable();
			isSimulateWaves = isSimulate;
			OnEnable();
		}

		public void SetFocus (Transform t)
		{
			if (currentFocus == null && t != null) {
				lastPos = t.position;
			}
			currentFocus = t;
			UpdatePosition();
		}

		public void SetIsCloseUp (bool isCloseUp)
		{
			if (seaView) {
				// Close-up gives tiling 0.5 and the default speed; otherwise tiling is 0.1 and
				// speed is (-0.006, 0.004). Nothing happens until OnEnable has set seaView.
				var nearSeaTileSize = isCloseUp ? 1.0f : 5.0f;
				seaView.SetNearSeaTileSize(0.5f / nearSeaTileSize);
				this.normalMapSpeed = defaultNormalMapSpeed / nearSeaTileSize;
			}
		}

		public void AddExplosion (Vector3 position, float sizeInMetres)
		{
			var diff = position - lastPos;
			// Maps the position relative to the last simulated centre into texture space: with
			// worldSpaceSize 10, a point 2 m along +x gives u = 0.7. Only one explosion is held,
			// so a second call before the next step replaces it.
			var explosionUV = new Vector2(0.5f + diff.x / worldSpaceSize.x, 0.5f + diff.z / worldSpaceSize.y);
			float simulationUnit = sizeInMetres * 0.03f / worldSpaceSize.x;
			explosionInfo = new Vector4(explosionUV.x, explosionUV.y, simulationUnit, 1);
		}

		void OnEnable ()
		{
			seaView = GetComponent<SeaView>();
			if (isSimulateWaves) {
				if (waveSimulatorMaterialInstance == null) {
					waveSimulatorMaterialInstance = Instantiate(waveSimulatorMaterial);
					MaterialAttacher.ReattachMaterial(waveSimulatorMaterialInstance, true);
				}
				InitSurfaceSimulation();
			}
		}

		void InitSurfaceSimulation ()
		{
			previousBuffer = CreateBuffer();
			currentBuffer = CreateBuffer();
			waveSimulatorMaterialInstance.SetVector("_TexelSize", new Vector4(1.0f / currentBuffer.width, 1.0f / currentBuffer.height, 0.0f, 0.0f));
		}

		RenderTexture CreateBuffer ()
		{
			var buffer = new RenderTexture(size, size, 0, RenderTextureFormat.ARGBHalf, RenderTextureReadWrite.Linear);
			buffer.wrapMode = TextureWrapMode.Repeat;
			Graphics.SetRenderTarget(buffer);
			GL.Clear(true, true, new Color(0.5f, 0.5f, 0.5f, 0.5f));
			Graphics.SetRenderTarget(null);
			return buffer;
		}

		void OnDisable ()
		{
			Release(ref previousBuffer);
			Release(ref currentBuffer);
		}

		void Release (ref RenderTexture r)
		{
			if (r != null) {
				Destroy(r);
				r = null;
			}
		}
		
		void Update()
		{
			// OnWillRenderObject runs for each camera that renders this object, and clearing the
			// flag here lets it step once per frame.
			didUpdate = false;
			UpdateNormalMapOffset();
		}
		
		void UpdateNormalMapOffset()
		{
			currentOffset += normalMapSpeed * Time.deltaTime;
			// C# % keeps the sign, so with the negative default x speed the x offset stays in (-1,
			// 0].
			currentOffset.x %= 1.0f;
			currentOffset.y %= 1.0f;
			seaView.SetNormalMapOffset(currentOffset);
		}

		void UpdatePosition ()
		{
			if (currentFocus == null) return;
			
			transform.position = currentFocus.position;
		}

		void OnWillRenderObject ()
		{
			// didUpdate is set only by UpdateSurfaceSimulation, so without wave simulation this
			// check never stops repeated calls.
			if (didUpdate) return;

			UpdatePosition();
			if (isSimulateWaves) {
				UpdateSurfaceSimulation();
			}

			SeaModelUpdated();
		}

		void UpdateSurfaceSimulation ()
		{
			var buffer = previousBuffer;
			var diffVector3 = transform.position - lastPos;
			// The implicit conversion leaves the raw z difference in z and 0 in w, and x and y
			// become the shift in UV units: 1 m with a width of 10 gives 0.1.
			Vector4 uv = diffVector3;
			uv.x = diffVector3.x / worldSpaceSize.x;
			uv.y = diffVector3.z / worldSpaceSize.y;

			waveSimulatorMaterialInstance.SetVector("_UVChange", uv);
			waveSimulatorMaterialInstance.SetVector("_ExplosionInfo", explosionInfo);
			// Writes the new state into the older buffer, which the swap below makes current.
			// Clearing the explosion means it is injected for one step only.
			Graphics.Blit(currentBuffer, buffer, waveSimulatorMaterialInstance);
			explosionInfo = Vector4.zero;
			waveSimulatorMaterialInstance.SetVector("_ExplosionInfo", Vector4.zero);
			
			previousBuffer = currentBuffer;
			currentBuffer = buffer;
			didUpdate = true;

			lastPos = transform.position;
			seaView.SetSeaSimulationTexture(currentBuffer);
		}
	}
}
