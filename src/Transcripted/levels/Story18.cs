/*
 * Sets up and runs a level round that pairs the puzzle path with a blob shooter. The constructor
 * picks puzzle values and per-type enemy caps from the two difficulty settings, then calls init().
 * initShoot builds one opponent list per enemy type, registers each in _opponentGroups and seeds
 * the arena. updateScripting then adds enemies on tick intervals and completion thresholds, each
 * within its type's cap. Kills feed loot, which drops DNA beads or pickups, and a destroyed sack
 * blob splits into three mitosis blobs. The lists are shared by the spawn helpers and are nulled
 * by clear, so spawning needs initShoot to have run since the last clear.
 */
namespace Transcripted.levels {
	using ZentaLix.DataS;
	using ZentaLix.Display;
	using System.Collections.Generic;
	using Transcripted.bullets;
	using Transcripted.config;
	using Transcripted.puzzle;
	using Transcripted.pickUps;
	using Transcripted.ships;
	using UnityEngine;

	public class Story18 : LevelRound {
		/*-------------
		 * -- PROPS --
		 * -----------*/
		//- BIGBLOB -
		private List<OpponentShip> bigBlobList;
		//- CHASING BLOB -
		private List<OpponentShip> chasingBlobList;
		//- ONE EYE -
		private List<OpponentShip> oneEyeBlobList;
		//- COWARD -
		private List<OpponentShip> cowardBlobList;
		//- SACK BLOB -
		private List<OpponentShip> sackBlobList;
		//- MITOSIS -
		private List<OpponentShip> mitosisList;
		//- TOXIC BLOB -
		private List<OpponentShip> toxicBlobList;
		//- TOXIC SHOOTER -
		private List<OpponentShip> toxicShooterList;
		//- ENZYME -
		private List<OpponentShip> enzymeList;
		//- TURRET -
		private List<OpponentShip> turretList;
		//- STICKY BLOB -
		private List<OpponentShip> stickyBlobList;

		//PUZZLE
		private int _maxBigBlob;
		/// <summary>
		/// These caps are set only by the shootDifficulty switch; a setting outside EASY, MEDIUM
		/// and HARD leaves them at 0, which blocks every capped spawn of that type.
		/// </summary>
		private int _maxChasing;
		private int _maxOneEye;
		private int _maxCoward;
		private int _maxSackBlob;
		private int _maxMitosis;
		private int _maxToxicShooter;
		private int _maxToxicBlob;
		private int _maxSticky;
		/// <summary>
		/// _enzymeDelayDuration is how many scripting ticks must pass after the enzyme dies before
		/// another may appear; _enzymeDelayCounter counts that wait down, and _isEnzymeAlive
		/// records that one was spawned so its death can be noticed.
		/// </summary>
		private int _enzymeDelayDuration;
		private int _enzymeDelayCounter;
		private bool _isEnzymeAlive;

		//- TEST DROP RATE -
		public LootTable testLootTable = new LootTable(LootTableType.A);

		//-----------------------
		//-- GETTERS / SETTERS --
		//-----------------------

		/*---------------
		 * -- METHODS --
		 * -------------*/
		public Story18() {
			_levelRadius = 900.0f;
			_baseViewSize = new Vector2(1600, 900);
			_lvlName = "Story18";
			isPuzzleActive = true;
			isLevelTimed = false;
			_path = new Path_Story18();
			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 1.0f;
			// Puzzle values depend only on puzzleDifficulty; this switch also picks the enzyme
			// respawn delay of 5, 7 or 10 ticks.
			switch(Main.ROOT.currentAvatarConfSet.puzzleDifficulty) {
				case DifficultySetting.EASY:
					//PUZZLE
					_trainMaxSpeed = 2;
					_maxColorValue = 4;
					_completionDecrease = 0.0f;
					_billeUnitCompletion = 14;
					_billeBonusCompletion = 125;
					_enzymeDelayDuration = 5;
					break;

				case DifficultySetting.MEDIUM:
					//PUZZLE
					_trainMaxSpeed = 3;
					_maxColorValue = 4;
					_completionDecrease = 0.01f;
					_billeUnitCompletion = 11;
					_billeBonusCompletion = 125;
					_enzymeDelayDuration = 7;
					break;

				case DifficultySetting.HARD:
					//PUZZLE
					_trainMaxSpeed = 4;
					_maxColorValue = 5;
					_completionDecrease = 0.02f;
					_billeUnitCompletion = 8;
					_billeBonusCompletion = 125;
					_enzymeDelayDuration = 10;
					break;
			}
			// Enemy caps depend only on shootDifficulty. _maxSticky is 0 on EASY, so sticky blobs
			// never spawn there, and _maxBigBlob is 20 on every setting.
			switch(Main.ROOT.currentAvatarConfSet.shootDifficulty) {
				case DifficultySetting.EASY:
					_maxToxicShooter	= 2;
					_maxSticky			= 0;
					//SHOOT
					_maxOneEye			= 2;
					_maxCoward			= 2;
					_maxToxicShooter	= 2;
					_maxChasing			= 3;
					_maxMitosis			= 1;
					_maxBigBlob			= 20;
					_maxToxicBlob		= 4;
					_maxSackBlob		= 2;
					break;

				case DifficultySetting.MEDIUM:
					_maxToxicShooter	= 3;
					_maxSticky			= 1;
					//SHOOT
					_maxOneEye			= 3;
					_maxCoward			= 3;
					_maxToxicShooter	= 3;
					_maxChasing			= 5;
					_maxMitosis			= 2;
					_maxBigBlob			= 20;
					_maxToxicBlob		= 6;
					_maxSackBlob		= 3;
					break;

				case DifficultySetting.HARD:
					_maxToxicShooter	= 5;
					_maxSticky			= 2;
					//SHOOT
					_maxOneEye			= 4;
					_maxCoward			= 4;
					_maxToxicShooter	= 4;
					_maxChasing			= 7;
					_maxMitosis			= 5;
					_maxBigBlob			= 20;
					_maxToxicBlob		= 8;
					_maxSackBlob		= 5;
					break;
			}
			_powerUpNumKills			= new int[4]{5, 25, 50, 75};
			//-- DROP --
			_hostilesDropRate		= 0.8f;
			_noComboDropRate		= 0.0f;
			_noComboDropTable		= LevelManager.TABLE_A;

			// All values above are assigned before init() runs; end_score_rewards is set only
			// after it.
			avatarStartPos = new Vector2(600, 600);
			setLightMap("Lightmaps/Light_story3");
			_levelPlayList			= SoundManager.chapter4PlayList3;
			_enzymeDelayCounter		= 0;
			_isEnzymeAlive			= false;
			init();
			end_score_rewards = new int[5]{5000, 5000, 5000, 5000, 7500};
		}

		protected override void initShoot() {
            base.initShoot();//init here bg, list, path
			Main.ROOT.bg.setPrefab("DecorStory18");
			// Each new list is also added to _opponentGroups, which base.initShoot prepares, so
			// that call has to come first.
			bigBlobList			= new List<OpponentShip>();
			chasingBlobList		= new List<OpponentShip>();
			enzymeList			= new List<OpponentShip>();
			oneEyeBlobList		= new List<OpponentShip>();
			toxicShooterList	= new List<OpponentShip>();
			turretList			= new List<OpponentShip>();
			toxicBlobList		= new List<OpponentShip>();
			cowardBlobList		= new List<OpponentShip>();
			sackBlobList		= new List<OpponentShip>();
			mitosisList			= new List<OpponentShip>();
			stickyBlobList		= new List<OpponentShip>();

			_opponentGroups.Add(bigBlobList);
			_opponentGroups.Add(chasingBlobList);
			_opponentGroups.Add(oneEyeBlobList);
			_opponentGroups.Add(cowardBlobList);
			_opponentGroups.Add(sackBlobList);
			_opponentGroups.Add(mitosisList);
			_opponentGroups.Add(enzymeList);
			_opponentGroups.Add(toxicShooterList);
			_opponentGroups.Add(turretList);
			_opponentGroups.Add(toxicBlobList);
			_opponentGroups.Add(stickyBlobList);
			int i;
			// Seeds 15 big blobs through the capped helper; since _maxBigBlob is 20 on every
			// difficulty, all 15 are created.
			for(i = 0;i < 15; i++){
				spawnBigBlob();
			}
			toxinRedPool = new Pool<SplashToxinRed>(10, 10);
			// A single laser turret at (800, 900) in its own list; the scripting never adds
			// another.
			spawnOpponent(new TurretLaser(100, 150, -1.5707964f, false, 6.2831855f, 0.01f, false), turretList, 800, 900);
		}

		/// <summary>
		/// base.loot always runs first and sets _isPowerUpLoot; when it is set nothing else drops.
		/// Otherwise, with probability hostilesDropRate, 5% of drops are a pickup drawn from table
		/// A and the rest are DNA beads. Drops come from pools and are placed at the kill position,
		/// so the method returns null in every case.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed) {
			base.loot(p_opponentDestroyed);
			if(_isPowerUpLoot)return null;
			if(Random.value < hostilesDropRate) {
				if(Random.value < 0.05f) {
					PickUp pickup = pickUpPool.create();
					pickup.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y); 
				} else {
					DNA dna = dnaPool.create();
					// The color index runs from 1 to _maxColorValue and skips index 0. With
					// _maxColorValue 4, Random.value in [0, 1] times 0.9999 times 4 lies in [0,
					// 3.9996], which truncates to 0–3, and +1 gives 1–4; the 0.9999 keeps
					// Random.value == 1 from reaching index 5.
					DNA_Color color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(Random.value * 0.9999f * _maxColorValue) + 1);
					dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, color);
				}
			}
			return null;
		}

		/// <summary>
		/// A queued next_DNA_Effect is used once and then cleared. With nothing queued, every bead
		/// whose spawnedBilleNum is a multiple of 30 (0, 30, 60 …) is TOXIC, and any other bead has
		/// a 1% chance of being UNSTABLE.
		/// </summary>
		public override DNA_Effect zumaSpawnEffect() {
			DNA_Effect effect = next_DNA_Effect;
			next_DNA_Effect = DNA_Effect.NONE;
			if(effect == DNA_Effect.NONE) {
				if(spawnedBilleNum % 30 == 0) {
					effect = DNA_Effect.TOXIC;
				} else if(Random.value < 0.01f){
					effect = DNA_Effect.UNSTABLE;
				}
			}
			return effect;
		}

		public override void update() {
			base.update();
		}

		//(override)
		protected override void updateScripting() {
			base.updateScripting();

			// Every 2nd tick this tries one toxic blob and one big blob, each only while below its
			// cap.
			if(this._timeTicksCount % 2 == 0) {
				spawnToxicBlob();
				spawnBigBlob();
			}

			if(completion / LevelManager.completionTarget > 0.25f && this._timeTicksCount % 5 == 0) {
				spawnChasingBlob();
			}

			if(this._timeTicksCount % 10 == 0) {
				spawnToxicShooter();
			}

			// Sticky blobs start once half the target is reached, on every 30th tick; on EASY the
			// cap of 0 stops them.
			if(completion / LevelManager.completionTarget > 0.5f && this._timeTicksCount % 30 == 0) {
				spawnStickyBlob();
			}

			// The counter is lowered before the death check, so a fresh delay is not shortened on
			// the tick it is set. With a delay of 5: a death seen at tick t sets the counter to 5,
			// ticks t+1 to t+5 bring it to 0, and the new enzyme spawns on tick t+5.
			if(this._enzymeDelayCounter > 0)this._enzymeDelayCounter--;
			if(this._isEnzymeAlive && this.enzymeList.Count == 0){
				this._isEnzymeAlive = false;
				this._enzymeDelayCounter = this._enzymeDelayDuration;
			}
			// A spawn needs tick > 5, an empty enzyme list and a finished delay; the first enzyme
			// waits only on the tick rule, because the counter starts at 0.
			if(this._timeTicksCount > 5 && this.enzymeList.Count == 0 && this._enzymeDelayCounter == 0){
				this.spawnOpponent(new Enzyme(1, 7999, 8, false), enzymeList, 900, 900);
				this._isEnzymeAlive = true;
			}
			// Every 60th tick adds one satellite mob at a random integer from 0 to 359.
			if(this._timeTicksCount % 60 == 0) {
				spawnSatMob(Random.Range(0, 360));
			}
		}

		//(override)
		public override void clear() {
			// The lists are dropped after base.clear; updateScripting and the spawn helpers
			// dereference them, so they must not run again until initShoot rebuilds the lists.
			base.clear();
			bigBlobList				= null;
			chasingBlobList			= null;
			enzymeList				= null;
			oneEyeBlobList			= null;
			toxicShooterList		= null;
			turretList				= null;
			toxicBlobList			= null;
			cowardBlobList			= null;
			sackBlobList			= null;
			mitosisList				= null;
			stickyBlobList			= null;
		}

		//- SPAWN HELPERS -
		private void spawnBigBlob() {
			if(bigBlobList.Count < _maxBigBlob) {
				spawnOpponent(new BigBlob(), bigBlobList, (int)(Random.value * 360f));
			}
		}

		private void spawnChasingBlob(){
			if(chasingBlobList.Count < _maxChasing) {
				spawnOpponent(new ChasingBlob(), chasingBlobList, (int)(Random.value * 360f));
			}
		}

		private void spawnOneEyeBlob(){
			if(oneEyeBlobList.Count < _maxOneEye) {
				spawnOpponent(new OneEyeBlob(), oneEyeBlobList, (int)(Random.value * 360f));
			}
		}

		private void spawnCowardBlob(){
			if(cowardBlobList.Count < _maxCoward) {
				spawnOpponent(new CowardBlob(), cowardBlobList, (int)(Random.value * 360f));
			}
		}

		private void spawnSackBlob(){
			if(sackBlobList.Count < _maxSackBlob) {
				spawnOpponent(new SackBlob(), sackBlobList, (int)(Random.value * 360f));
			}
		}

		private void spawnMitosis(float p_x, float p_y){
			if (mitosisList.Count < _maxMitosis) {
				spawnOpponent(new MitosisBlob(null, 666, 666), mitosisList, p_x, p_y);
			}
		}

		private void spawnToxicShooter(){
			if (toxicShooterList.Count < _maxToxicShooter) {
				spawnOpponent(new ToxicShooter(), toxicShooterList, (int)(Random.value * 360f));
			}
		}

		private void spawnToxicBlob(){
			if (toxicBlobList.Count < _maxToxicBlob) {
				spawnOpponent(new ToxicBlob(), toxicBlobList, (int)(Random.value * 360f));
			}
		}

		private void spawnStickyBlob(){
			if (stickyBlobList.Count < _maxSticky) {
				spawnOpponent(new StickyBlob(), stickyBlobList, (int)(Random.value * 360f));
			}
		}

		/// <summary>
		/// A destroyed sack blob is replaced by three mitosis blobs offset by (+20, +10), (-20,
		/// +10) and (0, -20) from its position. Each blob's constructor values carry the same signs
		/// as its offset. These calls go straight to spawnOpponent, so _maxMitosis does not limit
		/// them.
		/// </summary>
		protected override void onSackDestroyed(OpponentShip p_opponentDestroyed) {
			spawnOpponent(new MitosisBlob(null, 9, 9), mitosisList, p_opponentDestroyed.x + 20, p_opponentDestroyed.y + 10);
			spawnOpponent(new MitosisBlob(null, -9, 9), mitosisList, p_opponentDestroyed.x - 20, p_opponentDestroyed.y + 10);
			spawnOpponent(new MitosisBlob(null, 0, -12), mitosisList, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
		}

	}
}
