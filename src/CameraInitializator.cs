/*
 * Registers the assigned camera with CamerasManager on Awake and removes it on destroy, when the
 * manager exists.
 */
using UnityEngine;

class CameraInitializator : MonoBehaviour {
	public Camera camera;

	void Awake() {
		if(CamerasManager.instance != null )
			CamerasManager.instance.AddCamera(camera);
	}

	void OnDestroy() {
		if(CamerasManager.instance  != null)
			CamerasManager.instance.DeleteCamera(camera);
	}
}
