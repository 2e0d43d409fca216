/*
 * Saved state under GetKey: Fetch returns it, Push restores it from a dictionary.
 */
using System.Collections.Generic;

namespace SavingSystem {
    public interface ISaveable {
        string GetKey();
        object Fetch();
        void Push(Dictionary<string, object> data);
    }
}
