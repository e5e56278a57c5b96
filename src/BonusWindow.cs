/*
 * Spawns floating reward labels in a window. Each bonus shows a signed amount coloured by goods
 * type, drifts upward, fades in and then out, and is destroyed shortly after.
 */
using DG.Tweening;
using UnityEngine;

public class BonusWindow : BaseWindow
{
    [SerializeField] private GameObject BonusPrefab;

    public override void Init()
    {
        base.Init();
        // Creates one instance and schedules it for destruction right away, so no copy remains in
        // the window.
        Destroy(Instantiate(BonusPrefab, transform));
    }

    public void AddBonus(TypeGoods type, int count, float startPosY = -150f, float endPosY = 0, float time = 1f)
    {
        GameObject bonus = Instantiate(BonusPrefab, transform);
        bonus.transform.localScale = Vector3.one;
        var rt = bonus.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(0, startPosY);
        var cg = bonus.GetComponent<CanvasGroup>();
        cg.alpha = 0;
        var mv = bonus.GetComponentInChildren<MoneyVisual>(true);
        // For count -5 the label reads "-5" and for 0 it reads "-0". Money is yellow, Diamond is
        // cyan and any other type is red.
        mv.SetValue((count > 0 ? "+" : "-") + Mathf.Abs(count), type == TypeGoods.Money ? Color.yellow : type == TypeGoods.Diamond ? Color.cyan : Color.red);
        mv.SetMoneyType(type, true);
        rt.DOAnchorPosY(endPosY, time).SetUpdate(true).SetEase(Ease.Linear);

        Sequence s = DOTween.Sequence();
        s.Append(cg.DOFade(1, time / 2).SetEase(Ease.OutQuad));
        s.Append(cg.DOFade(0, time / 2).SetEase(Ease.OutQuad));
        s.SetUpdate(true).SetEase(Ease.Linear).OnComplete(() => Destroy(bonus, 0.1f));
    }
}
