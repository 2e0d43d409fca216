/*
 * A single drag preview that follows the mouse. Each SetUp overload shows a hero, an item or a
 * token sprite at the cursor and activates the container. End resets colors, hides the frames and
 * deactivates it. Every entry point does nothing when the mouse is not the active input. Update
 * follows the cursor only while the container is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class DraggerContainer : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened container.
    /// </summary>
    public static DraggerContainer Instance;

    [SerializeField] private float offset = 0.13f;
    [SerializeField] private Image heroImage;
    [SerializeField] private GameObject heroFrame;
    [SerializeField] private Image itemImage;
    [SerializeField] private ShopItemCellBorder itemFrame;
    [SerializeField] private Image tokenImage;

    private Camera cam;

    private void Awake() {
        cam = Camera.main;

        Instance = this;
        // Awake still runs while the object is active, so Instance is set before End hides the
        // container.
        End();
    }

    private void Update() {
        FollowMouse();
    }

    /// <summary>
    /// This overload turns on the hero image object itself. The HeroDataRework overload turns on
    /// heroFrame instead.
    /// </summary>
    public void SetUp(Heroes.Hero hero) {
        if (!InputManager.IsMouseActive) {
            return;
        }
        gameObject.SetActive(true);

        heroImage.sprite = hero.Sprite;
        heroImage.gameObject.SetActive(true);

        FollowMouse();
    }

    public void SetUpContex(object dataObject) {
        if (!InputManager.IsMouseActive) {
            return;
        }
        // Dispatches on runtime type: HeroDataRework first, then ItemData. Any other object, or
        // null, shows nothing.
        var hero = dataObject as HeroDataRework;
        if (hero != null) {
            SetUp(hero);
            return;
        }

        var item = dataObject as ItemData;
        if (item != null) {
            SetUp(item);
        }
    }

    public void SetUp(HeroDataRework hero) {
        if (!InputManager.IsMouseActive) {
            return;
        }
        gameObject.SetActive(true);

        heroImage.sprite = hero.Sprite;
        heroFrame.SetActive(true);

        FollowMouse();
    }

    public void SetUp(ItemData item) {
        if (!InputManager.IsMouseActive) {
            return;
        }
        gameObject.SetActive(true);

        itemImage.sprite = item.Sprite;
        itemFrame.gameObject.SetActive(true);
        // The border is chosen from the item data itself, so the preview matches the item's cell
        // style.
        itemFrame.SetBorder(item);

        FollowMouse();
    }

    public void SetUp(Sprite sprite) => SetUp(sprite, Color.white);

    public void SetUp(Sprite sprite, Color color) {
        if (!InputManager.IsMouseActive) {
            return;
        }
        gameObject.SetActive(true);

        tokenImage.sprite = sprite;
        tokenImage.color = color;
        tokenImage.gameObject.SetActive(true);

        FollowMouse();
    }

    public void End() {
        // Colors are reset because the token overload can tint tokenImage, and a tint should not
        // carry over to the next drag.
        heroImage.color = Color.white;
        itemImage.color = Color.white;
        tokenImage.color = Color.white;

        heroFrame.SetActive(false);
        itemFrame.gameObject.SetActive(false);
        tokenImage.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    private void FollowMouse() {
        if (!InputManager.IsMouseActive) {
            return;
        }
        var mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        // The preview sits up and to the left of the cursor. A mouse at (2, 3) with offset 0.13
        // puts it at (1.87, 3.13, 0). z is forced to 0 because ScreenToWorldPoint keeps the
        // camera's z.
        transform.position = new Vector3(mousePos.x - offset, mousePos.y + offset, 0);
    }
}
