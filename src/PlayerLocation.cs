/*
 * An empty marker; other scripts find the player with FindObjectOfType<PlayerLocation>.
 */
using UnityEngine;

public class PlayerLocation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
