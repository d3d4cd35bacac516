/*
 * Finds the camera once and caches its transform, then each frame places it over the target and
 * aims it.
 */
using System;
using UnityEngine;

//
//This monobehavior looks for a camera called SceneCamera and moves it to track the target transform.
//
public class TrackTarget : MonoBehaviour
{
    [SerializeField]
    public Transform target;
    private Transform sceneCamera;
    private void Update()
    {
        // The search reruns every frame until a match is found, and again if the cached camera is
        // destroyed.
        if(sceneCamera == null)
        {
            // This also returns inactive cameras; if several share the name, the last one
            // enumerated wins.
            object[] objecs = UnityEngine.Object.FindObjectsOfTypeAll( typeof( Camera ) );
            foreach(Camera cam in objecs)
            {
                if(cam.gameObject.name == "SceneCamera")
                {
                    this.sceneCamera = cam.transform;
                }
            }
                
           
        }

        if(sceneCamera != null && target != null)
        {
            // This puts the camera ten units straight above the target, so LookAt aims it
            // downward.
            sceneCamera.position = target.position + new Vector3(0, 10, 0);
            sceneCamera.LookAt( target );

        }
    }
}
