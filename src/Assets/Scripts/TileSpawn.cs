/*
 * Builds an endless level. When the player enters a tile's trigger, that tile spawns the next tile
 * to its right, sometimes a portal, and three or four enemies around the new tile. Each new tile
 * is told which tile spawned it, and destroys that tile when it spawns its own successor. The
 * enemy mix leans toward one prefab pair or the other depending on GameController.isAlive.
 */
using UnityEngine;

public class TileSpawn : MonoBehaviour
{

    public GameObject[] newTile;
    public GameObject[] newEnemy;
    public GameObject newPortal;
    public GameObject portal;
    [HideInInspector] public GameObject enemy;
    [HideInInspector] public GameObject tile;
    private GameObject oldTile;
    /// <summary>
    /// Holds the index of the current tile prefab; it bounds the next index so that the two differ
    /// by at most one.
    /// </summary>
    public int positionCount;
    private int minPosition;
    private int maxPosition;
    private int newPosition;
    public int maxSpaceToJump = 2;
    public int maxEnemy = 10;

    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag.Equals("Player"))
        {
            // Int Random.Range excludes its max: index 0 allows 0 or 1, index 1 allows 0 to 2, and
            // index 2 allows 1 or 2.
            if (positionCount == 0)
            {
                minPosition = 0;
                maxPosition = 2;
            }
            if (positionCount == 1)
            {
                minPosition = 0;
                maxPosition = 3;
            }

            if (positionCount == 2)
            {
                minPosition = 1;
                maxPosition = 3;
            }
            // SpawnTile must run first, because the portal and enemies are placed relative to the
            // new tile.
            SpawnTile();
            SpawnPortal();

            int randomNumber;
            // Gives 3 or 4, since the int max is exclusive.
            int enemyControll = Random.Range(3, 5);
            for (int i = 0; i < enemyControll; i++)
            {
                randomNumber = Random.Range(0, 100);
                if (!GameController.instance.isAlive)
                {
                    // Values 1..74 take this branch (74 of 100); 0 and 75..99 take the other.
                    if (randomNumber > 0 && randomNumber < 75)
                    {
                        SpawnEnemyAlive();
                    }
                    else
                    {
                        SpawnEnemyDead();
                    }
                }
                else
                {
                    if (randomNumber > 0 && randomNumber < 75)
                    {
                        SpawnEnemyDead();
                    }
                    else
                    {
                        SpawnEnemyAlive();
                    }
                }
            }
        }
    }

    private void SpawnTile()
    {
        newPosition = Random.Range(minPosition, maxPosition);
        positionCount = newPosition;

        Transform tileMesh = gameObject.transform.GetChild(0);
        // Placed twenty half-widths of this tile's mesh to the right, at the prefab's own height.
        tile = Instantiate(newTile[newPosition], new Vector3(transform.position.x + tileMesh.GetComponent<MeshRenderer>().bounds.extents.x * 20, newTile[newPosition].transform.position.y, 0), Quaternion.identity);
        tile.SendMessage("SetOldTile", gameObject);

        if (oldTile != null)
        {
            // Removes the tile that spawned this one, leaving this tile and the new one.
            Destroy(oldTile);
        }
    }

    public void SetOldTile(GameObject newOldTile)
    {
        oldTile = newOldTile;
    }

    public void SpawnPortal()
    {
        // The count holds only enemies from earlier tiles, because this tile's enemies are added
        // afterwards; the reset makes the next portal wait for maxEnemy more.
        if (GameController.instance.enemyCount >= maxEnemy)
        {
            Transform tileMesh = gameObject.transform.GetChild(0);
            portal = Instantiate(newPortal, new Vector3(tile.transform.position.x - Random.Range(tileMesh.GetComponent<MeshRenderer>().bounds.extents.x * 10, tileMesh.GetComponent<MeshRenderer>().bounds.extents.x * 5), tile.transform.position.y, 0), Quaternion.identity);
            GameController.instance.ResetEnemy();
        }
    }

    public void SpawnEnemyAlive()
    {
        Transform tileMesh = gameObject.transform.GetChild(0);
        // Uses prefab index 0 or 1 here and 2 or 3 in SpawnEnemyDead. The x offset spans -5 to +10
        // mesh half-widths from the new tile, and y is half a unit above it.
        enemy = Instantiate(newEnemy[Random.Range(0, 2)], new Vector3(tile.transform.position.x + Random.Range(-tileMesh.GetComponent<MeshRenderer>().bounds.extents.x * 5, tileMesh.GetComponent<MeshRenderer>().bounds.extents.x * 10), tile.transform.position.y + 0.5f, 0), Quaternion.identity);
        GameController.instance.AddEnemy();
    }

    public void SpawnEnemyDead()
    {
        Transform tileMesh = gameObject.transform.GetChild(0);
        enemy = Instantiate(newEnemy[Random.Range(2, 4)], new Vector3(tile.transform.position.x + Random.Range(-tileMesh.GetComponent<MeshRenderer>().bounds.extents.x * 5, tileMesh.GetComponent<MeshRenderer>().bounds.extents.x * 10), tile.transform.position.y + 0.5f, 0), Quaternion.identity);
        GameController.instance.AddEnemy();
    }
}
