/*
 * Eases this object toward another object's x and y every frame while keeping its own z.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    [SerializeField]
    private float speed = 2;
    [SerializeField]
    private GameObject objectToFollow;

    private void Update(){
        // Lerp clamps the step to 0..1. At speed 2 and 60 fps, each frame closes about 3% of the
        // remaining gap.
        float step = speed * Time.deltaTime;
        Vector3 newPos = transform.position;
        newPos.y = Mathf.Lerp(transform.position.y, objectToFollow.transform.position.y, step);
        newPos.x = Mathf.Lerp(transform.position.x, objectToFollow.transform.position.x, step);
        transform.position = newPos;
    }
}
