using UnityEngine;

/// <summary>
/// An empty component: it has no fields, and its Start and Update do nothing.
/// </summary>
public class VehicleStop : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
