/*
 * Sets up a circular arena: the level is a square whose side is twice the radius, centred at
 * (radius, radius), and opponents spawn just outside the circle at a requested angle. Each spawn
 * takes a free depth from the shared opponentFreeZ list and moves it to opponentBusyZ. Subclasses
 * set _levelRadius and their tuning fields in their own constructors and then call init, so the
 * centre, size and frame follow the final radius. clear drops the sat-mob list and the frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Transcripted.decor;
using Transcripted.imageEffects;
using Transcripted.puzzle;
using Transcripted.ships;

namespace Transcripted.levels
{
	/** 
	 * new scene, written because all the plan of this scene is a Circular plan :)
	 */
	 
	public class LevelRound : LevelManager
	{
		
		public float levelRadius
		{
			get
			{
				return _levelRadius;
			}
		}
		
		///////
		public Vector2 levelCenter
		{
			get
			{
				return _levelCenter;
			}
		}
		
		/////////////////
		//angle of the avatar around the level center, in degrees
		public int avatarAngle
		{
			get
			{
				float x = _avatar.x - _levelCenter.x;
				float y = _avatar.y - _levelCenter.y;
				// Converts atan2 from radians to degrees and negates it, matching the spawn code's
				// y = center.y - r*sin. A point at x 0 and y 100 less than the centre gives -90°,
				// hence 90. The result is truncated to an int in -180..180.
				int result = (int)( - (Mathf.Atan2(y, x) / Mathf.PI * 180) );
				return result;
			}
		}
		
		//circular levels
		protected float _levelRadius;
		protected Vector2 _levelCenter;
		
		private RoundBlackFrame roundBlackFrame;
		private List<OpponentShip> satMobList;
		public LevelRound() 
		{
			_baseViewSize = new Vector2( 1280, 720 );
			// Default radius; subclasses overwrite it before calling init.
			_levelRadius = 1000;
			_lvlName = "#LEVEL_RADIUS_NONAME";
			isPuzzleActive = true;
			 
			_path = new Path6();
			_spaceBetween = _path.spaceBetween;
			
			_maxColorValue = 3; 
			_trainMaxSpeed = 4;
			_trainAcceleration = 0.05f;
			_billeUnitCompletion = 20;
			_noComboDropTable = TABLE_B;
			_hostilesDropRate = 0.65f; 
			_noComboDropRate = 0.4f;
		}
		
		protected override void init()
		{
			base.init();
			
			_levelCenter = new Vector2( _levelRadius, _levelRadius );
			_levelSize = new Vector2( _levelRadius * 2, _levelRadius * 2 );
			// One frame per 50 units of radius: 1000 gives 20, and Story6's 800 gives 16.
			int nbFrame = (int)_levelRadius / 50;
			roundBlackFrame = new RoundBlackFrame( this, nbFrame, 60, -0.02f, 30, 5, 1000 );
		}
		
		protected override void initShoot()
		{
			base.initShoot();
			satMobList = new List<OpponentShip>();
			_opponentGroups.Add( satMobList );
		}
		
		
		/**
		 * can be overriden in child classes, just push the ship in a listDepop and give him necessary informations
		 */
		 public override OpponentShip spawnOpponent( OpponentShip newOpponent, List<OpponentShip> p_opponentList, int p_spawn_angle )
		 {
			p_opponentList.Add( newOpponent );
			newOpponent.parentList = p_opponentList;
			newOpponent.init();
			// Adds a random offset in [-15°, +15°) to the requested angle.
			float angle = p_spawn_angle / 180f * Mathf.PI + Random.value * Mathf.PI / 6 - Mathf.PI / 12;
			// Places the ship 80 units beyond the rim, so it starts outside the circle.
			newOpponent.x = levelCenter.x + ( _levelRadius + 80 ) * Mathf.Cos( angle );
			newOpponent.y = levelCenter.y - ( _levelRadius + 80 ) * Mathf.Sin( angle );
			
			// Takes the last free depth. opponentFreeZ must not be empty, or the index is -1 and
			// the list access throws.
			int lastIndex = opponentFreeZ.Count - 1;
			float freeZ = opponentFreeZ[lastIndex];
			newOpponent.z = freeZ;
			opponentBusyZ.Add( freeZ );
			opponentFreeZ.RemoveAt( lastIndex );
			return newOpponent;
			
		 }
		public OpponentShip spawnSatMob( int p_spawn_angle )
		{
			// Uses the same placement and depth bookkeeping as spawnOpponent, but always creates a
			// SatMob in satMobList, which exists only between initShoot and clear.
			OpponentShip newOpponent = new SatMob( null );
			satMobList.Add( newOpponent );
			newOpponent.parentList = satMobList;
			newOpponent.init();
			float angle = p_spawn_angle / 180f * Mathf.PI + Random.value * Mathf.PI / 6 - Mathf.PI / 12;
			newOpponent.x = levelCenter.x + ( _levelRadius + 80 ) * Mathf.Cos( angle );
			newOpponent.y = levelCenter.y - ( _levelRadius + 80 ) * Mathf.Sin( angle );
			
			int lastIndex = opponentFreeZ.Count - 1;
			float freeZ = opponentFreeZ[lastIndex];
			newOpponent.z = freeZ;
			opponentBusyZ.Add( freeZ );
			opponentFreeZ.RemoveAt( lastIndex );
			return newOpponent;
		}
		
		 public override void clear()
		 {
			base.clear();
			Main.ROOT.screenShakes = new List<Shake>();
			satMobList = null;
			if ( roundBlackFrame != null )
			{
				roundBlackFrame.clear();
				roundBlackFrame = null;
			}
		 }
		 
		 public override void update()
		 {
			base.update();
			if( roundBlackFrame != null )
				roundBlackFrame.update();
		 }
	}
}
