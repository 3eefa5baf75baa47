/*
 * A timed chain-defence level that runs a repeating four-phase cycle over both the puzzle chain
 * and the shooting side. The constructor sets the level size, the timer and the caps that depend
 * on difficulty. initShoot places four corner obstacles and ten big blobs, and updateScripting
 * then runs once per tick to pop goals and dialogs, spawn opponents and step the phase counters.
 * Kills feed the chain through loot, which drops coloured or white DNA cubes. A separate goal loop
 * asks the player to grab a white cube and shoot it into the chain; goalStep carries it between
 * updateScripting, the two goal callbacks and updatePuzzle.
 */
namespace Transcripted.levels {

	using System;
	using System.Collections.Generic;

	using DifficultySetting = Transcripted.config.DifficultySetting;
	using MovieClip = ZentaLix.Display.MovieClip;
	using Path = Transcripted.puzzle.Path;
	using Path_Story11 = Transcripted.puzzle.Path_Story11;
	using Rail = Transcripted.puzzle.Rail;
	using SkillEnum = Transcripted.gui.SkillEnum;
	using GoalManager = Transcripted.gui.GoalManager;
	using goalCheckCallback = Transcripted.gui.goalCheckCallback;
	using Main = Transcripted.Main;
	using DNA = Transcripted.pickUps.DNA;
	using PickUp = Transcripted.pickUps.PickUp;
	using DNA_Color = Transcripted.puzzle.DNA_Color;
	using DNA_Effect = Transcripted.puzzle.DNA_Effect;
	using DNA_Puzzle = Transcripted.puzzle.DNA_Puzzle;
	using PrefabEntity = Transcripted.ships.PrefabEntity;
	using Obstacle = Transcripted.ships.Obstacle;
	using ObstacleLarge = Transcripted.ships.ObstacleLarge;
	using BigBlob = Transcripted.ships.BigBlob;
	using ChasingBlob = Transcripted.ships.ChasingBlob;
	using Suicide = Transcripted.ships.Suicide;
	using OpponentShip = Transcripted.ships.OpponentShip;

	using Vector2 = UnityEngine.Vector2;
	using Vector3 = UnityEngine.Vector3;
	using Color = UnityEngine.Color;
	using RaycastHit = UnityEngine.RaycastHit;
	using Physics = UnityEngine.Physics;
	using GameObject = UnityEngine.GameObject;
	using Debug = UnityEngine.Debug;
	using Random = UnityEngine.Random;
	using FX = fxs.FX;


	public class Story11 : LevelRoundDefense {

		/// <summary>
		/// initShoot also adds each list to _opponentGroups, and updateScripting caps spawning by
		/// comparing its Count to the matching _max field.
		/// </summary>
		List<OpponentShip> bigBlobList;
		List<OpponentShip> chasingBlobList;
		List<OpponentShip> suicideList;

		public LootTable testLootTable = new LootTable(LootTableType.A);

		/// <summary>
		/// Caps on live opponents of each kind. _maxSuicide comes from the puzzle difficulty and
		/// the other two from the shoot difficulty. An unmatched setting leaves a cap at zero, and
		/// then updateScripting never spawns that kind.
		/// </summary>
		private int _maxChasing;
		private int _maxBigBlob;
		private int _maxSuicide;

		/// <summary>
		/// _waveNum grows by one after each full cycle of phases 1 to 4 and sets how fast chasing
		/// blobs arrive. _phaseCounter counts ticks inside the current phase and is reset to zero
		/// on each phase change.
		/// </summary>
		private int _waveNum;
		private int _phaseCounter;
		private int _currentPhase;

		/// <summary>
		/// Phase lengths in ticks, set in initShoot. The counter is incremented after the checks,
		/// so a phase entered from another starts at 1. Phase 2 then lasts six ticks (counter 1 to
		/// 6, leaving once it exceeds 5), and phase 4 lasts twenty-one.
		/// </summary>
		private int _phase1_duration;
		private int _phase2_duration;
		private int _phase3_duration;
		private int _phase4_duration;

		// dialog
		bool dialog_1_ok;
		/// <summary>
		/// Each flag lets its dialog pop only once per level.
		/// </summary>
		bool dialog_2_ok;
		bool dialog_3_ok;
		bool dialog_4_ok;
		bool dialog_5_ok;

		// cube
		protected DNA_Puzzle whiteDNA;
		/// <summary>
		/// updatePuzzle sets this when a white bead joins the chain, and checkWhiteCubeInChain
		/// reads it as the success condition.
		/// </summary>
		protected bool white_dna_has_collided_with_chain;
		/// <summary>
		/// When true, checkWhiteCubeGrabbed succeeds without the avatar holding a white cube.
		/// </summary>
		protected bool cancelWhiteCubeGrabbedGoal;
		/// <summary>
		/// Drives the white cube goal loop. At -1 the grab goal pops and the value becomes 0; the
		/// grab check sets 1. At 1 the shoot goal pops and the value becomes 2. The shoot check
		/// then sets 3 on success, or -1 on failure, which restarts the loop on the next tick.
		/// </summary>
		protected int goalStep = -1;



		public Story11() {
			_levelRadius = 900;
			_baseViewSize = new Vector2(900 * 2, 1012);
			_lvlName = "Story11";

			this.isPuzzleActive = true;
			this._path = new Path_Story11();
			this._spaceBetween = _path.spaceBetween;
			// fast train acceleration
			this._trainAcceleration = 0.5F;
			this.timeLeft = 240;

			// on effecue les calculs de paramètres en fonction de la difficulté
			switch(Main.ROOT.currentAvatarConfSet.puzzleDifficulty) {
				case DifficultySetting.EASY :
					this._maxColorValue = 3;
					this._completionDecrease = 0;
					this._billeUnitCompletion = 17;
					this._billeBonusCompletion = 0;
					this._trainMaxSpeed = 1; // default speed
					this._maxSuicide = 10;
					break;

				case DifficultySetting.MEDIUM :
					this._maxColorValue = 3;
					this._completionDecrease = 0;
					this._billeUnitCompletion = 21;
					this._billeBonusCompletion = 0;
					this._trainMaxSpeed = 1; // default speed
					this._maxSuicide = 15;
					break;

				case DifficultySetting.HARD :
					this._maxColorValue = 3;
					this._completionDecrease = 0;
					this._billeUnitCompletion = 25;
					this._billeBonusCompletion = 0;
					this._trainMaxSpeed = 1; // default speed
					this._maxSuicide = 10;
					break;
			}

			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty) {
				case DifficultySetting.EASY :
					this._maxChasing = 2;
					this._maxBigBlob = 10;
					break;

				case DifficultySetting.MEDIUM :
					this._maxChasing = 3;
					this._maxBigBlob = 10;
					break;

				case DifficultySetting.HARD :
					this._maxChasing = 4;
					this._maxBigBlob = 10;
					break;
			}

			this._powerUpNumKills = new int[]{5, 25, 50};

			this._hostilesDropRate = .8F;
			this._noComboDropRate = 0;// pas de drop si pas de combos
			this._noComboDropTable = TABLE_A;

			this.avatarStartPos = new Vector2(900, 900);
			this.setLightMap("Lightmaps/Light_story3"); // on set la lightmap
			_levelPlayList = SoundManager.chapter3PlayList;

			init();

			end_score_rewards = new int[] {4000, 4000, 4000, 4000, 7500};
		}

		protected override void initShoot() {
			base.initShoot();

			// decor
			Main.ROOT.bg.setPrefab("DecorStory11");

			// LISTE
			bigBlobList = new List<OpponentShip>();
			chasingBlobList = new List<OpponentShip>();
			suicideList = new List<OpponentShip>();

			_opponentGroups.Add(bigBlobList);
			_opponentGroups.Add(chasingBlobList);
			_opponentGroups.Add(suicideList);

			// The four large obstacles sit at the corners of the square spanned by 300 and 1500 on
			// both axes, each given a different diagonal rotation.
			var ob1 = spawnObstacle(new ObstacleLarge(), 1500, 300);
				ob1.rotation = 135;
				var ob2 = spawnObstacle(new ObstacleLarge(), 1500, 1500);
				ob2.rotation = 45;
				var ob3 = spawnObstacle(new ObstacleLarge(), 300, 300);
				ob3.rotation = -135;
				var ob4 = spawnObstacle(new ObstacleLarge(), 300, 1500);
				ob4.rotation = -45;

			_waveNum = 1;
			_currentPhase = 1;
			_phaseCounter = 0;

			_phase1_duration = 5;
			_phase2_duration = 5;
			_phase3_duration = 30;
			_phase4_duration = 20;
			
			// The level opens with ten big blobs, which already equals _maxBigBlob for every shoot
			// difficulty. Periodic big blob spawns therefore only begin once some of them are
			// destroyed.
			for (int i = 0; i < 10; ++i) {
				spawnOpponent(new BigBlob(null), bigBlobList, getValidSpawnAngle());
			}
		}

		/// <summary>
		/// A suicide kill always drops a DNA cube of the suicide's own colour, and this happens
		/// before the power-up check. Other kills drop nothing once _isPowerUpLoot is set.
		/// Otherwise, after passing hostilesDropRate, 5% become a TABLE_A pick-up and 95% a white
		/// cube. Every path returns null, since the drops are created directly through the pools.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed) {
			base.loot(p_opponentDestroyed);

			if (p_opponentDestroyed is Suicide) {

				DNA dna = dnaPool.create();

				DNA_Color p = ((Suicide) p_opponentDestroyed).dna_color;

				dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, p, 0,0);

				return null;
			}

			// on avait déjà dropé un powerup, on coupe là
			if (_isPowerUpLoot) { return null; }



			if (Random.value < hostilesDropRate) {

				if (Random.value < 0.05F) {

					PickUp pickUp = pickUpPool.create();
					pickUp.init(TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);

				}
				else {

					DNA dna = dnaPool.create();

					DNA_Color p = DNA_Color.WHITE;
					dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, p, 0,0);

				}
			}

			return null;
		}

		/// <summary>
		/// Picks a colour index from 1 to _maxColorValue, skipping entry 0 of DNA_Color_Array. With
		/// _maxColorValue 3 and a random value of 0.5, 0.5 × 0.9999 × 3 = 1.49985, which truncates
		/// to 1 and gives index 2. The 0.9999 factor keeps a random value of exactly 1 from
		/// reaching index 4.
		/// </summary>
		public override DNA_Puzzle zumaSpawn(DNA_Color p_forbiddenColor, bool p_spawnedAtOrign) {

			DNA_Color randomColor = (DNA_Color) DNA_Puzzle.DNA_Color_Array.GetValue((int) (UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);

			var bille = billePool.create();
			bille.init(randomColor, DNA_Effect.NONE, 0, 0);

			spawnedBilleNum++;

			return bille;
		}

		/// <summary>
		/// Goal callback for the grab step. On success it also sets goalStep to 1, so
		/// updateScripting pops the shoot goal on its next run.
		/// </summary>
		protected bool checkWhiteCubeGrabbed() {

			bool isVictory = cancelWhiteCubeGrabbedGoal || Main.ROOT.avatar.hasDNA && Main.ROOT.avatar.dnaColor == DNA_Color.WHITE;

			if (isVictory == false) {
				return false;
			}


			goalStep = 1;
			return true;
		}

		/// <summary>
		/// Goal callback for the shoot step. It reports failure (true, with goalStep reset to -1)
		/// only when the avatar holds no white cube, no white bead is flying and none has reached
		/// the chain. A white bead still in flight keeps the goal open.
		/// </summary>
		protected bool checkWhiteCubeInChain() {

			bool whiteDNAIsInTheWayToTheChain = false;

			foreach (DNA_Puzzle p in projectiles) {
				if (p.couleur == DNA_Color.WHITE) {
					whiteDNAIsInTheWayToTheChain = true;
				}
			}

			bool checkWhiteDNAFailure = !_avatar.hasDNA || (_avatar.hasDNA && _avatar.dnaColor != DNA_Color.WHITE);

			bool checkVictory = white_dna_has_collided_with_chain;

			if (checkWhiteDNAFailure && !whiteDNAIsInTheWayToTheChain && !checkVictory) {

				UnityEngine.Debug.Log("le dna white n'est plus en jeu ou a t il raté la chaine");
				goalStep = -1;
				return true;
			}

			if (checkVictory == false) {
				return false;
			}

			UnityEngine.Debug.Log("le dna est dans la chaine!!");
			goalStep = 3;
			return true;
		}

		/// <summary>
		/// Projectiles are walked from the last index down, so removing the current one does not
		/// shift the ones still to be visited.
		/// </summary>
		protected override void updatePuzzle() {

			Vector3 vector3Z = new Vector3(0, 0, 1);


			// Rails advance only while the puzzle is active and the level is not ending; flying
			// projectiles keep moving either way.
			if (isPuzzleActive && !_isEnding) {
				var railSize = _rails_array.Count;
				for (var i = 0; i < railSize; ++i) {
					var r = _rails_array[i];
					r.update();
				}
			}


			// on move les projectiles du Puzzle
			var projectilesSize = projectiles.Count;
			int j = projectilesSize-1;
			// boucle while de la mort qui tue
			while (j > -1) {
				var projectile = projectiles[j];

				// projectiles flying
				if (projectile.isProjectileFlying) {

					float oldX = projectile.x;
					float oldY = projectile.y;
					projectile.x += projectile.projectileXspeed;
					projectile.y += projectile.projectileYspeed;

					// blue DNA skill
					if (Main.ROOT.currentAvatarConfSet.skillLevels[SkillEnum.DNA_SHOOT_DAMAGES] > 0) {
						for (int i = 0; i < 2; ++i) {
							FX fx = fxPool.create();

							fx.init("FX_BlueSpark", projectile.x, projectile.y, UnityEngine.Random.value*2-1, UnityEngine.Random.value*2-1, UnityEngine.Random.value*2, 0.99F);
							fx.z = Main.fxAdditiveDepth;
						}
					}

					//Testons maintenant si on a rencontré une autre bille
					//dans le chemin.

					bool isWhiteDNABulle = projectile.couleur == DNA_Color.WHITE;
					// testZumaCollision runs for every flying bead, and a white bead reaching the
					// chain is what completes the shoot goal.
					bool isInTheChain = testZumaCollision(projectile, oldX, oldY, projectile.x, projectile.y);

					if (isInTheChain) {
						if (isWhiteDNABulle) {
							white_dna_has_collided_with_chain = true;
						}
					}
					// A bead put in the chain, or taken by an interceptor and pooled, no longer flies.
					if (!projectile.isProjectileFlying) {
						projectile = null;
					}

					// ON TESTE ICI SI LE PROJECTILES A ETE LANCE SUR UNE ENTITée
					// ON RAMASSE la liste des objets pouvant intéragire
					// avec l'entité
					if (projectile != null) {

						// Entities that do not collide with DNA projectiles are hidden from
						// raycasts for this test only, so the ray reports only what the bead can
						// hit. Both exits below restore them.
						var filtredEntities = new List<PrefabEntity>();
						foreach (var entity in prefabEntities) {
							if ((entity.collideWith & CollideType.DNA_PROJECTILE) == 0) {
								entity.ignoreRaycast = true;
								filtredEntities.Add(entity);
							}
						}

						GameObject gameObjectRef = null;
						// The ray starts at z -100 under the bead's position and points along +z,
						// collecting every collider it crosses.
						var collisionRayCasts = Physics.RaycastAll(new Vector3(projectile.clip.go.transform.position.x, projectile.clip.go.transform.position.y, -100), vector3Z);
						foreach (var collisionRayCast in collisionRayCasts) {

							gameObjectRef = collisionRayCast.collider.transform.root.gameObject;
							// if we hit an entity
							if ((gameObjectRef.layer & Main.collisionLayerMask) > 0) {

								// on lance les FX
								for (int z = 0; z < 10; ++z) {
									FX fx = fxPool.create();

									fx.init("FX_BlueSpark", projectile.x, projectile.y, UnityEngine.Random.value*2-1, UnityEngine.Random.value*2-1, UnityEngine.Random.value*2+2, 1);
									fx.z = Main.fxAdditiveDepth;
								}

								// suppresion du projectile
								billePool.dispose(projectile);
								projectiles.Remove(projectile);

								// on return completement, rien d'autre à faire pour ce projectile
								// on redonne ses collide aux différents objet de la liste
								foreach (var e in filtredEntities) {
									e.ignoreRaycast = false;
								}
								// This return ends the whole update for this call, so projectiles
								// at lower indices are not moved until the next call.
								return;
							}
						}

						foreach (var e in filtredEntities) {
							e.ignoreRaycast = false;
						}

					}


					// Si la bille arrive dans les limite du monde, on delete la bille
					if (projectile != null) {
						// A bead that leaves the rectangle from 0 to levelSize on either axis goes
						// back to the pool.
						if (projectile.x < 0 || projectile.x > levelSize.x || projectile.y < 0 || projectile.y > levelSize.y) {
							billePool.dispose(projectile);
							projectiles.Remove(projectile);
						}
					}

					// END OF PROJECTILE IS FLYING
				}

				--j;
			}
		}

		protected override void updateScripting() {
			base.updateScripting();

			// _timeTicksCount equals 1 on only one tick, so the chain defence goal is popped once,
			// with checkWin as its callback.
			if (_timeTicksCount == 1) {

				GoalManager.instance.popGoal("GOAL_DEFEND_CHAIN", checkWin);
			}

			if (goalStep == -1) {

				GoalManager.instance.popGoal("GOAL_GRAB_WHITE_CUBE", checkWhiteCubeGrabbed);
				goalStep = 0;
			}

			if (goalStep == 1) {

				GoalManager.instance.popGoal("GOAL_SHOOT_WHITE_CUBE", checkWhiteCubeInChain);
				goalStep = 2;
			}

			if (!dialog_1_ok) {
				Main.ROOT.communicationManager.pop("Story11_1", 1);
				dialog_1_ok = true;
			}

			// The float cast avoids integer division. With completion 51 and a target of 100 the
			// ratio is 0.51, past the 0.50 threshold, whereas integer division would give 0.
			if (!dialog_2_ok && (float) completion / LevelManager.completionTarget > 0.50) {
				Main.ROOT.communicationManager.pop("Story11_2", 1);
				dialog_2_ok = true;
			}

			if (!dialog_3_ok && (float) completion / LevelManager.completionTarget > 0.75) {
				Main.ROOT.communicationManager.pop("Story11_3", 1);
				dialog_3_ok = true;
			}

			// timeLeft starts at 240 in the constructor, so these two dialogs fire once it falls
			// to 60 and then to 30.
			if (!dialog_4_ok && timeLeft <= 60) {
				Main.ROOT.communicationManager.pop("Story11_4", 1);
				dialog_4_ok = true;
			}

			if (!dialog_5_ok && timeLeft <= 30) {
				Main.ROOT.communicationManager.pop("Story11_5", 1);
				dialog_5_ok = true;
			}


			// One big blob spawns every second tick while fewer than _maxBigBlob are alive.
			if (_timeTicksCount % 2 == 0 && bigBlobList.Count < _maxBigBlob) {
				spawnOpponent(new BigBlob(null), bigBlobList, getValidSpawnAngle());
			}


			// Chasing blobs appear from wave 2 onward and come faster with each wave. Wave 1
			// spawns none, wave 2 spawns one every fourth tick, wave 3 one every third tick, and
			// from wave 4 two every third tick.
			if (_waveNum >= 4) {
				if (_timeTicksCount % 3 == 0 && chasingBlobList.Count < _maxChasing) {

					spawnOpponent(new ChasingBlob(null), chasingBlobList, getValidSpawnAngle());
					spawnOpponent(new ChasingBlob(null), chasingBlobList, getValidSpawnAngle());
				}
			}
			else if (_waveNum == 3) {
				if (_timeTicksCount % 3 == 0 && chasingBlobList.Count < _maxChasing) {
					spawnOpponent(new ChasingBlob(null), chasingBlobList, getValidSpawnAngle());
				}
			}
			else if (_waveNum == 2) {
				if (_timeTicksCount % 4 == 0 && chasingBlobList.Count < _maxChasing) {
					spawnOpponent(new ChasingBlob(null), chasingBlobList, getValidSpawnAngle());
				}
			}

			// Phasing train speed

			if (_currentPhase == 1) {
				_rails_array[0].setMaxSpeed(20);

				if (_phaseCounter > _phase1_duration) {

					_currentPhase = 2;
					_phaseCounter = 0;
				}
			}
			else if (_currentPhase == 2) {
				_rails_array[0].setMaxSpeed(1);

				if (_phaseCounter > _phase2_duration) {
					_currentPhase = 3;
					_phaseCounter = 0;
				}
			}
			else if (_currentPhase == 3) {

				if (_phaseCounter < _phase3_duration) {
					if (_timeTicksCount % 3 == 0 && suicideList.Count < _maxSuicide) {
						// Uses the same colour pick as zumaSpawn, so suicides carry colours 1 to
						// _maxColorValue, and loot drops a cube of that colour when one is killed.
						var randomColor = (DNA_Color) DNA_Puzzle.DNA_Color_Array.GetValue((int) (UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
						// Random.Range with int arguments excludes the upper bound, giving an
						// angle from -10 to 9.
						spawnOpponent(new Suicide(randomColor, null), suicideList, UnityEngine.Random.Range(-10, 10));
					}
				}
				else {

					_currentPhase = 4;
					_phaseCounter = 0;
				}
			}
			else if (_currentPhase == 4) {


				if (_phaseCounter > _phase4_duration) {
					_currentPhase = 1;
					_phaseCounter = 0;
					++_waveNum;
				}
			}

			++_phaseCounter;

			// A sat mob spawns every 60 ticks, independent of the phase.
			if (_timeTicksCount % 60 == 0) {
				spawnSatMob(getValidSpawnAngle());
			}

		}

		/// <summary>
		/// Returns an int from one of two bands with equal chance: 250 to 289 or 70 to 109, since
		/// the int form of Random.Range excludes its upper bound.
		/// </summary>
		private int getValidSpawnAngle() {

			int angle = 0;

			if (Random.value > 0.5F) {
				angle = Random.Range(250, 290);
			}
			else {
				angle = Random.Range(70, 110);
			}

			return angle;
		}

		/// <summary>
		/// After base.clear the three lists are dropped, so initShoot has to recreate them before
		/// updateScripting reads their counts again.
		/// </summary>
		public override void clear() {
			base.clear();
			this.bigBlobList = null;
			this.chasingBlobList = null;
			this.suicideList = null;
		}
	}

}
