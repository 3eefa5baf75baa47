using UnityEngine;
using ZentaLix;
using Vectrosity;

namespace Transcripted.puzzle
{
	public class Path4_760x500 : Path
	{
		public Path4_760x500 ()
		{
			// Must be set before init() so initialisation uses this spacing.
			spaceBetween = 155;
			init ();
		}
	}
}
