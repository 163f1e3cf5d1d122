/*
 * Component with empty Start and Update; it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class Inventory : MonoBehaviour
{
    void Start()
    {
        
    }
    
    void Update()
    {
       
    }



}
