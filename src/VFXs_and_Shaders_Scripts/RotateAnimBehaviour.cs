using UnityEngine;

public class RotateAnimBehaviour : MonoBehaviour {

    [SerializeField] float speed;
    
    // Update is called once per frame
    void Update ()
    {
        // speed is in full turns per second; 0.5 gives 180 degrees per second.
        transform.Rotate(new Vector3(0, 0, 360 * Time.deltaTime * speed));
    }
}
