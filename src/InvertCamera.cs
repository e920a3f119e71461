/*
 * Mirrors this camera's image horizontally by flipping the x axis of its projection every frame,
 * and reverses backface culling while it renders so the mirrored geometry still draws.
 */
using UnityEngine;

public class InvertCamera : MonoBehaviour {

	public InvertCamera(){}

    void OnPreCull() {
        GetComponent<Camera>().ResetWorldToCameraMatrix();
        GetComponent<Camera>().ResetProjectionMatrix();
        GetComponent<Camera>().projectionMatrix = GetComponent<Camera>().projectionMatrix * Matrix4x4.Scale(new Vector3(-1, 1, 1));
    }
   
    void OnPreRender() {
        GL.SetRevertBackfacing(true);
    }

	void OnPostRender() {		
		GL.SetRevertBackfacing(false);
	}
}
