/*
 * Holds a hint's name, an optional texture path and a public state field that starts as
 * UNDISCOVERED and that callers read and overwrite.
 */
using ZentaLix;
using ZentaLix.Display;
using ZentaLix.Display.GUI;

using UnityEngine;

using Transcripted.config;
using Transcripted.levels;
using Transcripted.ships;

namespace Transcripted.gui
{
	public class Hint
	{
		private HintNameEnum _name;
		private HintStateEnum _state;
		private string _tex;
		
		public HintStateEnum state;
		
		public string texPath { get { return _tex; } }
		public HintNameEnum name { get { return _name; } }
		
		public Hint(HintNameEnum p_name, string p_tex = null)
		{
			_name = p_name;
			// A hint starts UNDISCOVERED; HintManager.loadHintStates gives it the profile's state.
			state = HintStateEnum.UNDISCOVERED;
			// Stays null when no texture path is passed, so texPath can return null.
			_tex = p_tex;
		}
	}
}
