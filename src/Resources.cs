/*
 * Holds the player's gold and lives and writes each change into the on-screen labels. Cell checks
 * GetGold before calling BuildTower, and Enemy calls KillEnemy on a kill and LostLive on escape.
 * Restart reloads the active scene, which resets every value to its serialized start.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Resources : MonoBehaviour
{
    [SerializeField]
    int gold;
    [SerializeField]
    int lives;
    [SerializeField]
    int towerCost;
    [SerializeField]
    int enemyCost;
    [SerializeField]
    TextMeshProUGUI goldTxt;
    [SerializeField]
    TextMeshProUGUI livesTxt;
    [SerializeField]
    GameObject deathPanel;
    
    void Start()
    {
        goldTxt.text = "Gold: " + gold.ToString();
        livesTxt.text = "Lives: " + lives.ToString();
    }
    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void BuildTower()
    {
        gold -= towerCost;
        goldTxt.text = "Gold: " + gold.ToString();
    }

    public void KillEnemy()
    {
        gold += enemyCost;
        goldTxt.text = "Gold: " + gold.ToString();
    }

    public void LostLive()
    {
        lives -= 1;
        livesTxt.text = "Lives: " +lives.ToString();
        // Because this uses <=, each further loss after zero shows the panel again.
        if(lives <= 0)
        {
            deathPanel.SetActive(true);
        }
    }

    public int GetEnemyCost()
    {
        return enemyCost;
    }

    public int GetTowerCost()
    {
        return towerCost;
    }

    public int GetGold()
    {
        return gold;
    }

}
