/*
 * When the application quits, logs a message and then calls the SK_Uninitialize export of the
 * native SerialKeyActivation library.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ActivationCleaner : MonoBehaviour {

	// Use this for initialization
	void Awake () {
    
	}
	
	void Start () {
	
	}
    void OnApplicationQuit()
    {
        Debug.Log("QUIT!");
        SK_Uninitialize();

    }

    [DllImport("SerialKeyActivation", EntryPoint = "SK_Uninitialize")]
    private static extern void SK_Uninitialize();
}
