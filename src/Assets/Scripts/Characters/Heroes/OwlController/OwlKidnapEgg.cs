/*
 * An egg that holds a kidnapped hero. SetHero gives the hero root, disarm and hide buffs, drops
 * the egg from 12 units above its spawn point and styles it with the hero's color and sprite. When
 * the egg's health dies, ReleaseHero moves the hero to the egg and removes those same buffs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OwlKidnapEgg : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private FloatingTextEffect floatingTextEffect;

    /// <summary>
    /// Keeps the buff instances applied in SetHero so that ReleaseHero can remove them by Id.
    /// </summary>
    private List<BuffBase> kidnapBuffs = new List<BuffBase>();

    private EntityController eggEntity;
    private Health eggHealth;

    private EntityController heroHoldRef;
    private BuffController heroBuffController;

    private void Awake()
    {
        eggHealth = GetComponent<Health>();
        eggEntity = GetComponent<EntityController>();
    }

    public void SetHero(EntityController heroEntity)
    {
        heroBuffController = heroEntity.GetComponent<BuffController>();

        kidnapBuffs.Add(new RootBuff() { Duration = -1 });
        kidnapBuffs.Add(new DisarmBuff() { Duration = -1 });
        kidnapBuffs.Add(new HideBuff() { Duration = -1 });

        kidnapBuffs.ForEach(x =>
        {
            heroBuffController.ReceiveBuff(x, heroEntity);
        });

        Vector3 targetPos = transform.position;
        transform.position = transform.position + new Vector3(0, 12);

        // The egg stays a HiddenUnit during its 0.5 s wait and 0.5 s fall, and becomes a Unit only
        // on landing.
        eggEntity.Type = EntityType.HiddenUnit;

        StartCoroutine(MoveDown(targetPos));
        eggHealth.OnDiedEvent += ReleaseHero;

        HeroDataRef heroRef = heroEntity.GetComponent<HeroDataRef>();

        floatingTextEffect.SetColor(heroEntity.GetComponent<GraphicsContainer>().MainColor);
        spriteRenderer.sprite = heroRef.HeroData.Sprite;
    }

    public void ReleaseHero(Health eggHealth)
    {
        // heroBuffController sits on the hero, so moving its transform moves the hero.
        heroBuffController.transform.position = eggHealth.transform.position; 

        kidnapBuffs.ForEach(x =>
        {
            heroBuffController.RemoveBuff(x.Id);
        });

    }

    private IEnumerator MoveDown(Vector3 targetPos)
    {
        yield return new WaitForSeconds(0.5f);
        yield return transform.DOMove(targetPos, 0.5f).WaitForCompletion();
        eggEntity.Type = EntityType.Unit;
    }
}
