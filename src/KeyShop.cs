/*
 * Sells one key for 12 XP when the player's Movment object is within 2 units, by pressing E or
 * calling Buy, which repeats both checks. The shadow object shows only while a purchase is
 * possible, and each purchase pops a key sprite near the player.
 */
using UnityEngine;

public class KeyShop : MonoBehaviour
{
    public GameObject shadow;
    public GameObject Key;

    private void Update()
    {
        if (Vector2.Distance(Movment.FindObjectOfType<Movment>().transform.position, transform.position) < 2 && Status.FindObjectOfType<Status>().Xp >= 12)
        {
            shadow.SetActive(true);
            if(Input.GetKeyDown(KeyCode.E))
            {
                Buy();
            }
        }
        else
        {
            shadow.SetActive(false);
        }
    }

    public void Buy()
    {
        if (Vector2.Distance(Movment.FindObjectOfType<Movment>().transform.position, transform.position) < 2 && Status.FindObjectOfType<Status>().Xp >= 12)
        {
            //player is near shop and has enough xp
            Vector3 pos = PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position;
            pos.z = -5;
            pos.y += Random.Range(0.5f, 1);
            pos.x -= Random.Range(-1f, 1f);

            Destroy(Instantiate(Key, pos, Quaternion.identity), 1.19f);

            // Example: Xp 15 becomes 3 and Keys rises by one; the >= 12 check keeps Xp from going
            // negative.
            Status.FindObjectOfType<Status>().Xp = Status.FindObjectOfType<Status>().Xp - 12;
            Status.FindObjectOfType<Status>().Keys++;
        }
    }
}
