/*
 * Spins its object each frame about every enabled local axis at rotationSpeed degrees per second,
 * or turns it to face target.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{

    public bool isUp;
    public bool isRight;
    public bool isForward;
    public bool lookAt;
    /// <summary>
    /// Static, so clearing it stops every Rotator at once.
    /// </summary>
    public static bool isRotating=true;
    public GameObject target;
    public float rotationSpeed=10f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(isRotating)
        {
            if (isUp)
            {
                transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
            }
            if (isRight)
            {
                transform.Rotate(Vector3.right * Time.deltaTime * rotationSpeed);
            }
            if (isForward)
            {
                transform.Rotate(Vector3.forward * Time.deltaTime * rotationSpeed);
            }
            // LookAt runs after the spins and replaces their rotation.
            if (lookAt)
            {
                transform.LookAt(target.transform);
            }
        }
        
    }
}
