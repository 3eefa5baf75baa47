/*
 * Animates a menu radio button: a checked flag picks between "Select" and "Unselect" clips, and
 * each state change plays the clip named by the base animation plus that prefix and a suffix.
 * Mouse roll-over and roll-out handlers are registered in init and removed in clear, while
 * keyboard or pad navigation goes through getFocus and looseFocus.
 */
using UnityEngine;

using ZentaLix.Display;
using ZentaLix.Display.GUI;


namespace Transcripted.gui
{
	internal class MenuItemRadio : MenuItem
	{

		/// <summary>
		/// Chooses the clip prefix; for an animation "btn" that is checked, focus plays
		/// "btnSelectOver".
		/// </summary>
		private bool _isChecked;
		
		public MenuItemRadio(string p_clip, string p_animation, string p_type, float p_x, float p_y,
			float p_alpha, int p_startFrame, bool p_isInteractive,
			float p_labelX, float p_labelY, string p_labelName, string p_name,
			int p_flag, int p_order
		) : base(p_clip, p_animation, p_type, p_x, p_y, p_alpha, p_startFrame, p_isInteractive,
			p_labelX, p_labelY, p_labelName, p_name, p_flag, p_order)
		{
			
		}
		
		public override void init()
		{
			// Runs the base setup first, since uic comes from MenuItem and is used for the
			// listeners below.
			base.init();
			
			uic.addEventListener(GUIMouseEvent.ROLL_OVER, onRadioRollOver);
			uic.addEventListener(GUIMouseEvent.ROLL_OUT, onRadioRollOut);
			
			// Every item starts unchecked, so the group must call check on the selected one.
			_isChecked = false;
		}
		
		public void check(bool p_isInitCheck = false)
		{
			_isChecked = true;
			
			// An item checked during setup, or with the mouse active, plays the plain "Select"
			// clip; under another controller the checked item also holds focus, so "SelectOver" is
			// played.
			if(p_isInitCheck || Controller.CURRENT_CONTROLLER == ControllerType.MOUSE)
			{
				mc.gotoAndPlay(animation + "Select");
			}
			else
			{
				mc.gotoAndPlay(animation + "SelectOver");
			}
		}
		
		public void uncheck()
		{
			_isChecked = false;
			mc.gotoAndPlay(animation + "Unselect");
		}
		
		public void onRadioRollOver(GUIEvent e)
		{
			// Hover clips play only for the mouse; other controllers get the same clips through
			// getFocus and looseFocus.
			if(Controller.CURRENT_CONTROLLER == ControllerType.MOUSE)
			{
				mc.gotoAndPlay(animation + (_isChecked? "Select" : "Unselect") + "Over");
			}
		}
		
		public void onRadioRollOut(GUIEvent e)
		{
			if(Controller.CURRENT_CONTROLLER == ControllerType.MOUSE)
			{
				mc.gotoAndPlay(animation + (_isChecked? "Select" : "Unselect") + "Out");
			}
		}
		
		public override void getFocus()
		{
			// Tells the current menu page before playing the focused clip.
			Main.ROOT.menu.currentPage.onMenuItemGetFocus();
			
			mc.gotoAndPlay(animation + (_isChecked? "Select" : "Unselect") + "Over");
		}
		
		public override void looseFocus()
		{
			mc.gotoAndPlay(animation + (_isChecked? "Select" : "Unselect") + "Out");
		}
		
		public override void clear ()
		{
			base.clear ();
			
			// Removes the same two handlers that init added.
			uic.removeEventListener(GUIMouseEvent.ROLL_OVER, onRadioRollOver);
			uic.removeEventListener(GUIMouseEvent.ROLL_OUT, onRadioRollOut);
		}
	}
}
