/*
 * Moves the player's physics body from input-system callbacks. Each physics step, move input
 * becomes forward and strafe forces and look input turns the hips joint about y. Jump pushes up
 * once while isGrounded; LimbCollision sets it true again on contact, and Interaction adds
 * collected IDs to IDs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMovement : MonoBehaviour
{
    public List<int> IDs = new List<int>();
    public float sensitivity;
    public float speed;
    public float strafeSpeed;
    public float jumpForce;
    public bool isGrounded;
    public Vector2 MoveInput;
    Vector2 lookDelta;
    PlayerInput controls;



    #region
    public Transform target;
    public float RotVec;
    public ConfigurableJoint Hips;
    #endregion

    public Rigidbody hips;

    void Start()
    {
        hips = GetComponent<Rigidbody>();
        Cursor.visible = false;
    }

    public void Jump(InputAction.CallbackContext context)
    {
         if (isGrounded)
        {
            hips.AddForce(new Vector3(0, jumpForce));
            isGrounded = false;
        }
    }

    public void InpMove(InputAction.CallbackContext context)
    {
        MoveInput = context.ReadValue<Vector2>(); 
    }
    public void InpLook(InputAction.CallbackContext context)
    {
        lookDelta = context.ReadValue<Vector2>() * sensitivity; 
    }


    void FixedUpdate()
    {
        #region
        // The four branches amount to a forward force scaled by y and a strafe force scaled by x;
        // zero input adds nothing.
        if (MoveInput.y > 0)
        {
            hips.AddForce(hips.transform.forward * speed * MoveInput.y);
        }
        if (MoveInput.y < 0)
        {
            hips.AddForce(hips.transform.forward * speed * MoveInput.y);
        }
        if (MoveInput.x > 0)
        {
            hips.AddForce(hips.transform.right * strafeSpeed * MoveInput.x);
        }
        if (MoveInput.x < 0)
        {
            hips.AddForce(hips.transform.right * strafeSpeed * MoveInput.x);
        }
        #endregion
        #region
        // lookDelta keeps its last value until the next callback and is subtracted every step,
        // then clamped to ±90 degrees. For example, lookDelta.x of 2 over three steps moves RotVec
        // from 0 to -6.
        RotVec -= lookDelta.x;
        RotVec = Mathf.Clamp(RotVec, -90, 90);
        Hips.targetRotation = Quaternion.Euler(0, RotVec, 0);
        #endregion
        

    }
}
