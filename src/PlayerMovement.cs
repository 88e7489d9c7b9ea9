using UnityEngine;

/// <summary>
/// Holds no behaviour; movement is handled elsewhere.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
