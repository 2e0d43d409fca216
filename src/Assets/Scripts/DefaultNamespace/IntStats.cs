using UnityEngine;

namespace Attributes {
    // A whole-number stat kept between a minimum and a maximum.
    public class IntStats {
        private readonly int min;
        private readonly int max;
        private int value;

        public IntStats(int value, int min, int max) {
            this.min = min;
            this.max = max;
            this.value = Mathf.Clamp(value, min, max);
        }
    }
}
