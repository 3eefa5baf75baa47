/*
 * A capture zone whose round gauge fills while one side disputes it, and which hands control to
 * that side when the gauge is full. Setting isDisputedBy recolours the gauge: blue for the avatar,
 * red for the opponent, grey for neutral. The currentFrameCount setter clamps the count to the
 * range 0 to totalFrameDuration. Reaching the top transfers control, fires that side's delegate
 * and plays a switch sound; reaching zero makes control neutral again. Each update copies the
 * count into the gauge. For a one-time zone that has been captured, update flashes and then fades
 * the gauge out and sets isOver; otherwise it runs the optional action collection.
 */
using UnityEngine;

using Transcripted.scripting ; 

using Transcripted.gui ;
using ZentaLix.Display ;
using Transcripted.levels ;

namespace Transcripted.ships
{
	public class HackZone : BaseShip
	{
        private static Color HACK_BLUE = new Color(0, 0.6f, 1f, 1f);

        public RoundGauge _gauge;

       /// <summary>
       /// Count at which the gauge is full. It is also used as the gauge's maxValue, so the gauge
       /// shows the count as a fraction.
       /// </summary>
       protected virtual int totalFrameDuration
       {
           get;
           set;
       }

       float _currentFrameCount;

        //gauge fill && decrease 
      public float loseSpeed;
        public float hackerSpeed;

        public float currentFrameCount
        {
            get
            {
                return _currentFrameCount;
            }
            set
            {
                // Example with totalFrameDuration 100: setting 130 stores 100 and, if AVATAR is
                // disputing and not yet in control, gives control to AVATAR. Setting -5 stores 0
                // and makes control neutral.
                if (value >= totalFrameDuration)
                {
                    _currentFrameCount = totalFrameDuration;

                    // Control transfers only when the disputer differs from the current controller
                    // and is not neutral. Repeated sets at full therefore do not fire the
                    // callbacks again.
                    if (this._isControlledBy != this._isDisputedBy && this._isDisputedBy != HackZoneState.NEUTRAL)
                    {
                        _isControlledBy = _isDisputedBy;

                        if (Debug.isDebugBuild)
                            Debug.LogWarning("new Controller : " + _isControlledBy);


                        if (_isDisputedBy == HackZoneState.AVATAR)
                        {
                            if (onAvatarControl != null)
                                onAvatarControl();

	                        Main.ROOT.soundManager.playSwitchOn();
                        }
                        else if (_isDisputedBy == HackZoneState.OPPONENT)
                        {
                            if (onOpponentControl != null)
                                onOpponentControl();

	                        Main.ROOT.soundManager.playSwitchOff();
                        }

                        // Restarts the frame counter that update uses for the flash-then-fade
                        // sequence.
                        if (oneTimeComplete)
                        {
                            this._currentFade = 0;
                        }
                    }
                }
                else if (value <= 0f)
                {
					if(this._isControlledBy != HackZoneState.NEUTRAL)
                    	this._isControlledBy = HackZoneState.NEUTRAL;

					// The line above has just made control neutral, so this turns the gauge grey
					// only when the disputer is neutral too.
					if( _isControlledBy == HackZoneState.NEUTRAL && _isDisputedBy == HackZoneState.NEUTRAL )
                    {
						Debug.Log(Time.frameCount +" : _isControlledBy "+_isControlledBy + " // _isDisputedBy "+_isDisputedBy);
                        this._gauge.bgColor = new Color(0.5f, 0.5f, 0.5f, 1f);
                    }

                    _currentFrameCount = 0;
                }
                else
                {
                    _currentFrameCount = value;
                }
            }
        }

        public bool oneTimeComplete;
        public bool isOver;
		public bool avatarOnly;

        /// <summary>
        /// Both values are counted in update calls, not seconds.
        /// </summary>
        private int _fadeDuration;
        private int _currentFade;

        public hackZoneDelegate onAvatarControl;
        public hackZoneDelegate onOpponentControl;


		protected ActionsCollection<HackZone> _actionsCollection;

		private HackZoneState _isControlledBy;
		public HackZoneState isControlledBy { get { return _isControlledBy; } }

		private HackZoneState _isDisputedBy;
		public HackZoneState isDisputedBy {
			get { return _isDisputedBy; }
			set 
			{
				_isDisputedBy = value;

                // A neutral disputer changes only the colour. The gauge keeps the materials of the
                // last side.
                if (this._isDisputedBy == HackZoneState.AVATAR)
                {
                    this._gauge.setGaugeMaterials(AssetManager.instance.hackGaugeBlueFillMaterial, AssetManager.instance.hackGaugeBlueBGMaterial, null);
                    this._gauge.bgColor =  HACK_BLUE;
                }
                else if (this._isDisputedBy == HackZoneState.OPPONENT)
                {
                    this._gauge.setGaugeMaterials(AssetManager.instance.hackGaugeRedFillMaterial, AssetManager.instance.hackGaugeRedBGMaterial, null);
                    this._gauge.bgColor = Color.red;
                }
                else
                {
                    this._gauge.bgColor = new Color(0.5f, 0.5f, 0.5f, 1f);
                }
			}
		}


		public HackZone (int p_totalFrameDuration, float p_scale=1.0f, float p_loseSpeed = 3f,float p_hackerSpeed=2f)
		{


            this.clip.go.active = true;

            this.loseSpeed = p_loseSpeed;
            this.hackerSpeed = p_hackerSpeed;

			this.clip.go.name = "HackZone";
            this.totalFrameDuration = p_totalFrameDuration;
            this._currentFrameCount = 0;
			
			this.collideTypes = CollideType.HACK_ZONE;
			
			this.baseCollideWith = CollideType.HACKER ;
			this.collideWith 	= CollideType.HACKER ;

			this.bulletCollideWith 	= CollideType.NONE ;
			this.rayCollideWith 	= CollideType.NONE ; 
			this.splashCollideWith 	= CollideType.NONE ; 

			roundColliders = new RoundCollider[0];

            this.z = Main.fxAdditiveDepth;
			
			this.acceleration = 0.1f;
			this.decelerationFactor = 0.95f;

			this.alwaysActive = true;


            _gauge = new RoundGauge("hackingGauge", 0, 360, Vector2.zero, 1f, true, 100);

            _gauge.layer = Main.defaultLayer;
            _gauge.go.transform.parent = this.clip.go.transform;
            _gauge.localX = -188f;
            _gauge.localY = -188f;
            // Because currentValue is set to the frame count every update, this makes the gauge
            // fill exactly at capture.
            _gauge.maxValue = this.totalFrameDuration;
            _gauge.currentValue =0;

            this.alwaysActive = true;

            roundColliders = new RoundCollider[1];
            roundColliders[0] = new RoundCollider(160f, Vector2.zero, clip.go.transform);

            this.scale = p_scale;


            _isDisputedBy = HackZoneState.NEUTRAL;

			this.avatarOnly = false;

            // The gauge starts invisible. The first update outside the completed state sets its
            // alpha to 1.
            this._gauge.alpha = 0;
            _currentFade = 0;
            _fadeDuration = 10;
            isOver = false;
		}

        public override void update()
        {

            this._gauge.currentValue = this._currentFrameCount;

            this._gauge.update();

			// Flash phase: over updates 1 to 10, flash eases from 0 to 1. When it reaches exactly
			// 1, the counter resets, and the next 10 updates ease alpha from 1 to 0. SmoothStep
			// returns exactly 0 at the end, which sets isOver, and the counter then stays at 10 so
			// nothing further changes.
			if (oneTimeComplete && _isControlledBy!=HackZoneState.NEUTRAL) 
			{
                if (_currentFade < _fadeDuration)
                {
                    _currentFade++;

                    if (_gauge.flash < 1f)
                    {
                        float flashUI = Mathf.SmoothStep(0, 1, (float)_currentFade / _fadeDuration);

                        _gauge.flash = flashUI;

                        if (_gauge.flash >= 1)
                        {
                            _currentFade =  0 ;

                        }
                    }
                    else
                    {
                        float fadeAlpha = Mathf.SmoothStep(1, 0, (float)_currentFade / _fadeDuration);

                        _gauge.alpha = fadeAlpha;
                        _gauge.bg.alpha = fadeAlpha;

                        if (fadeAlpha == 0)
                        {
                            isOver = true;
                        }
                    }
                }
			} 
			else 
			{

				// Not yet captured, or not a one-time zone: scripted actions run each frame with
				// this zone, and the gauge is kept fully opaque.
				if (_actionsCollection != null)
					_actionsCollection.Do( this );
                this._gauge.alpha = 1f;
                if (_isDisputedBy == HackZoneState.NEUTRAL && _currentFrameCount == 0)
                {
                    this._gauge.bgColor = new Color(0.5f, 0.5f, 0.5f, 1f);

                }
			}


			base.update();
            
        }

        /// <summary>
        /// Goes through the property, so it also makes control neutral and may turn the gauge grey.
        /// </summary>
        public void reset()
        {
            this.currentFrameCount = 0;
        }

        /// <summary>
        /// Destroys the gauge as well as the clip, because the gauge is a separate object parented
        /// to the clip.
        /// </summary>
        override public void destroy()
        {
            base.destroy();
            this._gauge.destroy();
            this.clip.trueDestroy();
        }
        


	}
}
