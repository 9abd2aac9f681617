/*
 * Remembers another AI that enters this trigger, ignoring its own parent, and each frame rotates
 * about z to face the PlayerLocation object.
 */
using UnityEngine;

public class Stopper : MonoBehaviour
{
    public GameObject OtherAIInWay;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<AI>()&&other.gameObject != gameObject.transform.parent.gameObject )
        { OtherAIInWay = other.gameObject; }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        // Clears only when the recorded AI leaves, so other colliders exiting keep it set.
        if (other.gameObject ==OtherAIInWay)
        {
            OtherAIInWay = null;
        }
    }
    // Update is called once per frame
    void Update()
    {


        Vector3 toPlayer = FindObjectOfType<PlayerLocation>().gameObject.transform.position;
        toPlayer.z = 0;
        Vector3 pos = transform.position;
        // An offset of (3,3) from here gives an angle of 45 degrees.
        toPlayer.x = toPlayer.x - pos.x;
        toPlayer.y = toPlayer.y - pos.y;

        // Rad2Deg converts radians to degrees, so a player straight above gives 90.
        var angle = Mathf.Atan2(toPlayer.y, toPlayer.x) * Mathf.Rad2Deg;


        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

    }
}
