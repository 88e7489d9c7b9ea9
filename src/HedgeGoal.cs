/*
 * Takes a piece, parents it here with physics off, pins it at a fixed local position and z
 * rotation, and reports the score. Update reapplies that pose every frame.
 */
using UnityEngine;

public class HedgeGoal : MonoBehaviour
{
    [SerializeField]
    Vector2 placementPos;
    [SerializeField]
    float rotation;
    [SerializeField]
    GoalTracker tracker;

    GameObject turnedIn;

    public void turnInPiece(GameObject piece){
        piece.transform.parent = gameObject.transform;
        piece.GetComponent<Rigidbody2D>().simulated = false;
        piece.transform.localPosition = placementPos;
        piece.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotation));
        turnedIn = piece;
        tracker.scorePiece();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the most recent piece is stored, so only that piece is re-pinned.
        if (turnedIn != null){
            turnedIn.transform.localPosition = placementPos;
            turnedIn.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotation));
        }
        
    }
}
