using UnityEngine;

public class Interaction : MonoBehaviour
{
    public int ID;
    public GameObject Normis;



    /// <summary>
    /// Runs every physics step while the player stays inside, so GetKeyDown may be missed between
    /// steps.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            if(Input.GetKeyDown(KeyCode.E) && ID != 0)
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
