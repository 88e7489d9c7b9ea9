/*
 * Turns this object in when it touches an object named like the goal.
 */
using UnityEngine;

public class HedgeTrigger : MonoBehaviour
{
    [SerializeField]
    private HedgeGoal goal;


    void OnTriggerEnter2D(Collider2D other){
        if (other.gameObject.name == goal.name){
            goal.turnInPiece(gameObject);
        }
    }
}
