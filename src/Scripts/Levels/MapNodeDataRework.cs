/*
 * Node fields like MapNodeData, with Pos as a plain Vector2, no ID counter and Connections null
 * until assigned.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using UnityEngine;

namespace BRAVETOR.Levels
{
	[Serializable]
    public class MapNodeDataRework
    {
        public int ID;
        public Vector2 Pos;
        public List<int> Connections;
        public NodeTypes Type;
        public bool CanEnter;

        public int Layer;
        public bool Visited;
    }
}
