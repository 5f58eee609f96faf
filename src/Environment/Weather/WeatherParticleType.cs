namespace Marine.Environment.Weather
{
    /// <summary>
    /// None means no weather particles are spawned.
    /// </summary>
    public enum WeatherParticleType
    {
        None,
        Rain,
        Snow,
    }
}
