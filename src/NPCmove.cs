/*
 * Drives a physics NPC toward a target. Each physics step the hips joint turns to face the target,
 * and the hips are pushed forward until the target is inside fightRadius, where an attack starts
 * instead. With isPatrul set, a coroutine cycles the target through Targets and zeroes
 * fightRadius, so the NPC keeps walking and never attacks. Jump acts only while isGrounded is true
 * and then clears it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public class NPCmove : MonoBehaviour
{
    int tarID;
    public float speed;
    public float jumpForce;
    public float FightRadius;
    float fightRadius;
    public float AttackSpeed;
    public bool isPatrul;
    public bool isGrounded;
    public bool isRecharge;
    public Vector2 MoveInput;
    #region
    public Vector3 RotVec;
    public Transform[] Targets;
    Transform target;
    public ConfigurableJoint HipsJoint;
    #endregion

    public Rigidbody hips;
    public Rigidbody hand;
    public Animator animator;

    void Start()
    {
        hips = GetComponent<Rigidbody>();
        fightRadius = FightRadius;
        // Targets needs at least one entry.
        target = Targets[0];
        if(isPatrul)
        {
            StartCoroutine(Patrul());
        }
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


    void FixedUpdate()
    {
        #region
        RotVec = target.position - transform.position;
        // The y component is dropped, so the NPC only turns about the vertical axis toward targets
        // above or below it.
        HipsJoint.targetRotation = Quaternion.Inverse(Quaternion.LookRotation(new Vector3(RotVec.x, 0, RotVec.z)));
        #endregion
        if(RotVec.magnitude >= fightRadius)
        {
            hips.AddForce(hips.transform.forward * speed);
            animator.SetBool("isRun", true);
        }
        else
        {
            animator.SetBool("isRun", false);
            StartCoroutine(Attack());
        }
    }

    IEnumerator Attack()
    {
        // isRecharge gates attacks: a coroutine started while another is waiting does nothing, so
        // at most one attack runs per AttackSpeed seconds. It must start true for any attack to
        // happen.
        if (isRecharge)
        {
            isRecharge = false;
            animator.SetBool("isAttack", true);
            hand.AddForce(hips.transform.forward * speed);
            yield return new WaitForSeconds(AttackSpeed);
            animator.SetBool("isAttack", false);
            isRecharge = true;
        }
        yield return null;
    }
    IEnumerator Patrul()
    {
        fightRadius = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // This is checked every 0.5 s. Within 1.5 units the next target is taken, wrapping
            // after the last; with three targets, index 2 goes back to 0.
            if ((target.position - transform.position).magnitude < 1.5f)
            {
                if (tarID < Targets.Length - 1)
                {
                     tarID++;
                }
                else
                {
                    tarID = 0;
                }
                target = Targets[tarID];
            }
        }
    }
    
}
