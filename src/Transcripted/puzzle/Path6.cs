using UnityEngine;
using System.IO;

namespace Transcripted.puzzle
{
    /* Extends path and sets values */
    public partial class Path6 : Path
    {
        public Path6()
        {
            // Spacing is set before init() runs, so setup sees it.
            spaceBetween = 140;
            /* Init everything */
            init();
        }
    }
}
