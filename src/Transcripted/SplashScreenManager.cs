/*
 * Singleton that shows one splash screen at a time on its own orthographic camera. It fades a
 * textured quad in, holds it, then fades it out. display() loads the texture, sizes and centres
 * the quad, and enters FADE_IN. update() must run every frame and drives the state machine
 * FADE_IN, then NONE (hold), then FADE_OUT, firing the matching callback at the end of each fade.
 * A splash holds for its duration, while a cutscene holds until its MovieTexture stops playing.
 * Subtitles go to a text field parented to the quad, which initSplashTextfield configures.
 */
using UnityEngine;

using ZentaLix.Display ;
using ZentaLix.Display.GUI ;

namespace Transcripted
{
    /// <summary>
    /// Shows splashscreens, things happen in logical order. Gets called through main.newSplashScreen.
    /// </summary>
    internal class SplashScreenManager
    {
        /// <summary>
        /// Created eagerly, so the constructor runs the first time the class is touched.
        /// Camera.main must exist by then, because the constructor edits its culling mask.
        /// </summary>
        private static readonly SplashScreenManager _instance = new SplashScreenManager();

        SplashScreen _currentSplashScreen;
        public SplashScreen currentSplashScreen { get { return _currentSplashScreen; } }

        GameObject _cameraHolder;
        public Camera _camera;
        Object2D _splashQuad;
        TextField _splashTF;
        FadeEnum _fadeState;

        /// <summary>
        /// Length in seconds of both the fade-in and the fade-out.
        /// </summary>
        const float _fadeDuration = 0.5f;

        /// <summary>
        /// Alpha at which the current fade starts: 0 for a fade-in, 1 for a normal fade-out, and
        /// the current alpha when a fade-out is forced.
        /// </summary>
        float _fadeAlphaFrom;
        float _displayDuration;
        /// <summary>
        /// Seconds spent in the current state. It is reset to zero on every transition, so the same
        /// field times the fades and the hold.
        /// </summary>
        float _timeCount;

        SplashDelegate _fadeInCallback;
        SplashDelegate _fadeOutCallback;


        public static SplashScreenManager instance { get { return _instance; } }

        public Texture splashTex;

        /// <summary>
        /// Opaque 8x8 black texture bound to the quad after a fade-out, replacing the released
        /// splash texture.
        /// </summary>
        Texture2D blackTex;
	// Use this for initialization
        public SplashScreenManager()
        {

            //create a splash camera on a dedicated layer
            this._cameraHolder = new GameObject();
            this._cameraHolder.name = "SplashScreenCamera";
            this._cameraHolder.transform.position = new Vector3(0f, 0f, -100f);

            this._camera = this._cameraHolder.AddComponent<Camera>();
            this._camera.orthographic = true;
            // Half the screen height makes one world unit equal one screen pixel, so quad sizes
            // given in pixels appear at native resolution.
            this._camera.orthographicSize = Screen.height/2f;
            // 32768 is bit 15 alone, so this camera draws only layer 15.
            this._camera.cullingMask = 32768;
            this._camera.cullingMask &= ~1;
            // Depth 11 renders after lower-depth cameras. Clearing nothing draws the splash over
            // their image instead of wiping it.
            this._camera.depth = 11;
            this._camera.clearFlags = CameraClearFlags.Nothing;

            //create a textureHolder and a libcolor
            this._splashQuad = new Object2D();
            this._splashQuad.material = new Material(Resources.Load("Shaders/spriteAlphaVertexColor") as Shader);

            this._splashQuad.go.layer = Main.splashScreenLayer;

            this._splashTF = new TextField();

            //remove this camera from the mask 
            Camera.main.cullingMask &= ~32768;
#region black tex
            this.blackTex = new Texture2D(8, 8);

            // Fills every mip level by hand with opaque black. Apply(false) then uploads the
            // pixels without recomputing mips.
            for (int i = 0, j = this.blackTex.mipmapCount; i < j; ++i)
            {
                Color[] cols = this.blackTex.GetPixels(i);
                for (int k = 0; k < cols.Length; k++)
                {
                    cols[k] = new Color(0, 0, 0, 1);
                }
                this.blackTex.SetPixels(cols, i);
            }
            this.blackTex.Apply(false);

#endregion
        }

        /// <summary>
        /// Sizes the subtitle field at 800x200, centres its text, sets its font, and attaches it to
        /// the splash quad on the splash layer so it moves with the quad.
        /// </summary>
        public void initSplashTextfield()
        {
            _splashTF.init("splashTF", 800, 200, Vector2.zero);
            _splashTF.align = Align.CENTER;
            _splashTF.setFont(AssetManager.instance.orathorFont_28);

            UIDisplayList.addChild (_splashTF);

            _splashTF.go.layer = Main.splashScreenLayer;

            _splashTF.go.transform.parent = this._splashQuad.go.transform;
            _splashTF.z = -1f;
            _splashTF.x = -400f;
            _splashTF.y = 200f;
        }

        /// <summary>
        /// If a splash is already running, this only logs an error in debug builds and then
        /// replaces the current one.
        /// </summary>
        public void display(SplashScreen p_splashScreen)
        {
            if (_currentSplashScreen != null)
                { if (Debug.isDebugBuild)
                        Debug.LogError("Il y a deja un splashScreen en cours !!"); }		

            // Recomputed on each call so a screen resize since the constructor still keeps one
            // unit per pixel.
            if (this._camera.orthographicSize != Screen.height / 2f)
                this._camera.orthographicSize = Screen.height / 2f;

            Vector2 camCenter = (Vector2)this._camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));

            this.splashTex = Resources.Load(p_splashScreen.dir + p_splashScreen.path) as Texture;

            if (splashTex == null)
                Debug.LogError("No texture at  : " + p_splashScreen.dir + p_splashScreen.path + " !");


            float width = 0;
            float height = 0;

            _currentSplashScreen = p_splashScreen;


            // PIXEL_PERFECT uses the texture's own size. Otherwise the texture is scaled to the
            // screen width, keeping its aspect ratio. Example: a 1024x576 texture on a 1920-wide
            // screen gives scale 1.875, a 1920x1080 quad, and a subtitle y of 365 x 1.875 =
            // 684.375. In pixel-perfect mode the subtitle y keeps its earlier value.
            if (p_splashScreen.display == SplashDisplay.PIXEL_PERFECT)
            {
                width = splashTex.width;
                height = splashTex.height;
            }
            else
            {
                float scale = Screen.width / (float) splashTex.width;

                width = splashTex.width * scale;
                height = splashTex.height * scale;

                _splashTF.y = 365f * scale;
            }

            // The pivot sits at half the size, so placing it at the viewport centre centres the
            // quad on screen.
            this._splashQuad.init("splashScreen", width, height, new Vector2(width / 2, height / 2));
            this._splashQuad.setPosition(camCenter.x, camCenter.y);
            this._splashQuad.material.SetTexture("_MainTex", splashTex);

            _fadeAlphaFrom = 0;
            _fadeState = FadeEnum.FADE_IN;

            _splashQuad.alpha = 0f;

            _displayDuration = p_splashScreen.duration;
            _fadeInCallback = p_splashScreen.fadeInCallback;
            _fadeOutCallback = p_splashScreen.fadeOutCallback;

            this._splashQuad.go.active = true;
            _splashTF.isVisible = true;
            // Only a texture that actually loaded as a MovieTexture plays: its audio goes through
            // the sound manager's dialog channel and the video starts.
            if (p_splashScreen.type == SplashType.CUTSCENE)
            {
                MovieTexture video = splashTex as MovieTexture;

                if (video != null)
                {
                    Main.ROOT.soundManager.playDialog(video.audioClip);
                    video.Play();
                }
            }
        }

        /// <summary>
        /// Fades and hold time advance with Time.deltaTime. p_deltaTime is passed only to the
        /// subtitles.
        /// </summary>
        public void update(float p_deltaTime)
        {
            if (_currentSplashScreen == null)
                return;

            switch (_fadeState)
            {
                // Hold state. A click or the "Valid" button asks for an early fade-out, which
                // forceFadeOut may refuse for a cutscene.
                case FadeEnum.NONE:
                    //check if the user cancell 
                    if (Input.GetMouseButton(0) || Input.GetButtonDown("Valid"))
                        forceFadeOut();

                    MovieTexture video = null;
                    _timeCount += Time.deltaTime;

                    if (_currentSplashScreen.type == SplashType.CUTSCENE)
                        video = splashTex as MovieTexture;

                    updateSub(p_deltaTime);

                    // A splash ends when its hold time reaches its duration, and a cutscene ends
                    // when its video has stopped. A cutscene with no MovieTexture therefore leaves
                    // this state only through forceFadeOut.
                    if ((_currentSplashScreen.type == SplashType.SPLASH && _timeCount >= _displayDuration)
                        || (_currentSplashScreen.type == SplashType.CUTSCENE && video != null && !video.isPlaying))
                    {
                        if (video != null)
                            video.Stop();
                        _timeCount = 0f;
                        _fadeState = FadeEnum.FADE_OUT;

                        _fadeAlphaFrom = 1;
                    }
                    break;
                case FadeEnum.FADE_IN:
                    _timeCount += Time.deltaTime;
                    // SmoothStep eases over t = _timeCount / 0.5. Example: at 0.25 s, t is 0.5 and
                    // alpha is 0.5.
                    this._splashQuad.alpha = Mathf.SmoothStep(_fadeAlphaFrom, 1f, _timeCount / _fadeDuration);

                    if (_currentSplashScreen.type == SplashType.CUTSCENE)
                    {
                        // Cutscene subtitles fade together with the picture.
                        _splashTF.alpha = _splashQuad.alpha;
                    }

                    updateSub(p_deltaTime);

                    // The state switches to NONE before the callback runs, so the callback sees
                    // the hold state already active.
                    if (_timeCount >= _fadeDuration)
                    {
                        _timeCount = 0f;
                        _fadeState = FadeEnum.NONE;

                        if (_fadeInCallback != null)
                            _fadeInCallback();
                    }
                    break;
                case FadeEnum.FADE_OUT:
                    _timeCount += Time.deltaTime;
                    this._splashQuad.alpha = Mathf.SmoothStep(_fadeAlphaFrom, 0, _timeCount / _fadeDuration);

                    if (_currentSplashScreen.type == SplashType.CUTSCENE)
                    {
                        _splashTF.alpha = _splashQuad.alpha;
                    }

                    // End of fade-out. _currentSplashScreen is cleared before the callback, so the
                    // callback can start another splash through display without triggering the
                    // "already running" error.
                    if (_timeCount >= _fadeDuration)
                    {
                        _timeCount = 0f;
                        _fadeState = FadeEnum.NONE;

                        this._splashQuad.go.active = false;


                        _currentSplashScreen = null;
                        this._fadeAlphaFrom = 0f;

                        MovieTexture videoTexture = splashTex as MovieTexture;
                        if (videoTexture != null)
                        { videoTexture.Stop(); }

                        // Rebinding black lets the released splash texture be dropped without the
                        // material still pointing at it.
                        this._splashQuad.material.SetTexture("_MainTex", blackTex);
                        splashTex = null;
                        videoTexture = null;

                        _splashTF.isVisible = false;

                        if (_fadeOutCallback != null)
                            _fadeOutCallback();
                    }
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// The text field is visible only when the splash has subtitles. NEED_UPDATE copies the
        /// current line, ALREADY_OFF clears the text, and NO_UPDATE or NO_SUB leave it unchanged.
        /// </summary>
        private void updateSub(float p_deltaTime)
        {
            if (_currentSplashScreen.sub != null)
            {
                if (!_splashTF.isVisible)
                    _splashTF.isVisible = true;
                SUB_STATE stateSub = _currentSplashScreen.sub.update(p_deltaTime);

                if (stateSub == SUB_STATE.NEED_UPDATE)
                {
                    _splashTF.text = _currentSplashScreen.sub.currentText;
                }
                else if (stateSub == SUB_STATE.ALREADY_OFF)
                {
                    _splashTF.text = "";
                }
            }
            else
            {
                if (_splashTF.isVisible)
                    _splashTF.isVisible = false;
            }
        }

        /// <summary>
        /// A cutscene can be skipped only after 2 s in the current state. During the 0.5 s fade-in
        /// that never happens.
        /// </summary>
        public void forceFadeOut()
        {
            if (_currentSplashScreen != null && _currentSplashScreen.type == SplashType.CUTSCENE && _timeCount < 2f) //il faut qu'il se soit passé au moins 2 sec
                return;
            _fadeState = FadeEnum.FADE_OUT;
            _fadeAlphaFrom = this._splashQuad.alpha;
            // _timeCount starts at 1 minus the starting alpha, so from full opacity the fade
            // starts at zero and runs the full 0.5 s.
            _timeCount = 1f - _fadeAlphaFrom;
            _splashTF.text = "";
        }
    }
}
