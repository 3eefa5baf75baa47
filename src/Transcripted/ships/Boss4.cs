/*
 * Assembles a boss out of prefab modules (heart, shell, small-claw group, force field and ten big
 * claws in a ring) and runs its per-frame logic in update. Each update pushes the avatar and
 * nearby DNA and pickups away from the boss and now and then lines up the heart's invulnerability
 * with the force field. It also advances _state from the heart's HP, turns a downed force field
 * back on after a timer, ticks the current claw pattern and spawns blood debris by stage. init
 * must run before update, because update reads forceField and heart and the claw patterns index
 * claws. Claw patterns start through launchClawPattern and run until they set patternType back to
 * 0.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ZentaLix.Display;
using ZentaLix.Tween;

using Transcripted;
using Transcripted.config;
using Transcripted.fxs;
using Transcripted.pickUps;
using Transcripted.gui;
using Transcripted.puzzle;
using Transcripted.scripting;
using Transcripted.bullets;

/**
これはボスの一人です。
Boss4は以下のパーツで構成されています。

"BossToxicHeart"	... ハート
"BossToxicShell"	... 胴体
"BossToxicSmallClaw"	... 細胞群
"BossToxicForceField"	... 力場

"BossToxicBigClaw1"	... 爪その1
"BossToxicBigClaw2"	... 爪その2
 */
namespace Transcripted.ships
{
	class Boss4 : Boss
	{
		//ボスのHPレベルです。
		public enum BossToxicState
		{
		    HP_100,
		    HP_75,
		    HP_50,
		    HP_25,
		    HP_0,
		}
	
		public const bool ACTIVATE_FORCEFIELD_ON_STEP_CHANGE = false;
		public const bool ACTIVATE_FORCEFIELD_ON_TIMECOUNT = true;
		
		/// <summary>
		/// Measured in the timer units used by update, which adds 0.03 per update, so 5 takes about
		/// 167 updates (5 / 0.03 ≈ 166.7).
		/// </summary>
		public const float BASE_DOWN_FORCEFIELD_DURATION = 5f;
		
		/// <summary>
		/// update and update_pickup_ejection compare squared distances to 40000, which is this
		/// value squared (200 × 200), so no square root is needed.
		/// </summary>
		public const float EJECT_RADIUS = 200f;
		public const float AVATAR_EJECT_SPEED = 50f;
		public const float PICKUP_EJECT_SPEED = 5f;

		private BossToxicBigClaw[] claws;	//爪は２種類あり、交互に配置されています。

		private BossToxicForceField forceField;	//力場です。
		public	BossToxicHeart heart; // ハートです。
		/// <summary>
		/// Starts at HP_100 because that is the enum's first member.
		/// </summary>
		public BossToxicState _state;
	
		private float _downForcefieldDuration;
		private float _downForcefieldCount;

		//パターンにしたがって、爪を動作させます。以下の値で更新用のカウンターを扱います。
		private int patternCnt;
		/// <summary>
		/// patternCnt counts updates since launchClawPattern. patternType selects patterns 1 to 4;
		/// 0 or any other value runs no pattern.
		/// </summary>
		private int patternType;

		public Boss4()
			: base(MOVE_TYPE.NONE, SHOOT_TYPE.NONE)
		{
			//待つだけの基本的な行動ルーチン
			List<Transcripted.scripting.Action<OpponentShip>> list = new List<Transcripted.scripting.Action<OpponentShip>>();
			list.Add(new Wait(30));
			this._actionsCollection = new ActionsCollection<OpponentShip>(list, ActionCollectionDoneType.NEVER);

			this.acceleration = 0.01f;
			
			// The boss's own HP is 1; stage progress is read from heart.HP instead.
			HP = 1;

			//力場を時間で制御するための値の初期化
			this._downForcefieldCount = 0;
			this._downForcefieldDuration = Boss4.BASE_DOWN_FORCEFIELD_DURATION; //力場が有効になるまでの時間の閾値です。
			
			//爪のパターン更新用の変数を初期化
			patternCnt = 0;
		}

		
		/*
		 * ハート、胴体、細胞、力場、爪を組み立てます。
		 */
		public override void init()
		{
			//ハート
			BossPrefabModule temp = this.addPrefabModule<BossToxicHeart>();
			// Only heart and forceField are stored for update; the shell and small-claw modules
			// are not kept in fields.
			heart = temp as BossToxicHeart;
			temp.decal = Vector2.zero;
			// Only z is changed: the heart goes to shipDepth + 20, while every other module uses
			// shipDepth + 1.55.
			temp.main.transform.position = new Vector3(
				temp.main.transform.position.x,
				temp.main.transform.position.y,
				Main.shipDepth+ 20f
			);

			//胴体
			temp = this.addPrefabModule<BossToxicShell>();
			temp.decal = Vector2.zero;
			temp.main.transform.position = new Vector3(
				temp.main.transform.position.x,
				temp.main.transform.position.y,
				Main.shipDepth + 1.55f
			);

			//細胞たち
			temp = this.addPrefabModule<BossToxicSmallClaw>();
			temp.decal = Vector2.zero;
			temp.main.transform.position = new Vector3(
				temp.main.transform.position.x,
				temp.main.transform.position.y,
				Main.shipDepth + 1.55f
			);

			
			//力場
			temp = this.addPrefabModule<BossToxicForceField>();
			forceField = temp as BossToxicForceField;
			temp.decal = Vector2.zero;
			temp.main.transform.position = new Vector3(
				temp.main.transform.position.x,
				temp.main.transform.position.y,
				Main.shipDepth + 1.55f
			);

			//爪
			claws = new BossToxicBigClaw[10];//配列を用意

			//10個つける
			for (int i = 0;i < 10; i++)
			{
				// Even indices get BigClaw1 and odd ones BigClaw2. The rotation of 36 × i spreads
				// the ten over 360 degrees, so claw 5 sits at 180. The patterns address claws by
				// this index.
				if (i % 2 == 0)
				{//偶数個目をbigClaw1にする
					temp = this.addPrefabModule<BossToxicBigClaw1>();
				}
				else
				{// 奇数個目をbigClaw2にする
					temp = this.addPrefabModule<BossToxicBigClaw2>();
				}
				
				temp.decal = Vector2.zero;
				temp.main.transform.rotation = Quaternion.Euler(new Vector3(
					0,
					0,
					36 * i //円形に並べるように回転させる
				));
				
				temp.main.transform.position = new Vector3(
					temp.main.transform.position.x,
					temp.main.transform.position.y,
					Main.shipDepth + 1.55f
				);
				
				claws[i] = temp as BossToxicBigClaw;
				
			}
		}

		/// <summary>
		/// 毎フレームの更新です。力場とハートの状態、爪のパターンを制御します。
		/// </summary>
		public override void update()
		{
			
			base.update();

			//本体に近づいたプレイヤー機を吹き飛ばす
			if (40000f > (Main.ROOT.avatar.x - this.x) * (Main.ROOT.avatar.x - this.x) + (Main.ROOT.avatar.y - this.y) * (Main.ROOT.avatar.y - this.y))
			{
				Vector2 forPosDecal = new Vector2(this.x - Main.ROOT.avatar.x, this.y - Main.ROOT.avatar.y).normalized * Boss4.AVATAR_EJECT_SPEED;
				Main.ROOT.avatar.vx =  -forPosDecal.x;
				Main.ROOT.avatar.vy =  -forPosDecal.y;
				FX_OneFrame wave = Main.ROOT.levelManager.fxOneFramePool.create();
				wave.init("MCE_lightWave", this.x, this.y, 1, 1, 10, 0f, 0f, 0f, 0f, 1f, 3f, 6f, 0f, 0f, 0.5f, 0f);
				wave.z = Main.fxAdditiveDepth;
				wave.color = new Color(0.5f, 0.5f, 1f);
				Main.ROOT.startScreenShake(5f, 1, 1, 30);
				Main.ROOT.soundManager.playEMPStrike();
			}
			
			//ハートの無敵状態を確率で力場の状態に合わせる
			if (UnityEngine.Random.value > 0.95f)
			{
				if (forceField.isEnabled && !heart.invulnerable && heart.HP > 0)//力場が有効で心が無敵でなく、心がまだ生きてたら
				{
					heart.invulnerable = true;
				}
				else if (!forceField.isEnabled && heart.invulnerable && heart.HP > 0)//力場が無効で、心が無敵で、心はまだ生きてた。
				{
					heart.invulnerable = false;
				}
			}

			//ハートのHPに応じて段階を進める
			if (checkNextStep() == true)
			{
				goNextStep();
			}
			
			//力場が無効のまま一定時間が経過したら、力場を有効にする
			if (! forceField.isEnabled) {
				this._downForcefieldCount += 0.03f;
				if (this._downForcefieldCount >= this._downForcefieldDuration) {
					this._downForcefieldCount = 0f;
					Debug.Log("forceField is ENABLE because of TIME");
					this.enableForceField();
				}
			}

			//近くのアイテムを押し出す
			this.update_pickup_ejection();
			
			//爪のパターンを更新する
			this.updateClawPattern();

			/* ハートのHPに応じて血が垂れる演出 */
			if (this._state == Boss4.BossToxicState.HP_75)
			{
				this.bleed1();
				return;
			}
			if (this._state == Boss4.BossToxicState.HP_50)
			{
				this.bleed1();
				this.bleed2();
				return;
			}
			if (this._state == Boss4.BossToxicState.HP_25)
			{
				this.bleed1();
				this.bleed2();
				this.bleed3();
			}
		}

		/// <summary>
		/// Each call spawns two blobs from debrisPool at fixed coordinates that do not use this.x
		/// or this.y: x from 800 to 820 and y from 855 to 875. Both direction arguments fall
		/// between -5 and 0, and randPow falls between 2 and 18.
		/// </summary>
		public void bleed1()
		{
			for (int i = 0; i < 2; i++)
			{
				FX debris = Main.ROOT.levelManager.debrisPool.create();
				
				float randF = UnityEngine.Random.value;
				float randPow = randF * 16f + 2f;
				float ydir = -UnityEngine.Random.value * 5f;
				float xdir = -UnityEngine.Random.value * 5f;
				float xf = 810f - UnityEngine.Random.value * 20f + 10f;
				float yf = 865f - UnityEngine.Random.value * 20f + 10f;
				debris.init("FX_splashblob", xf, yf, ydir, xdir, randPow, 1f);
				
				debris.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				debris.setScale(0.5f);
				debris.z = Main.fxAdditiveDepth;
			}
		}


		/// <summary>
		/// Same as bleed1 at another spot: x from 952 to 972 and y from 837 to 857, with ydir from
		/// 0 to 5 and xdir from -5 to 0.
		/// </summary>
		public void bleed2()
		{
			for (int i = 0; i < 2; i++)
			{
				FX debris = Main.ROOT.levelManager.debrisPool.create();
				
				float randF = UnityEngine.Random.value;
				float randPow = randF * 16f + 2f;
				float ydir = UnityEngine.Random.value * 5f;
				float xdir = UnityEngine.Random.value * 5f - 5f;
				float xf = 962f - UnityEngine.Random.value * 20f + 10f;
				float yf = 847f - UnityEngine.Random.value * 20f + 10f;
				debris.init("FX_splashblob", xf, yf, ydir, xdir, randPow, 1f);

				debris.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				debris.setScale(0.5f);
				debris.z = Main.fxAdditiveDepth;
			}
		}

		/// <summary>
		/// Spot x from 870 to 890 and y from 980 to 1000, with ydir from -2.5 to 2.5 and xdir from
		/// 0 to 10.
		/// </summary>
		public void bleed3()
		{
			for (int i = 0; i < 2; i++)
			{
				FX debris = Main.ROOT.levelManager.debrisPool.create();
				
				float randF = UnityEngine.Random.value;
				float randPow = randF * 16f + 2f;
				float ydir = UnityEngine.Random.value * 5f - 2.5f;
				float xdir = UnityEngine.Random.value * 10f;
				float xf = 880f - UnityEngine.Random.value * 20f + 10f;
				float yf = 990f - UnityEngine.Random.value * 20f + 10f;
				debris.init("FX_splashblob", xf, yf, ydir, xdir, randPow, 1f);
				
				debris.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				debris.setScale(0.5f);
				debris.z = Main.fxAdditiveDepth;
			}
		}

		/// <summary>
		/// ハートの体力から次の段階に進むかを判定します。
		/// </summary>
		/// <returns>次の段階に進む場合はtrue</returns>
		public bool checkNextStep()
		{
			switch (this._state)
			{
				case BossToxicState.HP_100:
					return heart.HP < heart.maxHP * 0.75f;
				case BossToxicState.HP_75:
					return heart.HP < heart.maxHP * 0.50f;
				case BossToxicState.HP_50:
					return heart.HP < heart.maxHP * 0.25f;
				case BossToxicState.HP_25:
					return heart.HP == 0;
			}
			return false;
		}
		
		/// <summary>
		/// Moves one stage forward; HP_0 matches no case and stays put.
		/// </summary>
		public void goNextStep()
		{
			switch (this._state)
			{
				case BossToxicState.HP_100:
					this._state = Boss4.BossToxicState.HP_75;
					break;
				case BossToxicState.HP_75:
					this._state = Boss4.BossToxicState.HP_50;
					break;
				case BossToxicState.HP_50:
					this._state = Boss4.BossToxicState.HP_25;
					break;
				case BossToxicState.HP_25:
					this._state = Boss4.BossToxicState.HP_0;
					break;
			}
		}
		
		
		/// <summary>
		/// Does nothing if the field is already on; otherwise the heart becomes invulnerable at
		/// once instead of waiting for the random sync in update.
		/// </summary>
		internal void enableForceField()
		{
			if (! forceField.isEnabled)
			{
				heart.invulnerable = true;
				forceField.enableForceField();
			}
		}
		
		/// <summary>
		/// Also resets the timer, so each time the field drops it stays down for the full
		/// BASE_DOWN_FORCEFIELD_DURATION before update turns it back on.
		/// </summary>
		internal void disableForceField()
		{
			if (forceField.isEnabled)
			{
				heart.invulnerable = false;
				this._downForcefieldCount = 0f;
				forceField.disableForceField();
			}
		}
		
		
	
		/// <summary>
		/// 近くのアイテムを押し出す関数
		/// </summary>
		private void update_pickup_ejection()
		{
			DNA movingI;
			for (movingI = Main.ROOT.levelManager.dnaPool.head; movingI != null; movingI = movingI.next)
			{
				if (40000f > (movingI.x - x) * (movingI.x - x) + (movingI.y - y) * (movingI.y - y))
				{
					Vector2 results = new Vector2(x - movingI.x, y - movingI.y).normalized * PICKUP_EJECT_SPEED;
					movingI.setVelocity(-results.x, -results.y);
				}
			}
			PickUp movingP;
			for (movingP = Main.ROOT.levelManager.pickUpPool.head; movingP != null; movingP = movingP.next)
			{
				if (40000f > (movingP.x - x) * (movingP.x - x) + (movingP.y - y) * (movingP.y - y))
				{
					Vector2 results2 = new Vector2(x - movingP.x, y - movingP.y).normalized * PICKUP_EJECT_SPEED;
					movingP.setVelocity(-results2.x, -results2.y);
				}
			}
		}
		
		//ダイブさせるためのサブルーチン
		private void clawDive(int p_index)
		{
		    // EASY passes 18 and 4 as the second and third arguments, while MEDIUM and HARD both
		    // pass 12 and 3; any other difficulty value makes no dive.
		    switch (Main.ROOT.currentAvatarConfSet.shootDifficulty)
		    {//難易度によってサブルーチンに入力する値を変化させている
		        case DifficultySetting.EASY:
		            this.claws[p_index].dive(0.75f, 18f, 4f, 0.1f);
		            return;
		        case DifficultySetting.MEDIUM:
		            this.claws[p_index].dive(0.75f, 12f, 3f, 0.1f);
		            return;
		        case DifficultySetting.HARD:
		            this.claws[p_index].dive(0.75f, 12f, 3f, 0.1f);
		            break;
		    }
		}
		
		//爪の周りにフォーカスゾーンを出す
		public void clawFocus()
		{
			for (int i = 0; i < 10; i++)
			{
				// Y is negated first, then each coordinate is pulled halfway toward 900: 900 -
				// (900 - c) × 0.5 = (900 + c) / 2, so a claw at x 500 gives 700.
				float clawX = this.claws[i].claw.transform.position.x;
				float clawY = -this.claws[i].claw.transform.position.y;
				clawX = 900f - (900f - clawX) * 0.5f;
				clawY = 900f - (900f - clawY) * 0.5f;
				
				Main.ROOT.levelManager.spawnFocusZone(new FocusZone(), clawX, clawY, 200, 80, true);
			}
		}
		
		/**
		 * 爪のパターンを開始する
		 */
		public void launchClawPattern(int p_type)
		{
			// Restarts the count. updateClawPattern increments before it dispatches, so the first
			// tick sees patternCnt 1 and a trigger at 10 fires on the tenth update.
			this.patternCnt = 0;
			this.patternType = p_type;
		}
		
		
		/// <summary>
		/// The counter keeps rising on every update, even when no pattern is running.
		/// </summary>
		private void updateClawPattern()
		{
			//爪のパターンに合わせて更新する
			this.patternCnt++;
			
			switch (this.patternType)
			{
				case 1:
					updateClawPattern1();
					return;
				case 2:
					updateClawPattern2();
					return;
				case 3:
					updateClawPattern3();
					return;
				case 4:
					updateClawPattern4();
					return;
			}
		}

		/// <summary>
		/// Even claws dive together at tick 10 and odd claws at tick 100, then the pattern clears
		/// itself at tick 110.
		/// </summary>
		private void updateClawPattern1()
		{
			if (this.patternCnt == 10)
			{
				this.clawDive(0);
				this.clawDive(2);
				this.clawDive(4);
				this.clawDive(6);
				this.clawDive(8);
			}
			if (this.patternCnt == 100)
			{
				this.clawDive(1);
				this.clawDive(3);
				this.clawDive(5);
				this.clawDive(7);
				this.clawDive(9);
			}
			if (patternCnt == 110)
			{
				patternType = 0;
			}
		}
		
		
		
		
		/// <summary>
		/// One claw every 20 ticks in ring order, claw 0 at tick 10 through claw 9 at tick 190,
		/// ending at tick 200.
		/// </summary>
		private void updateClawPattern2()
		{
			if (this.patternCnt == 10)
			{
				clawDive(0);
			}
			if (this.patternCnt == 30)
			{
				clawDive(1);
			}
			if (this.patternCnt == 50)
			{
				clawDive(2);
			}
			if (this.patternCnt == 70)
			{
				clawDive(3);
			}
			if (this.patternCnt == 90)
			{
				clawDive(4);
			}
			if (this.patternCnt == 110)
			{
				clawDive(5);
			}
			if (this.patternCnt == 130)
			{
				clawDive(6);
			}
			if (this.patternCnt == 150)
			{
				clawDive(7);
			}
			if (this.patternCnt == 170)
			{
				clawDive(8);
			}
			if (this.patternCnt == 190)
			{
				this.clawDive(9);
			}
			if (this.patternCnt == 200)
			{
				this.patternType = 0;
			}
		}
		
		/// <summary>
		/// On every multiple of 20 picks a random claw from 0 to 9, because Range's upper bound is
		/// exclusive for ints. That makes ten picks through tick 200 inclusive, and the same claw
		/// can be picked more than once.
		/// </summary>
		private void updateClawPattern3()
		{
			if (this.patternCnt % 20 == 0)
			{
				int i = UnityEngine.Random.Range(0, 10);
				clawDive(i);
			}
			if (this.patternCnt == 200)
			{
				this.patternType = 0;
			}
		}
		
		/// <summary>
		/// Unlike the other patterns, this calls clawDive on all ten claws on every tick from 1 to
		/// 100, not just once.
		/// </summary>
		private void updateClawPattern4()
		{
			for (int i = 0; i < 10; i++)
			{
				this.clawDive(i);
			}
			if (this.patternCnt == 100)
			{
				patternType = 0;
			}
		}
	}
}
