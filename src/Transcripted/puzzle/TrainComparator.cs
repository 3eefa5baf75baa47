/*
 * Orders Train objects by ascending progression, lowest progression sorting first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Transcripted.puzzle
{
    public class TrainComparator : IComparer<Train>
    {
        public int Compare(Train x, Train y)
        {
            return x.progression - y.progression;
        }
    }
}
