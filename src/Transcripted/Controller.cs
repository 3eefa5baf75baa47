/*
 * Keeps the game-wide input mode, mouse or pad, in one static field, and chooses it at startup
 * from a saved preference and the joysticks Unity reports.
 */
using System;
using System.Text;
using ZentaLix.Display.GUI;
using UnityEngine;

namespace Transcripted {
	class Controller {
		private static ControllerType _CURRENT_CONTROLLER;
		internal static ControllerType CURRENT_CONTROLLER { get { return _CURRENT_CONTROLLER; } }

		/// <summary>
		/// The event argument is not read, so initControls can pass null.
		/// </summary>
		internal static void switchControllerToMouse(GUIEvent e) {
			_CURRENT_CONTROLLER = ControllerType.MOUSE;
		}

		internal static void switchControllerToPad(GUIEvent e) {
			_CURRENT_CONTROLLER = ControllerType.PAD;
		}

		internal static void initControls(){
			if(PlayerPrefs.HasKey("Controller")){
				if(PlayerPrefs.GetString("Controller")=="MOUSE"){
					switchControllerToMouse(null);
				}
				else {
					// Any saved value other than MOUSE picks the pad only if a connected joystick
					// name contains XBOX or Xbox; otherwise, as with no saved key, the mouse is
					// used.
					string[] controllers = Input.GetJoystickNames();
					foreach (string controller in controllers){

						if (controller.IndexOf("XBOX")>=0 || controller.IndexOf("Xbox")>=0)
						{
							switchControllerToPad(null);
							return;
						}
					}
					switchControllerToMouse(null);
				}
			}
			else {
				switchControllerToMouse(null);
			}
		}

	}
}
