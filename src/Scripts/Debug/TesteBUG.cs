/*
 * Prints "test" once at Start; its two float fields are not read.
 */
using UnityEngine;

public class TesteBUG : MonoBehaviour
{
    [SerializeField]
    float test = 2;
    readonly float test2 = 2;

    void Start(){
        print("test");
    }
}
