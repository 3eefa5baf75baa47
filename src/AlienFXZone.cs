/*
 * Names lighting zones by integer value, with NONE as zero.
 */
using UnityEngine;

public enum AlienFXZone
{
    NONE = 0,
    HP = 1,
    DNA_OR_SHIELD = 2,
    WEAPON = 3,
    BG = 4
}
