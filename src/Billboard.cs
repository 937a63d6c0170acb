/*
 * Aligns the object with the main camera's orientation, with its forward axis opposite the
 * camera's view and its up axis matching the camera's, so it stays parallel to the screen.
 */
using UnityEngine;

public class Billboard : MonoBehaviour 
{
    public bool updateInEditor = false;
    void Update()
    {
        Camera cam = Camera.main;
        if ( cam != null )
        {
            // face cam then turn 180 degrees
            transform.LookAt(
                transform.position + cam.transform.rotation * Vector3.back,
                cam.transform.rotation * Vector3.up );
        }
    }
    void OnValidate()
    {
        if ( updateInEditor )
        {
            Update();
            // Resetting the flag makes it a one-shot button in the inspector.
            updateInEditor = false;
        }
    }
}
