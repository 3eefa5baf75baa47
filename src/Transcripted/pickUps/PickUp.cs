/*
 * A collectible pickup entity that drifts, bounces inside the level bounds and expires after a set
 * number of ticks. init sets its visuals, lifetime and starting velocity by type, and registers
 * helpers with the level manager. update then moves it each tick, reflects it off the round or
 * rectangular border, decays its speed and counts down its duration until isOver is set. The x, y
 * and z setters copy position onto holder, which parents clip and hud, so the constructor must
 * build holder before any position is set.
 */
using ZentaLix.Display;
using ZentaLix.DataS;
using Transcripted.gui;
using Transcripted.levels;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.pickUps {
	public class PickUp : BaseEntity, INodeListable<PickUp> {
		public MovieClip clip;
		public MovieClip hud;
		public MovieClip holder;

		public PickUpType type;

		private float _vx;
		private float _vy;
		private float _decelerationFactor;
		private bool _isBlinking;

		/// <summary>
		/// Remaining lifetime in update ticks; the last 100 ticks trigger blinking or fading.
		/// </summary>
		public int duration;
		private int blinkCount;
		private int fadeCount;
		
		public bool isOver;
		
		public bool triggerEffect;

		protected float _x;
		protected float _y;
		protected float _z;
		
		public override float x {
			get {
				return _x;
			}
			set {
				_x = value;
				// Mirroring onto holder moves clip and hud together with the entity.
				holder.x = value;
			}
		}
		public override float y {
			get {
				return _y;
			}
			set {
				_y = value;
				holder.y = value;
			}
		}
		
		public override float z {
			get {
				return _z;
			}
			set {
				_z = value;
				holder.z = value;
			}
		}
		
		////////////////////////////////
		//  INodeListable
		////////////////////////////////

		public PickUp prev { get; set; }
		public PickUp next { get; set; }
		public TList<PickUp> parentList { get; set; }

		public void setVelocity(float p_vx, float p_vy) {
			_vx = p_vx;
			_vy = p_vy;
		}

		public int collideRadius = 20;
		private int blinkPeriod = 3;
		private float fadeDuration = 10f;

		public PickUp() {
			clip = new MovieClip();
			hud = new MovieClip();
			
			holder = new MovieClip();
			holder.addChild(clip);
			holder.addChild(hud);
			holder.isVisible = true;
			holder.z = Main.inGameGuiDepth;
		}

		/// <summary>
		/// Resets per-spawn state, including visibility, flags, blink counter and alpha. A velocity
		/// component of exactly zero means "choose one automatically", so a zero velocity cannot be
		/// requested explicitly.
		/// </summary>
		public void init(PickUpType p_type, float p_x, float p_y, float p_vx = 0f, float p_vy = 0f, bool p_isBlinking = true) {
			hud.isVisible = true;
			clip.isVisible = true;
			collideTypes = CollideType.PICK_UP;
			type = p_type;
			_isBlinking = p_isBlinking;
			switch (type) {
				case PickUpType.SATELLITE:
					// A satellite stays a satellite only while the avatar has room for one more;
					// otherwise it becomes a WEAPON pickup but keeps the 240-tick duration set
					// below.
					if (Main.ROOT.avatar.currentSatNum < Main.ROOT.avatar.maxSat) {
						Main.ROOT.levelManager.spawnHackZone(new PickupStudyZone(this, 150), p_x, p_y);
						clip.init("sat_core");
						hud.isVisible = false;
						Main.ROOT.hintManager.testHint(HintNameEnum.SATELLITE);
					}else {
						type = PickUpType.WEAPON;
						clip.init("pickup_weapon");
						hud.init("pickup_weapon_hud");
						Main.ROOT.hintManager.testHint(HintNameEnum.BONUS_WEAPON);
						Main.ROOT.levelManager.spawnBorderScreenEntity(new BorderScreenEntity(BorderPicto.WEAPON), this);
					}
					
					duration = 240;
				break;
				
				case PickUpType.ENERGY:
					clip.init("pickup_energy");
					hud.init("pickup_energy_hud");
					Main.ROOT.levelManager.spawnBorderScreenEntity(new BorderScreenEntity(BorderPicto.ENERGY), this);
					duration = 400;
				break;

				case PickUpType.WEAPON:
					clip.init("pickup_weapon");
					hud.init("pickup_weapon_hud");
					Main.ROOT.hintManager.testHint(HintNameEnum.BONUS_WEAPON);
					Main.ROOT.levelManager.spawnBorderScreenEntity(new BorderScreenEntity(BorderPicto.WEAPON), this);
					duration = 800;
				break;

				case PickUpType.XP1:
					clip.init("pickup_xp1");
					hud.init("pickup_xp_hud");
					Main.ROOT.levelManager.spawnBorderScreenEntity(new BorderScreenEntity(BorderPicto.RESEARCH), this);
					duration = 400;
				break;
				
				case PickUpType.XP2:
					clip.init("pickup_xp2");
					hud.init("pickup_xp_hud");
					Main.ROOT.levelManager.spawnBorderScreenEntity(new BorderScreenEntity(BorderPicto.RESEARCH), this);
					duration = 400;
				break;
				
				case PickUpType.XP3:
					clip.init("pickup_xp3");
					hud.init("pickup_xp_hud");
					Main.ROOT.levelManager.spawnBorderScreenEntity(new BorderScreenEntity(BorderPicto.RESEARCH), this);
					duration = 400;
				break;

				default:
					throw new System.Exception(type + " : there's no such type of PickUp");
			}
			
			x = p_x;
			y = p_y;
			// On a round level, an automatic velocity is chosen only when both components are
			// zero. A pickup beyond 75% of the radius is pushed toward the centre at speed 1 to 6;
			// for example, with radius 400, an offset of 350 exceeds 300 and gets an inward push,
			// while one inside that ring stays still.
			if(Main.ROOT.levelManager is LevelRound){
				LevelRound l = Main.ROOT.levelManager as LevelRound;
				Vector2 relativePos = new Vector2(x, y) - l.levelCenter;
				if (p_vx == 0f && p_vy == 0f){
				   if (relativePos.magnitude > l.levelRadius * 0.75f) {
					   // The clamped offset from the centre stays relative to the centre,
					   // and its normalized value gives the direction.
					   relativePos = Vector2.ClampMagnitude(relativePos, l.levelRadius);
						Vector2 vel = -relativePos.normalized * (Random.value * 5f + 1f);
						_vx = vel.x;
						_vy = vel.y;
					}
				}else {
					_vx = p_vx;
					_vy = p_vy;	
				}

			}else{
				// Each axis is handled on its own: the outer quarters push inward at 1 to 6, and
				// the middle half gets -5 to 5. For example, with a level width of 1000, x = 100
				// is below 250, so _vx lands in [1, 6).
				if (p_vx == 0f) {
					if (x < Main.ROOT.levelManager.levelSize.x * 0.25){
						_vx = Random.value * 5f + 1f;
					}else if (x > Main.ROOT.levelManager.levelSize.x * 0.75){
						_vx = -Random.value * 5f - 1f;
					}else{
						_vx = Random.value * 10f - 5f;
					}
				}else{
					_vx = p_vx;
				}
				if (p_vy == 0f) {
					if (y < Main.ROOT.levelManager.levelSize.y * 0.25){
						_vy = Random.value * 5f + 1f;
					} else if (y > Main.ROOT.levelManager.levelSize.y * 0.75) {
						_vy = -Random.value * 5f - 1f;	
					}else{
						_vy = Random.value * 10f - 5f;
					}
				}else{
					_vy = p_vy;
				}
			}
			_decelerationFactor = 0.95f;
			
			isOver = false;
			triggerEffect = false;
			blinkCount = 0;
			clip.alpha = 1f;
		}

		public override void update() {
			x += _vx;
			y += _vy;
			
			if(Main.ROOT.levelManager is LevelRound){
				LevelRound l = Main.ROOT.levelManager as LevelRound;
				Vector2 relativePos = new Vector2(x, y) - l.levelCenter;
				// ClampMagnitude yields an offset, so levelCenter is added back to place the
				// pickup on the rim. Both components flip, sending it straight back the way it
				// came.
				if (relativePos.magnitude > l.levelRadius) {
					relativePos = Vector2.ClampMagnitude(relativePos, l.levelRadius)+l.levelCenter;
					x = relativePos.x;
					y = relativePos.y;
					_vx = -_vx;
					_vy = -_vy;
				}
				
			}else{
				// The pickup is clamped to the edge, and only the axis that crossed it flips.
				if (x < 0f) {
					x = 0f;
					_vx = -_vx;
				}else if (x > Main.ROOT.levelManager.levelSize.x) {
					x = Main.ROOT.levelManager.levelSize.x;
					_vx = -_vx;
				}

				if (y < 0f) {
					y = 0f;
					_vy = -_vy;
				}else if (y > Main.ROOT.levelManager.levelSize.y) {
					y = Main.ROOT.levelManager.levelSize.y;
					_vy = -_vy;

				}
			}
			// Components under 0.1 snap to zero, so the drift stops. A speed of 6 falls below 0.1
			// after about 80 ticks at a factor of 0.95.
			if (_vx > 0.1 || _vx < -0.1) {
				_vx *= _decelerationFactor;
			}else {
				_vx = 0f;
			}
			if (_vy > 0.1 || _vy < -0.1) {
				_vy *= _decelerationFactor;
			}else {
				_vy = 0f;
			}

			// Once the primary weapon is at max level, this swaps to the XP hud, and back
			// otherwise. The protoName check avoids re-initialising every tick.
			if (type == PickUpType.WEAPON) {
				if (Main.ROOT.avatar.currentPrimaryWeapon.currentLevel == Main.ROOT.avatar.currentPrimaryWeapon.maxLevel) {
					if (hud.protoName == "pickup_weapon_hud") {
						hud.init("pickup_xp_hud");
					}
				}else if(hud.protoName == "pickup_xp_hud"){
					hud.init("pickup_weapon_hud");
				}
			}
			
			// The post-decrement compares the old value. The clip toggles every 5 ticks
			// (blinkCount runs 0 to 4); when fading, Lerp clamps so alpha reaches 0 after 10 ticks
			// and stays there.
			if(duration-- < 100){
				if (_isBlinking) {
					if (blinkCount++ > blinkPeriod) {
						blinkCount = 0;
						clip.isVisible = !(clip.isVisible);
					}
				}else {
					fadeCount++;
					clip.alpha = Mathf.Lerp(1f, 0f, fadeCount / fadeDuration);
				}
			}
			// With a duration of 400, isOver is set on the 401st update.
			if (duration < 0) {
				isOver = true;
			}
		}
		
		public void clear() {
			clip.graphics.mesh.uv2 = null;
			
			// Hides both clips and zeroes HP; the uv2 data on the clip mesh is also dropped.
			hud.isVisible = false;
			clip.isVisible = false;
			HP = 0f;
		}

		public override void destroy() {
			// Teardown goes through holder, which parents clip and hud.
			holder.trueDestroy();
		}
	}
}
