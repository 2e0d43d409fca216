/*
 * Spawns the scoring blesses at combat start, placing each bless prefab under the ally or the
 * enemy caster. In boss fights it calls DreekGodScore.SelfDestroy and destroys itself after trying
 * the clear-shield skill.
 */
using System.Collections.Generic;
using UnityEngine;

public class DreekBlessSkillsController : MonoBehaviour
{
    [SerializeField] private Transform enemyCaster;
    [SerializeField] private Transform allyCaster;

    [SerializeField] private BaseSkill clearShieldSkill;

    public static DreekBlessSkillsController Instance;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if(CombatSpawner.Instance.IsBoss())
        {
            DreekGodScore.SelfDestroy();

            SelfDestroy();
            return;
        }

        DreekProgressController.SetUp();

        List<DreekBlessData> blesses = DreekProgressController.GetDreekBlessDatas();
        // bless1 governs entries 0 and 2, and bless2 governs entries 1 and 3. A value of -1 skips
        // both entries, 1 puts entry 0 or 1 on the ally caster, 2 puts entry 2 or 3 there, and any
        // other value sends the entry to the enemy caster. The list needs at least four entries.
        var (bless1, bless2) = DreekProgressController.ScoreResult;

        if (blesses[0] && bless1 != -1)
        {
            var skillObj = Instantiate(blesses[0].SkillPrefab, bless1 == 1 ? allyCaster : enemyCaster);
            skillObj.SetActive(true);
        }
        if (blesses[1] && bless2 != -1)
        {
            var skillObj = Instantiate(blesses[1].SkillPrefab, bless2 == 1 ? allyCaster : enemyCaster);
            skillObj.SetActive(true);
        }

        if (blesses[2] && bless1 != -1)
        {
            var skillObj = Instantiate(blesses[2].SkillPrefab, bless1 == 2 ? allyCaster : enemyCaster);
            skillObj.SetActive(true);
        }
        if (blesses[3] && bless2 != -1)
        {
            var skillObj = Instantiate(blesses[3].SkillPrefab, bless2 == 2 ? allyCaster : enemyCaster);
            skillObj.SetActive(true);
        }
    }

    [ContextMenu("Self Destroy")]
    internal void SelfDestroy()
    {
        clearShieldSkill?.TrySkill(out _);
        Destroy(this.gameObject);
    }
}
