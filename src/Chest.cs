/*
 * Lets the player open a chest once from within 1 unit, either by pressing E or by calling Open,
 * which repeats the distance and opened checks. Opening spawns particles, plays animation 1 and
 * starts a coroutine that hands out Amount awards one at a time. Each award shows a short-lived
 * popup and raises Status XP or Keys; Coins changes nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Chest : MonoBehaviour
{
    bool Opened;

    public DalredorAnimator AO;
    public SpriteRenderer Outline;

    public enum AwardType { 
    XP,
    Coins,
    Key
    }

    public AwardType awardType;
    public GameObject Award;
    public GameObject Particals;
    public int Amount;
    public float MinForce;
    public float MaxForce;

    private void Update()
    {
        // The outline shows only while the chest can be opened, so it stays hidden after opening.
        if (Vector2.Distance(PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position, transform.position) < 1 && !Opened)
        {
            //if player gets close and chest is not opened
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
        if (Vector2.Distance(PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position, transform.position) < 1 && !Opened)
        {
            //if player gets close and chest is not opened
            Vector3 pos = transform.position;
            pos.z = -5;
            Destroy(Instantiate(Particals, pos, Quaternion.identity),2);
            Opened = true;
            AO.Play(1);
            StartCoroutine(GiveAwards());

        }
    }

    IEnumerator GiveAwards()
    {
        // Example: Amount 4 gives four awards at 0.175 s intervals, finishing 0.7 s after opening.
        for (int i = 0; i < Amount; i++)
        {
            yield return new WaitForSeconds(0.175f);

            Vector3 pos = transform.position;
            pos.z = -5;
            pos.y += Random.Range(0.5f, 1);
            // Integer Random.Range excludes its upper bound and returns -1 or 0, so the popup
            // shifts right by 1 or stays put.
            pos.x -= Random.Range(-1, 1);
          
            Destroy(Instantiate(Award, pos, Quaternion.identity), 1.19f);

            if (awardType == AwardType.XP)
            {
                Status.FindObjectOfType<Status>().Xp++;
            }
            else if (awardType == AwardType.Coins)
            {
                
            }
            else if (awardType == AwardType.Key)
            {
                Status.FindObjectOfType<Status>().Keys++;
            }
           
        }
    }
}
