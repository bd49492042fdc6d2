using UnityEngine;

public class RunningCharacter : MonoBehaviour
{
    GameObject GMP_GO;
    // Start is called before the first frame update
    void Start()
    {
        GMP_GO = FindObjectOfType<GameplayManager>().gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// On contact with the player, sets patrolSpeed to zero so the AI stops, then reports
    /// completion to the handler.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if(other.tag=="Player")
        {
            gameObject.GetComponent<Invector.v_AIController>().patrolSpeed = 0;
            GMP_GO.GetComponent<GameplayManager>().levelFail_CompleteStatusEvent(true);
        }
    }
}
