/*
 * Sets the camera's orthographic size once at start so the visible width matches what the base
 * resolution showed at the original size, then stores that size in Global.fCamScale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScalableCamera : MonoBehaviour
{
    public float baseWidth;
    public float baseHeight;

    private float baseRatio;
    private float currentSize;
    private float aspectRatio;
    private float differSize;
    private float resultSize;

    private Scene scene;

    void Start()
    {
        baseRatio = baseWidth / baseHeight;
        currentSize = this.transform.GetComponent<Camera>().orthographicSize;

        Scailing();

        scene = SceneManager.GetActiveScene();
    }

    void Scailing()
    {
        // Example: size 5, base 1280x720 (ratio 1.778), screen 4:3 (1.333): 5 / 1.333 = 3.75,
        // times 1.778 = 6.67; the visible width is 2 x 6.67 x 1.333 = 17.78, the same as 2 x 5 x
        // 1.778. baseHeight must be nonzero.
        aspectRatio = (float)Screen.width / (float)Screen.height;
        differSize = currentSize / aspectRatio;
        resultSize = differSize * baseRatio;
        this.transform.GetComponent<Camera>().orthographicSize = resultSize;
        Global.fCamScale = resultSize;

    }
}
