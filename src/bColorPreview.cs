/*
 * Skin swatch button: Init assigns its icon, skin id and car id. A click raises SkinSelectedEvent
 * with the skin id and the swatch itself, and the listener can tint it through SetSelectedStatus.
 * The Is* checks let callers find a swatch by car or skin id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class bColorPreview : MonoBehaviour, IPointerClickHandler {

    [SerializeField]Color selectedColor;
    int idSkin,idCar;
    [SerializeField]
    Image imageForSprite;
    public Action<int, bColorPreview> SkinSelectedEvent;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (SkinSelectedEvent != null) SkinSelectedEvent(idSkin, this);
    }
    public void SetSelectedStatus(bool value)
    {
        // Selected swatches take the serialized colour, and the rest revert to white.
        imageForSprite.color = value ? selectedColor : Color.white;
    }
    public void Init(Sprite ico, int idSkin, int idCar)
    {
        imageForSprite.sprite = ico;
        this.idSkin = idSkin;
        this.idCar = idCar;
    }
    public bool IsIdCar(int id)
    {
        return idCar == id;
    }
    public bool IsIdSkin(int id)
    {
        return idSkin == id;
    }
}
