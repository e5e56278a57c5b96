/*
 * A pickup that bobs and spins with a looping DOTween sequence. The sequence runs only while the
 * renderer's BonusRenderScript reports that the camera sees it. The first Car or Manikin to enter
 * the trigger stops the animation and the particle emission, hides the mesh and plays the pickup
 * sound. It then credits MainGameController with CountGoods of Goods, and it does so once.
 */
using UnityEngine;
using DG.Tweening;

public class BonusScript : MonoBehaviour
{
    #region SerializeFields
    [SerializeField] ParticleSystem partical;
    [SerializeField] Transform ObjectBonus;
    [SerializeField] SoundName SoundGet;
    #endregion

    Sequence topDown;
    Renderer rend;

    [Header("Что дает")]
    [SerializeField] TypeGoods Goods;
    [SerializeField] int CountGoods;

    bool Got;

    void Awake()
    {
        rend = ObjectBonus.GetComponent<Renderer>();

        // Visibility events drive CheckVisible, which plays or pauses the sequence.
        rend.GetComponent<BonusRenderScript>().CameraSeeEvent += CheckVisible;

        topDown = DOTween.Sequence();
        Ease ease = Ease.InOutSine;
        float speedFlip = 2;
        float time = Random.Range(1f, 1.5f);
        // Starting at the bottom lets the first tween rise smoothly from -1.5 to 1.5.
        ObjectBonus.localPosition = ObjectBonus.localPosition.SetY(-1.5f);

        topDown.Append(ObjectBonus.DOLocalMoveY(1.5f, time).SetEase(ease));
        // Join runs the spin alongside the rise. With speedFlip 2, each half-cycle turns 360
        // degrees, so a full up-and-down cycle makes two turns.
        topDown.Join(DOVirtual.Float(0, -180 * speedFlip, time, value => ObjectBonus.localEulerAngles = new Vector3(0, value, 0)).SetEase(Ease.Linear));
        topDown.Append(ObjectBonus.DOLocalMoveY(-1.5f, time).SetEase(ease));
        topDown.Join(DOVirtual.Float(-180 * speedFlip, -360 * speedFlip, time, value => ObjectBonus.localEulerAngles = new Vector3(0, value, 0)).SetEase(Ease.Linear));

        topDown.SetEase(Ease.Linear).SetLoops(-1);

        // Built paused, so the animation starts only after a visibility event reports true.
        topDown.Pause();
    }

    void CheckVisible(bool value)
    {
        // Ignores events that arrive before the sequence exists.
        if (topDown == null) return;


        if (value)
        {
            topDown.Play();
        } else
        {
            topDown.Pause();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Got stops a second collider, or the same car re-entering, from crediting the bonus
        // again.
        if (!Got && (col.CompareTag("Car") || col.CompareTag("Manikin")))
        {
            // Kill(false) stops the tween without jumping to its end pose.
            topDown.Kill(false);
            // StopEmitting lets particles already emitted finish instead of vanishing.
            partical.Stop(false, ParticleSystemStopBehavior.StopEmitting);
            rend.enabled = false;
            Sounder.Play2D(SoundGet);

            MainGameController.current.AddBonus(Goods, CountGoods);

            Got = true;
        }
    }
}
