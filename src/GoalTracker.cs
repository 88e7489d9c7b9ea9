using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GoalTracker : MonoBehaviour
{
    [SerializeField]
    Text counterText;
    [SerializeField]
    Text timerText;
    
    int score = 0;
    int time = 0;

    // Start is called before the first frame update
    void Start()
    {
        // Shows "0/7" before any piece is placed.
        setScore();
        // Starts a self-repeating one-second tick; incrementTime schedules the next call itself.
        Invoke("incrementTime", 1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void setScore() {
        counterText.text = score + "/7";
    }

    public void scorePiece() {
        score++;

        // Seven is hard-coded both here and in the "/7" label, so both must change together.
        if (score >= 7){
            //ends the game and switches to the end scene
            SceneManager.LoadScene(3);
        }

        // Runs even after LoadScene, since the scene switch takes effect only once the frame ends.
        setScore();
    }

    void incrementTime(){
        time += 1;
        displayTime();
        Invoke("incrementTime", 1f);
    }

    void displayTime(){
        timerText.text = time.ToString();
    }
}
