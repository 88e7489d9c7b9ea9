/*
 * Loads the scene at the configured build index when the button handler is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class playgamebutton : MonoBehaviour
{
    [SerializeField]
    private int SceneIndex;
    
   public void OnButtonPress()
    {
        SceneManager.LoadScene(SceneIndex);

    }
}
