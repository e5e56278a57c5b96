/*
 * Scatters coin and diamond bonuses over a level when the object wakes. It gathers every
 * BonusPosition under ParentPositions, including inactive ones, and fails early if there are too
 * few slots for both maximum counts. Next it spawns a random number of coins and then diamonds,
 * each at a randomly picked slot. Each picked slot is removed from the shared list, so no two
 * bonuses land on the same spot.
 */
using UnityEngine;
using System.Linq;

public class BonusController : MonoBehaviour
{
    #region SerializeFields
    [SerializeField] GameObject CoinBonusPrefab;
    [SerializeField] int MaxCountCoins;

    [SerializeField] GameObject DiamondBonusPrefab;
    [SerializeField] int MaxCountDiamond;

    [SerializeField] Transform ParentPositions;
    #endregion

    void Awake()
    {
        System.Collections.Generic.List<BonusPosition> positions = ParentPositions.GetComponentsInChildren<BonusPosition>(true).ToList();

        // Checks against the maximum counts, not the rolled ones, so the loops below can never
        // draw from an empty list; e.g. 3 coins + 2 diamonds with 4 slots throws and reports 1
        // missing.
        if (MaxCountCoins + MaxCountDiamond > positions.Count) throw new UnityException("Слишком мало позиций для бонусов, нужно еще: " + (MaxCountCoins + MaxCountDiamond - positions.Count));

        // The integer Random.Range excludes its upper bound, so MaxCountCoins 3 yields 1, 2 or 3
        // coins.
        int countCoins = Random.Range(1, MaxCountCoins + 1);
        for (int i = 0; i < countCoins; i++)
        {
            var indexPos = Random.Range(0, positions.Count);
            var pos = positions[indexPos];
            // Removing the slot keeps the diamond loop from reusing a coin's position.
            positions.Remove(pos);

            Instantiate(CoinBonusPrefab, pos.GetPosition(), Quaternion.identity, ParentPositions);
        }

        int countDiamonds = Random.Range(1, MaxCountDiamond + 1);
        for (int i = 0; i < countDiamonds; i++)
        {
            var indexPos = Random.Range(0, positions.Count);
            var pos = positions[indexPos];
            positions.Remove(pos);

            Instantiate(DiamondBonusPrefab, pos.GetPosition(), Quaternion.identity, ParentPositions);
        }


    }

    /// <summary>
    /// Runs from the component's inspector menu to print how many slots exist.
    /// </summary>
    [ContextMenu("Check")]
    void CheckCountPositions()
    {
        System.Collections.Generic.List<BonusPosition> positions = ParentPositions.GetComponentsInChildren<BonusPosition>(true).ToList();
        Debug.Log(positions.Count);
    }
}
