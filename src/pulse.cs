/*
 * On each physics step, passes the shader on this object's material the position of the object
 * named AvatarLight and how far it moved since the previous step.
 */
using UnityEngine;

public class pulse : MonoBehaviour 
{
	private Vector3 oldAvatarPos;

	private void Start() 
	{
		oldAvatarPos = new Vector3(0, 0, 0);
	}

	private void FixedUpdate() 
	{
		if (GameObject.Find("AvatarLight"))
		{
			Vector3 nowAvatarPos = GameObject.Find("AvatarLight").transform.position;
			Vector3 avatarMove = nowAvatarPos - oldAvatarPos;

			Vector4 tmpAvatarPos = new Vector4(nowAvatarPos.x, nowAvatarPos.y, nowAvatarPos.z, 0.0f);
			// w is 0 for the position and 1 for the move; the first move is measured from the
			// origin, since oldAvatarPos starts at zero.
			Vector4 tmpAvatarMove = new Vector4(avatarMove.x, avatarMove.y, avatarMove.z, 1.0f);

			gameObject.renderer.material.SetVector("_avatarPosition", tmpAvatarPos);
			gameObject.renderer.material.SetVector("_avatarMove", tmpAvatarMove);
			oldAvatarPos = nowAvatarPos;	
		}
	}
}
