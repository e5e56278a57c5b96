/*
 * Keeps only the active car's button object enabled, indexed by PlayerData.IdActiveCar, and passes
 * super-power amounts to it. Init must run before SetNowAmmountSuperPower.
 */
using UnityEngine;

public class SuperPowerButtonController : MonoBehaviour
{
    [SerializeField] private GameObject[] Buttons;
    
    private ISuperPowerButton ActiveButton;

    public void Init()
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].SetActive(false);
        }

        Buttons[PlayerData.IdActiveCar].SetActive(true);
        ActiveButton = Buttons[PlayerData.IdActiveCar].GetComponent<ISuperPowerButton>();
    }

    public void SetNowAmmountSuperPower(float nowAmmount)
    {
        ActiveButton.SetAmmountSuperPower(nowAmmount);
    }
}
