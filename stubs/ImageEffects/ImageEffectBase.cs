// Stand-in for the engine's standard image-effect base: a MonoBehaviour with a shader and the material
// made from it. There is no renderer, so nothing calls OnRenderImage.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    Material _material;

    protected Material material
    {
        get
        {
            if (_material == null) _material = new Material(shader);
            return _material;
        }
    }
}
