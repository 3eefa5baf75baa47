/*
 * A timed level round that uses the defense gauge textures and the shared zuma pop handling, where
 * the player wins by lasting until the timer runs out.
 */
using System.Collections.Generic;
using Transcripted.gui;
using Transcripted.puzzle;

namespace Transcripted.levels
{
    public class LevelRoundDefense : LevelRound
    {
		public LevelRoundDefense() 
		{
			isLevelTimed = true;
		}
		
		public override void setCompletionTextures()
		{
			GUIManager.instance.completionRectGauge.switchTex("levelGauge_Defense_");
		}

		/// <summary>
		/// Here, filling the completion gauge to its target loses the round, as does avatar HP
		/// reaching zero.
		/// </summary>
		public override bool checkLoose()
		{
			return _avatar.HP == 0 || completion == LevelManager._completionTarget;
        }

		public override bool checkWin()
		{
			return timeLeft == 0;
		}

		public override void zumaPop(int p_numBilles, List<DNA_Effect> p_dna_effects, int p_comboLevel, float p_x, float p_y)
		{
			commonZumaPop( p_numBilles, p_dna_effects,  p_comboLevel,  p_x,  p_y);
		}
    }
}
