/*
 * Describes one animated target: a Unity object, its AniType kind, and scale, alpha and start/end
 * values.
 */
using System;
using UnityEngine;

public struct AniObject
{
    public UnityEngine.Object obj;
    public AniType type;
    public float size;
    public float alpha;
    public Vector3 originSize;
    public float startValue;
    public float finalValue;
}
public enum AniType
{
    Transform,
    Slider,
    StringNum,
}
