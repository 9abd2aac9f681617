/*
 * UseFunc calls Open or Buy on every Door, Chest, KeyShop and hpshop in the scene at once;
 * hpshop.Buy does nothing unless the player is near with 5 XP.
 */
using UnityEngine;

public class Use : MonoBehaviour
{
    public void UseFunc()
    {
        foreach (Door door in FindObjectsOfType<Door>())
        {
            door.Open();
        }
        foreach (Chest chest in FindObjectsOfType<Chest>())
        {
            chest.Open();
        }
        foreach (KeyShop keyShop in FindObjectsOfType<KeyShop>())
        {
            keyShop.Buy();
        }
        foreach (hpshop healthShop in FindObjectsOfType<hpshop>())
        {
            healthShop.Buy();
        }
    }
}
