/*
 * Marks the linked PlayerMovement grounded whenever this limb starts any collision.
 */
using UnityEngine;

public class LimbCollision : MonoBehaviour
{
    public PlayerMovement playerMovement;

    void OnCollisionEnter(Collision collision)
    {
        playerMovement.isGrounded = true;
    }
}
