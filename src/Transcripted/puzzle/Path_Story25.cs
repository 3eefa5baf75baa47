/*
 * Sets fixed x, y, s and r values for two nydus points and a spacing of 140 on this Path, then
 * calls init().
 */
using UnityEngine;

namespace Transcripted.puzzle {
public partial class Path_Story25 : Path {
    float nydus3_x;
    float nydus3_y;
    float nydus3_s;
    float nydus3_r;
    float nydus4_x;
    float nydus4_y;
    float nydus4_s;
    float nydus4_r;
    
    public Path_Story25() {
        nydus3_x = 270; nydus3_y = 1880; nydus3_s = 1.25f; nydus3_r = 50;
        nydus4_x = 1930; nydus4_y = 1900; nydus4_s = 1.25f; nydus4_r = 150;
        spaceBetween = 140;
        // Called after every assignment above, so anything init() reads from these fields sees the
        // values set here.
        init();
    }
    
}

}
