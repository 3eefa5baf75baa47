/*
 * Drives an enemy ship through an action collection and adds hit flashes, burning debris, frost
 * visuals, loot bubbles and explosion effects. The constructor sets masks, materials and defaults.
 * initOpponent must then run before update, because update calls the action collection whenever
 * the ship is not cold. Each update runs BaseShip movement, expires the DNA-hit flag, swaps
 * between rim and main materials, runs the actions, emits burning debris, and eases the clip color
 * back toward baseColor after a damage flash. Cold handling freezes animation and actions, and
 * thaws with an ice-chunk burst.
 */
using System.Collections.Generic;

using Transcripted.scripting;
using Transcripted.ships;

using ZentaLix.Display;

using Transcripted.pickUps;
using Transcripted.fxs;
using Transcripted.levels;
using Transcripted.bullets;

namespace Transcripted.ships
{
	public class OpponentShip : BaseShip
	{
		/// <summary>
		/// hitByDNA clears after this many updates: starting at 0, the counter reaches 5 on the
		/// fifth update and resets.
		/// </summary>
		public const int hitByDNADuration = 5;

		protected ActionsCollection<OpponentShip> _actionsCollection;
		public string opponentId;
		public string hitProtoName;
		public bool hitByDNA { get; set; }
		public UnityEngine.Material mainMaterial;
		public UnityEngine.Material rimMaterial;
		public bool armageddonSurvivor;

		public int _frostFrame;
		public float _frostScale;

		public int bubbleSmallNum;
		public int bubbleMediumNum;
		public int bubbleBigNum;
		public bool commandShoot;
		public bool stopShoot;
		public float valueHPRatio;

		public bool burningMode
		{
			get {
				return _burningMode;
			}
			set {
				_burningMode = value;
			}
		}

		public UnityEngine.Color baseColor {
			get {
				return _baseColor;
			}

			set {
				_baseColor = value;
			}
		}

		/// <summary>
		/// initOpponent applies this to the clip; the fade in update moves it toward baseColor.
		/// </summary>
		public static UnityEngine.Color OpponentShipColor = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);

		private bool _burningMode;
		public bool postUpdateRemoval;
		public List<OpponentShip> parentList;

		public int hitByDNACount;
		private UnityEngine.Color _baseColor;

		/// <summary>
		/// An action collection passed here takes precedence over the default that initOpponent
		/// receives.
		/// </summary>
		public OpponentShip(ActionsCollection<OpponentShip> p_actions = null)
		{
			////////////////////////
			clip.go.active = true;
			collideTypes = CollideType.OPPONENT;
			
			baseCollideWith = CollideType.AVATAR | CollideType.BULLET | CollideType.RAY | CollideType.SPLASH;
			collideWith = baseCollideWith;

			bulletCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;

			rayCollideWith = CollideType.AVATAR | CollideType.OBSTACLE | CollideType.SHIELD;

			splashCollideWith = CollideType.AVATAR;

			roundColliders = new RoundCollider[0];

			mainMaterial = AssetManager.instance.mobMaterial;
			rimMaterial = AssetManager.instance.rimAlphaMaterial;
			hitProtoName = "FX_splashblob";
			z = Main.shipDepth;

			bubbleSmallNum = 0;
			bubbleMediumNum = 0;
			bubbleBigNum = 0;

			acceleration = 0.1f;
			decelerationFactor = 0.95f;

			alwaysActive = false;

			////////////////////////
			if (p_actions != null) {
				_actionsCollection = p_actions;
			}
			postUpdateRemoval = false;

			baseColor = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
			threatOnDeath = 10;
			// Random.Range with int bounds excludes the upper bound, so the frost frame is 2 or 3.
			_frostFrame = UnityEngine.Random.Range(2, 4);
			_frostScale = 1.2f;
		}

		/// <summary>
		/// HP is written through _HP, which skips the setter's clamp and explode. Whichever
		/// collection is kept gets its init call here, so either the constructor argument or
		/// p_DefaultActionsCollection must be non-null.
		/// </summary>
		public virtual void initOpponent(string p_opponentId, ActionsCollection<OpponentShip> p_DefaultActionsCollection, string p_animation, int p_maxHP)
		{
			opponentId = p_opponentId;
			clip.init(p_animation);
			clip.color = OpponentShipColor;
			maxHP = p_maxHP;
			_HP = maxHP;
			
			if (_actionsCollection == null) {
				_actionsCollection = p_DefaultActionsCollection;
			}
			_actionsCollection.init();
		}

		public override void update()
		{
			base.update();

			if (hitByDNA) {
				if (hitByDNACount < hitByDNADuration) {
					hitByDNACount++;
					if (hitByDNACount >= hitByDNADuration) {
						hitByDNA = false;
						hitByDNACount = 0;
					}
				}
			}

			if (rimMaterial != null) {
				if (alwaysCollidable == false && Main.ROOT.avatar.hasDNA) {
					// A swap happens only when the level's rim state matches the target material,
					// so the change waits for that phase.
					if (clip.go.renderer.sharedMaterial != rimMaterial && Main.ROOT.levelManager.rimState == rimFadeState.RIMLIGHT) {
						clip.go.renderer.sharedMaterial = rimMaterial;
					}
				}else{
					if (clip.go.renderer.sharedMaterial != mainMaterial && Main.ROOT.levelManager.rimState == rimFadeState.SPECULAR_COLOR) {
						clip.go.renderer.sharedMaterial = mainMaterial;
					}
				}
			}

			// A cold ship neither runs its actions nor advances their state.
			if (isCold == false) {
				_actionsCollection.Do(this);
			}

			// About half of all frames spawn one red debris effect near the ship while burning.
			if (burningMode && UnityEngine.Random.value > 0.5) {
				FX fx = Main.ROOT.levelManager.debrisPool.create();
				float s = UnityEngine.Random.value * 1 + 1;
				float vx = 5 - UnityEngine.Random.value * 10;
				float vy = 5 - UnityEngine.Random.value * 10;
				float xr = x + 10 - UnityEngine.Random.value * 20;
				float yr = y + 10 - UnityEngine.Random.value * 20;

				fx.init("FX_redimpact", xr, yr, vx, vy, s, 1f);
				fx.z = Main.fxAdditiveDepth;
				fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
			}

			// Each channel's difference from baseColor is scaled by 0.9 per frame and snaps to
			// baseColor once all differences are below 0.05. A white flash over 0.5 gray starts at
			// 0.45 and snaps after about 22 frames.
			if (clip.graphics != null) {
				if((clip.color.a != _baseColor.a || clip.color.r != _baseColor.r || clip.color.g != _baseColor.g || clip.color.b != _baseColor.b))
				{
					float da = clip.color.a - _baseColor.a;
					float dr = clip.color.r - _baseColor.r;
					float dg = clip.color.g - _baseColor.g;
					float db = clip.color.b - _baseColor.b;

					da *= 0.9f;
					dr *= 0.9f;
					dg *= 0.9f;
					db *= 0.9f;

					if(da < 0.05 && dr < 0.05 && dg < 0.05 && db < 0.05) {
						clip.color = _baseColor;
					}else{
						clip.color = new UnityEngine.Color(_baseColor.r + dr, _baseColor.g + dg, _baseColor.b + db, _baseColor.a + da);
					}
				}
			}

			updateColdStatus();
		}

		public override bool resolveDamages(Damage[] damages, float p_impactX, float p_impactY, bool onShield = false)
		{
			// Hit effects play only when the base call reports positive damage, so snare-only hits
			// stay silent.
			bool b = base.resolveDamages(damages, p_impactX, p_impactY, onShield);
			if (b) {
				emitDamageFX(p_impactX, p_impactY);
			}
			
			return b;
		}

		/// <summary>
		/// Also sets the clip to white; the fade in update then brings it back to baseColor.
		/// </summary>
		protected virtual void emitDamageFX(float p_impactX, float p_impactY)
		{
			FX fx = Main.ROOT.levelManager.debrisPool.create();
			float s, vx, vy;

			for (int i = 0; i < 3; i++) {
				s = UnityEngine.Random.value * 5 + 1;
				vx = 5 - UnityEngine.Random.value * 10;
				vy = 5 - UnityEngine.Random.value * 10;
				float xr = UnityEngine.Random.value;
				float yr = UnityEngine.Random.value;

				fx.init(hitProtoName, p_impactX, p_impactY, vx, vy, s, 1f);
				fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1);
				fx.rotation = UnityEngine.Random.value * 360;
				fx.z = Main.fxAdditiveDepth;
			}

			clip.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
		}

		/// <summary>
		/// Bubble spread and initial speed narrow with bubble size: plus or minus 5 for small, 3
		/// for medium and 2 for big, around the ship position.
		/// </summary>
		public virtual void loot()
		{
			int i;
			int xr, yr;

			for (i = 0; i < bubbleSmallNum; i++) {
				xr = (int)(x + UnityEngine.Random.value * 10 - 5);
				yr = (int)(y + UnityEngine.Random.value * 10 - 5);

				Bubble bubble = Main.ROOT.levelManager.bubblePool.create();
				bubble.init(BubbleType.SMALL,
				            xr,
				            yr,
				            UnityEngine.Random.value * 10 - 5,
				            UnityEngine.Random.value * 10 - 5);
			}

			for (i = 0; i < bubbleMediumNum; i++) {
				xr = (int)(x + UnityEngine.Random.value * 6 - 3);
				yr = (int)(y + UnityEngine.Random.value * 6 - 3);

				Bubble bubble = Main.ROOT.levelManager.bubblePool.create();
				bubble.init(BubbleType.MEDIUM,
				            xr,
				            yr,
				            UnityEngine.Random.value * 6 - 3,
				            UnityEngine.Random.value * 6 - 3);
			}

			for (i = 0; i < bubbleBigNum; i++) {
				xr = (int)(x + UnityEngine.Random.value * 4 - 2);
				yr = (int)(y + UnityEngine.Random.value * 4 - 2);

				Bubble bubble = Main.ROOT.levelManager.bubblePool.create();
				bubble.init(BubbleType.BIG,
				            xr,
				            yr,
				            UnityEngine.Random.value * 4 - 2,
				            UnityEngine.Random.value * 4 - 2);
			}
		}

		/// <summary>
		/// Cold is ended first so the ice shatters and the frost overlay is removed; visual effects
		/// play only if the renderer is visible.
		/// </summary>
		public override void explode()
		{
			if (isCold) {
				onColdOff();
			}
			if (clip.go.renderer.isVisible) {
				explodeFX();
			}
		}

		/// <summary>
		/// Spawns 15 splash blobs and one explosion wave, plus 80 red impacts when burning.
		/// </summary>
		protected virtual void explodeFX()
		{
			int i;
			float s, vx, vy, xr, yr;
			FX fx;
			for (i = 0; i < 15; i++) {
				fx = Main.ROOT.levelManager.fxPool.create();
				s = UnityEngine.Random.value * 8 + 1;
				vx = 10 - UnityEngine.Random.value * 20;
				vy = 10 - UnityEngine.Random.value * 20;
				xr = x + 10 - UnityEngine.Random.value * 20;
				yr = y + 10 - UnityEngine.Random.value * 20;

				fx.init("FX_splashblob", xr, yr, vx, vy, s, 1f);
				fx.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
				fx.z = Main.fxAdditiveDepth;
			}

			FX_ExplosionWave fx_wave = Main.ROOT.levelManager.fxExplosionPool.create();
			fx_wave.init(clip, 3);

			if (burningMode) {
				float speed = 7;

				for (i = 0; i < 80; i++) {
					fx = Main.ROOT.levelManager.fxPool.create();
					vx = 1 - UnityEngine.Random.value * 2;
					vy = 1 - UnityEngine.Random.value * 2;
					xr = x + 20 - UnityEngine.Random.value * 40;
					yr = y + 20 - UnityEngine.Random.value * 40;

					fx.init("FX_redimpact", xr, yr, vx, vy, speed, 1f);
					fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
					fx.z = Main.fxAdditiveDepth;
				}
			}
		}

		/// <summary>
		/// Cold cleanup runs before teardown, the z slot is handed back to the level, and the clip
		/// is destroyed.
		/// </summary>
		public override void destroy()
		{
			if (isCold) {
				onColdOff();
			}
			base.destroy();
			parentList = null;
			Main.ROOT.levelManager.freeZ(z);
			clip.trueDestroy();
		}

		/// <summary>
		/// Replaces the current behaviour with a collection that never completes and initializes it
		/// at once.
		/// </summary>
		public void setActions(List<Action<OpponentShip>> p_actionList)
		{
			ActionsCollection<OpponentShip> ac = new ActionsCollection<OpponentShip>(p_actionList, ActionCollectionDoneType.NEVER);
			_actionsCollection = ac;
			_actionsCollection.init();
		}

		#region cold
		/// <summary>
		/// Stops the animation and creates the frost overlay once as a child of the clip at alpha
		/// 0, so updateColdStatus can fade it in.
		/// </summary>
		protected override void onColdOn()
		{
			base.onColdOn();
			clip.stop();
			if (_frostClip == null) {
				_frostClip = new MovieClip();
				_frostClip.init("MCE_ICE_Mob");
				_frostClip.gotoAndStop(_frostFrame);
				_frostClip.setScale(_frostScale);
				_frostClip.rotation = clip.rotation;
				clip.addChild(_frostClip);
				_frostClip.setPosition(0, 0);
				_frostClip.alpha = 0;
			}
		}

		/// <summary>
		/// Throws 12 ice chunks from the ship, with the angle derived from the index and random
		/// speeds from 4.5 to 16.5. It then clears isCold through the base, resumes the animation
		/// and destroys the overlay.
		/// </summary>
		protected override void onColdOff()
		{
			FX_OneFrame fx;
			int n = 12;
			for(int i = 0; i < n; i++) {
				fx = Main.ROOT.levelManager.fxOneFramePool.create();
				float a = (i * (360f / n)) * 180f / 3.1415927f;
				a -= 90;
				a *= -0.017453292f;
				float ns = 6 * (0.75f + UnityEngine.Random.value * 2);
				float xs = UnityEngine.Mathf.Cos(a) * ns;
				float ys = UnityEngine.Mathf.Sin(a) * ns;
				float sc = UnityEngine.Random.value * 2 + 0.5f;
				fx.init("MCE_ICE_Chunk", x, y, 0, 8, 8, xs, ys, ns, UnityEngine.Random.value * 360, sc, sc, sc, UnityEngine.Random.value * 3 + 3, 1, 1, 0);
				fx.gotoAndStop(UnityEngine.Random.Range(1, 4));
				fx.decelerationFactor = 0.9f;
			}
			base.onColdOff();
			clip.play();
			if(_frostClip != null){
				_frostClip.destroy();
				_frostClip = null;
			}
		}
		#endregion

		public virtual void explodeSFX()
		{
			Main.ROOT.soundManager.playMonsterPlop();
		}

		internal virtual void collisionWithAvatar()
		{
		}
	}
}
