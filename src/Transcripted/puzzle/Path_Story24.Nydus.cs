/*
 * Places and animates two nydus clips for this path. nydusInit builds two "mobNydusLeft" clips
 * from the nydus3 and nydus4 positions, rotations and scales, and appends them to
 * Main.ROOT.nydusList. nydusBleed then spawns splash debris around those same coordinates each
 * time it is called.
 */
namespace Transcripted.puzzle {

	using System;
	using MovieClip = ZentaLix.Display.MovieClip;
	using FX = Transcripted.fxs.FX;
	using Main = Transcripted.Main;
	using LevelManager = Transcripted.levels.LevelManager;
	using SkillEnum = Transcripted.gui.SkillEnum;
	using DNA = Transcripted.pickUps.DNA;
	using PickUp = Transcripted.pickUps.PickUp;
	using OpponentShip = Transcripted.ships.OpponentShip;

	using Vector2 = UnityEngine.Vector2;

	public partial class Path_Story24 : Path {
		public override void nydusInit(LevelManager p_levelManagerRef) {

			MovieClip nydus3 = new MovieClip();
			nydus3.init("mobNydusLeft");
			Main.ROOT.nydusList.append(nydus3);

			nydus3.x = nydus3_x;
			nydus3.y = nydus3_y;
			nydus3.z = Main.NydusDepth;
			nydus3.rotation = nydus3_r;
			nydus3.scaleX = nydus3.scaleY = nydus3_s;

			MovieClip nydus4 = new MovieClip();
			nydus4.init("mobNydusLeft");
			Main.ROOT.nydusList.append(nydus4);

			nydus4.x = nydus4_x;
			nydus4.y = nydus4_y;
			nydus4.z = Main.NydusDepth;
			nydus4.rotation = nydus4_r;
			nydus4.scaleX = nydus4.scaleY = nydus4_s;
		}

		/// <summary>
		/// Each call emits three splash particles per nydus from the debris pool, each placed up to
		/// 10 either way around that nydus's position, with a radius from 1 to 11. The second loop
		/// mirrors the first, using an angle from -10 to 0 and a rotation from 0 to 10. z is set
		/// 0.01 beyond Main.NydusDepth so the splashes do not share the clips' depth.
		/// </summary>
		public override void nydusBleed() {

			int loop = 3;
			int index = 0;

			// nydus 1
			while (index < loop) {

				FX fx = Main.ROOT.levelManager.debrisPool.create();

				float radius = UnityEngine.Random.value * 10 + 1;
				float angle = 10 - (UnityEngine.Random.value * 10);
				float rotation = -UnityEngine.Random.value * 10;
				float x = nydus3_x + 10 - (UnityEngine.Random.value * 20);
				float y = nydus3_y + 10 - (UnityEngine.Random.value * 20);

				fx.init("FX_splashblob", x, y, angle, rotation, radius, 1);
				fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Main.NydusDepth + 0.01f;

				index++;
			}

			index = 0;
			// nydus 2
			while (index < loop) {

				FX fx = Main.ROOT.levelManager.debrisPool.create();

				float radius = UnityEngine.Random.value * 10 + 1;
				float angle = UnityEngine.Random.value * 10 - 10;
				float rotation = UnityEngine.Random.value * 10;
				float x = nydus4_x + 10 - (UnityEngine.Random.value * 20);
				float y = nydus4_y + 10 - (UnityEngine.Random.value * 20);

				fx.init("FX_splashblob", x, y, angle, rotation, radius, 1);
				fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
				fx.z = Main.NydusDepth + 0.01f;

				index++;
			}
		}

	}

}
