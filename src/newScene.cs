/*
 * Loads the scene at build index 1, 1.5 seconds after this object starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class newScene : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(delay());
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(1.5f);
        // The index follows the Build Settings scene list order.
        SceneManager.LoadScene(1);
    }
}
