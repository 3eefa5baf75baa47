/*
 * Builds a Path variant with spaceBetween set to 155 before calling init.
 */
using UnityEngine;
using Vectrosity;

namespace Transcripted.puzzle
{
    public partial class Path5 : Path
    {
        public Path5()
        {
            spaceBetween = 155;
            init();
        }
    }
}
