/*
 * One clickable map node: it copies its state from a MapNodeData, picks sprites and elite visuals
 * from its type and CanEnter, and holds the links that MapGenerator resolves. Clicking an
 * enterable node hands it to MapProgress.PrepareRoomData and clears CanEnter; hovering, or the
 * tooltip interface, shows localized text keyed by node type.
 */
using System.Collections.Generic;

using DG.Tweening;


using Lean.Localization;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace BRAVETOR.Levels
{
	public class MapNode : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler, ITooltipHaver
	{
		[SerializeField] private BounceOnHover bounceOnHover;
        [SerializeField] public GameObject eliteInterface;
        [SerializeField] public SpriteRenderer eliteHeroIcon;
        [SerializeField] private Sprite eliteNodeSelectedIcon;
        [SerializeField] public SpriteRenderer eliteBg;
        [SerializeField] private GameObject defaultNodeIcon;
		[SerializeField] private AudioClip clickSound;
		[SerializeField] private AudioClip openSound;
        [SerializeField] private Sprite[] sprites;

        /// <summary>
        /// Mirrors MapNodeData.ID; MapGenerator resolves connection IDs against it.
        /// </summary>
        [FormerlySerializedAs("id")] public int ID;

        private Sprite activeSprite;
        private Button button;
		[FormerlySerializedAs("canEnter")] public bool CanEnter;
		/// <summary>
		/// Filled one way by Connect from saved connection IDs; MapGenerator follows it for
		/// reachability and lines.
		/// </summary>
		[FormerlySerializedAs("connectedNodes")] public List<MapNode> ConnectedNodes;
		[FormerlySerializedAs("layer")] public int Layer;
		public RectTransform RectTransform;
		private Sprite offSprite;
		[FormerlySerializedAs("type")] public NodeTypes Type;
		[FormerlySerializedAs("visited")] public bool Visited;
		/// <summary>
		/// Kept from LoadSaveData; SetButton reads HeroTheme from it for elites.
		/// </summary>
		public MapNodeData MapNodeData;
		public SpriteRenderer renderer;
		/// <summary>
		/// MapGenerator sets this together with the node colour: true when bright, false when
		/// tinted disabled.
		/// </summary>
		public bool isVisualActive = false;
        private void Awake()
        {
            RectTransform = GetComponent<RectTransform>();
            button = GetComponent<Button>();
            renderer = GetComponentInChildren<SpriteRenderer>();
        }

        public void Connect(MapNode connectedNode)
        {
            ConnectedNodes.Add(connectedNode);
        }

        /// <summary>
        /// For Elite this reads MapNodeData.HeroTheme, so LoadSaveData must have supplied data
        /// first.
        /// </summary>
        public void SetUp(NodeTypes forcedType, bool canEnter = false)
        {
            CanEnter = canEnter;
            Type = forcedType;
            SetButton();
        }

        /// <summary>
        /// MapNodeData is assigned before SetButton because the elite branch reads it.
        /// </summary>
        public void LoadSaveData(MapNodeData data)
        {
	        MapNodeData = data;
	        ID = data.ID;
            RectTransform.anchoredPosition = data.Pos;
            Type = data.Type;
            CanEnter = data.CanEnter;
            Layer = data.Layer;
            Visited = data.Visited;
            SetButton();
        }

        public void Click()
        {
            if (!CanEnter)
            {
	            return;   
            }
            
            TooltipManager.Instance?.End();
            Audio.SoundManager.Play(clickSound, AudioVolumes.ShopVolume);
            // CanEnter is cleared after the handoff, so a second click on this node returns early.
            MapProgress.Instance.PrepareRoomData(this);
            CanEnter = false;
        }

        /// <summary>
        /// sprites holds off/active pairs at indices 0 to 11 by type, so it needs at least 12
        /// entries; types without a case, such as Shop, keep whatever sprites were set before.
        /// </summary>
        private void SetButton()
        {
            switch (Type)
            {
                case NodeTypes.Combat:
                    offSprite = sprites[0];
                    activeSprite = sprites[1];
                    break;
                case NodeTypes.Elite:
                    offSprite = sprites[2];
                    activeSprite = sprites[3];
                    eliteInterface.SetActive(true);
                    defaultNodeIcon.SetActive(false);
                    var heroID = MapNodeData.HeroTheme;
                    // An unknown hero ID gives a null sprite instead of throwing.
                    var _sprite = HeroDataManager.Instance.GetHeroByID(heroID)?.Sprite;
                    SetEliteHeroIcon(_sprite);
                    if (CanEnter)
                    {
                        eliteBg.sprite = eliteNodeSelectedIcon;
                    }

                    break;
                case NodeTypes.Boss:
                    offSprite = sprites[4];
                    activeSprite = sprites[5];
                    break;
                case NodeTypes.Mystery:
                    offSprite = sprites[6];
                    activeSprite = sprites[7];
                    break;
                case NodeTypes.Treasure:
                    offSprite = sprites[8];
                    activeSprite = sprites[9];
                    break;
                case NodeTypes.EventNode:
                    offSprite = sprites[10];
                    activeSprite = sprites[11];
                    break;
            }
            
            // CanEnter alone decides sprite, hover bounce and button interactivity.
            renderer.sprite = CanEnter ? activeSprite : offSprite;
            bounceOnHover.enabled = CanEnter;
            button.interactable = CanEnter;
        }

        public void SetEliteHeroIcon(Sprite _sprite)
        {
	        eliteHeroIcon.sprite = _sprite;	
        }

        private string GetTooltipKey()
        {
	        // Elite gives keys nodeTitle_Elite and nodeDesc_Elite below; event nodes use the
	        // active event key, and other types give null and empty texts.
	        return Type switch
	        {
		        NodeTypes.Combat or NodeTypes.Elite or NodeTypes.Shop or NodeTypes.Boss or NodeTypes.Mystery or NodeTypes.Treasure => Type.ToString(),
		        NodeTypes.EventNode => InteractionNodeData.Instance.activeEventKey,
		        _ => null
	        };
        }

        private void SetUpTooltip()
        {
	        var key = GetTooltipKey();
	        var title = key == null ? "" : LeanLocalization.GetTranslationText("nodeTitle_" + key);
	        var description = key == null ? "" : LeanLocalization.GetTranslationText("nodeDesc_" + key);
	        TooltipManager.Instance?.SetUp(title, "", "", description, 0f);
        }
        
        public void OnPointerEnter(PointerEventData eventData)
        {
	        Audio.SoundManager.Play(openSound, AudioVolumes.ShopVolume);
	        SetUpTooltip();
        }
        
        public void OnDrop(PointerEventData eventData)
        {
        }
        
        public void OnPointerExit(PointerEventData eventData)
        {
	        TooltipManager.Instance?.End();
        }
        
        /// <summary>
        /// Controller path: moves the tooltip to the node's world position before filling it.
        /// </summary>
        public void ShowTooltip()
        {
	        TooltipManager.SetControllerPosition(transform.position);
	        SetUpTooltip();
        }
        
        public void HideTooltip()
        {
	        TooltipManager.Instance?.End();
        }
    }
}
