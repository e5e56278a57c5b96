/*
 * Turns this barrier into a reactive shield. When a rigidbody tagged Car or Manikin hits it, every
 * PartCarBase within 100 units of the first contact breaks, a 3-second effect spawns there, and
 * the hitter is pushed back. A sound plays and the shield material flashes. Init should run before
 * any hit so the material starts transparent, and LateUpdate scrolls the material's texture every
 * frame.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class PowerBarierController : MonoBehaviour
{
    [SerializeField]
    private Material shieldMaterial;
    [SerializeField]
    private Transform pointForRadius;
    [SerializeField]
    private float radiusStartShowShield;
    [SerializeField]
    private SoundName powerExplosionSound;
    [SerializeField]
    private GameObject effect;
    private float radius;
    private float nowAlpha;
    private float clampDiatance;
    private Transform watchPoint;
    private Sequence showHideSphere;

    public void Init(Transform watchPoint)
    {
        this.watchPoint = watchPoint;
        radius = Vector3.Distance(pointForRadius.position, transform.position);
        clampDiatance = radius - radiusStartShowShield;

        shieldMaterial.color = shieldMaterial.color.SetAlpha(0);
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radiusStartShowShield);
    }

    private void LateUpdate()
    {
        // Sine and cosine of time move the offset around a unit circle, one loop every 2π seconds.
        shieldMaterial.SetTextureOffset("_MainTex", new Vector2(Mathf.Sin(Time.time), Mathf.Cos(Time.time)));
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.rigidbody.CompareTag("Car") || collision.rigidbody.CompareTag("Manikin"))
        {
            // Gives 2 for Car and 1 for Manikin; it scales the push-back below.
            var multiplyImpulse = collision.rigidbody.CompareTag("Car") ? 2 : collision.rigidbody.CompareTag("Manikin") ? 1 : 0;
            // A zero-length cast of radius 100 returns the colliders the sphere touches where it
            // starts, so direction does not matter.
            var raycastHits = Physics.SphereCastAll(collision.contacts[0].point, 100, Vector3.forward, 0)
                .Where(x => x.rigidbody != null).ToArray();

            // A rigidbody with several hit colliders appears several times here.
            var parts = raycastHits.Select(x => x.rigidbody.GetComponent<PartCarBase>()).Where(x => x != null).ToArray();
            foreach (var item in parts)
            {
                item.BreakNow();
            }

            var effectNow = Instantiate(effect);
            effectNow.transform.position = collision.contacts[0].point;
            // Turns the effect to face from the contact point toward the barrier's centre.
            effectNow.transform.rotation = Quaternion.LookRotation(transform.position - effectNow.transform.position);
            Destroy(effectNow, 3);

            ShowSphere();

            collision.rigidbody.AddForce(-collision.impulse * multiplyImpulse, ForceMode.Impulse);

            Sounder.Play3D(powerExplosionSound, 5, transform, transform.InverseTransformPoint(collision.contacts[0].point));
        }
    }

    private void ShowSphere()
    {
        if (showHideSphere != null)
        {
            showHideSphere.Kill(false);
        }

        showHideSphere = DOTween.Sequence().SetUpdate(false);

        // The fade-in time grows with the gap to 0.5: alpha 0 gives 1 s, and 0.25 gives 0.5 s.
        var delay = (0.5f - shieldMaterial.color.a) / 0.5f;

        showHideSphere.Append(shieldMaterial.DOFade(0.5f, delay));
        showHideSphere.Append(shieldMaterial.DOFade(0, 1));
        // Clearing the field lets the next call skip killing a finished sequence.
        showHideSphere.OnComplete(() => showHideSphere = null);
    }
}
