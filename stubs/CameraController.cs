// Stand-in for the third-party camera controller that GameplayManager.cameraControllerRig holds,
// which can't be had here: the anchor offset only.
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Vector3 AnchorOffset;
}
