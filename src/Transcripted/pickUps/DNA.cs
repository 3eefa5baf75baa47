namespace Transcripted.pickUps {

	using System;

	using INodeListable = ZentaLix.DataS.INodeListable<Transcripted.pickUps.DNA>;
	using TList = ZentaLix.DataS.TList<Transcripted.pickUps.DNA>;
	using MovieClip = ZentaLix.Display.MovieClip;
	using FX = Transcripted.fxs.FX;
	using SkillEnum = Transcripted.gui.SkillEnum;
	using HintNameEnum = Transcripted.gui.HintNameEnum;
	using Main = Transcripted.Main;
	using LevelManager = Transcripted.levels.LevelManager;
	using LevelRound = Transcripted.levels.LevelRound;
	using BaseEntity = Transcripted.ships.BaseEntity;
	using DNA_Color = Transcripted.puzzle.DNA_Color;
	using DNA_Puzzle = Transcripted.puzzle.DNA_Puzzle;

    using Vector2 = UnityEngine.Vector2;
		
	/// <summary>
	/// Colour cube pickup that drifts, slows, grows unstable and bursts; it lives in dnaPool and
	/// links itself through prev and next.
	/// </summary>
	public class DNA : BaseEntity, INodeListable {
		#region MEMBER

		public MovieClip clip;
		public DNA_Color dnaColorIndex;
		public UnityEngine.Color dnaColor;

		private float _vx;
		private float _vy;
		private float _decelerationFactor;

		private int duration;
		private int blinkCount;
		public bool isOver;

		protected float _x;
		protected float _y;
		protected float _z;

		public int collideRadius = 20;
		private int blinkPeriod = 3;

		public bool isUnstable;
		private int unstableDurationCount;

		public static int normalFPS = 30;
		public static int unstableFPS = 180;

		private static int unstableIncreaseDuration = 500;

		public int neighbors;

		#endregion



		#region INIT

		public DNA() {
			this.clip = new MovieClip();
			this.collideWith = CollideType.AVATAR;
			this.collideTypes = CollideType.DNA_CUBE;
		}
		
		/// <summary>
		/// Velocity defaults to zero; a zero axis lets init choose a push that moves the cube back
		/// inside the play area or away from an overlapping cube.
		/// </summary>
		public void init(float p_x, float p_y, DNA_Color p_dnaColor, float p_vx = 0, float p_vy = 0) {

			this.dnaColorIndex = p_dnaColor;

			// on initialise le Movieclip. Par defaut, il a la couleur blanche
			this.clip.init("dna_base");
			// on applique donc la couleur nous intéressant à la clip
			DNA_Puzzle.DNA_COLORIZE(this.clip, p_dnaColor);
			// on coupe net l'animation de la pilule. La pilule est désormais située à sa position initiale
			// "blanche".
			this.clip.gotoAndPlay("@close");
			// on enregistre dans une variable son extension couleur
			this.dnaColor = clip.color;

			// Position must be set before the overlap check, which compares clip coordinates
			// against the pooled cubes.
			this.x = p_x;
			this.y = p_y;

			// récupération d'un éventuel dna voisin
			var neighbor = checkOverlayWithDNA();

			Vector2 padding = (Main.ROOT.levelManager.blackFrame != null) ? Main.ROOT.levelManager.levelPadding : Vector2.zero;

			// entité dans le LevelRound "CHASE" ou "ZENITH"
			if (Main.ROOT.levelManager is LevelRound) {
				LevelRound levelRef = Main.ROOT.levelManager as LevelRound;

				// calcul de la distance avec le centre du lvl
				var dC = new Vector2(this.x, this.y) - levelRef.levelCenter;

				// élement hors du terrain de jeu
				if (p_vx == 0 && p_vy == 0) {
					// Padding shrinks the usable radius, so a cube spawned in the padded ring is
					// pushed back toward the centre.
					if (dC.magnitude > levelRef.levelRadius - padding.x) {
						var mirroredPosition = Vector2.ClampMagnitude (dC, levelRef.levelRadius) + levelRef.levelCenter;
						// The direction points from the clamped position toward the level centre,
						// with a speed between 1 and 6.
						var dirV2 = (levelRef.levelCenter - mirroredPosition).normalized*(UnityEngine.Random.value * 5 + 1);
						this._vx = dirV2.x;
						this._vy = dirV2.y;
					}
					else if (neighbor != null) {
						// Random value in [-2, 2) is moved away from zero by 2, giving [-4, -2) or
						// [2, 4]; e.g. 0.5 becomes 2.5, so the push always clears the neighbour.
						this._vx = UnityEngine.Random.value*4-2;
						if (this._vx < 0) this._vx-= 2;
						else this._vx+= 2;
						this._vy = UnityEngine.Random.value*4-2;
						if (this._vy < 0) this._vy-= 2;
						else this._vy+= 2;
					}
				}
				else {
					this._vx = p_vx;
					this._vy = p_vy;
				}
			}
			// entité dans n'importe quel autre niveau
			else {
				// Axes are handled separately here: a nonzero velocity on one axis does not
				// suppress the edge or neighbour push on the other.
				if (p_vx == 0) {
					if (this.x < padding.x) {
						this._vx = UnityEngine.Random.value * 5 + 1;
					}
					else if (this.x > Main.ROOT.levelManager.levelSize.x - padding.x) {
						this._vx = -UnityEngine.Random.value * 5 - 1;
					}
					else if (neighbor != null) {
						this._vx = UnityEngine.Random.value*4-2;
						if (this._vx < 0) this._vx-= 2;
						else this._vx+= 2;
					}
					else {
						this._vx = p_vx;
					}
				}
				else {
					this._vx = p_vx;
				}

				if (p_vy == 0) {
					if (this.y < padding.y) {
						this._vy = UnityEngine.Random.value * 5 + 1;
					}
					else if (this.clip.y > Main.ROOT.levelManager.levelSize.y - padding.y) {
						this._vy = -UnityEngine.Random.value * 5 - 1;
					}
					else if (neighbor != null) {
						this._vy = UnityEngine.Random.value*4-2;
						if (this._vy < 0) this._vy-= 2;
						else this._vy+= 2;
					}
					else {
						this._vy = p_vy;
					}
				}
				else {
					this._vy = p_vy;
				}
			}

			this._decelerationFactor = 0.95f;		// deceleration of the dna

			this.isOver = false;					// dna is still "alive" and can collide
			// Counted in update calls; it is only consumed once the cube is no longer unstable.
			this.duration = 500;
			this.blinkCount = 0;

			this.clip.alpha = 1;						// if the dna were made of glass, it is now fully opaque
			this.clip.go.active = true;				// activate the gameobject
			this.clip.go.renderer.enabled = true;

			this.unstableDurationCount = 0;
			// Every fresh cube starts unstable and so ages toward bursting rather than expiring.
			this.isUnstable = true;

			this.neighbors = 0;
		}

		/// <summary>
		/// Returns the first other pooled cube whose circle overlaps this one, or null; squared
		/// distances avoid a square root.
		/// </summary>
		private DNA checkOverlayWithDNA() {
			
			var head = Main.ROOT.levelManager.dnaPool.head;
            while (head != null) {
                var nextDNA = head.next;
                if (head != this && (head.collideRadius + this.collideRadius) * (head.collideRadius + this.collideRadius) > (this.clip.x - head.clip.x) * (this.clip.x - head.clip.x) + (this.clip.y - head.clip.y) * (this.clip.y - head.clip.y)) {
					return head;
                }
                head = nextDNA;
            }

			return null;
		}

		#endregion
		#region UPDATE

		/// <summary>
		/// Called once per frame; ages instability, moves, keeps the cube in bounds, decelerates,
		/// then handles blinking and expiry.
		/// </summary>
		public override void update() {

			// si pas en mouvement
			if (this._vx == 0 && this._vy == 0) {

				// dna très isolé
				if (neighbors == 0) {
					// Each update ages by 1, 3, 9 or 15 with 0, 1, 2 or more neighbours; with
					// unstableIncreaseDuration 500, three or more neighbours burst in about 34
					// frames instead of 500.
					unstableDurationCount ++;
				}
				// deux dna en contact
				else if (neighbors == 1) {
					unstableDurationCount += 3;
				}
				// trois dna en contact ou plus
				else if (neighbors == 2) {
					unstableDurationCount += 9;
					Main.ROOT.hintManager.testHint(HintNameEnum.CUBE_ADVANCED);
				}
				else {
					unstableDurationCount += 15;
					Main.ROOT.hintManager.testHint(HintNameEnum.CUBE_ADVANCED);
				}
			}

			// Neighbours are reset each frame and must be counted again before the next update.
			neighbors = 0;


			// Once percent passes 0.75, sparks appear with probability percent/2, and at 1 the
			// cube bursts and is marked over.
			if (isUnstable && clip.FPS <= unstableFPS) {

				float percent = (unstableDurationCount / (float)unstableIncreaseDuration);

				if (percent < 1) {
					// The animation speeds up linearly; at count 250, percent is 0.5 and FPS is
					// 105.
					clip.FPS = (int) UnityEngine.Mathf.Lerp(normalFPS, (float) unstableFPS, percent);

					if (percent > 0.75F) {

						if (UnityEngine.Random.value < percent/2) {
							FX fx = Main.ROOT.levelManager.fxPool.create();

							fx.init("FX_RedSpark", this.x + UnityEngine.Random.value*20-10, this.y + UnityEngine.Random.value*20-10, UnityEngine.Random.value*2-1, UnityEngine.Random.value*2-1, UnityEngine.Random.value*5, 1);
							fx.z = Main.fxAdditiveDepth;
						}
					}
				}
				else {

					FX fx = Main.ROOT.levelManager.fxPool.create();

					fx.init("dna_die", this.x, this.y, 0, 0, 0, 1);
					fx.z = Main.fxAdditiveDepth;

					explodeFX();

					this.isOver = true;
				}
			}

			x += _vx;
			y += _vy;

            // entité dans le LevelRound "CHASE" ou "ZENITH"
            if (Main.ROOT.levelManager is LevelRound) {
				LevelRound levelRef = (Main.ROOT.levelManager as LevelRound);

				// calcul de la distance avec le centre du lvl
				
				// on vérifie si l'entité est dans la level zone
				
				var dC = new Vector2(this.x, this.y) - levelRef.levelCenter;

				// si l'entité sort du terrain, on l'empêche de sortir et on inverse inverse son vecteur
				if (dC.magnitude > levelRef.levelRadius) {
					var mirroredPosition = Vector2.ClampMagnitude(dC, levelRef.levelRadius) + levelRef.levelCenter;
					x = mirroredPosition.x;
					y = mirroredPosition.y;

					_vx = -_vx;
					_vy = -_vy;
				}
			}
            // entité dans n'importe quel autre niveau
            else {
            	// on vérifie si l'entité est dans la level zone
	            if (x < 0) {
	            	x = 0;
					_vx = -_vx;
				}
				else if (x > Main.ROOT.levelManager.levelSize.x) {
					x = Main.ROOT.levelManager.levelSize.x;
					_vx = -_vx;
				}
				if (y < 0) {
					y = 0;
					_vy = -_vy;
				}
				else if (y > Main.ROOT.levelManager.levelSize.y) {
					y = Main.ROOT.levelManager.levelSize.y;
					_vy = -_vy;
				}
            }

			// decelerate
			if (_vx > 0.1 || _vx < -0.1) _vx*= _decelerationFactor;
			else _vx = 0;
			if (_vy > 0.1 || _vy < -0.1) _vy *= _decelerationFactor;
			else _vy = 0;

			if (!isUnstable) {
				// Post-decrement: blinking starts once duration drops below 100 and toggles
				// visibility every blinkPeriod + 1 frames.
				if (duration-- < 100) {
					if (++blinkCount > blinkPeriod) {
								blinkCount = 0;
						clip.isVisible = !clip.isVisible;
					}
				}
			}

			if (!isUnstable && duration < 0) {
				this.isOver = true;
			}
		}

		protected virtual void explodeFX() {

			var wave = Main.ROOT.levelManager.fxExplosionPool.create();
			wave.init(this.clip, 3);

			float radius = 7;

			for (int i = 0; i < 30; i++) {
				FX fx = Main.ROOT.levelManager.fxPool.create();

				float angle =1 - UnityEngine.Random.value * 2;
				float rotation = 1 - UnityEngine.Random.value * 2;
				float x = this.x + 20 - UnityEngine.Random.value * 40;
				float y = this.y + 20 - UnityEngine.Random.value * 40;

				fx.init("FX_RedSpark", x, y, angle, rotation, radius, 1);
				fx.z = Main.fxAdditiveDepth;
				fx.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
			}
		}

		#endregion
		#region METHODS

		public void clear() {

			this.clip.clear();
			// The secondary UVs are dropped so a reused clip does not keep old mesh data.
			this.clip.graphics.mesh.uv2 = null;
		}

		public override void destroy() {
			this.clip.trueDestroy();
		}

		#endregion
		#region ACCESSORS

		public override float x {
			set { _x = value; this.clip.x = value; }
			get { return _x; }
		}

		public override float y {
			set { _y = value; this.clip.y = value; }
			get { return _y; }
		}

		public override float z {
			set { _z = value; this.clip.z = value; }
			get { return _z; }
		}

		public DNA prev {
			get;set;
		}

		public DNA next {
			get;set;
		}

		public TList parentList {
			get;set;
		}

		public void setVelocity(float p_vx, float p_vy) {
			this._vx = p_vx;
			this._vy = p_vy;
		}

		#endregion
	}

}
