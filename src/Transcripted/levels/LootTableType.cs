/*
 * Loot table kinds A and B, numbered 0 and 1.
 */
namespace Transcripted.levels {
	public enum LootTableType
	{
		A,
		B
	}

}
