/*
 * ShowSkin looks up this car's entry and takes the skin at index idSkin. It then sets each listed
 * material's main texture to the texture carrying that element's id.
 */
using System;
using UnityEngine;


public class SkinCarController : MonoBehaviour
{


    [SerializeField] private int idCar;
    [SerializeField] private SkinCarElement[] items;




    public void ShowSkin(int idSkin)
    {
        CarsList.CarItem carInfo = CarsList.GetCarInfo(idCar);
        SkinSetting skin = carInfo.skins[idSkin].skin;

        for (int i = 0; i < items.Length; i++)
        {
            items[i].material.mainTexture = skin.GetTexture(items[i].id);
        }
    }


    [Serializable]
    public class SkinCarElement
    {

        public int id;
        public Material material;
    }


}
