/*
 * Draws a value gauge made of a root GameObject with fill, background and optional icon parts, and
 * animates it frame by frame. Setting currentValue or maxValue only records the target and marks
 * the gauge as moving. Each call to update then eases the displayed values a quarter of the way
 * toward the targets and calls the updateGeom hook, which is empty here and left for subclasses to
 * redraw the fill. The same update writes alpha and flash into the gauge material only when they
 * changed, and toggles the icon while blinking, so update must run once per frame for any of these
 * settings to show.
 */
using ZentaLix.Display;
using UnityEngine;

namespace Transcripted.gui
{
    public class Gauge
    {
        /// <summary>
        /// _go is the root that position, visibility and layer act on; the layer setter also
        /// applies the layer to _fillGO, _bg and _icon.
        /// </summary>
        protected GameObject _go;
        protected GameObject _fillGO;

        protected Object2D _icon;
        protected Object2D _bg;

        protected Material _gaugeMaterial;
        protected Material _gaugeBGMaterial;
        protected Material _gaugeIconMaterial;

        /// <summary>
        /// _maxValue and _currentValue are the targets; the two display values trail them during
        /// easing and are what updateGeom should draw. _isMoving stays true until both display
        /// values are within 1 of their targets.
        /// </summary>
        protected float _maxValue;
        protected float _currentValue;
        protected float _displayMaxValue;
        protected float _displayCurrentValue;
        protected bool _isMoving;

        protected string _gaugePrefix;
        protected Texture2D _gaugeFillTex;
        protected Texture2D _gaugeIconTex;
        protected Texture2D _gaugeBGTex;

        protected bool _isBlinking;
        /// <summary>
        /// _materialChanged makes update resend alpha and flash and run one geometry pass even when
        /// nothing else changed; _alphaChanged and _flashChanged each mark a single pending
        /// material write.
        /// </summary>
        protected bool _materialChanged;
        protected float _alpha;
        protected bool _alphaChanged;
        protected float _flash;
        protected bool _flashChanged;
        /// <summary>
        /// Counts update calls between icon toggles while blinking.
        /// </summary>
        protected int _blinkCount;

        #region GETTER / SETTER
        public float x
        {
            get { return _go.transform.position.x; }
            set { _go.transform.position = new Vector3(value, _go.transform.position.y, _go.transform.position.z); }
        }
        /// <summary>
        /// y has the opposite sign of the Unity transform's y, so increasing it moves the gauge
        /// down along Unity's y axis; x keeps its sign, and localY below follows the same rule as
        /// y.
        /// </summary>
        public float y
        {
            get { return -_go.transform.position.y; }
            set { _go.transform.position = new Vector3(_go.transform.position.x, -value, _go.transform.position.z); }
        }

        public float localX
        {
            get { return _go.transform.localPosition.x; }
            set { _go.transform.localPosition = new Vector3(value, _go.transform.localPosition.y, _go.transform.localPosition.z); }
        }
        public float localY
        {
            get { return -_go.transform.localPosition.y; }
            set { _go.transform.localPosition = new Vector3(_go.transform.localPosition.x, -value, _go.transform.localPosition.z); }
        }
        public float localZ
        {
            get { return _go.transform.localPosition.z; }
            set { _go.transform.localPosition = new Vector3(_go.transform.localPosition.x, _go.transform.localPosition.y, value); }
        }


        public GameObject go
        {
            get { return this._go; }
        }
        public int layer
        {
            get { return _go.layer; }
            // The icon is optional and skipped when null, while the fill and background objects
            // are used without a check.
            set
            {
                _go.layer = value;
                _fillGO.layer = value;
                if (_icon!=null) {
                    _icon.go.layer = value;
                }
                _bg.go.layer = value;
            }
        }
        #endregion

        #region dynamic params
        public Object2D bg
        {
            get { return _bg; }
        }

        public Color bgColor
        {
            get { return _bg.color; }
            set { _bg.color = value; }
        }

        public virtual float maxValue
        {
            get { return _maxValue; }
            // Setting a target does not redraw anything; it only marks the gauge as moving so the
            // next update calls start easing toward it.
            set
            {
                _maxValue = value;
                _isMoving = true;
            }
        }
        public virtual float currentValue
        {
            get { return _currentValue; }
            set
            {
                _currentValue = value;
                _isMoving = true;
            }
        }
        public float alpha
        {
            get { return _alpha; }
            set
            {
                _alpha = value;
                _alphaChanged = true;
            }
        }

        public float flash
        {
            get { return _flash; }
            set
            {
                _flash = value;
                _flashChanged = true;
            }
        }
        
        public bool isBlinking
        {
            // Turning blinking off forces the icon visible, so it is not left hidden by a toggle
            // in mid cycle.
            set
            {
                _isBlinking = value;
                if (!_isBlinking&&_icon!=null)
                {
                    _icon.isVisible = true;
                }
            }
        }

        public bool isVisible
        {
            get { return _go.active; }
            // Activates or deactivates the root and all its children together.
            set { _go.SetActiveRecursively(value); }
        }
        #endregion

        #region update methods
        /// <summary>
        /// Hook for subclasses, called by update after the display values advance; it does nothing
        /// in Gauge itself.
        /// </summary>
        protected virtual void updateGeom()
        {
        }
        public virtual void update()
        {
            // These two blocks must run before _materialChanged is cleared further down, or a
            // material change would not resend alpha and flash.
            if (_alphaChanged||_materialChanged) {
                _gaugeMaterial.SetFloat("_alpha", _alpha);
                _alphaChanged = false;
            }

            if (_flashChanged||_materialChanged) {
                _gaugeMaterial.SetFloat("_flash", _flash);
                _flashChanged = false;
            }

            if (_materialChanged||_isMoving)
            {
                if (_displayCurrentValue != _currentValue)
                {
                    // Each call closes a quarter of the remaining gap, so the gap shrinks by a
                    // factor of 0.75 per update: easing from 0 toward 100, the display goes 25,
                    // 43.75, 57.8 and so on.
                    _displayCurrentValue += (_currentValue - _displayCurrentValue) * .25f;
                }
                if (_displayMaxValue != _maxValue)
                {
                    _displayMaxValue += (_maxValue - _displayMaxValue) * .25f;
                }

                if (_materialChanged)
                {
                    _materialChanged = false;
                }
                float diffCur = _displayCurrentValue - _currentValue;
                float diffMax = _displayMaxValue - _maxValue;
                diffCur = (diffCur < 0) ? -diffCur : diffCur;
                diffMax = (diffMax < 0) ? -diffMax : diffMax;

                // Once both gaps are under 1 the values snap to their targets and easing stops;
                // for a gap of 100 this happens on the 17th update, since 100 times 0.75 to the
                // 16th power is still just above 1.
                if (diffCur < 1 && diffMax < 1)
                {
                    _displayCurrentValue = _currentValue;
                    _displayMaxValue = _maxValue;
                    _isMoving = false;
                }
                updateGeom();
            }

            if (_isBlinking)
            {
                // The post-increment compares the old count, so the first six calls after a reset
                // fail and the seventh toggles the icon and resets the count to 0, giving one
                // toggle every seven updates.
                if (_blinkCount++ > 5)
                {
                    _blinkCount = 0;
                    if (_icon!=null) {
                        _icon.isVisible = !_icon.isVisible;
                    }
                }
            }
        }

        /// <summary>
        /// Override point for subclasses; it does nothing in Gauge.
        /// </summary>
        public virtual void clear()
        { }
        #endregion
    }
}
