/*
 * Each frame, turns this object to face the RCC_Camera.mInstance camera object, which is fetched
 * and cached once found.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    private GameObject target;

    void Update()
    {
        if (target == null)
        {
            target = RCC_Camera.mInstance.cam.gameObject;
        }
        else
        {
            this.transform.LookAt(target.transform.position);
        }
    }
}
