/*
 * Drives one pathfinding enemy. Each frame it lets its AIPath move unless it is stunned, blocked
 * or attacking, and it faces and animates by comparing its position with last frame's. When the
 * player is within 1.4 units it starts an attack coroutine, which hits the player's Status health
 * only if the player is still in range on the side it faces. The player's swing reaches enemies
 * through DamagerCallBack, and the shared static Target makes a delayed hit land on one enemy.
 * Each hit stuns for a second, and at zero health the enemy adds a kill and XP and is destroyed.
 */
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI : MonoBehaviour
{
    /// <summary>
    /// Holds the position from the end of the previous Update, so facing and the idle or moving
    /// state always lag one frame behind movement.
    /// </summary>
    Vector2 lastPos;
    public SpriteRenderer sr;
    public bool attacking;
    bool moving;
    bool idle;
    public DalredorAnimator OA;
    public AIPath path;
    /// <summary>
    /// Shared by all enemies: the last enemy in range of the player's swing that the player faces.
    /// DamageCoolDown deals damage only if it still points to its own enemy.
    /// </summary>
    public static AI Target;
    public GameObject XP;
    public GameObject Blood;
    public AudioClip[] DamageSounds;
    public AudioSource AS;

    public int health;

    bool Stunned;
    int stuns;

    // Update is called once per frame
    void Update()
    {

        if (Stunned || GetComponentInChildren<Stopper>().OtherAIInWay || attacking)
        {
            path.canMove = false;
        }
        else
        {
            path.canMove = true;
        }

        if (lastPos.x < transform.position.x)
        {
         
            sr.flipX = false;
        }
        else if (lastPos.x > transform.position.x)
        {
            sr.flipX = true;
        }

        if (attacking == true)
        {
            idle = false;
            moving = false;
        }
        else
        {
            // The idle and moving flags start each animation once per change of state, because
            // Play restarts an animation from its first frame.
            if (lastPos.x == transform.position.x)
            {
                moving = false;
                if (!idle)
                {
                    idle = true;
                    OA.Play(0);
                }

            }
            else
            {
                idle = false;
                if (!moving)
                {
                    moving = true;
                    OA.Play(1);
                }
            }
            // Attack sets attacking, which keeps a second attack from starting until the cooldown
            // ends.
            if (Vector2.Distance(transform.position,PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position) < 1.4f && !Stunned && !attacking)
            {
                Attack();
            }
        }

        lastPos = transform.position;
    }

    public void Attack()
    {
        attacking = true;
        StartCoroutine(AttackCycle());
    }

    /// <summary>
    /// Timeline: a 0.3 s wind-up, then the attack animation and a turn toward the player, the hit
    /// check 0.1 s later, then CoolDown (1.8 s by default), so one cycle takes about 2.2 s.
    /// </summary>
    IEnumerator AttackCycle()
    {
        yield return new WaitForSeconds(0.3f);
        OA.Play(2);

        if (PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position.x < transform.position.x)
        {
            // is left

            sr.flipX = true;

        }
        else if (PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position.x > transform.position.x) {

            sr.flipX = false;
        }



        yield return new WaitForSeconds(0.1f);

        // The hit range (2) is wider than the start range (1.4), so a player who moved slightly is
        // still hit, but only on the side the sprite faces. A stun during the wind-up skips the
        // hit.
        if (Vector2.Distance(transform.position, PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position) < 2f && !Stunned)
        {
            if (PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position.x < transform.position.x && sr.flipX)
            {
                // is left
                GiveDamage();
            }
            else if (PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position.x > transform.position.x && !sr.flipX)
            {
                GiveDamage();
            }
        }

        yield return new WaitForSeconds(CoolDown);
        attacking = false;
    }

    public float Damage = 15;
    public float CoolDown = 1.8f;

    public void GiveDamage()
    {
        // Blood appears at the player's position and is moved 5 units along z so it draws in front.
        GameObject bloods = Instantiate(Blood, PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position, Quaternion.identity);
        bloods.transform.Translate(0, 0, -5);
        Destroy(bloods, 3f);
        // Example: Health 100 with Damage 15 leaves 85; nothing here clamps Health at zero.
        Status.FindObjectOfType<Status>().Health = Status.FindObjectOfType<Status>().Health - Damage;
    }

    public void DamagerCallBack()
    {
        if (Vector2.Distance(PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position, transform.position) < 1.4f)
        { // player in range
            if (PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.GetComponent<SpriteRenderer>().flipX) //left
            {
               
                if (transform.position.x < PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position.x) // direction zombie relative to player
                {
                    // entered if player faces the zombie
                    Target = this;
                    StartCoroutine(DamageCoolDown());
                }
            }
            else if (!PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.GetComponent<SpriteRenderer>().flipX) //right
            {
                if (transform.position.x > PlayerLocation.FindObjectOfType<PlayerLocation>().gameObject.transform.position.x) // direction zombie relative to player
                {
                    // entered if player faces the zombie
                    Target = this;
                    StartCoroutine(DamageCoolDown());
                }
            }
        }


    }

    IEnumerator DamageCoolDown()
    {
       
        // The swing loop sets Target on every faced enemy within one frame, so this delay sees the
        // final Target.
        yield return new WaitForSeconds(0.2f);
        if (Target == this)
        {
            DoDamage();
        }

    }

    public void DoDamage()
    {
        StartCoroutine(Stun());
        // Example: health 3 takes three hits; the third leaves 0, which is below 1 and kills.
        health--;
        GameObject bloods = Instantiate(Blood, transform.position, Quaternion.identity);
        bloods.transform.Translate(0, 0, -5);
        Destroy(bloods, 3f);
        AS.PlayOneShot(DamageSounds[Random.Range(0, DamageSounds.Length)]);
        if (health < 1)
        {
            Spawner.FindObjectOfType<Spawner>().Killed++;
            bloods = Instantiate(Blood, transform.position, Quaternion.identity);
            bloods.transform.Translate(0, 0, -5);
            Destroy(bloods, 3f);
            GameObject XPD = Instantiate(XP, transform.position, Quaternion.identity);
            XPD.transform.Translate(0, 0, -5);
            Destroy(XPD,1.19f);
            Status.FindObjectOfType<Status>().Xp++;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// During this 1 s, Update halts pathing and blocks new attacks, and a running attack skips its
    /// hit. A second hit within the second keeps the stun until its own second ends.
    /// </summary>
    IEnumerator Stun()
    {
        Stunned = true;
        stuns++;
        yield return new WaitForSeconds(1);
        stuns--;
        Stunned = stuns > 0;
    }
}
