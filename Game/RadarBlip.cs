/*
 * A plain data record for one radar blip and the object it tracks.
 */
using UnityEngine;

public class RadarBlip
{
    public GameObject Target;
    public Color BlipColor;
    public float BlipSize;
    public float BlipOpacity;
    public GameObject BlipHeight;
}
