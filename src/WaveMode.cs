/// <summary>
/// How a wave's colour mixes into the grid; the shader reads it as a number.
/// </summary>
public enum WaveMode
{
    ADD
}
