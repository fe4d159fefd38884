/*
 * Each frame this counts objects tagged Enemy or Explosive and shows the total. When the count
 * reaches zero it reveals Finish and plays Victory at the main camera.
 */
using UnityEngine;
using TMPro;

public class ArenaInfo : MonoBehaviour
{
    public TextMeshProUGUI EnemyText;
    public GameObject Finish;

    public AudioClip Victory;

    // Update is called once per frame
    void Update()
    {

        float enemiesLeft = GameObject.FindGameObjectsWithTag("Enemy").Length + GameObject.FindGameObjectsWithTag("Explosive").Length;

        EnemyText.text = enemiesLeft.ToString();

        if (enemiesLeft == 0)
        {
            Finish.SetActive(true);
            AudioSource.PlayClipAtPoint(Victory, GameObject.FindGameObjectWithTag("MainCamera").transform.position);
            // Turning the component off stops Update, so the victory clip plays only once.
            enabled = false;
        }
        else
            Finish.SetActive(false);

    }
}
