using BRAVETOR.Levels;
using UnityEngine;

public class EndGameDisplay : MonoBehaviour
{
    [SerializeField]
    GameObject endLevelScreen;

    public static EndGameDisplay Instance;

    private void Awake()
    {
        Instance = this;
    }

    public GameObject GetEndLevelScreenPrefab()
    {
        return endLevelScreen;
    }

    public void EndGame()
    {
        //If the game was won, do not play the defeat screen: Can mean a deffered Defeat screen: such as from the last mafia target
        if (CombatManager.GetInstance().CombatVictory) { return; }

        GameObject hudEnd = Instantiate(endLevelScreen, new Vector3(0, 0, 0), Quaternion.identity);
        EndCombatHudController controller = hudEnd.GetComponent<EndCombatHudController>();

        controller.Setup();
        controller.SetTitleAsDefeat();
        CombatManager.GetInstance().CombatDefeat = true;
        AchievementManager.Instance?.TriggerLevelComplete(false);
        MapProgress.Instance.Clear();
        WickedSaveManager.Instance?.SaveAll();

    }
}
