/*
 * Wraps the sea renderer's material and sets its colours, specular keyword, ship-wave texture, and
 * normal-map tiling and offset. Init must run, through Start or an earlier call, before any
 * setter, because each setter writes seaMaterial.
 */
using UnityEngine;

namespace Marine.Environment.Sea
{
	public class SeaView : MonoBehaviour
	{
		Material seaMaterial;
		Vector4 normalST;

		bool didInit;

		void Start ()
		{
			Init();
		}

		public void Init ()
		{
			// Repeat calls return at once, so a caller may run Init early without Start redoing
			// it.
			if (didInit) {
				return;
			}

			didInit = true;
			seaMaterial = GetComponent<Renderer>().material;
			// The vector is cached so tiling (xy) and offset (zw) can be changed separately. Both
			// setters write the whole vector back, keeping the other pair's last value.
			normalST = seaMaterial.GetVector("_WaterNormal_ST");
		}

		public void SetSpecularEnabled (bool isEnabled)
		{
			if (isEnabled) {
				seaMaterial.EnableKeyword("ENABLE_SPECULAR_HIGHLIGHT");
			} else {
				seaMaterial.DisableKeyword("ENABLE_SPECULAR_HIGHLIGHT");
			}
		}

		public void SetBaseReflectionColor (Color c)
		{
			seaMaterial.SetColor("_BaseReflectionColor", c);
		}

		public void SetReflectionClarity (float clarity01)
		{
			seaMaterial.SetFloat("_ReflectivityModifier", clarity01);
		}

		public void SetSeaBaseColors (Color deepColor, Color shallowColor)
		{
			seaMaterial.SetColor("_WaterColorAlbedo", deepColor);
			seaMaterial.SetColor("_WaterShallowColorAlbedo", shallowColor);
		}

		public void SetSeaSimulationTexture (Texture t)
		{
			seaMaterial.SetTexture("_ShipWaves", t);
		}

		public void SetNormalMapOffset (Vector2 offset)
		{
			normalST.z = offset.x;
			normalST.w = offset.y;
			seaMaterial.SetVector("_WaterNormal_ST", normalST);
		}

		public void SetSpecularMultiplier (float specularMultiplier)
		{
			seaMaterial.SetFloat("_SpecularMultiplier", specularMultiplier);
		}

		public void SetNearSeaTileSize (float size)
		{
			this.normalST.x = size;
			this.normalST.y = size;
			seaMaterial.SetVector("_WaterNormal_ST", this.normalST);
		}
	}
}
