/*
 * Moves the player into and out of this car. Walking into its trigger shows GameplayManager's
 * enter button. EnterCar hides the on-foot character and shows the seated EnteringCharacter under
 * the enter/exit camera; 3 s later it hands control to the car controller, driving UI and RCC
 * camera. ExitingVehicle plays the exit animation and takes control from the car; after
 * characterActivationTimer seconds it restores the on-foot character and third-person camera. The
 * images in GameplayManager.imgfalser are hidden while driving and shown again on exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VehicleEnterExit : MonoBehaviour
{
    [Header("Characters")]
    public GameObject EnteringCharacter;
    public GameObject mainCharacter;
    [Header("Cameras")]
    public GameObject TPS_Camera;
    [Header("Cameras")]
    public GameObject RCC_Camera;
    [Header("Cameras")]
    public GameObject EE_Camera;
    [Header("Delay Timer")]
    public float characterActivationTimer;
    [Header ("Reference to GMP")]
    public GameObject GMP_GO;
    public GameObject sittingCharDefaultPos;
    // Start is called before the first frame update
    void Start()
    {
        // EnterCar and ExitingVehicle use the cameras, character and manager found here, so Start
        // must have run first; RCC_Camera is found while active and then hidden until driving
        // begins.
        mainCharacter = FindObjectOfType<Invector.CharacterController.vThirdPersonController>().gameObject;
        GMP_GO = FindObjectOfType<GameplayManager>().gameObject;
        TPS_Camera = FindObjectOfType<vThirdPersonCamera>().gameObject;
        RCC_Camera = FindObjectOfType<RCC_Camera>().gameObject;
        RCC_Camera.SetActive(false);
        // A copy of the seat's pose that moves with the car, for the reset after exiting.
        sittingCharDefaultPos = new GameObject("SittingCharDefaultPos");
        sittingCharDefaultPos.transform.SetParent(EnteringCharacter.transform.parent);
        sittingCharDefaultPos.transform.position = EnteringCharacter.transform.position;
        sittingCharDefaultPos.transform.rotation = EnteringCharacter.transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        // O exits only while this car is being driven, like the exit button.
        if(Input.GetKeyDown(KeyCode.O) && gameObject.GetComponent<RCC_CarControllerV3>().enabled)
        {
            ExitingVehicle();
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GMP_GO.GetComponent<GameplayManager>().enterBtn.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            GMP_GO.GetComponent<GameplayManager>().enterBtn.SetActive(false);
        }
    }

    /// <summary>
    /// P enters the car while the player stands in the trigger, like the enter button.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && Input.GetKeyDown(KeyCode.P))
        {
            EnterCar();
        }
    }

    public void EnterCar()
    {
        TPS_Camera.SetActive(false);
        EE_Camera.SetActive(true);
        EnteringCharacter.SetActive(true);
        mainCharacter.SetActive(false);
        // Parenting the hidden character to the car carries it along, so it reappears at the same
        // place relative to the car on exit.
        mainCharacter.transform.SetParent(gameObject.transform);
        for (int a=0; a < GameplayManager.instance.imgfalser.Length; a++)
        {
            GameplayManager.instance.imgfalser[a].GetComponentInChildren<Image>().enabled = false;
        }
        GMP_GO.GetComponent<GameplayManager>().enterBtn.SetActive(false);
        StartCoroutine(OnEnterCompletion());
    }

    IEnumerator OnEnterCompletion()
    {
        yield return new WaitForSeconds(3);
        gameObject.GetComponent<RCC_CarControllerV3>().enabled = true;
        GMP_GO.GetComponent<GameplayManager>().RCC_UI.SetActive(true);
        GMP_GO.GetComponent<GameplayManager>().exitBtn.SetActive(true);
        EE_Camera.SetActive(false);
        RCC_Camera.SetActive(true);
        yield return null;
    }

    public void ExitingVehicle()
    {
        EnteringCharacter.GetComponent<Animator>().SetBool("Exit", true);
        EnteringCharacter.GetComponent<Animator>().SetBool("Enter", false);
        GMP_GO.GetComponent<GameplayManager>().RCC_UI.SetActive(false);
        // Disabling the car controller ends driving at once, while the character swap waits for
        // the delay.
        gameObject.GetComponent<RCC_CarControllerV3>().enabled = false;
        GMP_GO.GetComponent<GameplayManager>().exitBtn.SetActive(false);
        for(int a=0; a <GameplayManager.instance.imgfalser.Length;a++)
        {
            GameplayManager.instance.imgfalser[a].GetComponentInChildren<Image>().enabled = true;
        }
        EE_Camera.SetActive(true);
        RCC_Camera.SetActive(false);
        StartCoroutine(CharacterActivationDelay());
    }

    IEnumerator CharacterActivationDelay()
    {
        yield return new WaitForSeconds(characterActivationTimer);
        // The seated character is put back at its seat pose before it is hidden, so the next entry
        // starts from the seat and not from where the exit animation left it.
        EnteringCharacter.transform.position = sittingCharDefaultPos.transform.position;
        EnteringCharacter.transform.rotation = sittingCharDefaultPos.transform.rotation;
        EnteringCharacter.SetActive(false);
        mainCharacter.SetActive(true);
        // Unparenting leaves the character where it is beside the car, free of the car's later
        // movement.
        mainCharacter.transform.SetParent(null);
        GMP_GO.GetComponent<GameplayManager>().TPS_UI.SetActive(true);
        EE_Camera.SetActive(false);
        TPS_Camera.SetActive(true);
    }
}
