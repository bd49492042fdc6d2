/*
 * Keeps cars inactive while this component is enabled; disabling reactivates it.
 */
using UnityEngine;

public class OnEnableDisable : MonoBehaviour
{
    public GameObject cars;
    private void OnEnable()
    {
        cars.SetActive(false);
    }

    private void OnDisable()
    {
        cars.SetActive(true);
    }
}
