/*
 * Configures a Path subclass with a spaceBetween of 155, then calls init.
 */
using UnityEngine;
using Vectrosity;

namespace Transcripted.puzzle
{
    public partial class Path3_760x500 : Path
    {
        public Path3_760x500()
        {
            spaceBetween = 155;
            init ();
        }
    }
}
