/*
 * Runs enemy rounds: a self-restarting coroutine ticks every 3.5 seconds, either finishing the
 * round or spawning one random enemy at a random Spawn-tagged point, while Update shows the
 * progress.
 */
using UnityEngine;
using UnityEngine.UI;
public class Spawner : MonoBehaviour
{
    public GameObject[] pos;
    public GameObject[] Enemy;
    public int Killed;
    public int Spawnned;
    public int MaxZombies=3;
       public int PerRound = 10;
    public Text NEXT;
public int Round = 1;
    public Text ROUND;

    public Slider Slider;
    public AudioSource AS;
    public AudioClip RoundFinish;   
    void Awake()
    {
        pos = GameObject.FindGameObjectsWithTag("Spawn");
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SpawnTick());
    }
    void Update()
    {
        Slider.maxValue = PerRound;
        Slider.value = Killed;
        // The round ends only when Killed exceeds PerRound, so with PerRound 10 the target shown
        // is 11.
        NEXT.text = "Next round in: " + Killed.ToString() + "/"+ (PerRound+1).ToString();
        ROUND.text = "Round: " +Round.ToString();
    }
    System.Collections.IEnumerator SpawnTick()
    {
        yield return new WaitForSeconds(3.5f);
        if(Killed > PerRound)
        {
            AS.PlayOneShot(RoundFinish);
            Spawnned = 0;
            Killed = 0;
            // Each finished round allows one more live enemy and adds two to PerRound, for example
            // 10 becomes 12.
            MaxZombies++;
            PerRound++;
                        PerRound++;
            Round++;
            Debug.LogError(Round.ToString());
            yield return new WaitForSeconds(10);

        }
        // Spawnned runs from 0 to PerRound inclusive, so PerRound 10 allows 11 spawns, matching
        // the 11 kills needed.
        if(MaxZombies > (FindObjectsOfType<AI>().Length) && (Spawnned <= PerRound))
        {
            Spawnned++;
            Instantiate(Enemy[Random.Range(0,Enemy.Length)],pos[Random.Range(0,pos.Length)].transform.position, Quaternion.identity);
        }
        StartCoroutine(SpawnTick());
    }
}
