/*
 * Each frame sets this object's ConfigurableJoint target rotation to the inverse of targetLimb's
 * world rotation.
 */
using UnityEngine;

public class CopyMotion : MonoBehaviour
{
    public Transform targetLimb;
    ConfigurableJoint cj;

    private void Start()
    {
        cj = GetComponent<ConfigurableJoint>();
    }
    private void Update()
    {

        cj.targetRotation = Quaternion.Inverse(targetLimb.rotation);

    }
}
