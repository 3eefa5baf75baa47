/*
 * A prefab obstacle that blocks with four circles until open() starts a 45-step burn of its shell;
 * after that the centre circle is dropped and a flare stays lit. Each update also passes the roots
 * material the level's light map and the camera view as fractions of the level size.
 */
using UnityEngine;
using ZentaLix.Display;

using Transcripted.bullets;
using Transcripted.levels;

namespace Transcripted.ships 
{
	public class Cocoon:PrefabObstacle {
		private Material cocoonMat;
		private Material cocoonShellMat;
		
		private Texture _lightMap;
		
		public bool isOpening = false;
		public bool isOpened = false;

		private MovieClip flareClip;
		
		private int openingValue = 0;
		private int openingDuration = 45;


		public Cocoon():base("Prefabs/Cocoon") {
			
			cocoonMat = Resources.Load("Materials/cocoon_roots") as Material;
			cocoonShellMat = Resources.Load("Materials/cocoon_shell") as Material;
			// Resources.Load returns the shared material asset, so the burn amount is reset to 0
			// here before any opening runs.
			cocoonShellMat.SetFloat("_Burn", 0.0f );
			
			z = 2.5F;
			
			
			isOpening = false;
			isOpened = false;
						
			roundColliders        = new RoundCollider[4];
			// Circle 0 is the one removed when opening completes; the other three are rebuilt
			// unchanged.
			roundColliders[0]     = new RoundCollider( 350, new Vector2( -2.5f, -69), main.transform );
			roundColliders[1]     = new RoundCollider( 275, new Vector2( -326, 39), main.transform );
			roundColliders[2]     = new RoundCollider( 275, new Vector2( 291, 18), main.transform );
			roundColliders[3]     = new RoundCollider( 250, new Vector2( -5, 94), main.transform );
			
			flareClip = new MovieClip ();
	        flareClip.init ("flares_portalLight");
			// The flare starts hidden and fully transparent until open() places and shows it.
			flareClip.go.active=false;
			flareClip.scaleX = 8;
			flareClip.scaleY = 8;
			flareClip.alpha = 0;
			
			HP = 1;
		}
		
		public void open() {
			Main.ROOT.soundManager.playPortailOpening();
			isOpening = true;
			
			flareClip.x = x;
			flareClip.y = y-100;
			flareClip.z = z;
			
			flareClip.go.active=true;
		}
		
		override public void update() {
			base.update();
			
			LevelManager _levelManager = Main.ROOT.levelManager;
			// The texture is pushed only on the first update or when the level manager's light map
			// changes.
			if ((_lightMap==null)||(_lightMap != _levelManager.lightMap)){
		       _lightMap = _levelManager.lightMap;
		       cocoonMat.SetTexture("_LightMap", _lightMap);
			}

			var viewBounds = Main.ROOT.camManager.viewBounds;
			// The view rectangle as fractions of level size, with y flipped: a 2000 by 1000 level
			// and a view at x 500, y 200, 800 by 600 give (0.25, 0.6, 0.4, 0.6).
			Vector4 screenLevelSpace = new Vector4(viewBounds.x/_levelManager.levelSize.x,
												   (_levelManager.levelSize.y-viewBounds.height+viewBounds.y)/_levelManager.levelSize.y,
												   viewBounds.width/_levelManager.levelSize.x,
												   viewBounds.height/_levelManager.levelSize.y);

			cocoonMat.SetVector("_screenLevelSpace", screenLevelSpace) ;
			
		     
			if (isOpening){
				// openingValue rises once per update. At 9 of 45 the ratio is 0.2, giving flare
				// alpha 0.35 and scaleX 2.4; these reach 0.75 and 10 at the end, while scaleY
				// stays 8.
				if (openingValue < openingDuration) {
					openingValue ++;
					cocoonShellMat.SetFloat("_Burn", Mathf.SmoothStep( 0, 1, openingValue/(float)openingDuration));
					flareClip.alpha = (openingValue/(float)openingDuration)*0.5f+0.25f;
					flareClip.scaleX = (openingValue/(float)openingDuration * 0.95f + 0.05f)*10;
				}
				else {
					// Runs on the update after openingValue reaches 45, so opening spans 46
					// updates and ends by dropping the 350-radius centre circle.
					roundColliders        = new RoundCollider[3];
					roundColliders[0]     = new RoundCollider( 275, new Vector2( -326, 39), main.transform );
					roundColliders[1]     = new RoundCollider( 275, new Vector2( 291, 18), main.transform );
					roundColliders[2]     = new RoundCollider( 250, new Vector2( -5, 94), main.transform );
					
					flareClip.alpha = 0.75f;
					flareClip.scaleX = 10;
			
					
					isOpening = false;
					isOpened = true;
					openingValue = 0;
				}
			}
		}
		
		override public void destroy() {
			base.destroy();
			
			flareClip.destroy();
			
			_lightMap = null;
		}
	}
}
