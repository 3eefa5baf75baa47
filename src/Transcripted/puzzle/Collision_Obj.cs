/*
 * Groups a rail index, a train index, a billeIndex and an isAfter flag, all set by the
 * constructor.
 */
using UnityEngine;

namespace Transcripted.puzzle
{
    public class Collision_Obj
    {
		public int railIndex;
		public int trainIndex;
		public int billeIndex;
		public bool isAfter;
		public Collision_Obj( int pRailIndex, int pTrainIndex, int pBilleIndex, bool pIsAfter )
		{
			railIndex 	= pRailIndex;
			trainIndex 	= pTrainIndex;
			billeIndex 	= pBilleIndex;
			isAfter		= pIsAfter;
		}
    }
}
