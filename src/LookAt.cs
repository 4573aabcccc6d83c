using UnityEngine;

public class LookAt : MonoBehaviour
{
    private GameObject target;

    void Update()
    {
        // The camera is fetched lazily, and facing starts the frame after it is found.
        if (target == null)
        {
            target = RCC_Camera.mInstance.cam.gameObject;
        }
        else
        {
            Vector3 targetPos = target.transform.position;
            this.transform.LookAt(targetPos);
        }
    }
}
