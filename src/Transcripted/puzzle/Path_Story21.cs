/*
 * Sets fixed values for the two nydus groups and spaceBetween in the constructor, then calls init.
 */
namespace Transcripted.puzzle
{
    public partial class Path_Story21 : Path
    {
        float nydus3_x, nydus3_y, nydus3_s, nydus3_r;
        float nydus4_x, nydus4_y, nydus4_s, nydus4_r;


        public Path_Story21()
        {
 		nydus3_x = 475;
	 	nydus3_y = 1765;
	 	nydus3_s = 1.25f;
	 	nydus3_r = 50;
 		nydus4_x = 1510;
	 	nydus4_y = 160;
	 	nydus4_s = 1.25f;
	 	nydus4_r = 230;
	 	spaceBetween = 85;
	        // Runs after every assignment above, so init sees these values.
	        init();
        }
    }
}
