using System.Collections;
using UnityEngine;

namespace MuMap {
	/// <summary>
	/// Applies the look of the current map (fog and ambient light from mapsettings.xml) whenever a
	/// map is entered.
	/// </summary>
	public class WorldController : WorldScene {
		public IEnumerator Init() {
			InitGlobal();
			InitWorld();
			yield break;
		}

		public void changeSettings() {
			Config.renderSettingsStr settings = Config.ducmapsettings[(int)global.map];

			RenderSettings.fog = settings.fog;
			RenderSettings.fogColor = settings.FogColor;
			RenderSettings.fogMode = (FogMode)(int)settings.Fog_Mode;
			RenderSettings.fogDensity = settings.Fog_Density;
			RenderSettings.fogStartDistance = settings.LinearFogStart;
			RenderSettings.fogEndDistance = settings.LinearFogEnd;
			RenderSettings.ambientLight = settings.AmbientLight;
		}
	}
}
