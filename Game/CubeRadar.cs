/*
 * The radar cube. Each tracked object gets a RadarBlip record and a small coloured blip object
 * under the radar. While enabled, every frame each blip stands at its target's place relative to
 * the player's ship, in the ship's own frame, shrunk from the radar's range to its size and faded
 * with distance. Blips of destroyed or inactive targets are hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class CubeRadar : MonoBehaviour
{
    public List<RadarBlip> _RadarBlips = new List<RadarBlip>();
    public float radarRange = 250f;
    public float radarSize = 1f;
    private GameObject _ship;

    private void OnEnable()
    {
        // The radar is enabled right after the first ship is created, and only a new ship after
        // a lost life comes through StartMe.
        _ship = GameObject.FindGameObjectWithTag("Player");
    }

    public void StartMe(GameObject ship)
    {
        _ship = ship;
    }

    public void AddRadarBlip(GameObject target, Color colour, float size)
    {
        RadarBlip rb = new RadarBlip();
        rb.Target = target;
        rb.BlipColor = colour;
        rb.BlipSize = size;
        rb.BlipOpacity = 1f;
        rb.BlipHeight = new GameObject("Blip");
        rb.BlipHeight.transform.parent = transform;
        rb.BlipHeight.transform.localScale = Vector3.one * size;
        rb.BlipHeight.AddComponent<Renderer>().material.color = colour;
        _RadarBlips.Add(rb);
    }

    public void RemoveRadarBlip(GameObject target)
    {
        for (int i = _RadarBlips.Count - 1; i >= 0; i--)
        {
            if (_RadarBlips[i].Target == target)
            {
                Destroy(_RadarBlips[i].BlipHeight);
                _RadarBlips.RemoveAt(i);
            }
        }
    }

    private void Update()
    {
        if (!_ship)
            return;
        Transform ship = _ship.transform;
        foreach (RadarBlip rb in _RadarBlips)
        {
            if (!rb.Target || !rb.Target.active)
            {
                rb.BlipHeight.active = false;
                continue;
            }
            Vector3 offset = ship.InverseTransformDirection(rb.Target.transform.position - ship.position);
            rb.BlipOpacity = Mathf.Clamp01(1f - offset.magnitude / radarRange);
            rb.BlipHeight.transform.position = transform.position + offset * (radarSize / radarRange);
            Color colour = rb.BlipColor;
            colour.a = rb.BlipOpacity;
            rb.BlipHeight.renderer.material.color = colour;
            rb.BlipHeight.active = true;
        }
    }

    public void CleanUp()
    {
        foreach (RadarBlip rb in _RadarBlips)
        {
            Destroy(rb.BlipHeight);
        }
        _RadarBlips.Clear();
        _ship = null;
    }
}
