// Replacement for the camera image effects of the CameraFilterPack asset. A renderer is not
// rebuilt: the filters hold their values, and whether they are enabled, for the host to read.
using UnityEngine;

public class CameraFilterPack_Colors_Brightness : MonoBehaviour
{
    public float _Brightness = 1f;
}

public class CameraFilterPack_Blur_Focus : MonoBehaviour
{
    public float _Size;
}
