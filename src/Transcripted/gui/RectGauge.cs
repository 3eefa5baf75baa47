/*
 * Draws a horizontal gauge whose fill shows a value against a maximum, plus a second blue segment
 * after the fill that shows an amount just lost. Textures are loaded from Resources by a prefix,
 * and a single eight-vertex mesh holds two quads: the first four vertices form the white fill, the
 * last four the blue loss strip. The currentValue setter adds any drop to _blueDisplayValue and
 * restarts the fade timer; update eases the displayed values toward their targets each call and
 * redraws through updateGeom, which shrinks the blue strip as the fill grows and, once the timer
 * has run out, decays it to zero.
 */
using UnityEngine;
using ZentaLix.Display;
using ZentaLix.Display.GUI;
namespace Transcripted.gui
{
public class RectGauge : Gauge
{
    /// <summary>
    /// Mesh of the fill object created in buildGeom; updateGeom rewrites its vertices and UVs on
    /// every redraw while its triangles and colors stay as buildGeom set them.
    /// </summary>
    protected Mesh _fillMesh;
    protected float _width;
    protected float _height;
    /// <summary>
    /// Value the white fill currently reaches; it rises with the displayed value in updateGeom and
    /// snaps down to currentValue in update when the displayed value falls below it.
    /// </summary>
    protected float _whiteDisplayValue;
    /// <summary>
    /// Size of the blue loss strip in value units, drawn right after the white fill.
    /// </summary>
    protected float _blueDisplayValue;
    /// <summary>
    /// Counts down by 0.03 per update call from _blueFadeDuration; the blue strip only starts
    /// decaying once it reaches zero or below, which takes about 34 calls from 1.
    /// </summary>
    protected float _blueFadeCount;
    protected float _blueFadeDuration;
    protected float _padding;

	public override float currentValue
	{
    	set 
    	{
        	// On a drop the lost amount is added to the blue strip and the fade timer restarts:
        	// going from 100 to 60 adds 40, and a second drop before the fade adds on top. Rises
        	// leave the blue strip alone.
        	if(value < _currentValue)
        	{
            	_blueFadeCount = _blueFadeDuration;
            	_blueDisplayValue += _currentValue - value;
        	}
        	base.currentValue = value;
    	}
    	get
    	{
        	return base.currentValue;
    	}
	}
	
	
	public override float maxValue
	{
    	set 
    	{
        	// A new maximum discards any pending blue strip, since its width is measured against
        	// the maximum.
        	_blueDisplayValue = 0;
        	base.maxValue = value;
    	}
    	get
    	{
        	return base.maxValue;
    	}
	}
	
    /// <summary>
    /// Starts with max 1 and current 0.5; the BG texture for the prefix must load, because its
    /// width and height set the gauge size.
    /// </summary>
    public RectGauge(string p_gaugePrefix, float p_padding = 0)
    {
        _gaugePrefix = p_gaugePrefix;
        _maxValue = 1;
        _currentValue = 0.5f;
        _whiteDisplayValue = 0;
        _blueDisplayValue = 0;
        _blueFadeCount = 1;
        _blueFadeDuration = 1;
        
        _go = new GameObject("RectGauge");
        _go.layer = UIDisplayList.GUI_LAYER;
        _go.transform.parent = UIDisplayList.root.go.transform;
        
        _gaugeBGTex = Resources.Load("Textures/" + _gaugePrefix + "BG") as Texture2D;
        _gaugeFillTex = Resources.Load("Textures/" + _gaugePrefix + "Fill") as Texture2D;
        _gaugeIconTex = Resources.Load("Textures/" + _gaugePrefix + "Icon") as Texture2D;
        _width = _gaugeBGTex.width;
        _height = _gaugeBGTex.height;
        _padding = p_padding;
        
        _bg = new Object2D();
        _bg.init("RectGaugeBG", _width, _height, Vector2.zero);
        _bg.go.layer = UIDisplayList.GUI_LAYER;
        _bg.go.transform.parent = _go.transform;
        // The background sits at z 0.01, behind the fill object, which keeps its default z of 0.
        _bg.go.transform.position = new Vector3(0, 0, 0.01f);
        _bg.go.renderer.material = AssetManager.instance.gaugeBGMaterial;
        _gaugeBGMaterial = _bg.go.renderer.material;
        
        _gaugeBGMaterial.SetTexture("_MainTex", _gaugeBGTex);
        buildGeom();
        _materialChanged = false;
    }
    
    

    /// <summary>
    /// Only textures that loaded are applied; _width and _height are not recomputed, so a new
    /// prefix's BG texture is expected to match the old size.
    /// </summary>
    public void switchTex(string p_gaugePrefix)
    {
        _gaugePrefix = p_gaugePrefix;
        _gaugeBGTex = Resources.Load("Textures/" + _gaugePrefix + "BG") as Texture2D;
        _gaugeFillTex = Resources.Load("Textures/" + _gaugePrefix + "Fill") as Texture2D;
        _gaugeIconTex = Resources.Load("Textures/" + _gaugePrefix + "Icon") as Texture2D;
        if (_gaugeIconTex != null) _gaugeIconMaterial.SetTexture("_MainTex", _gaugeIconTex);
        if (_gaugeFillTex != null) _gaugeMaterial.SetTexture("_MainTex", _gaugeFillTex);
        if (_gaugeBGTex != null) _gaugeBGMaterial.SetTexture("_MainTex", _gaugeBGTex);
    }
    
    private void buildGeom()
    {
        _fillGO = new GameObject("fillGO");
        _fillGO.layer = UIDisplayList.GUI_LAYER;
        _fillGO.AddComponent<MeshRenderer>();
        _fillGO.renderer.material = AssetManager.instance.gaugeMaterial;
        _gaugeMaterial = _fillGO.renderer.material;
        _gaugeMaterial.SetTexture("_MainTex", _gaugeFillTex);
        _fillMesh = _fillGO.AddComponent<MeshFilter>().mesh;
        
        // Initial geometry: the white quad covers currentValue/maxValue of the width and the blue
        // quad has zero width, since its four vertices all sit at the fill end.
        float fillPct = currentValue / _maxValue;
        float fillW = _width * fillPct;
        float fillStart = _padding / _width;
        // Vertices 0-3 make the fill quad and 4-7 the loss quad; the triangle list below pairs
        // them as two quads of two triangles each.
        Vector3[] verts = new Vector3[8];
        verts[0] = new Vector3(0, -_height);
        verts[1] = new Vector3(0, 0);
        verts[2] = new Vector3(_padding + fillW, -_height);
        verts[3] = new Vector3(_padding + fillW, 0);
        verts[4] = new Vector3(_padding + fillW, -_height);
        verts[5] = new Vector3(_padding + fillW, 0);
        verts[6] = new Vector3(_padding + fillW, -_height);
        verts[7] = new Vector3(_padding + fillW, 0);
        _fillMesh.vertices = verts;
        _fillMesh.triangles = new[]{0,1,2,2,1,3, 4,5,6,6,5,7};

        Vector2[] uvs = new Vector2[8];
        uvs[0] = new Vector3(fillStart, 0);
        uvs[1] = new Vector3(fillStart, 1);
        uvs[2] = new Vector3(fillStart + fillPct, 0);
        uvs[3] = new Vector3(fillStart + fillPct, 1);
        uvs[4] = new Vector3(fillStart + fillPct, 0);
        uvs[5] = new Vector3(fillStart + fillPct, 1);
        uvs[6] = new Vector3(fillStart + fillPct, 0);
        uvs[7] = new Vector3(fillStart + fillPct, 1);
        _fillMesh.uv = uvs;
        
        
        // Vertex colors tint the first quad light and the second quad blue, which is what tells
        // the two segments apart on screen.
        Color[] colors = new Color[8];
        for (int i = 0; i < 4; i++)
        {
            colors[i] = new Color(0.925f, 0.976f, 1.0f, 1.0f);
        }
        for (int i = 4; i < 8; i++)
        {
            colors[i] = new Color(0.0f, 0.706f, 0.921f, 1.0f);
        }
        _fillMesh.colors = colors;
        
        _fillGO.transform.parent = _go.transform;
    }
    
    protected override void updateGeom()
    {
        base.updateGeom();
        
        float fillPct = 0;
        
        float fillW = 0;
        float lossW = 0;
        float whitePct = 0;
        float bluePct = 0;
        float delta = 0;
        float fillStart = _padding / _width;
        // When the displayed value rises, the white fill follows it and the blue strip loses the
        // same amount, floored at zero: with white 60, blue 40 and displayed 65, white becomes 65
        // and blue 35.
        if (_displayCurrentValue > _whiteDisplayValue)
        {
            delta = _displayCurrentValue - _whiteDisplayValue;
            _whiteDisplayValue = _displayCurrentValue;
            if (_blueDisplayValue > delta)
            {
                _blueDisplayValue -= delta;
            }
            else
            {
                _blueDisplayValue = 0;
            }
            
        }
        
        // After the fade timer runs out, each redraw multiplies the blue strip by 0.75 (40, 30,
        // 22.5, ...) and drops it to zero once it is at most 1.
        if (_blueFadeCount <= 0)
        {
            if (_blueDisplayValue > 1)
            {
                _blueDisplayValue *= 0.75f;
            }
            else
            {
                _blueDisplayValue = 0;
            }
        }
        
        // The fill fraction is capped so it ends one padding short of the right edge: with width
        // 200 and padding 10 the cap is 0.9, so the fill spans x 10 to 190.
        whitePct = Mathf.Min(_whiteDisplayValue / _maxValue, (1.0f - (_padding * 2 / _width)));
        bluePct = _blueDisplayValue / _maxValue;
        
        fillW = whitePct * _width;
        lossW = bluePct * _width;
        Vector3[] verts = new Vector3[8];
        verts[0] = new Vector3(_padding, -_height);
        verts[1] = new Vector3(_padding, 0);
        verts[2] = new Vector3(_padding + fillW, -_height);
        verts[3] = new Vector3(_padding + fillW, 0);
        verts[4] = new Vector3(_padding + fillW, -_height);
        verts[5] = new Vector3(_padding + fillW, 0);
        verts[6] = new Vector3(_padding + fillW + lossW, -_height);
        verts[7] = new Vector3(_padding + fillW + lossW, 0);
        _fillMesh.vertices = verts;

        // U starts at padding/width (0.05 in that example), so each segment samples the part of
        // the fill texture under its own position.
        Vector2[] uvs = new Vector2[8];
        uvs[0] = new Vector3(fillStart, 0);
        uvs[1] = new Vector3(fillStart, 1);
        uvs[2] = new Vector3(fillStart + whitePct, 0);
        uvs[3] = new Vector3(fillStart + whitePct, 1);
        uvs[4] = new Vector3(fillStart + whitePct, 0);
        uvs[5] = new Vector3(fillStart + whitePct, 1);
        uvs[6] = new Vector3(fillStart + whitePct + bluePct, 0);
        uvs[7] = new Vector3(fillStart + whitePct + bluePct, 1);
        _fillMesh.uv = uvs;
        
    }
    
    /// <summary>
    /// Called once per frame; the timer and blink counters advance per call, not by elapsed time.
    /// </summary>
    public override void update()
    {
        
        if (_blueFadeCount > 0)
        {
            _blueFadeCount -= 0.03f;
        }
        
        // These checks run before _materialChanged is reset further down, so a material change
        // pushes both _alpha and _flash in the same call.
        if (_alphaChanged || _materialChanged == true)
        {
            _gaugeMaterial.SetFloat("_alpha", _alpha);
            _alphaChanged = false;
        }
        
        if (_flashChanged || _materialChanged == true)
        {
            _gaugeMaterial.SetFloat("_flash", _flash);
            _flashChanged = false;
        }
        
        // Redraws while a material change or a move is pending, or while any blue strip is left to
        // decay.
        if (_materialChanged == true || _isMoving == true || _blueDisplayValue > 0)
        {
            if (_displayCurrentValue != _currentValue)
            {
                // Eases a quarter of the remaining distance per call: from 60 toward 100 gives 70,
                // 77.5, 83.1 and so on.
                _displayCurrentValue += (_currentValue - _displayCurrentValue) * 0.25f;
                // On a fall, the displayed and white values snap straight to currentValue instead
                // of easing, so the white fill drops at once while the blue strip shows the lost
                // part.
                if (_displayCurrentValue < _whiteDisplayValue)_displayCurrentValue = _whiteDisplayValue = _currentValue;
            }
            if (_displayMaxValue != _maxValue)
            {
                _displayMaxValue += (_maxValue - _displayMaxValue) * 0.25f;
            }
            
            if (_materialChanged == true)
            {
                _materialChanged = false;
            }
            
            float d1 = _displayCurrentValue - _currentValue;
            float d2 = _displayMaxValue - _maxValue;
            d1 = d1 < 0 ? -d1 : d1;
            d2 = d2 < 0 ? -d2 : d2;
            
            // Within one value unit of both targets, the displayed values are set exactly and
            // moving stops; further redraws then come only from a material change or a remaining
            // blue strip.
            if (d1 < 1 && d2 < 1)
            {
                _displayCurrentValue = _currentValue;
                _displayMaxValue = _maxValue;
                _isMoving = false;
            }
            updateGeom();
        }
        
        if (_isBlinking == true)
        {
            // Post-increment compares the old count, so the icon visibility flips on every seventh
            // call, after which the counter starts from 0 again.
            if (_blinkCount++ > 5)
            {
                _blinkCount = 0;
                if (_icon != null)
                {
                    _icon.isVisible = !_icon.isVisible;
                }
            }
        }
    }
    
    /// <summary>
    /// Removes both the white and the blue state, redraws, and fills the fade timer back to its
    /// full duration.
    /// </summary>
    public override void clear()
    {
        base.clear();
        
        _whiteDisplayValue = 0;
        _blueDisplayValue = 0;
        updateGeom();
        _blueFadeCount = _blueFadeDuration;
    }
}
}
