/*
 * A standing character that salutes while the on-foot player is inside its trigger, and fails the
 * level if the player's car drives into it.
 */
using UnityEngine;

public class StandBy_Char : MonoBehaviour
{

    public Animator charAnim;
    // Start is called before the first frame update
    void Start()
    {
        charAnim = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.tag=="Player")
        {
            charAnim.SetBool("Salute", true);
        }
        if(other.tag =="PlayerCar")
        {
            GameplayManager.instance.levelFail_CompleteStatusEvent(false);
            // The car is looked up by tag rather than taken from other, and made kinematic so
            // physics no longer moves it.
            GameObject.FindGameObjectWithTag("PlayerCar").GetComponent<Rigidbody>().isKinematic = true;
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            charAnim.SetBool("Salute", false);
        }
    }
}
