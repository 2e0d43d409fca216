/*
 * Serializable state of one map node, written by MapGenerator and read by MapNode; IDs come from a
 * static counter that generation restarts.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using UnityEngine;

namespace BRAVETOR.Levels
{
	[System.Serializable]
	public class MapNodeData
    {
        public int ID;
        public float xPos;
        public float yPos;
        /// <summary>
        /// A view over xPos and yPos; JSON stores only the two floats.
        /// </summary>
        [JsonIgnore]
        public Vector2 Pos {
            get => new (xPos, yPos);
            set
            {
	            xPos = value.x;
	            yPos = value.y;
            }
        }

        public List<int> Connections = new List<int>();
        public NodeTypes Type;
        public string HeroTheme;
        public bool CanEnter;

        public int Layer;
        public bool Visited;
        
        public static int CounterID = 0;

        /// <summary>
        /// Newtonsoft also runs this constructor when deserializing, advancing CounterID before the
        /// stored ID overwrites it.
        /// </summary>
        public MapNodeData()
        {
	        ID = CounterID;
	        CounterID++;
        }
    }
}
