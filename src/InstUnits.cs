/*
 * Places units with the mouse. A left click spawns a unit and a marker light, which then follow
 * the cursor across a horizontal plane until the next left click drops them. While nothing is
 * being placed, a right click on an object in Mask's layers destroys it. isMoving switches between
 * these two modes.
 */
using UnityEngine;

public class InstUnits : MonoBehaviour
{
    public GameObject Unit;
    public GameObject Light;
    GameObject unit_;
    GameObject light_;
    Plane plane;
    Vector3 curPos;
    public float Height;
    public bool isMoving;
    public int MoveLayerMask;


    private void Start()
    {
        // The plane's normal is up and it lies at Height, so units are placed on that
        // horizontal plane.
        plane = new Plane(Vector3.up, -Height);
        light_ = Instantiate(Light, transform.position, Quaternion.identity);
        light_.SetActive(false);
    }

    private void Update()
    {
        if (isMoving)
        {
            MoveUnit();
            // MoveUnit runs before this check, so the drop uses this frame's position.
            if(Input.GetMouseButtonDown(0))
            {
                isMoving = false;
                light_.SetActive(false);
            }
        }
        else
        {
            if(Input.GetMouseButtonDown(0))
            {
                light_.SetActive(true);
                unit_ = Instantiate(Unit, transform.position, Quaternion.identity);
                isMoving = true;
                return;
            }
            DelUnits();
        }
    }

    public void MoveUnit()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float distance;
        // A ray that misses the plane, or hits any MoveLayerMask collider within 100 units, leaves
        // the pair at curPos. curPos is the last valid point and starts as the zero vector.
        if (plane.Raycast(ray, out distance) && !Physics.Raycast(ray, 100, MoveLayerMask))
        {
            unit_.transform.position = ray.GetPoint(distance);
            light_.transform.position = ray.GetPoint(distance);
            curPos = unit_.transform.position;
        }
        else
        {
            unit_.transform.position = curPos;
            light_.transform.position = curPos;
        }
    }

    /// <summary>
    /// 1 &lt;&lt; 7 is 128, which selects only layer 7.
    /// </summary>
    public int Mask = 1 << 7;
    public void DelUnits()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if( Physics.Raycast(ray, out hit, float.PositiveInfinity, Mask) )
        {
            Debug.Log("гавно");
            if(Input.GetMouseButtonDown(1))
            {
                Destroy(hit.collider.gameObject);
            }
        }
    }

}
