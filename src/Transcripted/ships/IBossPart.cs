/*
 * Contract for objects that are linked to their Boss through setBoss.
 */
namespace Transcripted.ships
{
	public interface IBossPart
	{
		void setBoss(Boss p_boss);
	}
}
