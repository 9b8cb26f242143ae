/*
 * On start, sets up global state and turns grass rendering and animation on if rendering was off.
 */
using MuMap;
using MuGlobal;

namespace MuMap {
	public class MapTest : WorldScene {
		void Start() {
			InitGlobal();

			if (!global.settings.RenderGrass) {
				global.settings.RenderGrass = true;
				global.settings.AnimatedGrass = true;
			}
		}

		public MuCoord coord{ get; set; }
	}
}
