/*
 * Lists every synergy as a display sorted by count, rebuilding the list whenever the manager
 * reports a change and whenever the window is enabled again, and chains the displays for keyboard
 * or gamepad navigation between a title and a final control.
 */
using System.Linq;
using Synergies;
using UnityEngine;
using UnityEngine.UI;

namespace UI {
    public class SynergyWindow : MonoBehaviour {
        [SerializeField] private Transform container;
        [SerializeField] private SynergyDisplay synergyDisplayPrefab;
        [SerializeField] private Selectable titleSelectable;
        [SerializeField] private Selectable finalSelectable;

        private bool started;

        private void Start() {
            if (SynergyManager.GetInstance()) {
                SynergyManager.OnSynergyChanged += Refresh;
            }

            Refresh();
            started = true;
        }

        private void OnEnable() {
            // OnEnable runs before the first Start, which subscribes itself, so this guard stops a
            // double subscription.
            if (!started)
                return;

            if (SynergyManager.GetInstance()) {
                SynergyManager.OnSynergyChanged += Refresh;
            }

            Refresh();
        }

        private void OnDisable() {
            if (SynergyManager.GetInstance()) {
                SynergyManager.OnSynergyChanged -= Refresh;
            }
        }

        /// <summary>
        /// The parameters only match the event signature; every call rebuilds the whole list from
        /// fresh counts.
        /// </summary>
        public void Refresh(SynergyData synergy = null, int amount = 0) {
            foreach (Transform child in container) {
                Destroy(child.gameObject);
            }

            SynergyManager.Instance.UpdateSynergies();

            var synergies = SynergyManager.Instance.SynergiesToAmount.ToList();
            // Higher counts first, ties by name: counts A=1, B=3, C=1 give B, A, C.
            synergies.Sort((a, b) => {
                if (a.Value != b.Value) {
                    return (a.Value < b.Value) ? 1 : -1;
                }

                return string.Compare(a.Key.Name, b.Key.Name);
            });

            Selectable lastSelectable = titleSelectable;

            foreach (var entry in synergies) {
                var display = Instantiate(synergyDisplayPrefab, container);
                display.Initialize(entry.Key, entry.Value, this);
                var currentSelectable = display.GetComponent<Selectable>();
                ConnectSelectables(lastSelectable, currentSelectable);
                lastSelectable = currentSelectable;
            }
        }

        private void ConnectSelectables(Selectable last, Selectable current) {
            if (!last || !current)
                return;

            // Navigation is a struct, so it is copied, edited and assigned back.
            var lastNav = last.navigation;
            var currentNav = current.navigation;

            // Each new display links up to the previous one, down and right to the final control
            // and left to the title, and the previous one now links down to it.
            lastNav.selectOnDown = current;
            currentNav.selectOnUp = last;
            currentNav.selectOnDown = finalSelectable;
            currentNav.selectOnLeft = titleSelectable;
            currentNav.selectOnRight = finalSelectable;

            last.navigation = lastNav;
            current.navigation = currentNav;
        }
    }
}
