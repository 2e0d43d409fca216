/*
 * Keeps one crate spawner for team-1 entities. After one frame it destroys duplicates and other
 * teams, then detaches from its parent. After a further second it spawns a crate, and one more at
 * each wave end.
 */
using UnityEngine;
using System.Collections;

public class ScrapBoxSpawner : MonoBehaviour
{
    [SerializeField] private EntityController scrapBoxPrefab;

    private static ScrapBoxSpawner Instance;

    private EntityController entityController;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
    }

    private IEnumerator Start()
    {
        yield return null;
        if (Instance || entityController.OriginalTeam != 1)
        {
            Destroy(gameObject);
            yield break;
        }
        Instance = this;
        // At the scene root it is no longer destroyed along with its former parent.
        transform.SetParent(null);
        yield return new WaitForSeconds(1);
        SpawnCrate();
        CombatSpawner.Instance.OnEndWave += SpawnCrate;
    }

    private void SpawnCrate()
    {

        var position = CombatSpawner.Instance.SpawnOffset;
        // Picks a random point in the rectangle between SpawnOffset and its mirror through the
        // origin.
        position = new Vector2(Random.Range(position.x, -position.x), Random.Range(position.y, -position.y));
        var crate = Instantiate(scrapBoxPrefab,
            position,
            Quaternion.identity);
        crate.gameObject.SetActive(true);
    }
}
