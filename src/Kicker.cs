/*
 * Each physics step, randomly nudges other enemies inside this trigger by up to 0.4 units per
 * axis; the object needs a parent.
 */
using UnityEngine;

public class Kicker : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<AI>() && other.gameObject != gameObject.transform.parent.gameObject)
        {
            other.gameObject.transform.Translate(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), 0);
        }
    }
}
