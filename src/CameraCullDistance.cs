using UnityEngine;

/*This class is needed because standart layer-cull in the editor is not set corretly and will perform low rate*/
public class CameraCullDistance : MonoBehaviour
{
    static float[] distance;

    void Awake()
    {
        // The array is static and shared by every camera, so it is filled only once. Layers left
        // at 0 cull at the far clip plane.
        if (distance == null)
        {
            distance = new float[32];
            distance[(int)LayerList.Grid] = 300;
            distance[(int)LayerList.Parts] = 250;
            distance[(int)LayerList.Box] = 150;
            distance[(int)LayerList.CoinsYandex] = 370;
        }
        GetComponent<Camera>().layerCullDistances = distance;
    }
}
