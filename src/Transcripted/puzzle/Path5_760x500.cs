/*
 * Builds a Path with spaceBetween set to 155 before init() runs.
 */
using UnityEngine;

namespace Transcripted.puzzle
{
    public partial class Path5_760x500 : Path
    {
        public Path5_760x500() : base()
        {
            this.spaceBetween = 155;
            init();
        }
    }
}
