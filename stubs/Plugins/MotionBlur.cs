// Stand-in for the MotionBlur image effect of Unity's standard assets: a camera effect with nothing to draw.
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("Image Effects/Motion Blur")]
public class MotionBlur : MonoBehaviour
{
    public float blurAmount = 0.8f;
    public bool extraBlur = false;
}
