/*
 * Opens a door when the player stands within 1 unit holding at least one key, by pressing E or
 * calling Open. Opening spends one key and plays a sound. The child Animator stays frozen at speed
 * 0 from Awake until opening sets it to 1, so the door animation plays only once opened.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    bool Opened;


    public SpriteRenderer Outline;

    AudioSource AS;
    public AudioClip OpenC;

    private void Awake()
    {
        AS = GetComponent<AudioSource>();
        GetComponentInChildren<Animator>().speed = 0;
    }
    private void Update()
    {
        if (Vector2.Distance(PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position, transform.position) < 1 && !Opened && Status.FindObjectOfType<Status>().Keys > 0)
        {
            //if player gets close, door is not opened and player has a key
            Outline.gameObject.SetActive(true);
            if (Input.GetKeyDown(KeyCode.E))
            {
                Open();
            }
        }
        else
        {
            // otherwise
            Outline.gameObject.SetActive(false);
        }
    }

    public void Open()
    {
        if (Vector2.Distance(PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position, transform.position) < 1 && !Opened && Status.FindObjectOfType<Status>().Keys > 0)
        {
            //if player gets close, door is not opened and player has a key

            AS.PlayOneShot(OpenC);
            // Keys > 0 was checked just above, so the count never drops below zero here.
            Status.FindObjectOfType<Status>().Keys--;
            Opened = true;
            GetComponentInChildren<Animator>().speed = 1;

        }
    }
}
