/*
 * Drives the main picture of a shop cell: item or hero sprite, optional pet sprite and miniature,
 * a locked placeholder, half-transparent fading while dragged, and a short pet animation with a
 * particle box. Awake subscribes to the cell's change and drag events, and Start shows the locked
 * sprite once if the cell cannot transfer. PetDance, SetHero and SetSold share partBoxPat and
 * animPat, so the spawned particle and running animator are cleaned up when the cell changes; the
 * StopPet coroutine ends each animation after two seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemCellImage : MonoBehaviour
{
    [SerializeField] private ShopBaseCell itemCell;

    [SerializeField] private Image itemImage;

    [SerializeField] private Image miniatureImage;

    [SerializeField] private Sprite lockedItem;

    [SerializeField] private Image petImage;

    private GameObject partBoxPat;

    private Animator animPat;

    // Use this for initialization
    private void Awake()
    {
        if (!itemCell) return;

        itemCell.OnCellChanged += SetData;

        itemCell.OnEventBeginDrag += Fade;
        itemCell.OnEventEndDrag += DeFade;
    }

    private void Start()
    {
        if (!itemCell) return;

        // Checked once after Awake; a later cell change calls SetData and replaces the locked
        // sprite.
        if (!itemCell.CanTransfer)
        {
            SetLocked();
        }
    }

    private void SetData(ShopBaseCell cell)
    {
        if (cell.ShopData is ItemData)
        {
            SetItem((ItemData)cell.ShopData);
        }
        else if (cell.ShopData is HeroDataRework)
        {
            SetHero((HeroDataRework)cell.ShopData);
        }
        else
        {
            // Hidden through its color only; the old sprite stays assigned.
            itemImage.color = Color.clear;
        }
    }

    public void EmptyVisualSlot()
    {
        itemImage.sprite = null;
        itemImage.color = Color.clear;
    }

    public void SetItem(ItemData data)
    {
        itemImage.sprite = data.Sprite;
        itemImage.color = Color.white;

        // The miniature is optional; it is shown again here because SetSold and SetLocked
        // deactivate it.
        if (miniatureImage)
        {
            miniatureImage.gameObject.SetActive(true);
            miniatureImage.sprite = data.Sprite;
        }
    }

    public void SetHero(HeroDataRework data)
    {
        itemImage.sprite = data.Sprite;
        itemImage.color = Color.white;

        if (data.PetSprite)
        {
            petImage.sprite = data.PetSprite;
            petImage.color = Color.white;
        }
        else
        {
            // No pet sprite: hide the pet image, which also makes PetDance attach to the cell
            // instead.
            petImage.color = Color.clear;
        }

        // A new hero removes the particle and resets the animator left from the previous pet.
        DestroyBoxParticle();

        ForceStopPatAnimation(animPat);
    }

    public void SetSold()
    {
        itemImage.color = Color.clear;

        if (petImage)
        {
            petImage.color = Color.clear;
        }
        if (miniatureImage)
        {
            miniatureImage.gameObject.SetActive(false);
        }

        DestroyBoxParticle();
    }

    public void SetLocked()
    {
        itemImage.sprite = lockedItem;
        itemImage.color = Color.white;
        if (miniatureImage)
        {
            miniatureImage.gameObject.SetActive(false);
        }
    }

    public void Fade()
    {
        Color newColor = Color.white;
        // Alpha 0.5 while dragged; DeFade restores full opacity.
        newColor.a = 0.5f;
        itemImage.color = newColor;
    }

    public void DeFade()
    {
        itemImage.color = Color.white;
    }


    public void PetDance()
    {
        // An enabled animator means a dance from the last two seconds is still running, so
        // repeated pats are ignored.
        if (animPat && animPat.enabled)
        {
            return;
        }

        DestroyBoxParticle();

        partBoxPat = Instantiate(
            ParticleBoxManager.Instance.patParticleBox, transform.position, Quaternion.identity
        );

        AchievementManager.Instance?.TriggerPatThePets();

        // A visible pet image receives the particle and its animator plays; otherwise the cell's
        // own animator is used.
        if (petImage.color != Color.clear)
        {
            partBoxPat.transform.parent = petImage.gameObject.transform;
            partBoxPat.transform.position = petImage.gameObject.transform.position;
            animPat = petImage.GetComponent<Animator>();
        }
        else
        {
            partBoxPat.transform.parent = gameObject.transform;
            partBoxPat.transform.position = gameObject.transform.position;
            animPat = GetComponent<Animator>();
        }

        // Setting transform.parent keeps the world transform, so the local scale is reset to the
        // prefab's.
        partBoxPat.transform.localScale = ParticleBoxManager.Instance.patParticleBox.GetComponent<RectTransform>().localScale;
        StartCoroutine(StopPet(animPat));
    }

    public void DestroyBoxParticle()
    {
        if (partBoxPat)
        {
            Destroy(partBoxPat);
        }
    }

    public void ForceStopPatAnimation(Animator anim)
    {
        if (!anim) return;
        anim.enabled = false;
        // Undo any rotation or offset the animation left behind.
        anim.transform.rotation = Quaternion.identity;
        anim.transform.localPosition = Vector3.zero;
    }

    private IEnumerator StopPet(Animator anim)
    {
        anim.enabled = true;
        // The animation plays for two seconds before being stopped.
        yield return new WaitForSeconds(2f);

        ForceStopPatAnimation(anim);
    }
}
