/*
 * Health shop: with the Movment object within 2 units and at least 5 XP, it shows the shadow and E
 * buys, spending 5 XP for 8 health and a Key effect destroyed after 1.19 seconds.
 */
using UnityEngine;

public class hpshop : MonoBehaviour
{
    public GameObject shadow;
    public GameObject Key;
 

    // Update is called once per frame
    void Update()
    {
        if (Vector2.Distance(FindObjectOfType<Movment>().transform.position,transform.position) < 2 && (FindObjectOfType<Status>().Xp >= 5))
        {
            shadow.SetActive(true);
            if (Input.GetKeyDown(KeyCode.E))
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
        // Rechecked here because Use calls Buy directly.
        if (Vector2.Distance(FindObjectOfType<Movment>().transform.position, transform.position) < 2 && (FindObjectOfType<Status>().Xp >= 5))
        {
            Vector3 pos = FindObjectOfType<PlayerLocation>().gameObject.transform.position;
            pos.z = -5;
            pos.y = pos.y + Random.Range(0.5f, 1f);
            // Integer Random.Range(-1, 1) gives -1 or 0, so x shifts by 1 or not at all.
            pos.x = pos.x - Random.Range(-1, 1);

            Destroy(Instantiate(Key, pos, Quaternion.identity), 1.19f);
            FindObjectOfType<Status>().Xp = FindObjectOfType<Status>().Xp - 5;
            FindObjectOfType<Status>().Health = FindObjectOfType<Status>().Health + 8;

        }
    }
}
