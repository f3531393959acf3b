/*
 * Sends each collider tagged Jewel that enters this trigger to ItemCreateController.ItemGet, which
 * frees its slot and hides it.
 */
using UnityEngine;

public class ItemGetTriggerController : MonoBehaviour {

    [SerializeField]  ItemCreateController jewelCreate;
    
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("OnTriggerEnter");
        if(other.tag == ("Jewel"))
        {
            Debug.Log("OnTriggerEnter Jewel!!!");
            jewelCreate.ItemGet( other.gameObject);

        }
    }

}
