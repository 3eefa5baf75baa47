/*
 * A puzzle level in which blob opponents circle a central obstacle while three switches can slow
 * the first rail. The constructor reads the avatar's puzzle difficulty for switch, rail and
 * scoring values and its shoot difficulty for enemy caps, then calls init. initShoot builds and
 * registers the opponent lists and places the obstacle, the switches and the first big blobs.
 * update turns each switch's off-to-on change into a slowdown countdown shared by all three
 * switches. updateScripting spawns enemies on tick multiples, gated by list counts and the
 * completion ratio, and respawns the enzyme after a delay.
 */
using ZentaLix.Display;
using System;
using System.Collections.Generic;
using System.Linq;
using Transcripted.config;
using Transcripted.pickUps;
using Transcripted.puzzle;
using Transcripted.scripting;
using Transcripted.ships;
using UnityEngine;

namespace Transcripted.levels
{
	public class Story14
		: LevelRound
	{
		/// <summary>
		/// Each opponent list is registered in _opponentGroups by initShoot, and most are compared
		/// against a matching _max cap in updateScripting.
		/// </summary>
		private List<OpponentShip> bigBlobList;

		private List<OpponentShip> cowardBlobList;
		/// <summary>
		/// Filled only by onSackDestroyed, three at a time, with no cap.
		/// </summary>
		private List<OpponentShip> chasingBlobList;

		private List<OpponentShip> oneEyeBlobList;
		private List<OpponentShip> sackBlobList;
		private List<OpponentShip> stickyList;
		/// <summary>
		/// An empty enzyme list is what updateScripting uses to detect a dead enzyme and to allow a
		/// respawn.
		/// </summary>
		private List<OpponentShip> enzymeList;

		/// <summary>
		/// Caps set from shoot difficulty; _maxBigBlob limits only the periodic spawns, not the 15
		/// placed in initShoot.
		/// </summary>
		private int _maxCoward;
		private int _maxBigBlob;
		private int _maxSackBlob;
		private int _maxSticky;
		private int _maxOneEye;

		/// <summary>
		/// Holds the three switches so they are spawned and grouped like any other opponent.
		/// </summary>
		private List<OpponentShip> switchList;

		private Transcripted.ships.Switch _switch1;
		private Transcripted.ships.Switch _switch2;
		private Transcripted.ships.Switch _switch3;

		/// <summary>
		/// Last seen trigger state per switch, so a switch held on starts the slowdown once rather
		/// than on every update.
		/// </summary>
		private bool _previousState_switch1;
		private bool _previousState_switch2;
		private bool _previousState_switch3;

		private int _slowedDuration;
		private int _switchInhibDuration;
		private int _slowedTrainSpeed;
		private int _fastTrainSpeed;
		/// <summary>
		/// One counter shared by all switches: any new trigger resets it to the full
		/// _slowedDuration.
		/// </summary>
		private int _slowedCounter;

		/// <summary>
		/// Counted in updateScripting ticks, not update frames.
		/// </summary>
		private int _enzymeDelayDuration;
		private int _enzymeDelayCounter;
		private bool _isEnzymeAlive;

		/// <summary>
		/// Set true by any switch trigger and not cleared in this class.
		/// </summary>
		public bool hasSlowDown;
		public LootTable testLootTable = new LootTable(LootTableType.A);

		public Story14()
		{
			_levelRadius = 900;
			_baseViewSize = new Vector2(1600, 900);
			_lvlName = "Story14";
			isPuzzleActive = true;
			isLevelTimed = false;

			_path = new Transcripted.puzzle.Path_Story14();
			_spaceBetween = _path.spaceBetween;

			_trainAcceleration = .5f;

			#region DIFFICULTY

			// A difficulty outside these three cases leaves these fields at their default of zero.
			DifficultySetting diff = Main.ROOT.currentAvatarConfSet.puzzleDifficulty;
			switch (diff)
			{
				case DifficultySetting.EASY:
					_switchInhibDuration = 150;
					_slowedDuration = 500;
					_fastTrainSpeed = 4;
					_slowedTrainSpeed = 1;
					_maxColorValue = 4;
					_completionDecrease = 0f;
					_billeUnitCompletion = 9;
					_billeBonusCompletion = 125;
					_enzymeDelayDuration = 5;
					break;
				case DifficultySetting.MEDIUM:
					_switchInhibDuration = 300;
					_slowedDuration = 500;
					_fastTrainSpeed = 5;
					_slowedTrainSpeed = 2;
					_maxColorValue = 4;
					_completionDecrease = .015f;
					_billeUnitCompletion = 7;
					_billeBonusCompletion = 125;
					_enzymeDelayDuration = 7;
					break;
				case DifficultySetting.HARD:
					_switchInhibDuration = 400;
					_slowedDuration = 500;
					_fastTrainSpeed = 6;
					_slowedTrainSpeed = 2;
					_maxColorValue = 5;
					_completionDecrease = .03f;
					_billeUnitCompletion = 6;
					_billeBonusCompletion = 125;
					_enzymeDelayDuration = 10;
					break;
			}
			// Starting cap only; update rewrites the rail's max speed every frame.
			_trainMaxSpeed = _fastTrainSpeed;

			_previousState_switch1 = false;
			_previousState_switch2 = false;
			_previousState_switch3 = false;

			diff = Main.ROOT.currentAvatarConfSet.shootDifficulty;
			switch (diff)
			{
				case DifficultySetting.EASY:
					_maxCoward = 2;
					_maxOneEye = 2;
					_maxSticky = 1;
					_maxSackBlob = 2;
					_maxBigBlob = 20;
					break;
				case DifficultySetting.MEDIUM:
					_maxCoward = 3;
					_maxOneEye = 3;
					_maxSticky = 1;
					_maxSackBlob = 4;
					_maxBigBlob = 30;

					break;
				case DifficultySetting.HARD:
					_maxCoward = 5;
					_maxOneEye = 5;
					_maxSticky = 2;
					_maxSackBlob = 8;
					_maxBigBlob = 40;
					break;
			}
			#endregion

			// POWER UPS
			_powerUpNumKills = new int[] { 5, 25, 50, 75 };
			_hostilesDropRate = .8f;
			_noComboDropRate = 0f;
			_noComboDropTable = LevelManager.TABLE_A;

			avatarStartPos = new Vector2(600, 600);

			setLightMap("Lightmaps/Light_story3");

			_levelPlayList = SoundManager.chapter3PlayList;

			_enzymeDelayCounter = 0;
			_isEnzymeAlive = false;

			// Called only after every setting above has been assigned.
			init();
			end_score_rewards = new int[] { 5000, 5000, 5000, 5000, 7500 };
		}

		protected override void initShoot()
		{
			base.initShoot();

			Main.ROOT.bg.setPrefab("DecorStory14");

			bigBlobList = new List<OpponentShip>();
			chasingBlobList = new List<OpponentShip>();
			cowardBlobList = new List<OpponentShip>();
			enzymeList = new List<OpponentShip>();
			stickyList = new List<OpponentShip>();
			oneEyeBlobList = new List<OpponentShip>();
			sackBlobList = new List<OpponentShip>();
			switchList = new List<OpponentShip>();

			_opponentGroups.Add(bigBlobList);
			_opponentGroups.Add(chasingBlobList);
			_opponentGroups.Add(cowardBlobList);
			_opponentGroups.Add(enzymeList);
			_opponentGroups.Add(stickyList);
			_opponentGroups.Add(oneEyeBlobList);
			_opponentGroups.Add(sackBlobList);
			_opponentGroups.Add(switchList);

			spawnObstacle(new ObstacleSquare1(), 900, 900);

			// spawnOpponent's result is cast back to Switch so update can read isTriggerOn; the
			// three sit at (50,900), (900,50) and (900,1750) around the obstacle at (900,900).
			_switch1 = spawnOpponent(new Switch(_switchInhibDuration), switchList, 50, 900) as Switch;
			_switch1.rotation = 90;

			_switch2 = spawnOpponent(new Switch(_switchInhibDuration), switchList, 900, 50) as Switch;
			_switch2.rotation = 0;

			_switch3 = spawnOpponent(new Switch(_switchInhibDuration), switchList, 900, 1750) as Switch;
			_switch3.rotation = 180;

			// These 15 ignore _maxBigBlob; on EASY (cap 20) periodic spawning can then add at most
			// 5 until some die.
			for (int i = 0; i < 15; i++)
				spawnBigBlob();

		}

		/// <summary>
		/// Runs base.loot first; if that produced a power-up, nothing else drops. Otherwise, with
		/// probability hostilesDropRate, 5% of drops are a TABLE_A pickup and the rest are DNA.
		/// Drops come from the pools, and the method always returns null.
		/// </summary>
		public override PickUp loot(OpponentShip p_opponentDestroyed)
		{
			base.loot(p_opponentDestroyed);

			if (_isPowerUpLoot)
				return null;

			if (UnityEngine.Random.value < hostilesDropRate)
			{
				if (UnityEngine.Random.value < .05f)
				{
					PickUp drop = pickUpPool.create();
					drop.init(LevelManager.TABLE_A.draw(), p_opponentDestroyed.x, p_opponentDestroyed.y);
				}
				else
				{
					DNA dna = dnaPool.create();
					// Picks array index 1.._maxColorValue, never 0: with _maxColorValue 4, value
					// 1.0 gives 1*.9999*4 = 3.9996, floored to 3, plus 1 = 4. Without .9999 it
					// would reach 5.
					DNA_Color color = (DNA_Color)DNA_Puzzle.DNA_Color_Array.GetValue((int)(UnityEngine.Random.value * .9999f * _maxColorValue) + 1);
					dna.init(p_opponentDestroyed.x, p_opponentDestroyed.y, color);
				}
			}
			return null;
		}

		/// <summary>
		/// Consumes a queued effect once by resetting it to NONE; if none was queued, there is a
		/// 10% chance of UNSTABLE.
		/// </summary>
		public override DNA_Effect zumaSpawnEffect()
		{
			DNA_Effect effect = next_DNA_Effect;
			next_DNA_Effect = DNA_Effect.NONE;
			if (effect == DNA_Effect.NONE && UnityEngine.Random.value < .1f)
			{
				effect = DNA_Effect.UNSTABLE;
			}
			return effect;
		}


		public override void update()
		{
			base.update();
			// Rising-edge check: fires only when the switch is on and was off at the last update.
			if (!_previousState_switch1 && _switch1.isTriggerOn)
			{
				_previousState_switch1 = true;
				_slowedCounter = _slowedDuration;
				hasSlowDown = true;
			}
			if (!_previousState_switch2 && _switch2.isTriggerOn)
			{
				_previousState_switch2 = true;
				_slowedCounter = _slowedDuration;
				hasSlowDown = true;
			}
			if (!_previousState_switch3 && _switch3.isTriggerOn)
			{
				_previousState_switch3 = true;
				_slowedCounter = _slowedDuration;
				hasSlowDown = true;
			}


			// Clearing the flag once the switch goes off lets its next activation trigger again.
			if (!_switch1.isTriggerOn)
			{
				_previousState_switch1 = false;
			}
			if (!_switch2.isTriggerOn)
			{
				_previousState_switch2 = false;
			}
			if (!_switch3.isTriggerOn)
			{
				_previousState_switch3 = false;
			}

			// Decremented once per update, so on EASY 500 updates run at speed 1 before the rail
			// returns to 4.
			if (_slowedCounter > 0)
			{
				_slowedCounter--;
				_rails_array[0].setMaxSpeed(_slowedTrainSpeed);
			}
			else
			{
				_rails_array[0].setMaxSpeed(_fastTrainSpeed);
			}
		}

		protected override void updateScripting()
		{
			base.updateScripting();

			// Every 2nd tick, topping big blobs up to the cap.
			if (_timeTicksCount % 2 == 0 && bigBlobList.Count < _maxBigBlob)
			{
				spawnBigBlob();
			}

			OpponentShip opponentShip;

			// Every 10th tick, a sticky blob at a random angle with a CrossLevelCurveRandom
			// action.
			if (_timeTicksCount % 10 == 0 && stickyList.Count < _maxSticky)
			{
				opponentShip = spawnOpponent(new StickyBlob(null), stickyList, (int)(UnityEngine.Random.value * 360));
				List<Transcripted.scripting.Action<OpponentShip>> actions = new List<Transcripted.scripting.Action<OpponentShip>>();
				actions.Add(new CrossLevelCurveRandom(.003f));
				opponentShip.setActions(actions);
			}			

			// Every 5th tick: below 25% completion only one-eye blobs spawn, and from then on only
			// coward blobs. A full one-eye list below 25% does not fall through to cowards.
			if (_timeTicksCount % 5 == 0)
			{
				if (_completion / LevelManager._completionTarget < .25f)
				{
					if (oneEyeBlobList.Count < _maxOneEye)
					{
						opponentShip = spawnOpponent(new OneEyeBlob(null), oneEyeBlobList, UnityEngine.Random.Range(0, 360));
					}
				}
				else if (cowardBlobList.Count < _maxCoward)
				{
					opponentShip = spawnOpponent(new CowardBlob(), cowardBlobList, UnityEngine.Random.Range(0, 360));
				}
			}

			// Sack blobs appear only past 50% completion.
			if (_timeTicksCount % 10 == 0 && _completion / LevelManager._completionTarget > .5f && sackBlobList.Count < _maxSackBlob)
			{				
				spawnSackBlob();
			}

			// Decrementing before the death check delays a respawn by exactly the full duration:
			// on EASY, death is seen at tick t with the counter at 5, it reaches 0 at t+5, and the
			// enzyme spawns then.
			if (_enzymeDelayCounter > 0)
				_enzymeDelayCounter--;

			if (_isEnzymeAlive && enzymeList.Count == 0)
			{
				_isEnzymeAlive = false;
				_enzymeDelayCounter = _enzymeDelayDuration;
			}

			// The first enzyme waits until tick 6. After that, a spawn needs both an empty list
			// and an expired delay.
			if (_timeTicksCount > 5 && enzymeList.Count == 0 && _enzymeDelayCounter == 0)
			{
				spawnOpponent(new Enzyme(1, 3999, 6, false), enzymeList, 900, 900);
				_isEnzymeAlive = true;
			}

			// Every 60th tick, one sat mob at a random angle.
			if (_timeTicksCount % 60 == 0)
				spawnSatMob(UnityEngine.Random.Range(0, 360));
		}

		/// <summary>
		/// Drops this level's references to four of its lists after the base cleanup.
		/// </summary>
		public override void clear()
		{
			base.clear();
			bigBlobList = null;
			chasingBlobList = null;
			cowardBlobList = null;
			enzymeList = null;
		}


		/// <summary>
		/// Each big blob gets one never-ending MoveCircle about (900,900) with its last argument
		/// drawn from [2,4], and it spawns at a random whole angle from 0 to 359.
		/// </summary>
		private void spawnBigBlob()
		{
			List<Transcripted.scripting.Action<OpponentShip>> actions = new List<Transcripted.scripting.Action<OpponentShip>>();
			float value = (2 + UnityEngine.Random.value * 2);

			actions.Add(new MoveCircle(new Vector2(900, 900), 180, 860, value));
			ActionsCollection<OpponentShip> circle = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
			spawnOpponent(new BigBlob(circle), bigBlobList, (int)(UnityEngine.Random.value * 360));
		}

		/// <summary>
		/// Same endless circular motion as spawnBigBlob, but for a SackBlob in sackBlobList.
		/// </summary>
		private void spawnSackBlob()
		{
			List<Transcripted.scripting.Action<OpponentShip>> actions = new List<Transcripted.scripting.Action<OpponentShip>>();
			float value = (2 + UnityEngine.Random.value * 2);

			actions.Add(new MoveCircle(new Vector2(900, 900), 180, 860, value));
			ActionsCollection<OpponentShip> circle = new ActionsCollection<OpponentShip>(actions, ActionCollectionDoneType.NEVER);
			spawnOpponent(new SackBlob(circle), sackBlobList, (int)(UnityEngine.Random.value * 360));
		}

		/// <summary>
		/// Replaces a destroyed sack with three chasing blobs, offset by 20 around its position,
		/// with velocities (9,9), (-9,9) and vy -12.
		/// </summary>
		protected override void onSackDestroyed(OpponentShip p_opponentDestroyed)
		{
			OpponentShip opponentShip = spawnOpponent(new ChasingBlob(null), chasingBlobList, p_opponentDestroyed.x + 20, p_opponentDestroyed.y + 10);
			opponentShip.vx = 9;
			opponentShip.vy = 9;

			opponentShip = spawnOpponent(new ChasingBlob(null), chasingBlobList, p_opponentDestroyed.x - 20, p_opponentDestroyed.y + 10);
			opponentShip.vx = -9;
			opponentShip.vy = 9;

			opponentShip = spawnOpponent(new ChasingBlob(null), chasingBlobList, p_opponentDestroyed.x, p_opponentDestroyed.y - 20);
			opponentShip.vy = -12;

		}

	}

}
