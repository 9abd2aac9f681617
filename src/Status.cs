/*
 * Holds player health, keys and XP, mirrors them to the UI each frame, and below 1 health destroys
 * the player and shows the death screen; the buttons reload scene 0 or the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Status : MonoBehaviour
{
    public float Health =100;
    public int Keys;
    public int Xp;
    public Text Ktext;
    public Text Xtext;
    public Slider HealthSlider;
    public GameObject Player;
    public GameObject Deadscreen;
    void Update()
    {
        HealthSlider.maxValue = 100;
        HealthSlider.value = Health;
        Xtext.text = "XP: " + Xp.ToString();
        Ktext.text = "x"+Keys.ToString();
        if(Health<1)
        {
            Destroy(Player);
            Deadscreen.SetActive(true);
        }
        // Caps health at 100, such as after the health shop adds 8.
        if(Health>100)
        {
            Health = 100;
        }
    }
    public void   MainMenu()
    {
        SceneManager.LoadScene(0);
    }
    public void   Rerty()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
