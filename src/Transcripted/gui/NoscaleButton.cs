/*
 * Builds a button from an animation name, adds it to the display list at the given position and
 * swaps its material between the menu's active and inactive materials on roll-over and roll-out. A
 * click plays a bleep and then invokes action, so action must be set before the first click.
 * destroy tears down the component.
 */
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

using UnityEngine;

using Transcripted.config;
using Transcripted.ships;


using Vectrosity;

namespace Transcripted.gui
{
	public class NoscaleButton
	{
		public menuAction action;
		private UIComponent _uic;
		
		public NoscaleButton(string p_animation, float p_x, float p_y)
		{	
			
			_uic = new UIComponent();
			_uic.init(p_animation);
			_uic.addEventListener(GUIMouseEvent.ROLL_OVER, onRollOver);
			_uic.addEventListener(GUIMouseEvent.ROLL_OUT, onRollOut);
			_uic.addEventListener(GUIMouseEvent.CLICK, onClick);
			UIDisplayList.addChild(_uic);
			
			_uic.x = p_x;
			_uic.y = p_y;
		}
		
		private void onRollOver(GUIEvent e)
		{
			e.target.material = AssetManager.instance.menuActiveMaterial;
		}
		
		private void onRollOut(GUIEvent e)
		{
			e.target.material = AssetManager.instance.menuInactiveMaterial;
		}
		
		
		private void onClick(GUIEvent e)
		{
			Main.ROOT.soundManager.playBleep();
			action();
		}
		
		
		public void destroy()
		{
			_uic.destroy();
		}
	}
}
