/*
 * Builds the advanced display-options page, where six graphics flags (bloom, noise, refraction,
 * animated lightmaps, animated backgrounds, HD textures) are each switched on or off with a pair
 * of arrow items and shown as a localized ON/OFF label between them. init pairs the arrow items,
 * creates the labels, and loads a working QualitySetting either from the stored advanced settings
 * or as a copy of the base quality settings. Each toggle handler flips one flag, refreshes its
 * label and re-runs checkCustom, which keeps _isNewCustom true while any flag differs from the
 * base settings. applyChanges stores the working setting as the advanced settings, or clears them
 * when nothing differs, then returns to the options menu; clear tears the labels down again.
 */
using Transcripted;
using Transcripted.gui;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

using UnityEngine;

namespace Transcripted.gui
{
internal class MenuPageDisplayAdvanced : MenuPage
{
	
	/// <summary>
	/// Arrow items found in init: the item with order 0 of each name goes in the left field and any
	/// other order goes in the right field, so if more than two items share a name, the last
	/// non-zero one wins.
	/// </summary>
	private MenuItem _mi_bloom_left;
	private MenuItem _mi_bloom_right;
	private MenuItem _mi_noise_left;
	private MenuItem _mi_noise_right;
	private MenuItem _mi_refraction_left;
	private MenuItem _mi_refraction_right;
	private MenuItem _mi_lightmap_left;
	private MenuItem _mi_lightmap_right;
	private MenuItem _mi_background_left;
	private MenuItem _mi_background_right;
	private MenuItem _mi_textures_left;
	private MenuItem _mi_textures_right;
	
	/// <summary>
	/// ON/OFF labels created in init and sized to span the gap between their pair of arrow items;
	/// clear destroys them.
	/// </summary>
	private TextField _mi_bloom_text;
	private TextField _mi_noise_text;
	private TextField _mi_refraction_text;
	private TextField _mi_lightmap_text;
	private TextField _mi_background_text;
	private TextField _mi_textures_text;
	
	/// <summary>
	/// Working copy edited by the toggle handlers and handed to
	/// QualityManager.advanced_quality_settings only when applyChanges finds it differs from the
	/// base settings.
	/// </summary>
	private QualitySetting _currentQualitySetting;
	/// <summary>
	/// True while at least one of the six flags in _currentQualitySetting differs from
	/// QualityManager.quality_settings; the level field is not part of the comparison.
	/// </summary>
	private bool _isNewCustom;
	
	public override void init()
	{
		base.init();
		
		_isNewCustom = false;
		
		// Non-interactive items are skipped, so only the arrow items are matched by name here.
		foreach (MenuItem mi in items)
		{
			if (mi.isInteractive)
			{
				switch (mi.name)
				{
				case "BLOOM_EFFECTS":
					if (mi.order == 0) _mi_bloom_left = mi;
					else _mi_bloom_right = mi;
					break;
				case "NOISE_EFFECTS":
					if (mi.order == 0) _mi_noise_left = mi;
					else _mi_noise_right = mi;
					break;
				case "REFRACTION_EFFECTS":
					if (mi.order == 0) _mi_refraction_left = mi;
					else _mi_refraction_right = mi;
					break;
				case "ANIMATED_LIGHTMAPS":
					if (mi.order == 0) _mi_lightmap_left = mi;
					else _mi_lightmap_right = mi;
					break;
				case "ANIMATED_BACKGROUNDS":
					if (mi.order == 0) _mi_background_left = mi;
					else _mi_background_right = mi;
					break;
				case "HD_TEXTURES":
					if (mi.order == 0) _mi_textures_left = mi;
					else _mi_textures_right = mi;
					break;
				}
			}
		}
		
		// Each of the six names needs both a left and a right item on the page, since the label
		// setup reads uic from both and a missing one throws. Width is the horizontal distance
		// between the two arrows (right.x 300 and left.x 100 give a 200-wide label), height is
		// fixed at 40.
		_mi_bloom_text = new TextField();
        _mi_bloom_text.init("bloom_tf", _mi_bloom_right.uic.x - _mi_bloom_left.uic.x, 40, Vector2.zero);
        _mi_bloom_text.setFont(AssetManager.instance.orathorFont);
        this.holder_uic.addChild(_mi_bloom_text);
        // The label's left edge sits on the left arrow's x, and its y is the right arrow's y
        // negated and moved by 10.
        _mi_bloom_text.setPosition(_mi_bloom_left.uic.x, -_mi_bloom_right.uic.y + 10);
        _mi_bloom_text.align = Align.LEFT;
		
		_mi_noise_text = new TextField();
        _mi_noise_text.init("noise_tf", _mi_noise_right.uic.x - _mi_noise_left.uic.x, 40, Vector2.zero);
        _mi_noise_text.setFont(AssetManager.instance.orathorFont);
        this.holder_uic.addChild(_mi_noise_text);
        _mi_noise_text.setPosition(_mi_noise_left.uic.x, -_mi_noise_right.uic.y + 10);
        _mi_noise_text.align = Align.LEFT;

		_mi_refraction_text = new TextField();
        _mi_refraction_text.init("refraction_tf", _mi_refraction_right.uic.x - _mi_refraction_left.uic.x, 40, Vector2.zero);
        _mi_refraction_text.setFont(AssetManager.instance.orathorFont);
        this.holder_uic.addChild(_mi_refraction_text);
        _mi_refraction_text.setPosition(_mi_refraction_left.uic.x, -_mi_refraction_right.uic.y + 10);
        _mi_refraction_text.align = Align.LEFT;

		_mi_lightmap_text = new TextField();
        _mi_lightmap_text.init("lightmap_tf", _mi_lightmap_right.uic.x - _mi_lightmap_left.uic.x, 40, Vector2.zero);
        _mi_lightmap_text.setFont(AssetManager.instance.orathorFont);
        this.holder_uic.addChild(_mi_lightmap_text);
        _mi_lightmap_text.setPosition(_mi_lightmap_left.uic.x, -_mi_lightmap_right.uic.y + 10);
        _mi_lightmap_text.align = Align.LEFT;

		_mi_background_text = new TextField();
        _mi_background_text.init("background_tf", _mi_background_right.uic.x - _mi_background_left.uic.x, 40, Vector2.zero);
        _mi_background_text.setFont(AssetManager.instance.orathorFont);
        this.holder_uic.addChild(_mi_background_text);
        _mi_background_text.setPosition(_mi_background_left.uic.x, -_mi_background_right.uic.y + 10);
        _mi_background_text.align = Align.LEFT;

		_mi_textures_text = new TextField();
        _mi_textures_text.init("textures_tf", _mi_textures_right.uic.x - _mi_textures_left.uic.x, 40, Vector2.zero);
        _mi_textures_text.setFont(AssetManager.instance.orathorFont);
        this.holder_uic.addChild(_mi_textures_text);
        _mi_textures_text.setPosition(_mi_textures_left.uic.x, -_mi_textures_right.uic.y + 10);
        _mi_textures_text.align = Align.LEFT;
		
		
		// Stored advanced settings, when present, are edited directly; otherwise a new setting is
		// filled field by field from the base quality settings, so the page starts with no
		// difference.
		if (QualityManager.instance.advanced_quality_settings != null)
		{
			_currentQualitySetting = QualityManager.instance.advanced_quality_settings;
		}
		else
		{
			_currentQualitySetting = new QualitySetting();
			_currentQualitySetting.level = QualityManager.instance.quality_settings.level;
			_currentQualitySetting.bloom = QualityManager.instance.quality_settings.bloom;
			_currentQualitySetting.noise = QualityManager.instance.quality_settings.noise;
			_currentQualitySetting.refraction = QualityManager.instance.quality_settings.refraction;
			_currentQualitySetting.lightmaps = QualityManager.instance.quality_settings.lightmaps;
			_currentQualitySetting.animated_background = QualityManager.instance.quality_settings.animated_background;
			_currentQualitySetting.hd_textures = QualityManager.instance.quality_settings.hd_textures;
		}
		// Run before any toggle so _isNewCustom reflects stored advanced settings that already
		// differ from the base ones.
		checkCustom();
		
		// Each label shows the ON text when its flag is true and the OFF text when false; both
		// keys must exist in menuTexts.
		_mi_bloom_text.text = _currentQualitySetting.bloom ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
		_mi_noise_text.text = _currentQualitySetting.noise ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
		_mi_refraction_text.text = _currentQualitySetting.refraction ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
		_mi_lightmap_text.text = _currentQualitySetting.lightmaps ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
		_mi_background_text.text = _currentQualitySetting.animated_background ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
		_mi_textures_text.text = _currentQualitySetting.hd_textures ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
	}
	
	/// <summary>
	/// Compares the six flags, not level, against the base quality settings and records whether any
	/// of them differ.
	/// </summary>
	private void checkCustom()
	{
		_isNewCustom = _currentQualitySetting.bloom != QualityManager.instance.quality_settings.bloom ||
		_currentQualitySetting.noise != QualityManager.instance.quality_settings.noise ||
		_currentQualitySetting.refraction != QualityManager.instance.quality_settings.refraction ||
		_currentQualitySetting.lightmaps != QualityManager.instance.quality_settings.lightmaps ||
		_currentQualitySetting.animated_background != QualityManager.instance.quality_settings.animated_background ||
		_currentQualitySetting.hd_textures != QualityManager.instance.quality_settings.hd_textures;
	}
	
	/// <summary>
	/// Toggle handlers all follow the same order: flip the flag, refresh its label, then recompute
	/// _isNewCustom so applyChanges sees the latest state.
	/// </summary>
	public void toggleBloom ( GUIEvent e )
	{
		_currentQualitySetting.bloom = !_currentQualitySetting.bloom;
		_mi_bloom_text.text = _currentQualitySetting.bloom ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
		checkCustom();
	}
	public void toggleNoise ( GUIEvent e )
	{
		_currentQualitySetting.noise = !_currentQualitySetting.noise;
		_mi_noise_text.text = _currentQualitySetting.noise ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
		checkCustom();
	}
	public void toggleRefraction ( GUIEvent e )
	{
		_currentQualitySetting.refraction = !_currentQualitySetting.refraction;
		_mi_refraction_text.text = _currentQualitySetting.refraction ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
		checkCustom();
	}
	public void toggleLightmaps ( GUIEvent e )
	{
		_currentQualitySetting.lightmaps = !_currentQualitySetting.lightmaps;
		_mi_lightmap_text.text = _currentQualitySetting.lightmaps ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
		checkCustom();
	}
	public void toggleBackground ( GUIEvent e )
	{
		_currentQualitySetting.animated_background = !_currentQualitySetting.animated_background;
		_mi_background_text.text = _currentQualitySetting.animated_background ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
		checkCustom();
	}
	public void toggleTextures ( GUIEvent e )
	{
		_currentQualitySetting.hd_textures = !_currentQualitySetting.hd_textures;
		_mi_textures_text.text = _currentQualitySetting.hd_textures ? LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_ON"] : LocalizationManager.instance.menuTexts["MENU_PAGE_DISPLAY_ADVANCED_OFF"];
		checkCustom();
	}
	
	public void applyChanges ( GUIEvent e )
	{
		// Only a setting that differs from the base is kept; toggling a flag twice leaves it equal
		// again and it is discarded.
		if (_isNewCustom)
		{
			// A positive level is replaced by -1 and a level of zero or below is lowered by one,
			// so the stored level is always negative: level 3 becomes -1, level -1 becomes -2.
			if (_currentQualitySetting.level > 0)
			{
				_currentQualitySetting.level = -1;
			}
			else
			{
				_currentQualitySetting.level--;
			}
			QualityManager.instance.advanced_quality_settings = _currentQualitySetting;
		}
		else
		{
		// With no difference, the advanced settings are cleared, so the next init copies the base
		// settings again.
		QualityManager.instance.advanced_quality_settings = null;
		}
		// Leaves the page for the options menu after either branch.
		Main.ROOT.menu.startOptionMenu(null);
	}
	
	/// <summary>
	/// Calls base.clear first, then destroys each label only if init created it, and finally drops
	/// every item and label reference so a later init can rebuild the page.
	/// </summary>
	public override void clear()
    {
		base.clear();
		
		if (_mi_bloom_text != null) _mi_bloom_text.destroy();
		if (_mi_noise_text != null) _mi_noise_text.destroy();
		if (_mi_refraction_text != null) _mi_refraction_text.destroy();
		if (_mi_lightmap_text != null) _mi_lightmap_text.destroy();
		if (_mi_background_text != null) _mi_background_text.destroy();
		if (_mi_textures_text != null) _mi_textures_text.destroy();
		
		_mi_bloom_left = null;
		_mi_bloom_right = null;
		_mi_bloom_text = null;
		_mi_noise_left = null;
		_mi_noise_right = null;
		_mi_noise_text = null;
		_mi_refraction_left = null;
		_mi_refraction_right = null;
		_mi_refraction_text = null;
		_mi_lightmap_left = null;
		_mi_lightmap_right = null;
		_mi_lightmap_text = null;
		_mi_background_left = null;
		_mi_background_right = null;
		_mi_background_text = null;
		_mi_textures_left = null;
		_mi_textures_right = null;
		_mi_textures_text = null;
	}
}
}
