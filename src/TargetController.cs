/*
 * Makes an object a trigger target whose reaction to the player, a vehicle or the player car
 * depends on its flags. Target points complete the level. Objects without warning, challan or
 * running flags switch themselves off on first contact. Warning and challan vehicles show their
 * button while contact lasts, and running vehicles register as GameplayManager.targetVehicle and
 * reveal their driver. Start marks vehicles that have an RCC car controller as RCC-controlled.
 */
using UnityEngine;

public class TargetController : MonoBehaviour
{
    public GameObject GMP_GO;
    public bool isTargetPoint;
    public bool isWarningVehicle;
    public bool isChallanVehicle;
    public bool isRCC_Controlled;
    public bool isRunning;
    public int currentWaypoint;
    public GameObject driver;
    public GameObject policePoint;
    // Start is called before the first frame update
    void Start()
    {
        GMP_GO = FindObjectOfType<GameplayManager>().gameObject;
        if(gameObject.GetComponent<RCC_CarControllerV3>()!=null)
        {
            isRCC_Controlled = true;
        }
        // Any flagged or RCC vehicle starts its spline movement at currentWaypoint, so it must
        // carry a splineMove.
        if(isWarningVehicle || isChallanVehicle || isRunning || isRCC_Controlled)
        {
            gameObject.GetComponent<SWS.splineMove>().startPoint = currentWaypoint;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Vehicle" || other.tag == "PlayerCar")
        {
            if (isTargetPoint)
            {
                GMP_GO.GetComponent<GameplayManager>().levelFail_CompleteStatusEvent(true);
                Debug.Log("WTF");
            }
            // A target point has none of these flags, so it also turns off here, which keeps it
            // from completing the level twice.
            if(!isWarningVehicle && !isChallanVehicle && !isRunning)
            {
                gameObject.SetActive(false);
            }
            if (isWarningVehicle && !isRCC_Controlled)
            {
                GMP_GO.GetComponent<GameplayManager>().warningBtn.SetActive(true);

            }
            if (isChallanVehicle && !isRCC_Controlled)
            {
                GMP_GO.GetComponent<GameplayManager>().challanBtn.SetActive(true);
            }
            // An RCC warning vehicle is stopped by disabling its AI and car controller before its
            // warning button shows; an RCC challan vehicle shows no button on entry.
            if(isRCC_Controlled && isWarningVehicle)
            {
                Debug.Log("Controll Deactivate");
                gameObject.GetComponent<RCC_AICarController>().enabled = false;
                gameObject.GetComponent<RCC_CarControllerV3>().enabled = false;
                GMP_GO.GetComponent<GameplayManager>().warningBtn.SetActive(true);
            }
            if(isRunning)
            {
                GMP_GO.GetComponent<GameplayManager>().targetVehicle = gameObject;
                GMP_GO.GetComponent<GameplayManager>().RunningDriver();
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Vehicle" || other.tag == "PlayerCar")
        {
            if (isWarningVehicle)
            {
                GMP_GO.GetComponent<GameplayManager>().warningBtn.SetActive(false);
            }
            if (isChallanVehicle)
            {
                GMP_GO.GetComponent<GameplayManager>().challanBtn.SetActive(false);
            }
            if (isRCC_Controlled && isWarningVehicle)
            {
                gameObject.GetComponent<RCC_AICarController>().enabled = false;
                GMP_GO.GetComponent<GameplayManager>().warningBtn.SetActive(false);
            }
        }
    }
}
