/*
 * Scene singleton whose one member is a static gold stat shared globally.
 */
using Attributes;
using UI;
using UnityEngine;
using Utility;

namespace DefaultNamespace {
    public class GameManager : MonoSingleton<GameManager>{
        public static IntStats Gold = new IntStats(0, 0, int.MaxValue);
    }   
}
