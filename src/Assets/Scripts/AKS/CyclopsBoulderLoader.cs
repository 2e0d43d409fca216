/*
 * Lets a unit hold one boulder at a time and throw it through a shooting effect. The unit picks up
 * a boulder when one touches its trigger collider, and also one spawned from startingBoulder a
 * second after start. Picking up turns the collider off, shows the boulder's sprite in hand, hides
 * the weapon sprite, switches manualSwitch on and fires multiplyStrSkill. When smartShootEffect
 * fires a projectile, ThrowBoulder hands the boulder to that projectile and restores the unarmed
 * state. On death, DropBoulder puts the held boulder back into the world at the unit's position.
 */
using System.Collections;
using UnityEngine;

public class CyclopsBoulderLoader : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer boulderSprite;
    [SerializeField]
    private SmartShootEffect smartShootEffect;
    [SerializeField]
    private CyclopsBoulderController startingBoulder;
    [SerializeField]
    private ManualSwitchLegoSkill manualSwitch;
    [SerializeField]
    private BaseSkill multiplyStrSkill;

    private EntityController entityController;
    private GraphicsContainer graphicsContainer;
    private CyclopsBoulderController loadedBoulder;
    private Health health;
    private Collider2D collider2D;

    /// <summary>
    /// Uses Unity's object-to-bool conversion, so this is true only while a boulder reference is
    /// held and that object is not destroyed.
    /// </summary>
    public bool IsLoaded => loadedBoulder;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        health = gameObject.GetComponentPlugged<Health>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        collider2D = GetComponent<Collider2D>();

        // Every projectile this shoot effect fires carries away the loaded boulder, so throwing
        // depends on the shooter, not on this class.
        smartShootEffect.OnProjectileFire += ThrowBoulder;
        health.OnDiedEvent += DropBoulder;
    }

    private IEnumerator Start()
    {
        // The first boulder arrives one second after start. Instantiate with a null parent places
        // it at the scene root.
        yield return new WaitForSeconds(1);
        PickBoulder(Instantiate(startingBoulder, null));
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        CheckCollision(other);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // Checking on Stay too means a boulder that is released while it still overlaps is picked
        // up without having to leave and re-enter.
        CheckCollision(other);
    }

    private void CheckCollision(Collider2D other)
    {
        if (!other.gameObject.TryGetComponent(out CyclopsBoulderController boulder))
            return;

        PickBoulder(boulder);
    }

    private void PickBoulder(CyclopsBoulderController boulder)
    {
        // A boulder already held by a loader or carried by a projectile is ignored.
        if (boulder.IsGrabbed)
            return;

        // With the collider off, no further trigger callbacks fire, so a second boulder cannot be
        // loaded until ThrowBoulder turns it back on.
        collider2D.enabled = false;
        loadedBoulder = boulder;
        // The boulder takes this unit's team while held; DropBoulder later restores its
        // OriginalTeam.
        loadedBoulder.EntityController.SetTeam(entityController.Team);
        loadedBoulder.Grabbed();

        boulderSprite.sprite = loadedBoulder.SpriteRenderer.sprite;
        boulderSprite.material = loadedBoulder.SpriteRenderer.material;

        boulderSprite.gameObject.SetActive(true);
        // The weapon sprite is hidden while the boulder sprite is shown, and RestoreWeaponSprite
        // in ThrowBoulder undoes this.
        graphicsContainer.SetWeaponSprite(null, true, true);
        manualSwitch.SetState(true);
        multiplyStrSkill.TrySkill(out _);
    }

    public void ThrowBoulder(SmartProjectile smartProjectile)
    {
        // Expects the fired projectile to carry a CyclopsBoulderProjectile and a boulder to be
        // loaded. The projectile takes over the boulder reference before it is cleared here.
        smartProjectile.GetComponent<CyclopsBoulderProjectile>().SetUp(loadedBoulder);

        loadedBoulder = null;
        boulderSprite.gameObject.SetActive(false);
        graphicsContainer.RestoreWeaponSprite(true);
        manualSwitch.SetState(false);

        // The collider comes back last, so pickups resume only once the hand is empty.
        collider2D.enabled = true;
    }

    private void DropBoulder(Health a)
    {
        // Nothing to drop when no boulder is held.
        if (!loadedBoulder)
            return;

        loadedBoulder.transform.position = transform.position;
        // The boulder is made grabbable again, returned to its original team and reactivated, and
        // its auto trigger is started.
        loadedBoulder.IsGrabbed = false;
        loadedBoulder.EntityController.SetTeam(loadedBoulder.EntityController.OriginalTeam, true);
        loadedBoulder.gameObject.SetActive(true);
        loadedBoulder.StartAutoTrigger();
        loadedBoulder = null;
    }
}
