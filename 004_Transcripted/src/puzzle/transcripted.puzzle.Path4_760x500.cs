using UnityEngine;
using TreeIsland.Content;
using TreeIsland.Sound;
using ZentaLix;
using TreeIsland.Prefabs;
using TreeIsland;
using Vectrosity;
using TreeIsland.Scenes;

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
