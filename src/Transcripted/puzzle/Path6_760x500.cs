/*
 * Path subclass whose constructor sets spaceBetween to 140, then calls init.
 */
using UnityEngine;
using Transcripted.puzzle;

namespace Transcripted.puzzle{
    public partial class Path6_760x500: Path {

        public Path6_760x500() : base() {

			spaceBetween = 140;

			init ();
        }
    }
}
