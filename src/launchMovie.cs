using UnityEngine;

public class launchMovie : MonoBehaviour {
    // Use this for initialization
    void Start() {
        Renderer r = gameObject.GetComponent<Renderer>();
        Material m = r.material;
        // The cast yields null when the main texture is not a MovieTexture, and Play then throws.
        MovieTexture m2 = m.mainTexture as MovieTexture;
        m2.Play();
        
    }

    // Update is called once per frame
    void Update () {
	
	}
}
