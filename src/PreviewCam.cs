/*
 * Renders PreviceCamera into a temporary render texture of the requested size with a 16-bit depth
 * buffer, and hands that texture back to Unity's temporary pool on destroy.
 */
using UnityEngine;

public class PreviewCam : MonoBehaviour
{
    public Camera PreviceCamera;
    public GameObject ModelParent;
  
    public RenderTexture GRenderTexture;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CreateRenderTexture(int width, int height)
    {
        GRenderTexture = RenderTexture.GetTemporary(width, height, 16);
        GRenderTexture.autoGenerateMips = false;

        PreviceCamera.targetTexture = GRenderTexture;
    }

    void OnDestroy()
    {
        RenderTexture.ReleaseTemporary(GRenderTexture);
    }

}
