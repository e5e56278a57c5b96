using UnityEngine;

/// <summary>
/// A store category tab. Its button passes it to StoreWindow.ChooseNewTypeGoods.
/// </summary>
public class StoreTrigger : MonoBehaviour
{
    [SerializeField] private TypeGoods typeGoods;

    /// <summary>
    /// Shown while this tab's category is the chosen one.
    /// </summary>
    [SerializeField] private GameObject selected;

    public TypeGoods GetTypeGoods
    {
        get { return typeGoods; }
    }

    public void NowActive(TypeGoods chosen)
    {
        selected.SetActive(chosen == typeGoods);
    }
}
