namespace Marine.Menu.Stage
{
    public enum ReleasedType
    {
        /// <summary>
        /// The letter comments give each level's short code.
        /// </summary>
        None = 0,
        Stage,      // SW
        Area,       // W
        Sea,        // E
        Difficulty, // S
    }
}
