/*
 * Builds one fixed story path: the constructor assigns two groups of nydus values and the
 * inherited spaceBetween, then calls init once all of them are set.
 */
#region

using System;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

namespace Transcripted.puzzle
{
    public partial class Path_Story18 : Path
    {
        private float nydus3_x;
        private float nydus3_y;
        private float nydus3_s;
        private float nydus3_r;

        private float nydus4_x;
        private float nydus4_y;
        private float nydus4_s;
        private float nydus4_r;

        public Path_Story18() //Parameterless Constructor
        {
            //Define Properties
            nydus3_x = 1680;
            nydus3_y = 370;
            nydus3_s = 1.25f;
            nydus3_r = -115;
            nydus4_x = 1155.00f;
            nydus4_y = -10;
            nydus4_s = 1.25f;
            nydus4_r = -115;
            // spaceBetween is declared in the Path base class, not in this class.
            spaceBetween = 115;
            //End define properties

            init();
        }
    }
}
