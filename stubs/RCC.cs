// Stand-in for the car-controller asset, outside code that no registry serves. It keeps the fields
// the game's scripts set and read; it drives nothing.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
    public bool engineRunning = true;
    public float brakeInput;
}

public class RCC_AICarController : MonoBehaviour
{
    public Transform targetChase;
}

public class RCC_Camera : MonoBehaviour
{
    public static RCC_Camera mInstance;
    public Camera cam;

    void Awake()
    {
        mInstance = this;
    }
}
