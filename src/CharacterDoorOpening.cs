using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterDoorOpening : MonoBehaviour
{
    public Animator CarAnimController;
    public float animDelayTimer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Sets the "Enter" flag and clears it after animDelayTimer seconds, so the animation triggers
    /// once instead of staying latched on.
    /// </summary>
    public void OpenDoor()
    {
        CarAnimController.SetBool("Enter", true);
        StartCoroutine(AnimDelay());
    }
    IEnumerator AnimDelay()
    {
        Debug.Log("Before");
        yield return new WaitForSeconds(animDelayTimer);
        Debug.Log("After");
        CarAnimController.SetBool("Enter", false);
        yield return null;
    }
}
