using UnityEngine;

/// <summary>
/// The garage turntable: holds the model of the car on show.
/// </summary>
public class PlatformScript : MonoBehaviour
{
    private GameObject car;

    /// <summary>
    /// Replaces the model with the car's platform prefab in the given skin. It doesn't rely on
    /// Awake, because the garage calls it while the menu is still waking up.
    /// </summary>
    public void ShowNewCar(int idCar, int idSkin)
    {
        if (car != null)
            Destroy(car);

        car = Instantiate(CarsList.GetCarInfo(idCar).PrefabPlatformCar, transform);
        car.GetComponent<SkinCarController>().ShowSkin(idSkin);
    }
}
