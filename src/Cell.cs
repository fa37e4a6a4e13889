/*
 * A clickable build slot that tints itself with freeMat or blockMat while hovered and restores
 * mainMat on exit. Clicking a buildable slot with at least the tower cost in gold spawns a tower
 * at a random yaw and charges that cost through Resources.
 */
using UnityEngine;

public class Cell : MonoBehaviour
{
    [SerializeField]
    Material mainMat;
    [SerializeField]
    Material freeMat;
    [SerializeField]
    Material blockMat;
    [SerializeField]
    bool CanBuild;
    [SerializeField]
    GameObject towerPrefab;
    MeshRenderer mesh;
    Resources rs;

    void Start()
    {
        mesh = GetComponent<MeshRenderer>();
        rs = FindObjectOfType<Resources>();
    }
    private void OnMouseUp()
    {
        if (CanBuild)
        {
            if (rs.GetGold() >= rs.GetTowerCost())
            {
                Instantiate(towerPrefab, transform.position, Quaternion.Euler(Vector3.up * Random.Range(0,360)));
                // Once cleared, the flag stays false for the rest of the scene, so a slot can hold
                // only one tower.
                CanBuild = false;
                rs.BuildTower();
            }
        }
    }
    private void OnMouseOver()
    {
        if(CanBuild)
            mesh.material = freeMat;
        else
            mesh.material = blockMat;
    }
    private void OnMouseExit()
    {
        mesh.material = mainMat;
    }

}
