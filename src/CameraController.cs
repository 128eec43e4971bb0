/*
 * Every LateUpdate, after the target has moved, places the main camera at a fixed offset from the
 * target, looking back along that offset. By default that is 12 up and 6 behind.
 */
using UnityEngine;

public class CameraController : Singleton<CameraController>
{
    public Camera MainCamera;
    public Transform CachedTarget;
    public Vector3 Offset = new Vector3(0, 12, -6);

    public void Set()
    {
        MainCamera.transform.position = CachedTarget.position + Offset;
        MainCamera.transform.forward = -Offset;
    }

    private void LateUpdate()
    {
        if (CachedTarget != null)
        {
            Set();
        }
    }
}
