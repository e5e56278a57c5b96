/*
 * Makes a light flicker and wander like fire until Extinguish is called, driving intensity and
 * local position from Perlin noise sampled along time.
 */
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class FireLight : MonoBehaviour
    {
        private float m_Rnd;
        private Light m_Light;
        private bool m_Burning = true;


        private void Start()
        {
            // A random start from 0 to 100 gives each instance its own stretch of noise, so fires
            // don't flicker in step.
            m_Rnd = Random.value*100;
            m_Light = GetComponent<Light>();
        }


        private void Update()
        {
            if (m_Burning)
            {
                m_Light.intensity = 2*Mathf.PerlinNoise (m_Rnd + Time.time, m_Rnd + 1 + Time.time*1);
                var rndPos = new Vector3(
                    Mathf.PerlinNoise(m_Rnd + Time.time*2, m_Rnd + 1 + Time.time*2) - 0.5f,
                    Mathf.PerlinNoise(m_Rnd + 2 + Time.time*2, m_Rnd + 3 + Time.time*2) - 0.5f,
                    Mathf.PerlinNoise(m_Rnd + 4 + Time.time*2, m_Rnd + 5 + Time.time*2) - 0.5f);
                // Each axis is noise minus 0.5, so the light stays within about half a unit of a
                // point one unit above its parent.
                transform.localPosition = Vector3.up + (rndPos*1f);
            }
        }


        public void Extinguish()
        {
            m_Burning = false;
            m_Light.enabled = false;
        }
    }
}
