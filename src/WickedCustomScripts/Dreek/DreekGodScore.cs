/*
 * Keeps the red and blue kill tallies for the current combat, displays them, and pushes their
 * difference to the floor and the king buff. Each non-pet death is credited according to
 * DreekArenaBuffKingAux's current deity. At combat end, the red-minus-blue difference goes to
 * DreekProgressController.ScorePoint and to the trophy index. Start resets both tallies, hooks
 * combat end at once, and hooks deaths only after two frames. The public speech methods write stat
 * values into the two balloons.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WickedCustomScripts;

public class DreekGodScore : MonoBehaviour
{
    [SerializeField] private TMP_Text redScoreText;
    [SerializeField] private TMP_Text blueScoreText;
    
    [SerializeField] private Transform redSpeechPivot;
    [SerializeField] private Transform blueSpeechPivot;
    
    [SerializeField] private GameObject redSpeechPrefab;
    [SerializeField] private GameObject blueSpeechPrefab;
    
    [SerializeField] private Image redBallonImage;
    [SerializeField] private Image blueBallonImage;

    public static DreekGodScore Instance;

    private TMP_Text redBallonText;
    private TMP_Text blueBallonText;
    
    private int redScore;
    private int blueScore;
    
    private void Awake()
    {
        Instance = this;
        redBallonText = redBallonImage.gameObject.GetComponentInChildren<TMP_Text>();
        blueBallonText = blueBallonImage.gameObject.GetComponentInChildren<TMP_Text>();
    }

    private IEnumerator Start()
    {
        RedScore(0);
        BlueScore(0);

        CombatSpawner.Instance.OnCombatEnd += ScorePoint;
        yield return null;
        yield return null;
        // Deaths during the two skipped frames are not counted.
        DeathTriggerManager.Instance.OnEntityDie += EntityDeath;
    }

    private void OnDisable()
    {
        if (CombatSpawner.Instance)
            CombatSpawner.Instance.OnCombatEnd -= ScorePoint;

        if (DeathTriggerManager.Instance)
            DeathTriggerManager.Instance.OnEntityDie -= EntityDeath;
    }

    public static void SelfDestroy()
    {
        // Static so it can be called without a reference; it does nothing when no instance exists.
        if (!Instance || !Instance.gameObject)
            return;
        
        Destroy(Instance.gameObject);
    }
    
    private void ScorePoint()
    {
        var point = redScore - blueScore;
        DreekProgressController.ScorePoint(point);
        // Trophy index is 0 when red leads, 1 when blue leads and 2 on a tie.
        ProgressManager.Instance.lastTrophyTo = point > 0 ? 0 : point < 0 ? 1 : 2;
    }
    
    private void EntityDeath(EntityController dyingEntity)
    {
        // A null entity is not filtered out here and still scores.
        if (dyingEntity && dyingEntity.IsOfTag("pet"))
            return;
        
        if (DreekArenaBuffKingAux.Instance == null)
            return;
        
        // Deity 0 takes a point from both sides, which the clamp keeps at 0 or above; deity 1
        // credits red and deity 2 credits blue. Example: red 3 and blue 1 under deity 0 become 2
        // and 0, so score 2 goes to UpdateScore and SwitchColor(2).
        switch (DreekArenaBuffKingAux.Instance.CurrentDeity)
        {
            case 0:
                RedScore(-1);
                BlueScore(-1);
                break;
            case 1:
                RedScore(1);
                break;
            case 2:
                BlueScore(1);
                break;
        }
        
        var score = redScore - blueScore;

        // Update dreek score
        if (DreekArenaBuffKingAux.Instance != null)
        {
            DreekArenaBuffKingAux.Instance.UpdateScore(score);
        }        
        
        // Clamping keeps the tier within the floor's -10..10 colour scale.
        DreekDevotionFloor.Instance.SwitchColor((int) Mathf.Clamp(score, -10, 10));
    }
    
    private void RedScore(int amount)
    {
        // Tallies stay within 0..99, so the "00" format always shows two digits.
        redScore = Mathf.Clamp(redScore + amount, 0, 99);
        redScoreText.text = redScore.ToString("00");
    }
    
    private void BlueScore(int amount)
    {
        blueScore = Mathf.Clamp(blueScore + amount, 0, 99);
        blueScoreText.text = blueScore.ToString("00");
    }

    /// <summary>
    /// -1 means "never set", so the first stat written to each balloon never quivers.
    /// </summary>
    private int currentRedStat = -1;
    private int currentBlueStat = -1;

    public void RedSpeechStats(int value)
    {
        var redStat = new ColoredText(value.ToString(), ColorManager.Instance.GetKeyColor("ad"));
        redBallonText.text = (string)redStat + "<sprite=0>";

        // Quivers only when a later call changes the shown value.
        if (currentRedStat != value && currentRedStat != -1)
            redBallonImage.GetComponent<QuiverObjectEffect>().QuiverAnimation();

        currentRedStat = value;
    }
    
    public void BlueSpeechStats(int value)
    {
        var blueStat = new ColoredText(value.ToString(), ColorManager.Instance.GetKeyColor("ap"));
        blueBallonText.text = (string)blueStat + "<sprite=25>";

        if (currentBlueStat != value && currentBlueStat != -1)
            blueBallonImage.GetComponent<QuiverObjectEffect>().QuiverAnimation();
        
        currentBlueStat = value;
    }
}
