// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data asset; Instantiate copies its serialized fields.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
