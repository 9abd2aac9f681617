/*
 * Relays an attack button press to the player's Movment.AttackFunc.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    public void Atk()
    {
        Movment.FindObjectOfType<Movment>().AttackFunc();
      
    }

}
