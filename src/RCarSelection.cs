/*
 * Shows one car at a time from Cars and saves the chosen index in PlayerPrefs under "Cars". Next
 * and Previous wrap the index, deactivate every car and activate the chosen one; SpeedUp forwards
 * to the active car's controller. Update copies the matching entry of Names into NameText, so
 * Names needs an entry for every car.
 */
using UnityEngine;
using UnityEngine.UI;

public class RCarSelection : MonoBehaviour
{
    [Header("Cars Selection")]
    public GameObject[] Cars;
    public string[] Names;
    public Text NameText;
    public int CurrentCar = 0;
    [Space]
    public GameObject CurrentRCar;

    void Start()
    {
        // A missing key gives 0, which is the first car. A saved value is used as it is.
        CurrentCar = PlayerPrefs.GetInt("Cars");
        DisableAllCar();
        Cars[CurrentCar].SetActive(true);
        CurrentRCar = Cars[CurrentCar];
    }

    void Update()
    {
        NameText.text = Names[CurrentCar];
    }

    public void SpeedUp()
    {
        CurrentRCar.GetComponent<RCarController>().SpeedUp();
    }

    public void Next()
    {
        CurrentCar++;

        // Example with 3 cars: index 2 becomes 3 and wraps to 0.
        if (CurrentCar >= Cars.Length || CurrentCar <= 0)
        {
            CurrentCar = 0;
        }
        PlayerPrefs.SetInt("Cars", CurrentCar);
        DisableAllCar();
        Cars[CurrentCar].SetActive(true);
        CurrentRCar = Cars[CurrentCar];
    }
    public void Previous()
    {
        CurrentCar -= 1;

        // Example: index 0 becomes -1 and wraps to the last car.
        if (CurrentCar < 0)
        {
            CurrentCar = Cars.Length - 1;
        }
        PlayerPrefs.SetInt("Cars", CurrentCar);
        DisableAllCar();
        Cars[CurrentCar].SetActive(true);
        CurrentRCar = Cars[CurrentCar];
    }
    public void DisableAllCar()
    {
        for (int i = 0; i < Cars.Length; i++)
        {
            Cars[i].SetActive(false);
        }
    }
}
