/*
 * Loads the Claw2 prefab and renames main after the base constructor has named it.
 */
namespace Transcripted.ships {
	internal class BossToxicBigClaw2 : BossToxicBigClaw
	{
		public BossToxicBigClaw2() : base("Prefabs/Claw2")
		{
			main.name = "Claw2";
			_HP = _maxHP = 10000;
		}
	}
}
