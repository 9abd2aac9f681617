/*
 * Reads player input each frame, from the keyboard axes or from the on-screen joystick handle
 * position, and applies it as Rigidbody2D velocity in FixedUpdate. An attack comes from a mouse
 * click or from the on-screen button through AttackFunc. It notifies every enemy's
 * DamagerCallBack, plays a random attack animation and holds the player still for 0.55 s. Flags
 * keep the idle and run animations from restarting every physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Movment : MonoBehaviour
{

    Rigidbody2D rb;
    float Limit = 0.7f;

    float horizontal;
    float vertical;
    public float Speed = 20;

    public bool Mobile;
    public DalredorAnimator oa;

    public RectTransform joystick;

    private void Awake()
    {
        // Outside mobile mode the on-screen joystick, use and attack controls are removed, so each
        // must be present in the scene.
        if (!Mobile)
        {
            Destroy(FixedJoystick.FindObjectOfType<FixedJoystick>().gameObject);
            Destroy(Use.FindObjectOfType<Use>().gameObject);
            Destroy(FindObjectOfType<Attack>().gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }
     

    bool attacking;
    bool WasRunning;
    bool Idle;
    // Update is called once per frame
    void Update()
    {
        if (!Mobile)
        {
            horizontal = Input.GetAxisRaw("Horizontal");
            vertical = Input.GetAxisRaw("Vertical");
        }
        else
        {
            // The handle's anchored position becomes -1, 0 or 1 per axis, with a dead zone of 40
            // on either side of centre; for example, x 55 and y -10 give horizontal 1 and vertical
            // 0.
            if (joystick.anchoredPosition.y < -40)
            {
                vertical = -1;
            }
            else if (joystick.anchoredPosition.y > 40)
            {
                vertical = 1;
            }
            else
            {
                vertical = 0;
            }

            if (joystick.anchoredPosition.x < -40)
            {
                horizontal = -1;
            }
            else if (joystick.anchoredPosition.x > 40)
            {
                horizontal = 1;
            }
            else
            {
                horizontal = 0;
            }

        }

        if (Input.GetKeyDown(KeyCode.Mouse0) && !attacking && !Mobile)
        {
            AttackFunc();
        }
    }


    public void AttackFunc()
    {
        if (!attacking)
        {
            StartCoroutine(Attack());
        }
    }

    IEnumerator Attack()
    {

        foreach (AI ai in AI.FindObjectsOfType<AI>())
        {
            ai.DamagerCallBack();
        }


        attacking = true;
        // Integer Random.Range excludes 4, so this plays animation 2 or 3.
        oa.Play(UnityEngine.Random.Range(2, 4));
        yield return new WaitForSeconds(0.55f);

        attacking = false;
    }

    private void FixedUpdate()
    {
        //1 == 45 degree input

        float scale = 1;
        if (horizontal != 0 && vertical != 0)
        {
            // Limit 0.7 keeps diagonal speed close to straight speed: input (1,1) at Speed 20
            // gives velocity (14,14), about 19.8 in length, however many steps run in a frame.
            scale = Limit;
        }

        if (!attacking)
        {

            if (horizontal != 0 || vertical != 0)
            {
                if (!WasRunning)
                {



                    oa.Play(1);

                   
                    WasRunning = true;
                    
                    //was not moving


                }
                Idle = false;
            }
            else
            {
                if (!Idle)
                {
                    

                    oa.Play(0);

                   
                    Idle = true;
                

                    //was moving
                }
                WasRunning = false;
            }

            if (horizontal < 0)
            {
                oa.sprite.flipX = true;
            }
            if (horizontal > 0)
            {
                oa.sprite.flipX = false;
            }

        }

        // Velocity is zeroed while attacking. Idle is set and WasRunning cleared, so after the
        // attack the run animation restarts on movement but the idle animation is not replayed.
        if (attacking)
        {
            WasRunning = false;
            Idle = true;
            rb.velocity = Vector2.zero;
        }
        else
        {
            rb.velocity = new Vector2(horizontal * scale * Speed, vertical * scale * Speed);
        }
    }
}
