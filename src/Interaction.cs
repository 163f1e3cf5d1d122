using UnityEngine;

public class Interaction : MonoBehaviour
{
    public int ID;
    public GameObject Normis;
    // E pressed since the last physics step, for the trigger in the next one.
    bool pressE, pressEInStep;

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.E))
        {
            pressE = true;
        }
    }

    private void FixedUpdate()
    {
        pressEInStep = pressE;
        pressE = false;
    }

    /// <summary>
    /// Runs every physics step while the player stays inside.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            if(pressEInStep && ID != 0)
            {
                other.gameObject.GetComponent<PlayerMovement>().IDs.Add(ID);
                // ID is zeroed before Destroy so a second trigger call this frame cannot add it
                // twice.
                ID = 0;
                Instantiate(Normis, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
    }


}
