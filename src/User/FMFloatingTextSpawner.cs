using DG.Tweening;
using TMPro;
using UnityEngine;

namespace FM.FloatingText
{
    /// <summary>
    /// Spawns floating texts (damage numbers, callouts): a text at a position that rises at its speed and is gone
    /// after its lifetime.
    /// </summary>
    public class FMFloatingTextSpawner : MonoBehaviour
    {
        public static FMFloatingTextSpawner Instance;

        // How far from its position a scattered text may appear, so texts at one spot do not cover each other.
        [SerializeField] private float scatterRadius = 0.5f;

        private void Awake()
        {
            Instance = this;
        }

        public void Spawn(FloatingTextInfo info, bool scatter = true)
        {
            Vector3 position = info.Position;
            if (scatter)
                position += (Vector3)(Random.insideUnitCircle * scatterRadius);

            TMP_Text floatingText = new GameObject("FloatingText", typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
            floatingText.transform.SetParent(transform);
            floatingText.transform.position = position;
            floatingText.text = info.Text;
            floatingText.color = info.Color;
            floatingText.fontSize = info.Size;

            floatingText.transform.DOMoveY(position.y + info.Speed * info.Lifetime, info.Lifetime).SetEase(Ease.Linear);
            Destroy(floatingText.gameObject, info.Lifetime);
        }
    }
}
