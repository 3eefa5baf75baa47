/*
 * Runs one level round that combines a bead-train puzzle with waves of enemies. The constructor
 * sets the level's size, path and light map, then applies puzzle tuning by puzzle difficulty and
 * per-enemy caps by shoot difficulty, and calls init last. initShoot builds one list per enemy
 * kind, registers the lists in _opponentGroups, and places the starting blobs, an obstacle and
 * three laser turrets. On each scripting step, updateScripting picks spawns from the tick count
 * and the completion ratio, and each spawn helper checks its list against its cap. The enzyme
 * respawns only after a cooldown once it is gone. loot and zumaSpawnEffect choose drops and bead
 * effects, and clear drops the lists.
 */
using ZentaLix.DataS;
using System.Collections.Generic;
using Transcripted.bullets;
using Transcripted.config;
using Transcripted.levels;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.ships;
using UnityEngine;
namespace Transcripted.levels {
	public class Story22 : LevelRound {
		
		// LISTS
		private List<OpponentShip> bigBlobList;
		/// <summary>
		/// Each list holds one enemy kind; the matching spawn helper compares its Count with the
		/// cap below.
		/// </summary>
		private List<OpponentShip> chasingBlobList;
		private List<OpponentShip> oneEyeBlobList;
		private List<OpponentShip> cowardBlobList;
		private List<OpponentShip> sackBlobList;
		private List<OpponentShip> mitosisList;
		private List<OpponentShip> toxicBlobList;
		private List<OpponentShip> toxicShooterList;
		private List<OpponentShip> enzymeList;
		private List<OpponentShip> turretList;
		private List<OpponentShip> stickyBlobList;
		private List<OpponentShip> dartList;
		private List<OpponentShip> crystalList;
		private List<OpponentShip> superShooterlList;
		// END LISTS
		
		
		// MAX LEVELS
		private int _maxBigBlob;
		/// <summary>
		/// Caps on live enemies per kind, set by shoot difficulty in the constructor.
		/// </summary>
		private int _maxChasing;
		private int _maxOneEye;
		private int _maxCoward;
		private int _maxSackBlob;
		private int _maxMitosis;
		private int _maxToxicShooter;
		private int _maxToxicBlob;
		private int _maxSticky;
		private int _maxDart;
		private int _maxCrystal;
		private int _maxSuperShooter;
		// END MAX LEVELS
		
		private int _enzymeDelayDuration;
		/// <summary>
		/// The delay is counted in scripting steps. _isEnzymeAlive records that an enzyme was
		/// spawned, so its disappearance is noticed once and starts the countdown.
		/// </summary>
		private int _enzymeDelayCounter;
		private bool _isEnzymeAlive;
		
		public LootTable testLootTable = new LootTable(LootTableType.A);
		
		public Story22() :   base() {
			_levelRadius = 800;
			_baseViewSize = new Vector2(1600, 900);
			_lvlName = "Story22";
			
			isPuzzleActive = true;
			isLevelTimed = false;
			_path = new Path_Story22();
			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 1f;
			// The switch has no default, so a value not listed leaves these fields as they were.
			DifficultySetting puzzleDiff = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;
			switch (puzzleDiff){
				case DifficultySetting.EASY:
					_trainMaxSpeed = 3;
					_maxColorValue = 4;
					_completionDecrease = 0;
					
					// Harder settings give less completion per bead (11, 9, 7) and a longer enzyme
					// cooldown (5, 7, 10).
					_billeUnitCompletion = 11;
					_billeBonusCompletion = 125;
					_enzymeDelayDuration = 5;
					break;
				case  DifficultySetting.MEDIUM:
					_trainMaxSpeed = 4;
					_maxColorValue = 5;
					_completionDecrease = (float)0.01;
					
					_billeUnitCompletion = 9;
					_billeBonusCompletion = 110;
					_enzymeDelayDuration = 7;
					break;
				case  DifficultySetting.HARD:
					_trainMaxSpeed = 5;
					_maxColorValue = 5;
					_completionDecrease = (float)0.02;
					
					_billeUnitCompletion = 7;
					_billeBonusCompletion = 100;
					_enzymeDelayDuration = 10;
					break;
			}
			
			DifficultySetting shootDiff = Main.ROOT.currentAvatarConfSet.shootDifficulty;
			switch (shootDiff){
				case  DifficultySetting.EASY:
					_maxToxicShooter = 2;
					_maxSticky = 0;
					_maxOneEye = 2;
					_maxCoward = 2;
					_maxToxicShooter = 2;
					_maxChasing = 3;
					_maxMitosis = 1;
					_maxBigBlob = 10;
					_maxToxicBlob = 3;
					_maxSackBlob = 2;
					_maxDart = 6;
					_maxCrystal = 3;
					_maxSuperShooter = 2;
					break;
				case  DifficultySetting.MEDIUM:
					_maxToxicShooter = 3;
					_maxSticky = 1;
					_maxOneEye = 3;
					_maxCoward = 3;
					_maxToxicShooter = 3;
					_maxChasing = 4;
					_maxMitosis = 2;
					_maxBigBlob = 10;
					_maxToxicBlob = 5;
					_maxSackBlob = 3;
					_maxDart = 9;
					_maxCrystal = 5;
					_maxSuperShooter = 3;
					break;
				case  DifficultySetting.HARD:
					_maxToxicShooter = 5;
					_maxSticky = 2;
					_maxOneEye = 5;
					_maxCoward = 5;
					_maxToxicShooter = 4;
					_maxChasing = 5;
					_maxMitosis = 5;
					_maxBigBlob = 10;
					_maxToxicBlob = 6;
					_maxSackBlob = 5;
					_maxDart = 12;
					_maxCrystal = 8;
					_maxSuperShooter = 4;
					break;
			}
			
			// Kill counts used as power-up thresholds by the base class.
			_powerUpNumKills = new int[]{5,25,50,75};
			_hostilesDropRate = (float)0.8;
			_noComboDropRate = 0;
			_noComboDropTable = LevelManager.TABLE_A;
			
			avatarStartPos = new Vector2(600, 600);
			
			setLightMap("Lightmaps/Light_story3");
			_levelPlayList = SoundManager.chapter5PlayList;
			
			_enzymeDelayCounter = 0;
			_isEnzymeAlive = false;
			
			// init runs after every setting above is in place.
			init();
			
			end_score_rewards = new int[]{7500,7500,7500,7500,10000};
		}
		
		
		protected override void initShoot() {
			base.initShoot();
			Main.ROOT.bg.setPrefab("DecorStory22");
			
			// The lists are created here, so the spawn helpers and updateScripting need initShoot
			// to have run first.
			bigBlobList = new List<OpponentShip>();
			chasingBlobList = new List<OpponentShip>();
			enzymeList = new List<OpponentShip>();
			oneEyeBlobList = new List<OpponentShip>();
			toxicShooterList = new List<OpponentShip>();
			turretList = new List<OpponentShip>();
			toxicBlobList = new List<OpponentShip>();
			cowardBlobList = new List<OpponentShip>();
			sackBlobList = new List<OpponentShip>();
			mitosisList = new List<OpponentShip>();
			stickyBlobList = new List<OpponentShip>();
			dartList = new List<OpponentShip>();
			crystalList = new List<OpponentShip>();
			superShooterlList = new List<OpponentShip>();
			
			// The same list objects are added, so the base class and the helpers here work on
			// shared lists.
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
			_opponentGroups.Add(dartList);
			_opponentGroups.Add(crystalList);
			_opponentGroups.Add(superShooterlList);
			
			
			int i;
			// There are 15 calls, but each one is gated by _maxBigBlob, which is 10 on every
			// setting.
			for ( i = 0;  i < 15; i++) {
				spawnBigBlob();
			}
			toxinRedPool = new Pool<SplashToxinRed>(10, 10);
			
			Obstacle _obstacle = spawnObstacle(new ObstacleLarge(), 820, 70);
			_obstacle.rotation = 180;
			
			// The turrets differ only in position and in the first angle and flag: -5π/6 (-150°)
			// or -π/6 (-30°). All use 2π/3 (120°) for the later angle argument.
			spawnOpponent(new TurretLaser(100,150,- (float)System.Math.PI*5/6, true, (float)System.Math.PI*2/3,0.006f, true), turretList, 800, 730);
			spawnOpponent(new TurretLaser(100,150,- (float)System.Math.PI*5/6, false, (float)System.Math.PI*2/3, 0.006f,true), turretList, 720, 870);
			spawnOpponent(new TurretLaser(100,150,- (float)System.Math.PI/6, true, (float)System.Math.PI*2/3, 0.006f,true), turretList, 870, 890);
			
		}
		

		/// <summary>
		/// Always returns null; any drop is created through the pools. When the base sets
		/// _isPowerUpLoot, nothing else drops. Otherwise, with probability hostilesDropRate, a
		/// table-A pickup drops 5% of the time and a DNA bead the rest.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed) {
			base.loot(p_opponentDestroyed);
			if (_isPowerUpLoot) {
				return null;
			}
			if (Random.value < hostilesDropRate) {
				if (Random.value < 0.05f) {
					PickUp newPickUp = pickUpPool.create();
					newPickUp.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
				}else{
					DNA newDNA = dnaPool.create();
					// Math.floor(value × 0.9999 × max) + 1 gives an index from 1 to _maxColorValue
					// and skips index 0; the 0.9999 keeps a value of 1 from reaching max + 1. For
					// example, 0.6 with max 5 gives 2.9997, so 2 + 1 = 3.
					DNA_Color color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(Random.value * 0.9999f * _maxColorValue) + 1);

					newDNA.init(p_opponentDestroyed.x, p_opponentDestroyed.y, color, 0,0);
				}
			}
			return null;
		}
		
		
		/// <summary>
		/// A queued next_DNA_Effect wins and is consumed. Otherwise, each bead count divisible by
		/// 40 (0 included) is TOXIC, and other beads are UNSTABLE with 1% odds.
		/// </summary>
		public override DNA_Effect zumaSpawnEffect()
		{
			DNA_Effect effect = next_DNA_Effect;
			next_DNA_Effect = DNA_Effect.NONE;
			if (effect == DNA_Effect.NONE) {
				if(spawnedBilleNum%40 == 0) {
					effect = DNA_Effect.TOXIC;
				}else if(Random.value < 0.01f) {
					effect = DNA_Effect.UNSTABLE;
				}
			}
			return effect;
		}
		
		public override void update() {
			base.update();
		}
		protected override void updateScripting() {
			base.updateScripting();
			if (_timeTicksCount % 3 == 0){
				spawnBigBlob();
			}
			if (_timeTicksCount % 10 == 0){
				// The completion ratio picks the wave: above 0.6 super shooters, above 0.3 coward
				// blobs, otherwise one-eye blobs. For example, a ratio of 0.5 adds a coward blob
				// every 10 ticks.
				if (completion / LevelManager.completionTarget > 0.6f){
					spawnSuperShooter();
				}else if (completion / LevelManager.completionTarget > 0.3f){
					spawnCowardBlob();
				}else{
					spawnOneEyeBlob();
				}
			}
			// Above 0.75, chasing and sticky blobs are added; on EASY the sticky cap is 0, so none
			// appear.
			if (completion / LevelManager.completionTarget > 0.75f) {
				if (_timeTicksCount % 6 == 0){
					spawnChasingBlob();
				}
				if(_timeTicksCount % 10 == 0) {
					spawnStickyBlob();
				}
			}
			if (_timeTicksCount % 5 == 0){
				spawnDart();
			}
			
			// The decrement runs before the death check. On MEDIUM, a death seen at tick t sets
			// the counter to 7, it reaches 0 at t+7, and the enzyme respawns on that same step.
			if (_enzymeDelayCounter > 0){
				_enzymeDelayCounter--;
			}
			if (_isEnzymeAlive && enzymeList.Count == 0){
				_isEnzymeAlive = false;
				_enzymeDelayCounter = _enzymeDelayDuration;
			}
			if (_timeTicksCount > 5 && enzymeList.Count == 0 && _enzymeDelayCounter == 0) {
				spawnOpponent(new Enzyme(1, 9999, 8, false), enzymeList, 900, 900);
				_isEnzymeAlive = true;
			}
			
			// A satellite mob joins every 60 ticks at a random valid angle.
			if(_timeTicksCount %60 == 0) {
				spawnSatMob(getValidAngle());
			}
		}
		
		/// <summary>
		/// After this the spawn helpers cannot run until initShoot creates the lists again.
		/// </summary>
		public override void clear() {
			base.clear();
			bigBlobList = null;
			chasingBlobList = null;
			enzymeList = null;
			oneEyeBlobList = null;
			toxicShooterList = null;
			turretList = null;
			toxicBlobList = null;
			cowardBlobList = null; 
			sackBlobList = null;
			mitosisList = null;
			stickyBlobList = null;
			superShooterlList = null;
			dartList = null;
			crystalList = null;
		}
		/// <summary>
		/// An integer from 120 to 420, truncated; 420 appears only when Random.value is exactly 1.
		/// </summary>
		private int getValidAngle()
		{
			return (int) (Random.value*300+120);
		}
		private void spawnBigBlob() {
			if (bigBlobList.Count < _maxBigBlob) {
				spawnOpponent(new BigBlob(null), bigBlobList, getValidAngle());
			}
		}
		private void spawnChasingBlob() {
			if (chasingBlobList.Count < _maxChasing) {
				spawnOpponent(new ChasingBlob(null), chasingBlobList, getValidAngle());
			}
		}
		private void spawnOneEyeBlob()
		{
			if (oneEyeBlobList.Count < _maxOneEye){
				spawnOpponent(new OneEyeBlob(null), oneEyeBlobList, getValidAngle());
			}
		}
		private void spawnCowardBlob()
		{
			if (cowardBlobList.Count < _maxCoward) {
				spawnOpponent(new CowardBlob(), cowardBlobList, getValidAngle());
			}
		}
		private void spawnSackBlob()
		{
			if ( sackBlobList.Count < _maxSackBlob) {
				spawnOpponent(new SackBlob(null), sackBlobList, getValidAngle());
			}
		}
		private void spawnMitosis(float p_x, float p_y) {
			if( mitosisList.Count < _maxMitosis) {
				spawnOpponent(new MitosisBlob(null, 666,666), mitosisList, p_x, p_y);
			}
		}
		private void spawnToxicShooter()
		{
			if (toxicShooterList.Count < _maxToxicShooter) {
				spawnOpponent(new ToxicShooter(null), toxicShooterList, getValidAngle());
			}
		}
		private void spawnToxicBlob() {
			if (toxicBlobList.Count < _maxToxicBlob) {
				spawnOpponent(new ToxicBlob(null), toxicBlobList, getValidAngle());
			}
		}
		private void spawnDart()
		{
			if (dartList.Count < _maxDart) {
				spawnOpponent(new Dart(null), dartList, getValidAngle());
			}
		}
		private void spawnSuperShooter() {
			if (superShooterlList.Count < _maxSuperShooter) {
				spawnOpponent(new SuperShooter(null), superShooterlList, getValidAngle());
			}
		}
		private void spawnStickyBlob() {
			if (stickyBlobList.Count < _maxSticky) {
				spawnOpponent(new StickyBlob(null), stickyBlobList, getValidAngle());
			}
		}
		/// <summary>
		/// Three mitosis blobs spread around the destroyed sack. They use spawnOpponent directly,
		/// so _maxMitosis does not limit them.
		/// </summary>
		protected override void onSackDestroyed(OpponentShip p_opponentDestroyed)
		{
			spawnOpponent(new MitosisBlob(null, 9,9), mitosisList, p_opponentDestroyed.x+20, p_opponentDestroyed.y + 10);
			spawnOpponent(new MitosisBlob(null, -9,9), mitosisList, p_opponentDestroyed.x-20, p_opponentDestroyed.y + 10);
			spawnOpponent(new MitosisBlob(null, 0,-12), mitosisList, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
		}
		
	}
}
