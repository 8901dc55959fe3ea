/*
 * Keeps a pool of ripple waves, fades them each frame and publishes them as global shader arrays.
 * AddWave claims a slot whose Attenuation is zero or below, RefreshData lowers live Attenuations,
 * then PushData copies each wave's PosTime and ColorMode for shaders.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 最大支持16个波纹, 默认反射半径为40
/// </summary>
public class GridEffect : MonoBehaviour
{
    public static GridEffect Active;
    public bool IsGlobal = true;
    public float Speed = 1f;
    public float EffectDistance = 40;
    public WaveData[] Waves=new WaveData[16];
    public WaveMode DefaultWaveMode=WaveMode.ADD;
    
    private Vector4[] _wavePosTime =new Vector4[16];
    private Vector4[] _waveColorMode =new Vector4[16];

    void Start()
    {
        // The most recently started instance becomes the shared Active.
        Active = this;
    }

    void Update()
    {
        RefreshData();
        PushData();
    }

    public void AddWave(Vector3 point)
    {
        // Random hue at full saturation and brightness.
        Color color = Random.ColorHSV(0f, 1f, 1f, 1f, 1f, 1f);
        AddWave(point, color, DefaultWaveMode);
    }
    
    public void AddWave(Vector3 point, Color c, WaveMode mode)
    {
        for (int i = 0; i < Waves.Length; i++)
        {
            WaveData data = Waves[i];
            // The first free slot wins; when none is free, the new wave is dropped.
            if (data.Attenuation <= 0)
            {
                data.Attenuation = 1;
                data.Position = point;
                data.Color.Set(c.r, c.g,c.b);
                data.Mode = (int)mode;
                Waves[i] = data;
                return;
            }
        }
    }


    public void PushData()
    {
        for (int i = 0; i < Waves.Length; i++)
        {
            _wavePosTime[i] = Waves[i].PosTime;
            _waveColorMode[i] = Waves[i].ColorMode;
        }
        Shader.SetGlobalFloat("_Distance", EffectDistance);
        Shader.SetGlobalVectorArray("_WavePosTime", _wavePosTime);
        Shader.SetGlobalVectorArray("_WaveColorMode", _waveColorMode);
    }

    public void RefreshData()
    {
        WaveData data;
        for (int i = 0; i < Waves.Length; i++)
        {
            data = Waves[i];
            if (data.Attenuation > 0)
            {
                // With Speed 1, a wave starting at 1 fades out after one second; overshooting
                // below zero frees the slot.
                data.Attenuation = data.Attenuation - Time.deltaTime * Speed;
            }
            Waves[i] = data;
        }
    }
}
