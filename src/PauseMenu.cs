/*
 * Keeps the pause UI and Time.timeScale in step with Paused every frame. Escape toggles Paused,
 * Pause and UnPause serve buttons, and Update still runs at timeScale 0.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public GameObject UI;
    public bool Paused;


    // Update is called once per frame
    void Update()
    {
        UI.SetActive(Paused);

        if (Paused)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1f;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Paused = !Paused;
        }
    }

    public void Pause()
    {
        Paused = true;
    }

    public void UnPause()
    {
        Paused = false;
    }   
}
