// Stand-in for the CPC_CameraPath camera-path asset (plug-in): holds the target; the path itself is not played.
using UnityEngine;

public class CPC_CameraPath : MonoBehaviour
{
    public Transform target;
}
