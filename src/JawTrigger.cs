/*
 * Remembers a Hedge-tagged collider that enters this trigger and lets the head pick it up or drop
 * it. pickupItem parents the object at the mouth with physics off. dropItem moves it to the hedge
 * group with physics back on.
 */
using UnityEngine;

public class JawTrigger : MonoBehaviour
{
    [SerializeField]
    private Vector2 mouthPosition;
    [SerializeField]
    private GameObject HedgeGroup;
    private Collider2D foundItem = null;
    private GameObject item = null;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Hedge")
        {
            // Only the latest entry is kept, and leaving any Hedge collider clears it.
            foundItem = other;
        }

    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Hedge")
        {
            foundItem = null;
        }
    }
    public bool pickupItem()
    {
        if (foundItem != null)
        {
            item = foundItem.gameObject;
            item.transform.parent = gameObject.transform;

            item.GetComponent<Rigidbody2D>().simulated = false;
            item.transform.localPosition = mouthPosition;


            return true;
            
        }

        return false;
    }

    public bool dropItem()
    {
        if (item != null)
        {
            item.transform.parent = HedgeGroup.transform;
            item.GetComponent<Rigidbody2D>().simulated = true;

            // item is not reset here, so it still refers to the dropped object.
            return true;

        }

        return false;
    }
}
