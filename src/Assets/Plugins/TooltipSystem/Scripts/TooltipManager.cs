/*
 * Builds and positions one on-screen tooltip made of columns of cells, kept as a single instance
 * that survives scene loads. Each public set-up method first calls BasicSetup, which marks the
 * tooltip active and destroys the previous cells. It then instantiates column prefabs under
 * listBase and cell prefabs under each column. It fills the cell texts from Lean Localization
 * keys, usually passed through the formatter, and widens the cells when TooltipSizeExtra is on.
 * While active, Update moves the container to a corner, the mouse or the last controller position
 * and fades it in. End, also run on every active scene change, hides the tooltip and clears its
 * cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TooltipManager : MonoBehaviour
{
    /// <summary>
    /// Every child of this object is destroyed by ClearTexts, so only generated columns should live
    /// under it. Its CanvasGroup drives the fade-in and hide.
    /// </summary>
    [SerializeField] public GameObject listBase; //Object holding all the columns
    [SerializeField] public TooltipColumnController listContainerPrefab; //Column that holds all the cells for a given tooltip

    [SerializeField] public GameObject tooltipPresetBase; //Prefab for spawning a basic tooltip cell
    [SerializeField] public GameObject tooltipPresetHero; //Prefab for spawning a hero tooltip cell
    [SerializeField] public GameObject tooltipPresetSkill; //Prefab for spawning a skill tooltip cell
    [SerializeField] public GameObject tooltipPresetSkillLocked; //Prefab for spawning a locked skill tooltip cell
    [SerializeField] public GameObject tooltipPresetBuff; //Prefab for spawning a buff tooltip cell
    [SerializeField] public GameObject tooltipPresetItem; //Prefab for spawning a item tooltip cell
    [SerializeField] public GameObject tooltipPresetPet; //Prefab for spawning a pet tooltip cell

    [SerializeField] public GameObject moveContainer; //Parent container. Used for movement.
    [SerializeField] public TooltipTextFormatting formatter; //Formatter
    [SerializeField] public Canvas canvas; //Main canvas.
    /// <summary>
    /// Nothing in this class reads this flag.
    /// </summary>
    [SerializeField] public bool showAdvancedTooltips = false;
    /// <summary>
    /// Set by BasicSetup and cleared by End. Update only positions and fades the tooltip while it
    /// is true.
    /// </summary>
    private bool isActive = false;

    /// <summary>
    /// Lerp factor per second for the fade-in. With 10 and a 0.016 s frame, alpha moves 16% of the
    /// remaining gap, e.g. 0 to 0.16 on the first frame.
    /// </summary>
    [SerializeField] private float showUpSpeed = 10;
    public static bool TooltipActive => Instance.isActive;
    /// <summary>
    /// Reassigned from Camera.main on every positioning call, so a camera replaced by a scene
    /// change is picked up.
    /// </summary>
    private Camera cam;
    private CanvasGroup canvasGroup;

    /// <summary>
    /// Width added to each cell's sizeDelta.x whenever TooltipSizeExtra.GetTooltipSizeExtra() is
    /// true, on top of any extraSize passed in.
    /// </summary>
    int extraSizeOption = 160;


    /// <summary>
    /// Set by the first Awake. Later copies destroy their own GameObject, so the static members
    /// always refer to the first manager.
    /// </summary>
    public static TooltipManager Instance;

    /// <summary>
    /// Holds the world position given by SetControllerPosition. FollowControllerPosition reads it
    /// while the mouse is not the active input.
    /// </summary>
    static Vector3 ControllerSelectPosition;
    public static void SetControllerPosition(Vector3 pos)
    {
        // The z value is forced to -10 before storing. The final container position still uses z =
        // 0.
        pos.z = -10;
        ControllerSelectPosition = pos;
    }
    /// <summary>
    /// Singleton set-up. A second manager destroys itself. The first one keeps its GameObject
    /// across scene loads and caches the CanvasGroup that Update and End use.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
            canvasGroup = listBase.GetComponent<CanvasGroup>();
        }
    }
    private void Start()
    {
        // Any active scene change calls End, so a tooltip never carries over into the next scene.
        SceneManager.activeSceneChanged += ChangedActiveScene;
    }
    private void ChangedActiveScene(Scene current, Scene next)
    {
        End();
    }
    /// <summary>
    /// Position modes are checked in a fixed order: the extra-size corner mode wins over mouse
    /// input, and controller positioning is the fallback. The fade uses unscaled time, so it still
    /// runs when Time.timeScale is 0.
    /// </summary>
    private void Update()
    {
        if (isActive)
        {
            if (TooltipSizeExtra.GetTooltipSizeExtra())
            {
                FollowCorner();
            }
            else if (InputManager.IsMouseActive)
            {
                FollowMouse();
            }
            else
            {
                FollowControllerPosition();
            }

            if (canvasGroup.alpha != 1)
            {
                canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 1, showUpSpeed * Time.unscaledDeltaTime);
            }
        }
    }
    /// <summary>
    /// Anchors the tooltip's top-left pivot to a fixed corner. If a ScaledCornerController exists,
    /// its position is used. Otherwise the camera's top-left viewport point is used. Z is zeroed in
    /// both cases so the container stays on the canvas plane.
    /// </summary>
    private void FollowCorner()
    {
        cam = Camera.main;
        canvas.worldCamera = cam;
        RectTransform targetRect = moveContainer.GetComponent<RectTransform>();
        if (targetRect)
        {
            targetRect.pivot = new Vector2(0, 1);
        }
        if (ScaledCornerController.Instance)
        {
            var cornerPosition = ScaledCornerController.Instance.transform.position;
            cornerPosition.z = 0;
            moveContainer.transform.position = cornerPosition;
        }
        else
        {
            //Use the viewport's upper left corner
            var cornerPosition = cam.ViewportToWorldPoint(Vector3.up);
            cornerPosition.z = 0;
            moveContainer.transform.position = cornerPosition;
        }
    }
    /// <summary>
    /// Puts the tooltip beside the cursor on the side facing world x = 0. Right of it, pivot.x = 1
    /// and the box extends left; otherwise it extends right. The box is offset 0.5 world units from
    /// the cursor.
    /// </summary>
    private void FollowMouse()
    {
        cam = Camera.main;
        canvas.worldCamera = cam;
        var mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        RectTransform targetRect = moveContainer.GetComponent<RectTransform>();
        if (targetRect)
        {
            // pivot.y is the cursor's height as a fraction of the screen. For example, y = 900 on
            // a 1080-pixel screen gives about 0.83, so most of the box hangs below a cursor near
            // the top and above one near the bottom.
            targetRect.pivot = new Vector2(mousePos.x > 0 ? 1 : 0, Input.mousePosition.y / cam.pixelHeight);
        }
        moveContainer.transform.position = new Vector3(mousePos.x - (mousePos.x > 0 ? 0.5f : -0.5f), mousePos.y, 0);
    }
    /// <summary>
    /// Same placement rule as FollowMouse, but it uses the stored controller position instead of
    /// the cursor. The vertical fraction is taken against scaledPixelHeight.
    /// </summary>
    private void FollowControllerPosition()
    {
        cam = Camera.main;
        canvas.worldCamera = cam;

        Vector3 worldPos = ControllerSelectPosition;
        Vector3 screenPos = cam.WorldToScreenPoint(worldPos);

        var targetRect = moveContainer.transform as RectTransform;
        if (targetRect)
        {
            targetRect.pivot = new Vector2(worldPos.x > 0 ? 1 : 0, screenPos.y / cam.scaledPixelHeight);
        }
        moveContainer.transform.position = new Vector3(worldPos.x - (worldPos.x > 0 ? 0.5f : -0.5f), worldPos.y, 0);
    }

    /// <summary>
    /// Moves target so its rect stays inside the canvas. The clamp limits depend on the pivot. For
    /// example, with a width of 200 and pivot.x = 1, the screen x is clamped to [200, canvasWidth],
    /// so the left edge never passes 0. The clamped point is then converted to target's parent
    /// space. Overlay canvases pass a null camera, as RectTransformUtility expects.
    /// </summary>
    public static void UIMustInScreen(RectTransform target, Canvas canvas)
    {
        RectTransform canvasRect = canvas.transform as RectTransform;
        RectTransform parentRect = target.parent.GetComponent<RectTransform>();
        Camera cam = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;

        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(cam, target.position);
        float minX = (target.pivot.x * target.rect.size.x);
        float maxX = (canvasRect.rect.size.x - (1 - target.pivot.x) * target.rect.size.x);
        float minY = (target.pivot.y * target.rect.size.y);
        float maxY = (canvasRect.rect.size.y - (1 - target.pivot.y) * target.rect.size.y);
        screenPoint.x = Mathf.Clamp(screenPoint.x, minX, maxX);
        screenPoint.y = Mathf.Clamp(screenPoint.y, minY, maxY);

        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, screenPoint, cam, out localPos);
        target.transform.localPosition = localPos;
    }
    /// <summary>
    /// Destroys every descendant of listBase. GetComponentsInChildren also returns listBase's own
    /// Transform, so it is skipped. Unity's Destroy takes effect at the end of the frame, so the
    /// old cells still exist alongside any new ones until then.
    /// </summary>
    private void ClearTexts()
    {
        if (!listBase)
        {
            return;
        }

        foreach (Transform child in listBase.GetComponentsInChildren<Transform>())
        {
            if (child.gameObject != listBase)
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Hides the tooltip at once by setting alpha to 0, stops Update from moving it, and removes
    /// all cells. The canvasGroup check lets this run before Awake has cached it.
    /// </summary>
    public void End()
    {
        isActive = false;
        if (canvasGroup)
        {
            canvasGroup.alpha = 0;
        }
        ClearTexts();
    }

    /// <summary>
    /// Required first step of every set-up method: it activates the tooltip, binds the canvas to
    /// the current main camera and clears the previous content. Alpha is left as it is; Update
    /// fades it in from there.
    /// </summary>
    public void BasicSetup()
    {
        isActive = true;
        cam = Camera.main;
        canvas.worldCamera = cam;
        ClearTexts();
    }

    /// <summary>
    /// Shows one column with one basic cell holding four plain strings. The width grows by
    /// extraSize plus extraSizeOption when the extra-size mode is on. For example, a 300-wide
    /// prefab with extraSize 20 becomes 480.
    /// </summary>
    public void SetUp(string title, string synergy, string description = "", string small = "", float extraSize = 0)
    {
        BasicSetup();
        TooltipColumnController column = Instantiate(listContainerPrefab, listBase.transform.position, Quaternion.identity, listBase.transform);
        TooltipCell cell = Instantiate(tooltipPresetBase, column.transform.position, Quaternion.identity, column.transform).GetComponent<TooltipCell>();
        if (TooltipSizeExtra.GetTooltipSizeExtra())
        {
            extraSize += extraSizeOption;
        }
        RectTransform rt = cell.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x + extraSize, rt.sizeDelta.y);
        if (cell)
        {
            cell.SetUpCell(title, synergy, description, small);
        }
    }
    /// <summary>
    /// Same layout as SetUp, but each text is a pair, presumably normal and advanced, handed to the
    /// cell's SetUpRefText instead of SetUpCell.
    /// </summary>
    public void SetUpBaseShift((string, string) title, (string, string) synergy, (string, string) description, (string, string) small, float extraSize = 0)
    {
        BasicSetup();
        TooltipColumnController column = Instantiate(listContainerPrefab, listBase.transform.position, Quaternion.identity, listBase.transform);
        TooltipCell cell = Instantiate(tooltipPresetBase, column.transform.position, Quaternion.identity, column.transform).GetComponent<TooltipCell>();
        if (TooltipSizeExtra.GetTooltipSizeExtra())
        {
            extraSize += extraSizeOption;
        }
        RectTransform rt = cell.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x + extraSize, rt.sizeDelta.y);
        if (cell)
        {
            cell.SetUpRefText(title, synergy, description, small);
        }
    }
    /// <summary>
    /// Like SetUp, but each of the four strings first goes through formatter.ParseAttributeValue
    /// with the given AttributeController.
    /// </summary>
    public void SetUpWithAttributes(AttributeController attributeController, string title, string synergy, string description, string small, float extraSize = 0)
    {

        BasicSetup();
        TooltipColumnController column = Instantiate(listContainerPrefab, listBase.transform.position, Quaternion.identity, listBase.transform);
        TooltipCell cell = Instantiate(tooltipPresetBase, column.transform.position, Quaternion.identity, column.transform).GetComponent<TooltipCell>();
        if (TooltipSizeExtra.GetTooltipSizeExtra())
        {
            extraSize += extraSizeOption;
        }
        RectTransform rt = cell.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x + extraSize, rt.sizeDelta.y);
        cell.SetUpCell(formatter.ParseAttributeValue(title, attributeController),
            formatter.ParseAttributeValue(synergy, attributeController),
            formatter.ParseAttributeValue(description, attributeController),
            formatter.ParseAttributeValue(small, attributeController));
    }
    /// <summary>
    /// Turns nested lists of type/key pairs into components on a new "TooltipFramework" GameObject.
    /// The new object is not parented or destroyed here. Each inner list becomes one
    /// TooltipColumnSetup. Only basic, skill, skillLocked and pet entries produce presets; other
    /// types are dropped. A column whose entries are all dropped is still added, just empty.
    /// </summary>
    public static TooltipColumnOrder GenerateColumnSetUp(List<List<TooltipTypeKey>> tooltipsFoundation)
    {
        GameObject obj = new("TooltipFramework");
        TooltipColumnOrder columnOrder = obj.AddComponent<TooltipColumnOrder>();
        foreach (var tooltipType in tooltipsFoundation)
        {
            TooltipColumnSetup column = obj.AddComponent<TooltipColumnSetup>();
            foreach (var tip in tooltipType)
            {
                TooltipPreset preset = null;
                // For basic presets the key goes into TooltipKey. For skill and skillLocked it
                // goes into Title, and for pet into PetName. The set-up methods later build
                // localization keys from these fields.
                switch (tip.Type)
                {
                    case TooltipType.basic:
                        var presetBasic = obj.AddComponent<TooltipPresetBasic>();
                        presetBasic.Preset = tip.Type;
                        presetBasic.TooltipKey = tip.TooltipKey;
                        preset = presetBasic;
                        break;
                    case TooltipType.skill:
                        var presetSkill = obj.AddComponent<TooltipPresetSkill>();
                        presetSkill.Preset = tip.Type;
                        presetSkill.Title = tip.TooltipKey;
                        preset = presetSkill;
                        break;
                    case TooltipType.skillLocked:
                        var presetSkillLocked = obj.AddComponent<TooltipPresetSkill>();
                        presetSkillLocked.Preset = tip.Type;
                        presetSkillLocked.Title = tip.TooltipKey;
                        preset = presetSkillLocked;
                        break;
                    case TooltipType.pet:
                        var presetPet = obj.AddComponent<TooltipPresetPet>();
                        presetPet.Preset = tip.Type;
                        presetPet.PetName = tip.TooltipKey;
                        preset = presetPet;
                        break;
                }
                if (preset != null)
                {
                    column.Presets.Add(preset);
                }
            }
            columnOrder.List.Add(column);
        }
        return columnOrder;
    }
    /// <summary>
    /// Builds one column per TooltipColumnSetup and one cell per visible preset. The
    /// AttributeController is chosen per preset: the preset's override, else one on the column
    /// object, else the argument.
    /// </summary>
    public void SetUpWithPreset(TooltipColumnOrder _columns, AttributeController attributeController)
    {
        BasicSetup();
        foreach (var c in _columns.List)
        {
            AttributeController attController = c.GetComponent<AttributeController>() ?? attributeController;
            TooltipColumnController column = Instantiate(listContainerPrefab, listBase.transform.position, Quaternion.identity, listBase.transform);
            int index = 0;
            foreach (var item in c.Presets)
            {
                // Hidden presets still advance index, so c.Presets[index] below stays the same
                // object as item.
                if (item.Hidden)
                {
                    index++;
                    continue;
                }
                AttributeController attContrList = item.GetAttOverride() ?? attController;
                // At level 2 a locked skill is shown as a normal skill. This rewrites the preset's
                // stored type, so later tooltips built from the same preset also treat it as a
                // skill.
                if (attContrList.GetLevel() == 2 && item.Preset == TooltipType.skillLocked)
                {
                    item.Preset = TooltipType.skill;
                }
                // The prefab follows the possibly updated type. Types with no case in the switch
                // below (hero, item, buff) get a cell whose text is never set.
                TooltipCell cell = Instantiate(GetPresetBasedOnType(item.Preset), column.transform.position, Quaternion.identity, column.transform).GetComponent<TooltipCell>();

                float extraSize = 0f;
                if (TooltipSizeExtra.GetTooltipSizeExtra())
                {
                    extraSize += extraSizeOption;
                }
                RectTransform rt = cell.GetComponent<RectTransform>();
                rt.sizeDelta = new Vector2(rt.sizeDelta.x + extraSize, rt.sizeDelta.y);
                // The preset is attached before the cell is added to the column.
                cell.Preset = item;
                if (cell)
                {
                    column.AddCell(cell);
                    switch (item.Preset)
                    {
                        // A basic preset reads its key and the keys with "1", "2" and "3" appended
                        // as title, synergy, description and small text.
                        case TooltipType.basic:
                            var basic = c.Presets[index] as TooltipPresetBasic;
                            cell.SetUpCell(formatter.ParseAttributeValue(LeanLocalization.GetTranslationText(basic.TooltipKey), attContrList),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText(basic.TooltipKey + "1"), attContrList),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText(basic.TooltipKey + "2"), attContrList),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText(basic.TooltipKey + "3"), attContrList));
                            break;
                        // Skill text comes from keys "skillTitle_", "skillCd_" and "skillDesc_"
                        // plus the title. The small line is left empty.
                        case TooltipType.skill:
                            var skill = c.Presets[index] as TooltipPresetSkill;
                            cell.SetUpCell(formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillTitle_" + skill.Title), attContrList),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillCd_" + skill.Title), attContrList),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillDesc_" + skill.Title), attContrList),
                                "");
                            break;
                        case TooltipType.skillLocked:
                            var unlockedSkill = c.Presets[index] as TooltipPresetSkill;
                            // A locked skill's title gets a fixed sprite tag and "Lvl 3 - "
                            // prefix, and it is not passed through the formatter.
                            cell.SetUpCell("<sprite=10> Lvl 3 - " + LeanLocalization.GetTranslationText("skillTitle_" + unlockedSkill.Title),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillCd_" + unlockedSkill.Title), attContrList),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillDesc_" + unlockedSkill.Title), attContrList),
                                "");
                            break;
                        case TooltipType.pet:
                            var pet = c.Presets[index] as TooltipPresetPet;
                            // The pet is drawn as locked when UnlocksAtLevel - 1 is above the
                            // current level. For example, UnlocksAtLevel 3 is locked at level 1
                            // and unlocked at level 2.
                            if (pet.UnlocksAtLevel - 1 > attContrList.GetLevel())
                            {
                                cell.GetComponent<ChangeColorLocked>()?.SetLocked();
                            }
                            cell.SetUpCell(formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillTitle_" + pet.PetName), attContrList),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillCd_" + pet.PetName), attContrList),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillDesc_" + pet.PetName), attContrList),
                                "");
                            // The pet cell is expected to be a TooltipCellHero. Status values are
                            // only filled when a controller exists, but the status display is set
                            // up either way.
                            if (attContrList)
                            {
                                (cell as TooltipCellHero).SetupStatusValues(attContrList);
                            }
                            (cell as TooltipCellHero).SetupStatusInTooltip();
                            break;
                    }
                }
                index++;
            }
        }
    }
    /// <summary>
    /// Normalizes the key by removing spaces and lower-casing it, so "Reroll Shop" looks up
    /// "rerollshop", "rerollshop1", "rerollshop2" and "rerollshop3". Literal backslash-n sequences
    /// in the translations become real line breaks.
    /// </summary>
    public void SetUpUsingKey(string key)
    {
        key = key.Replace(" ", "").ToLower();
        string name = LeanLocalization.GetTranslationText(key).Replace("\\n", "\n");
        string desc1 = LeanLocalization.GetTranslationText(key + "1").Replace("\\n", "\n");
        string desc2 = LeanLocalization.GetTranslationText(key + "2").Replace("\\n", "\n");
        string desc3 = LeanLocalization.GetTranslationText(key + "3").Replace("\\n", "\n");
        SetUp(name, desc1, desc2, desc3);
    }
    /// <summary>
    /// Same lookups as SetUpUsingKey, but the key is used exactly as given and an extra width can
    /// be passed through.
    /// </summary>
    public void SetUpUsingKeyRaw(string key, float extraSize = 0)
    {
        string name = LeanLocalization.GetTranslationText(key).Replace("\\n", "\n");
        string desc1 = LeanLocalization.GetTranslationText(key + "1").Replace("\\n", "\n");
        string desc2 = LeanLocalization.GetTranslationText(key + "2").Replace("\\n", "\n");
        string desc3 = LeanLocalization.GetTranslationText(key + "3").Replace("\\n", "\n");
        SetUp(name, desc1, desc2, desc3, extraSize);
    }
    /// <summary>
    /// Returns a pair of translated texts: the key's text and the advanced key's text. When the
    /// advanced text is empty, the pair repeats the first text, so both slots always have content.
    /// </summary>
    private (string, string) ShiftKeySetUp(string key, string keyAdvanced)
    {
        (string, string) tup = (LeanLocalization.GetTranslationText(key).Replace("\\n", "\n"),
            LeanLocalization.GetTranslationText(keyAdvanced).Replace("\\n", "\n"));
        if (tup.Item2 == "")
        {
            tup.Item2 = tup.Item1;
        }
        return tup;
    }
    /// <summary>
    /// Looks up key and keyAdvanced, each with the suffixes "1", "2" and "3", as four pairs, then
    /// shows them in a single basic cell.
    /// </summary>
    public void SetUpShift(string key, string keyAdvanced, float extraSize = 0)
    {
        (string, string) name = ShiftKeySetUp(key, keyAdvanced);
        (string, string) desc1 = ShiftKeySetUp(key + "1", keyAdvanced + "1");
        (string, string) desc2 = ShiftKeySetUp(key + "2", keyAdvanced + "2");
        (string, string) desc3 = ShiftKeySetUp(key + "3", keyAdvanced + "3");
        SetUpBaseShift(name, desc1, desc2, desc3, extraSize);
    }
    /// <summary>
    /// Same lookups as SetUpUsingKey. In the first description line, every occurrence of the
    /// character "1" in the translated text is replaced with the cost.
    /// </summary>
    public void SetUpRerollCost(string key, int cost)
    {
        key = key.Replace(" ", "").ToLower();
        string name = LeanLocalization.GetTranslationText(key).Replace("\\n", "\n");
        string desc1 = LeanLocalization.GetTranslationText(key + "1").Replace("\\n", "\n").Replace("1", cost.ToString());
        string desc2 = LeanLocalization.GetTranslationText(key + "2").Replace("\\n", "\n");
        string desc3 = LeanLocalization.GetTranslationText(key + "3").Replace("\\n", "\n");
        SetUp(name, desc1, desc2, desc3);
    }
    /// <summary>
    /// Heroes whose GameObject carries a TooltipColumnOrder get the multi-column preset layout.
    /// Otherwise one hero cell is filled with the formatter's four text pairs, without the extra
    /// width.
    /// </summary>
    public void SetHeroRework(HeroDataRework heroData, AttributeController _att = null, bool isShop = false)
    {
        var preset = heroData?.gameObject.GetComponent<TooltipColumnOrder>();
        if (preset)
        {
            SetHeroWithPreset(heroData, preset, _att);
            return;
        }
        BasicSetup();
        var strings = formatter.SetHeroRework(heroData, isShop);
        TooltipColumnController column = Instantiate(listContainerPrefab, listBase.transform.position, Quaternion.identity, listBase.transform);
        TooltipCell cell = Instantiate(tooltipPresetHero, column.transform.position, Quaternion.identity, column.transform).GetComponent<TooltipCell>();
        if (cell)
        {
            cell.SetUpRefText(strings[0], strings[1], strings[2], strings[3]);
        }
    }
    public void SetHeroWithPreset(HeroDataRework heroData, TooltipColumnOrder _columns, AttributeController _att = null)
    {
        BasicSetup();
        // An explicit _att takes priority over the hero's own AttributeController.
        AttributeController attController = _att ?? heroData?.GetComponent<AttributeController>();
        // Without hero data, the strings are four default pairs, so the hero case below reads null
        // text.
        var strings = heroData ? formatter.SetHeroRework(heroData, false) : new (string, string)[4];
        foreach (var c in _columns.List)
        {
            AttributeController attContrList = c.GetComponent<AttributeController>() ?? attController;
            TooltipColumnController column = Instantiate(listContainerPrefab, listBase.transform.position, Quaternion.identity, listBase.transform);
            int index = 0;
            foreach (var item in c.Presets)
            {
                if (item.Hidden)
                {
                    index++;
                    continue;
                }

                AttributeController attContr = item.GetAttOverride() ?? attContrList;
                // Same level-2 unlock rule as in SetUpWithPreset, and it also rewrites the stored
                // preset type.
                if (attContr.GetLevel() == 2 && item.Preset == TooltipType.skillLocked)
                {
                    item.Preset = TooltipType.skill;
                }
                TooltipCell cell = Instantiate(GetPresetBasedOnType(item.Preset), column.transform.position, Quaternion.identity, column.transform).GetComponent<TooltipCell>();

                float extraSize = 0f;
                if (TooltipSizeExtra.GetTooltipSizeExtra())
                {
                    extraSize += extraSizeOption;
                }
                RectTransform rt = cell.GetComponent<RectTransform>();
                rt.sizeDelta = new Vector2(rt.sizeDelta.x + extraSize, rt.sizeDelta.y);

                cell.Preset = item;
                if (cell)
                {
                    column.AddCell(cell);
                    switch (item.Preset)
                    {
                        // The order of these steps matters because strings is modified in place.
                        // Description and flavor are looked up while strings[0].Item1 still holds
                        // the raw value, before it is replaced by the translated name. A second
                        // hero preset in the same call would then build keys from the translated
                        // name.
                        case TooltipType.hero:
                            var hero = c.Presets[index] as TooltipPresetBasic;
                            var desc = ColorManager.Instance.ReplaceColorTags(formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("heroDesc_" + strings[0].Item1), attContr));
                            strings[3].Item1 = LeanLocalization.GetTranslationText("heroFlavor_" + strings[0].Item1);
                            strings[0].Item2 = LeanLocalization.GetTranslationText("heroName_" + strings[0].Item2);
                            strings[0].Item1 = LeanLocalization.GetTranslationText("heroName_" + strings[0].Item1);
                            // The description fills both slots of its pair. The last pair shows
                            // the hold-shift hint normally and the flavor text in the advanced
                            // slot.
                            cell.SetUpRefText(strings[0], strings[1], (desc, desc), (LeanLocalization.GetTranslationText("holdShiftForMoreInfo"), strings[3].Item1));
                            if (attContr)
                            {
                                (cell as TooltipCellHero).SetupStatusValues(attContr);
                            }
                            (cell as TooltipCellHero).SetupStatusInTooltip();
                            break;
                        case TooltipType.skill:
                            var skill = c.Presets[index] as TooltipPresetSkill;
                            cell.SetUpCell(formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillTitle_" + skill.Title), attContr),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillCd_" + skill.Title), attContr),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillDesc_" + skill.Title), attContr),
                                "");
                            break;
                        case TooltipType.skillLocked:
                            var unlockedSkill = c.Presets[index] as TooltipPresetSkill;
                            cell.SetUpCell("<sprite=10> Lvl 3 - " + LeanLocalization.GetTranslationText("skillTitle_" + unlockedSkill.Title),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillCd_" + unlockedSkill.Title), attContr),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillDesc_" + unlockedSkill.Title), attContr),
                                "");
                            break;
                        case TooltipType.pet:
                            var pet = c.Presets[index] as TooltipPresetPet;
                            // Same lock rule as for pets in SetUpWithPreset: locked while
                            // UnlocksAtLevel - 1 is above the level.
                            if (pet.UnlocksAtLevel - 1 > attContr.GetLevel())
                            {
                                cell.GetComponent<ChangeColorLocked>()?.SetLocked();
                            }
                            cell.SetUpCell(formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillTitle_" + pet.PetName), attContr),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillCd_" + pet.PetName), attContr),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillDesc_" + pet.PetName), attContr),
                                "");
                            if (attContr)
                            {
                                (cell as TooltipCellHero).SetupStatusValues(attContr);
                            }
                            (cell as TooltipCellHero).SetupStatusInTooltip();
                            break;
                    }
                }
                index++;
            }
        }
    }

    /// <summary>
    /// Shows one column whose first cell is the item cell with the four given texts. Skill
    /// sub-cells follow, then either basic-attribute cells or one consumable tutorial cell. Status
    /// values are set from _item before the null check, and the method returns after the main cell
    /// when _item is missing.
    /// </summary>
    public void SetUpTooltipItem(ItemData _item, string _t1, string _t2, string _t3, string _t4, AttributeController attManager = null)
    {
        BasicSetup();

        TooltipColumnController column = Instantiate(listContainerPrefab, listBase.transform.position, Quaternion.identity, listBase.transform);
        TooltipCell cell = Instantiate(tooltipPresetItem, column.transform.position, Quaternion.identity, column.transform).GetComponent<TooltipCell>();
        float extraSize = 0;
        if (TooltipSizeExtra.GetTooltipSizeExtra())
        {
            extraSize += extraSizeOption;
        }
        RectTransform rt = cell.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x + extraSize, rt.sizeDelta.y);
        cell.SetUpCell(_t1, _t2, _t3, _t4);
        (cell as TooltipCellHero).SetupStatusValues(_item);
        (cell as TooltipCellHero).SetupStatusInTooltip();
        if (!_item)
        {
            return;
        }

        // Collects the sub-cells so the extra width can be applied to all of them at the end. The
        // main cell was already widened above.
        List<TooltipCell> cells = new List<TooltipCell>();
        if (_item.Skill && _item.Skill.TryGetComponent(out TooltipColumnSetup skillPresets))
        {
            foreach (TooltipPresetSkill item in skillPresets.Presets)
            {
                TooltipCell subCell = Instantiate(tooltipPresetSkill, column.transform.position, Quaternion.identity, column.transform).GetComponent<TooltipCell>();
                // Title keys never get the variant suffix. Cooldown and description keys get "_"
                // plus the variant when Variant > 0. For example, Variant 2 and title X read
                // "skillCd_X_2", and Variant 0 reads "skillCd_X".
                subCell.SetUpCell(formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillTitle_" + item.Title), attManager),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillCd_" + item.Title + (_item.Variant > 0 ? "_" + _item.Variant : "")), attManager),
                                formatter.ParseAttributeValue(LeanLocalization.GetTranslationText("skillDesc_" + item.Title + (_item.Variant > 0 ? "_" + _item.Variant : "")), attManager),
                                "");
                cells.Add(subCell);
            }
        }
        if (_item.IsBasic)
        {
            string text = LeanLocalization.GetTranslationText("BasicItemTag");
            _t2 = text;
            // One cell per distinct attribute key, so two effects on the same attribute produce a
            // single explanation cell.
            var attributes = _item.itemEffects.Select(x => x.Attribute.Key).Distinct();
            foreach (var attribute in attributes)
            {
                string key = attribute;
                string newKey = "AttributeBasicTooltip_" + key;
                TooltipCell subCell = Instantiate(tooltipPresetSkill, column.transform.position, Quaternion.identity, column.transform).GetComponent<TooltipCell>();
                // Each text is a pair of a normal key and its "_Ext" key. Only the normal
                // description gets the hold-shift hint appended.
                var advancedDescKey = ShiftKeySetUp("skillDesc_" + newKey, "skillDesc_" + newKey + "_Ext");
                advancedDescKey.Item1 += LeanLocalization.GetTranslationText("holdShiftForMoreInfoSkill");
                subCell.SetUpRefText(
                    formatter.ParseAttributeValue(ShiftKeySetUp("skillTitle_" + newKey, "skillTitle_" + newKey + "_Ext"), attManager),
                    formatter.ParseAttributeValue(ShiftKeySetUp("skillCd_" + newKey, "skillCd_" + newKey + "_Ext"), attManager),
                    formatter.ParseAttributeValue(advancedDescKey, attManager),
                    ("", ""));
                cells.Add(subCell);
            }
        }
        else if (_item.IsConsumable)
        {
            string text = LeanLocalization.GetTranslationText("ConsumableItemTag");
            _t2 = text;
            // Consumables get one tutorial cell. Its title and description are used without
            // formatter parsing.
            TooltipCell subCell2 = Instantiate(tooltipPresetSkill, column.transform.position, Quaternion.identity, column.transform).GetComponent<TooltipCell>();
            subCell2.SetUpCell(LeanLocalization.GetTranslationText("ConsumableItemTutorialName"), "", LeanLocalization.GetTranslationText("ConsumableItemTutorial"), "");
            cells.Add(subCell2);
        }

        foreach (var item in cells)
        {
            RectTransform rt2 = item.GetComponent<RectTransform>();
            rt2.sizeDelta = new Vector2(rt2.sizeDelta.x + extraSize, rt2.sizeDelta.y);
        }
    }

    /// <summary>
    /// Maps a tooltip type to its cell prefab. basic and any type not listed fall back to the base
    /// prefab.
    /// </summary>
    GameObject GetPresetBasedOnType(TooltipType _preset)
    {
        switch (_preset)
        {
            case TooltipType.hero:
                return tooltipPresetHero;
            case TooltipType.skill:
                return tooltipPresetSkill;
            case TooltipType.skillLocked:
                return tooltipPresetSkillLocked;
            case TooltipType.item:
                return tooltipPresetItem;
            case TooltipType.buff:
                return tooltipPresetBuff;
            case TooltipType.pet:
                return tooltipPresetPet;
            default:
                return tooltipPresetBase;
        }
    }
    /// <summary>
    /// Without an explicit amount, the current count comes from SynergyManager.
    /// </summary>
    public void SetUpSynergy(SynergyData synergy) => SetUpSynergy(synergy, Synergies.SynergyManager.Instance.GetSynergyAmount(synergy));
    /// <summary>
    /// Synergy tooltips reuse the hero cell prefab, filled with the formatter's four pairs. No
    /// extra width is applied.
    /// </summary>
    public void SetUpSynergy(SynergyData synergy, int amount)
    {
        BasicSetup();
        var strings = formatter.SetUpSynergy(synergy, amount);
        TooltipColumnController column = Instantiate(listContainerPrefab, listBase.transform.position, Quaternion.identity, listBase.transform);
        TooltipCell cell = Instantiate(tooltipPresetHero, column.transform.position, Quaternion.identity, column.transform).GetComponent<TooltipCell>();
        if (cell)
        {
            cell.SetUpRefText(strings[0], strings[1], strings[2], strings[3]);
        }
    }
    public void SetUpToken(TokenDisplay token)
    {
        // The title is "{count}x" followed by the synergy's colored name, inserted through
        // ColoredText's string form. For example, a count of 3 gives "3x" and then the name. Only
        // the small line gets the drag hint.
        SetUp(string.Format("{0}x{1}", token.Count, new ColoredText(token.Synergy.GetTranslatedName(), token.Synergy.Color)), "", "", LeanLocalization.GetTranslationText("dragTokenToHeroToLevel"));
    }

    /// <summary>
    /// Same text as SetUpToken, but it takes the synergy data and count directly instead of a
    /// TokenDisplay.
    /// </summary>
    public void SetUpTokenRework(SynergyData data, int count)
    {
        SetUp(string.Format("{0}x{1}", count, new ColoredText(data.GetTranslatedName(), data.Color)), "", "", LeanLocalization.GetTranslationText("dragTokenToHeroToLevel"));
    }


    /// <summary>
    /// Returns the TextMeshPro sprite tag for a stat key, or an empty string for unknown keys.
    /// Matching is case-sensitive ("mSpeed"). "cdr" and "haste" return the same tag.
    /// </summary>
    public string GetStatIcon(string _stat)
    {
        switch (_stat)
        {
            case "ad":
                return "<sprite=0>";
            case "ap":
                return "<sprite=25>";
            case "cdr":
                return "<sprite=1>";
            case "fixedcdr":
                return "<sprite=2>";
            case "hp":
                return "<sprite=4>";
            case "armor":
                return "<sprite=5>";
            case "mSpeed":
                return "<sprite=12>";
            //damage range
            case "short":
                return "<sprite=6>";
            case "medium":
                return "<sprite=7>";
            case "long":
                return "<sprite=8>";
            case "melee":
                return "<sprite=13>";
            //status effects
            case "cold":
                return "<sprite=14>";
            case "coldActive":
                return "<sprite=15>";
            case "mSlow":
                return "<sprite=16>";
            case "block":
                return "<sprite=17>";
            case "bleed":
                return "<sprite=18>";
            //advanced statuses
            case "pocketCleric":
                return "<sprite=19>";
            case "barkskin":
                return "<sprite=20>";
            case "root":
                return "<sprite=21>";
            case "haste":
                return "<sprite=1>";
            case "hasteSlow":
                return "<sprite=23>";
            case "stun":
                return "<sprite=11>";
            case "burn":
                return "<sprite=9>";
            case "gold":
                return "<sprite=24>";
        }
        return "";
    }
    /// <summary>
    /// Returns the localized display name for a stat key, or an empty string for unknown keys. The
    /// keys do not always match the translation names: "cdr" reads StatName_haste, "ad" reads
    /// StatName_str and "ap" reads StatName_int.
    /// </summary>
    public string GetStatName(string _stat)
    {
        switch (_stat)
        {
            case "dmg":
                return LeanLocalization.GetTranslationText("StatName_damage");
            case "cdr":
                return LeanLocalization.GetTranslationText("StatName_haste");
            case "heal":
                return LeanLocalization.GetTranslationText("StatName_heal");
            case "hp":
                return LeanLocalization.GetTranslationText("StatName_health");
            case "armor":
                return LeanLocalization.GetTranslationText("StatName_armor");
            case "mSpeed":
                return LeanLocalization.GetTranslationText("StatName_speed");
            case "ad":
                return LeanLocalization.GetTranslationText("StatName_str");
            case "ap":
                return LeanLocalization.GetTranslationText("StatName_int");
        }
        return "";
    }


    /// <summary>
    /// One entry of the nested lists given to GenerateColumnSetUp. Its Type picks the preset kind
    /// and its TooltipKey becomes that preset's key, title or pet name.
    /// </summary>
    public class TooltipTypeKey
    {
        public TooltipType Type;
        public string TooltipKey = "";

        public TooltipTypeKey(TooltipType type, string tooltipKey)
        {
            Type = type;
            TooltipKey = tooltipKey;
        }
        /// <summary>
        /// This constructor leaves Type at the enum's default value of 0.
        /// </summary>
        public TooltipTypeKey(string tooltipKey)
        {
            TooltipKey = tooltipKey;
        }
    }
}
