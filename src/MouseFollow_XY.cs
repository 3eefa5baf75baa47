/*
 * Makes this object track the avatar clip on screen. The clip's position, with y negated, goes
 * through the main camera to screen space and then back into world space through the DecorCam
 * camera, at the object's starting depth.
 */
using UnityEngine;

using Transcripted;
using Transcripted.ships;

public class MouseFollow_XY : MonoBehaviour {

    private Camera decorCam;
    private float zPos;
    private Vector3 worldPos;


	// Use this for initialization
	void Start () {
        // A GameObject named DecorCam must exist when Start runs.
        GameObject mainCamGO = GameObject.Find("DecorCam");
        decorCam = mainCamGO.camera;
        zPos = transform.position.z;
	    
	}
	
	// Update is called once per frame
	void Update () {
        if (Main.ROOT != null && Main.ROOT.avatar != null && Main.ROOT.avatar.clip != null && Main.ROOT.avatar.clip.go.active)
        {

            Vector3 pos = Camera.main.WorldToScreenPoint(new Vector3(Main.ROOT.avatar.clip.x, -Main.ROOT.avatar.clip.y, Main.ROOT.avatar.clip.z));
            // The depth passed in is zPos minus the camera's z. For example, with the camera at
            // -10 and zPos at 5, the point is 15 units deep.
            worldPos = decorCam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, zPos - decorCam.transform.position.z));
            // The z value is reset so that depth stays fixed.
            worldPos.z = zPos;

            transform.position = worldPos;
        }
        
       
	}
}
