/*
 * Turns a trigger contact into a one-time explosion, and offers a static helper that pushes every
 * rigidbody hit within a radius, optionally breaks car parts among them, and plays a 3D sound.
 */
using UnityEngine;
using System.Linq;

public class MineScript : MonoBehaviour {

    [SerializeField]
    private GameObject mineObject;

    [SerializeField]
    private GameObject explosion;

    [SerializeField]
    private SoundName explosionSound;

    private bool destroyed = false;

    void OnTriggerEnter(Collider col)
    {
        if (destroyed)
            return;

        // Set before anything else, so further trigger contacts during the 8 s before destruction
        // are ignored.
        destroyed = true;

        ExlosionMethod(this.transform, mineObject.transform.position, 5000f * 1000, 30f, explosionSound, 1, false);

        mineObject.SetActive(false);
        explosion.SetActive(true);
        Destroy(this.gameObject,8f);
    }

    public static void ExlosionMethod(Transform caller,Vector3 center, float force, float radius, SoundName sound, int countPlaySound, bool withBreackCar = true)
    {
        // A zero-distance sphere cast returns colliders overlapping the sphere; a body with
        // several such colliders appears, and is pushed, once per collider.
        var getExlosionObjects = Physics.SphereCastAll(center, radius, Vector3.forward, 0).Where(x => x.rigidbody != null).ToArray();

        if (withBreackCar)
        {
            var getCarParts = getExlosionObjects.Select(x => x.rigidbody.GetComponent<PartCarBase>()).Where(x => x != null).ToArray();

            for (int i = 0; i < getCarParts.Length; i++)
            {
                getCarParts[i].BreakNow();
                Debug.Log(getCarParts[i].name);
            }
        }

        for (int i = 0; i < getExlosionObjects.Length; i++)
        {      
             getExlosionObjects[i].rigidbody.AddExplosionForce(force, center, radius);          
        }

        for (int i = 0; i < countPlaySound;i++ )
            Sounder.Play3D(sound, 5f, caller, caller.InverseTransformPoint(center));
    }
}
