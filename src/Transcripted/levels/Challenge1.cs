/*
 * Runs an untimed challenge level in a round arena. The constructor sets the arena, train, drop
 * and spawn parameters, calls init(), reads this level's configuration, and registers threat
 * triggers whose callback moves the level to a new difficulty tier through setThreatLevel.
 * initShoot creates and registers one list per enemy kind and seeds big blobs; updateScripting
 * then refills three of those kinds on their periods up to their caps. Filling the completion bar
 * awards score and empties the bar. checkWin turns true when the avatar's HP is zero, and
 * updateEndScripting then shows the game-over popup and fades to the score screen.
 */
namespace Transcripted.levels {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using ZentaLix.Display;
	using Transcripted.config;
	using Transcripted.fxs;
	using Transcripted.gui;
	using Transcripted.ships;
	using Transcripted.pickUps;
	using Transcripted.puzzle;

	public class Challenge1: LevelRound, IChallengeLevel {
		public Challenge1() {
			// Initialization of variables
			_levelRadius = 800;
			_baseViewSize = new Vector2(1600, 900);
			_lvlName = "Challenge1";
			
			// Game mechanics
			isPuzzleActive = true;
			isLevelTimed = false;
			
			// Physics
			_path = new Path_Story4();
			_spaceBetween = _path.spaceBetween;
			_trainAcceleration = 0.1f;
			// Tier 0 is the only case that sets every period and completion field; later tiers
			// overwrite just a subset. This call therefore supplies the values they leave in
			// place, including nonzero periods, since updateScripting divides by them.
			setThreatLevel(0);
			
			// Progression drop mechanism
			_powerUpNumKills = new int[] { 10, 50, 100 };
			
			// Hostiles drop
			_hostilesDropRate = 0.8f;

			// No combo drop
			_noComboDropRate = 0;
			_noComboDropTable = LevelManager.TABLE_A;

			// Start position
			avatarStartPos = new Vector2(700, 100);
			
			setLightMap("Lightmaps/Light_story3");
			
		    init();
			
			// Conf
			ChallengeLevelConf conf = ChallengeLevelConf.getConfForLevel(_lvlName);
			_levelAvatarConfSet = conf.levelAvatarConfSet;
			_scoreThreshold = conf.scoreThreshold;
			
			// Triggers for difficulty
			threatManager.addThreatTrigger(100, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(200, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(300, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(400, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(500, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(600, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(700, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(800, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(900, onThreatIncrease, 0.5f);
			threatManager.addThreatTrigger(300, onThreatIncrease, 0.5f);
			
			// Music
			_levelPlayList = SoundManager.chapter1PlayList;
		}
		
		private void onThreatIncrease(int p_level) {
			setThreatLevel(p_level);
		}
		
		/// <summary>
		/// Tiers 1–9 raise the train speed, the colour count and the caps for one-eye and chasing
		/// blobs, and shorten their spawn periods. At tier 5, for example, the train is capped at
		/// speed 6, up to five one-eyes spawn every 4 ticks, and chasing blobs accelerate 1.4 times
		/// faster.
		/// </summary>
		private void setThreatLevel(int p_level) {
			switch(p_level) {
			case 0:
				_maxColorValue = 3;
				_trainMaxSpeed = 3;
				_completionDecrease = 0.01f;
				_billeUnitCompletion = 10;
				_billeBonusCompletion = 0;
				
				// Big Blob
				_maxBigBlob = 10;
				_periodBigBlob = 2;
				
				// OneEye
				_maxOneEye = 0;
				_periodOneEye = 60;
				
				// ChasingBlob
				_maxChasing = 0;
				_periodChasing = 60;
				_speedChasing = 1;
				
				// Sack
				_maxSackBlob = 0;
				_periodSack = 60;
				
				// Coward
				_maxCoward = 0;
				_periodCoward = 60;
				
				// Mitosis
				_maxMitosis = 0;
				_periodMitosis = 60;
				
				// Tether
				_maxSticky = 0;
				_periodSticky = 60;
				
				// Toxic Blob
				_maxToxicBlob = 0;
				_periodToxicBlob = 60;
				
				// Toxic Shooter
				_maxToxicShooter = 0;
				_periodToxicShooter = 60;
				
				// Super Shooter
				_maxSuperShooter = 0;
				_periodSuperShooter = 60;
				
				// Dart
				_maxDart = 0;
				_periodDart = 60;
				
				// Crystal
				_maxCrystal = 0;
				_periodCrystal = 60;
				
				// Probe
				_maxProbe = 0;
				_periodProbe = 60;
				
				break;
			case 1:
				// This hint is tested when the level first moves past tier 0.
				Main.ROOT.hintManager.testHint(HintNameEnum.CHALLENGE1);
				_maxColorValue = 3;
				_trainMaxSpeed = 4;
				
				// Big Blob
				_maxBigBlob = 15;
				
				// OneEye
				_maxOneEye = 2;
				_periodOneEye = 8;
				
				// ChasingBlob
				_maxChasing = 1;
				_periodChasing = 8;
				_speedChasing = 1;
				
				break;
			case 2:
				_maxColorValue = 4;
				_trainMaxSpeed = 5;
				
				// Big Blob
				_maxBigBlob = 20;
				
				// OneEye
				_maxOneEye = 3;
				_periodOneEye = 7;
				
				// ChasingBlob
				_maxChasing = 2;
				_periodChasing = 7;
				// _speedChasing is applied only when a chasing blob spawns, so blobs already alive
				// keep the acceleration they started with.
				_speedChasing = 1.1f;
				
				break;
			case 3:
				_maxColorValue = 4;
				_trainMaxSpeed = 5;
				
				// Big Blob
				_maxBigBlob = 20;
				
				// OneEye
				_maxOneEye = 4;
				_periodOneEye = 6;
				
				// ChasingBlob
				_maxChasing = 3;
				_periodChasing = 6;
				_speedChasing = 1.2f;
				
				break;
			case 4:
				_maxColorValue = 4;
				_trainMaxSpeed = 6;
				
				// Big Blob
				_maxBigBlob = 20;
				
				// OneEye
				_maxOneEye = 5;
				_periodOneEye = 5;
				
				// ChasingBlob
				_maxChasing = 4;
				_periodChasing = 5;
				_speedChasing = 1.3f;
				
				break;
			case 5:
				_maxColorValue = 5;
				_trainMaxSpeed = 6;
				
				// Big Blob
				_maxBigBlob = 20;
				
				// OneEye
				_maxOneEye = 5;
				_periodOneEye = 4;
				
				// ChasingBlob
				_maxChasing = 5;
				_periodChasing = 4;
				_speedChasing = 1.4f;
				
				break;
			case 6:
				_maxColorValue = 5;
				_trainMaxSpeed = 7;
				
				// Big Blob
				_maxBigBlob = 15;
				
				// OneEye
				_maxOneEye = 6;
				_periodOneEye = 3;
				
				// ChasingBlob
				_maxChasing = 6;
				_periodChasing = 3;
				_speedChasing = 1.5f;
				
				break;
			case 7:
				_maxColorValue = 5;
				_trainMaxSpeed = 7;
				
				// Big Blob
				_maxBigBlob = 15;
				
				// OneEye
				_maxOneEye = 6;
				_periodOneEye = 3;
				
				// ChasingBlob
				_maxChasing = 7;
				_periodChasing = 3;
				_speedChasing = 1.6f;
				
				break;
			case 8:
				_maxColorValue = 5;
				_trainMaxSpeed = 8;
				
				// Big Blob
				_maxBigBlob = 15;
				
				// OneEye
				_maxOneEye = 7;
				_periodOneEye = 2;
				
				// ChasingBlob
				_maxChasing = 8;
				_periodChasing = 2;
				_speedChasing = 1.8f;
				
				break;
			case 9:
				_maxColorValue = 5;
				_trainMaxSpeed = 8;
				
				// Big Blob
				_maxBigBlob = 10;
				
				// OneEye
				_maxOneEye = 8;
				_periodOneEye = 2;
				
				// ChasingBlob
				_maxChasing = 10;
				_periodChasing = 2;
				_speedChasing = 2;
				
				break;
			// Level 10 and any unlisted level change no parameters. Each time one is reached,
			// three sack blobs spawn and the current tier's values stay in force.
			case 10:
			default:
				spawnSackBlob();
				spawnSackBlob();
				spawnSackBlob();
				break;
			}
		}
		
		/// <summary>
		/// The lists are created fresh here, and clear() sets them to null, so initShoot must run
		/// before updateScripting reads their counts.
		/// </summary>
		protected override void initShoot() {
			base.initShoot();
			
			/// Background decor
			Main.ROOT.bg.setPrefab("DecorStory4" );
			
			/// Force spawning
			// Big Blobs
			_listBigBlob = new List<OpponentShip>();
			_listOneEye = new List<OpponentShip>();
			_listChasing = new List<OpponentShip>();
			
			// New
			_listSack = new List<OpponentShip>();
			
			_listCrystal = new List<OpponentShip>();
			_listDart = new List<OpponentShip>();
			_listMitosis = new List<OpponentShip>();
			_listProbe = new List<OpponentShip>();
			_listSticky = new List<OpponentShip>();
			_listSuperShooter = new List<OpponentShip>();
			_listToxicBlob = new List<OpponentShip>();
			_listToxicShooter = new List<OpponentShip>();
			_listCoward = new List<OpponentShip>();
			
			_opponentGroups.Add(_listBigBlob);
			_opponentGroups.Add(_listOneEye);
			_opponentGroups.Add(_listChasing);
			
			// New
			_opponentGroups.Add(_listSack);
			
			_opponentGroups.Add(_listCrystal);
			_opponentGroups.Add(_listDart);
			_opponentGroups.Add(_listMitosis);
			_opponentGroups.Add(_listProbe);
			_opponentGroups.Add(_listSticky);
			_opponentGroups.Add(_listSuperShooter);
			_opponentGroups.Add(_listToxicBlob);
			_opponentGroups.Add(_listToxicShooter);
			_opponentGroups.Add(_listCoward);
			
			// Ten matches the tier-0 value of _maxBigBlob.
			for (int i = 0; i < 10; ++i) {
				spawnBigBlob();
			}
		}
		/// <summary>
		/// The base loot runs first. If it marks the drop as a power-up, nothing more drops.
		/// Otherwise, with probability hostilesDropRate, a 5% roll picks a TABLE_A pickup and the
		/// rest of the time a DNA pickup appears. Both come from pools and are initialised
		/// directly, which is why the method returns null.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed) {
			base.loot(p_opponentDestroyed);
			
			if (_isPowerUpLoot) {
				return null;
			}
			
			DNA_Color e;
			DNA dna;
			
			// Hostiles
			if(UnityEngine.Random.value < hostilesDropRate) {
				if (UnityEngine.Random.value < 0.05f) {
					PickUp pu = pickUpPool.create();
					pu.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y, 0, 0, true);
				} else {
					dna = dnaPool.create();
					// Random.value lies in [0,1], so the index runs from 1 to _maxColorValue and
					// index 0 is never chosen. With _maxColorValue 3 and value 1.0: 1.0 × 0.9999 ×
					// 3 = 2.9997, which truncates to 2, giving index 3.
					e = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * 0.9999f * _maxColorValue) + 1);
					dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, e, 0, 0);
				}
			}
			
			return null;
		}
		
		public override void update() {
			base.update();
			
			// The bar is emptied after each fill, so it can pay out 10000 points again on a later
			// fill. The floating text appears 100 units above the avatar.
			if (completion >= LevelManager._completionTarget) {
				Main.ROOT.hintManager.testHint(HintNameEnum.CHALLENGE2);
				completion = 0;
				Main.ROOT.score += 10000;
				
				FX_Text fxt = new FX_Text();
				Main.ROOT.levelManager.fxtextList.Add(fxt);
				fxt.init("fxtxt_xp10", 1.5f);
				((Object2D)fxt).x = _avatar.x;
				((Object2D)fxt).y = _avatar.y - 100;
				
				// Play fullBar sound
				Main.ROOT.soundManager.playFullBar();
			}
			
			// This is reapplied every frame, so a new _trainMaxSpeed from a tier change takes
			// effect on the first rail right away.
			_rails_array[0].setMaxSpeed(_trainMaxSpeed);
		}
		
		/// <summary>
		/// The tick count drives both the hints and the spawn schedule. testHint is called on every
		/// tick on which a condition holds.
		/// </summary>
		protected override void updateScripting() {
			base.updateScripting();
			
			if(_timeTicksCount == 5) {
				Main.ROOT.hintManager.testHint(HintNameEnum.GAMEPLAY_BASICS);
			}
			
			if (completion > 10) {
				Main.ROOT.hintManager.testHint(HintNameEnum.PROGRESS_BAR);
			}
			
			// Each kind gains at most one enemy per tick, and only when the tick is a multiple of
			// its period and its list is under the cap. At tier 3, for example, one-eyes appear at
			// ticks 6, 12, 18 and 24 until four are alive. Only big, chasing and one-eye blobs are
			// spawned on this schedule.
			if (_timeTicksCount % _periodBigBlob == 0 && _listBigBlob.Count < _maxBigBlob) {
				spawnBigBlob();
			}
			
			if (_timeTicksCount % _periodChasing == 0 && _listChasing.Count < _maxChasing) {
				spawnChasingBlob();
			}
			
			if (_timeTicksCount % _periodOneEye == 0 && _listOneEye.Count < _maxOneEye) {
				spawnOneEyeBlob();
			}
		}
		
		/// <summary>
		/// The spawn angle is in whole degrees from 0 to 360, and 360 is possible because
		/// Random.value can be 1.
		/// </summary>
		private int getValidAngle() {
			return (int)(UnityEngine.Random.value * 360);
		}
		
		private void spawnBigBlob() {
			spawnOpponent(new BigBlob(), _listBigBlob, getValidAngle());
		}
		
		private void spawnChasingBlob() {
			// The spawned blob's acceleration is scaled by the current tier's multiplier.
			OpponentShip o = spawnOpponent(new ChasingBlob(), _listChasing, getValidAngle());
			o.acceleration *= _speedChasing;
		}
		
		private void spawnOneEyeBlob() {
			spawnOpponent(new OneEyeBlob(), _listOneEye, getValidAngle());
		}
		
		private void spawnSackBlob() {
			spawnOpponent(new SackBlob(), _listSack, getValidAngle());
		}
		
		private void spawnCowardBlob() {
			spawnOpponent(new CowardBlob(), _listCoward, getValidAngle());
		}
		
		private void spawnMitosis(float p_x, float p_y) {
			spawnOpponent(new MitosisBlob(), _listMitosis, p_x, p_y);
		}
		
		private void spawnToxicShooter() {
			spawnOpponent(new ToxicShooter(), _listToxicShooter, getValidAngle());
		}
		
		private void spawnToxicBlob() {
			spawnOpponent(new ToxicBlob(), _listToxicBlob, getValidAngle());
		}
		
		private void spawnDart() {
			spawnOpponent(new Dart(), _listDart, getValidAngle());
		}
		
		private void spawnSuperShooter() {
			spawnOpponent(new SuperShooter(), _listSuperShooter, getValidAngle());
		}
		
		private void spawnCrystal() {
			spawnOpponent(new Crystal(), _listCrystal, getValidAngle());
		}
		
		private void spawnProbe() {
			spawnOpponent(new BadProbe(), _listProbe, getValidAngle());
		}
		
		private void spawnStickyBlob() {
			spawnOpponent(new StickyBlob(), _listSticky, getValidAngle());
		}
		
		// SPECIAL FUNCTIONS FOR SACK BLOB
		protected override void onSackDestroyed(OpponentShip p_opponentDestroyed) {
			// Three chasing blobs burst out around the destroyed sack. The first is offset (+20,
			// +10) and moves at (9, 9); the second is offset (−20, +10) and moves at (−9, −9); the
			// third is offset (0, −20) with vy −12. These bypass _maxChasing, so the list can
			// exceed its cap, and scheduled chasing spawns then wait until it drops below.
			OpponentShip o = spawnOpponent(new ChasingBlob(), _listChasing, p_opponentDestroyed.x + 20, p_opponentDestroyed.y + 10);
			o.vx = 9;
			o.vy = 9;
			o.acceleration *= _speedChasing;
			
			o = spawnOpponent(new ChasingBlob(), _listChasing, p_opponentDestroyed.x - 20, p_opponentDestroyed.y + 10);
			o.acceleration *= _speedChasing;
			o.vx = -9;
			o.vy = -9;

			o = spawnOpponent(new ChasingBlob(), _listChasing, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
			o.acceleration *= _speedChasing;
			o.vy = -12;
		}
		
		/// <summary>
		/// This level never reports a loss; its end condition comes through checkWin.
		/// </summary>
		public override bool checkLoose() {
			return false;
		}
		
		/// <summary>
		/// The check is true only when HP is exactly zero.
		/// </summary>
		public override bool checkWin() {
			return _avatar.HP == 0;
		}
		
		/// <summary>
		/// The method keeps its own tick count after the round ends.
		/// </summary>
		protected override void updateEndScripting() {
			_timeTicksCount++;
			
			// The popup and the loss sound fire once, on the first end tick.
			if (_timeTicksCount == 1) {
				PopUpManager.instance.popMessage("POPUP_MESSAGE_GAME_OVER", 60);
				Main.ROOT.soundManager.playPopUpLoss();
			}
			
			// On every call from the fourth end tick onward, the menu overlay is activated, a fade
			// toward the score screen starts, and the level timer stops.
			if (_timeTicksCount >= 4) {
				// Game is over, display game over menu
				Main.ROOT.menuOverlay.go.active = true;
				FadeManager.StartFade(new Color(0, 0, 0, 0.7f), 1, FadeManager.TARGET_GAME, Main.ROOT.ScreenScore);
				_lvlTimer.stop();
			}
		}
		
		/// <summary>
		/// After base cleanup, every enemy list is set to null. initShoot must build them again
		/// before the spawn schedule runs.
		/// </summary>
		public override void clear() {
			base.clear();
			_listBigBlob = null;
			_listOneEye = null;
			_listSack = null;
			_listChasing = null;
			_listCrystal = null;
			_listDart = null;
			_listMitosis = null;
			_listProbe = null;
			_listSticky = null;
			_listSuperShooter = null;
			_listToxicBlob = null;
			_listToxicShooter = null;
			_listCoward = null;
		}
		
		///////////////////////////////////////
		// IChallengeLevel
		
		int IChallengeLevel.challengeNum {
			get {
				return 1;
			}
		}
		
		AvatarConfSet IChallengeLevel.levelAvatarConfSet {
			get {
				return _levelAvatarConfSet;
			}
		}
		
		int[] IChallengeLevel.scoreThreshold {
			get {
				return _scoreThreshold;
			}
		}
		
		///////////////////////////////////////
		// LEVEL COMPOSITION
		
		// Big Blob
		private List<OpponentShip> _listBigBlob;
		/// <summary>
		/// Each kind has a list of live enemies that spawnOpponent receives, a cap compared with
		/// the list's count, and a period measured in script ticks.
		/// </summary>
		private int _maxBigBlob;
		private int _periodBigBlob;
		
		// OneEye
		private List<OpponentShip> _listOneEye;
		private int _maxOneEye;
		private int _periodOneEye;
		
		// ChasingBlob
		private List<OpponentShip> _listChasing;
		private int _maxChasing;
		private int _periodChasing;
		/// <summary>
		/// This multiplier is applied to each chasing blob's acceleration when it spawns.
		/// </summary>
		private float _speedChasing;
		
		// Sack
		private List<OpponentShip> _listSack;
		private int _maxSackBlob;
		private int _periodSack;
		
		// Coward
		private List<OpponentShip> _listCoward;
		private int _maxCoward;
		private int _periodCoward;
		
		// Mitosis
		private List<OpponentShip> _listMitosis;
		private int _maxMitosis;
		private int _periodMitosis;
		
		// Sticky
		private List<OpponentShip> _listSticky;
		private int _maxSticky;
		private int _periodSticky;
		
		// Toxic Blob
		private List<OpponentShip> _listToxicBlob;
		private int _maxToxicBlob;
		private int _periodToxicBlob;
		
		// Toxic Shooter
		private List<OpponentShip> _listToxicShooter;
		private int _maxToxicShooter;
		private int _periodToxicShooter;
		
		// Super Shooter
		private List<OpponentShip> _listSuperShooter;
		private int _maxSuperShooter;
		private int _periodSuperShooter;
		
		// Dart
		private List<OpponentShip> _listDart;
		private int _maxDart;
		private int _periodDart;
		
		// Crystal
		private List<OpponentShip> _listCrystal;
		private int _maxCrystal;
		private int _periodCrystal;
		
		// Probe
		private List<OpponentShip> _listProbe;
		private int _maxProbe;
		private int _periodProbe;
		
		/// <summary>
		/// Both values come from ChallengeLevelConf in the constructor and are exposed through
		/// IChallengeLevel.
		/// </summary>
		private AvatarConfSet _levelAvatarConfSet;
		private int[] _scoreThreshold;
	}
}
