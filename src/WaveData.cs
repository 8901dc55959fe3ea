using System;
using UnityEngine;

/// <summary>
/// One ripple of GridEffect. Attenuation 1 is a new wave; it fades to 0 and the slot is free.
/// </summary>
[Serializable]
public struct WaveData
{
    public float Attenuation;
    public Vector3 Position;
    public Vector3 Color;
    public int Mode;

    /// <summary>
    /// Position in xyz and Attenuation in w, as the shader takes it.
    /// </summary>
    public Vector4 PosTime
    {
        get { return new Vector4(Position.x, Position.y, Position.z, Attenuation); }
    }

    /// <summary>
    /// Colour in xyz and Mode in w, as the shader takes it.
    /// </summary>
    public Vector4 ColorMode
    {
        get { return new Vector4(Color.x, Color.y, Color.z, Mode); }
    }
}
