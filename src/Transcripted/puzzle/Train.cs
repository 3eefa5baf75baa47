using System.Collections.Generic;

namespace Transcripted.puzzle
{
    /// <summary>
    /// A chain of beads on a rail. Bead i sits at progression + i * ecartBille, so index 0 is the
    /// bead nearest the entry portal. The rail moves the train by changing progression and speed;
    /// update() places the beads and feeds those that pass the path end to the exit portal.
    /// </summary>
    public class Train
    {
        public List<DNA_Puzzle> billes_array;
        public int progression;
        public float speed;
        public int comboLvl;

        private Rail rail;

        /// <summary>
        /// A shot bead slides to its slot by keeping this share of its offset each frame.
        /// </summary>
        private const float OFFSET_DECAY = 0.8f;

        public int length
        {
            get { return billes_array.Count; }
        }

        public Train(Rail p_rail, List<DNA_Puzzle> p_billes_array, int p_progression)
        {
            rail = p_rail;
            billes_array = p_billes_array;
            progression = p_progression;
            speed = 0;
            comboLvl = 0;
        }

        /// <summary>
        /// Beads past the last path point go into the exit portal (LevelManager.feedNydus) and back
        /// to the pool. An emptied train leaves the rail.
        /// </summary>
        public void update()
        {
            for (int i = billes_array.Count - 1; i >= 0; i--)
            {
                DNA_Puzzle aBille = billes_array[i];
                int prog = progression + i * rail.ecartBille;

                if (prog >= rail.path_length)
                {
                    billes_array.RemoveAt(i);
                    rail.parentGame.feedNydus(aBille.effect);
                    rail.parentGame.billePool.dispose(aBille);
                    continue;
                }

                if (aBille.isOffseted)
                {
                    aBille.current_offset_x = aBille.current_offset_x * OFFSET_DECAY;
                    aBille.current_offset_y = aBille.current_offset_y * OFFSET_DECAY;
                    if (aBille.current_offset_x * aBille.current_offset_x + aBille.current_offset_y * aBille.current_offset_y < 1)
                    {
                        aBille.current_offset_x = 0;
                        aBille.current_offset_y = 0;
                        aBille.isOffseted = false;
                    }
                }

                aBille.setPosition(rail.getPosX(prog) + aBille.current_offset_x, rail.getPosY(prog) + aBille.current_offset_y);
                aBille.clip.rotation = rail.getRotation(prog);
            }

            if (billes_array.Count == 0) rail.trains_array.Remove(this);
        }

        /// <summary>
        /// The beads go back to the level's pool.
        /// </summary>
        public void destroy()
        {
            for (int i = 0; i < billes_array.Count; i++)
            {
                rail.parentGame.billePool.dispose(billes_array[i]);
            }
            billes_array.Clear();
        }
    }
}
