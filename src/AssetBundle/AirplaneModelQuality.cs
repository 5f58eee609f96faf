namespace Marine.AssetBundle {
    /// <summary>
    /// Ground variants serve seaplanes and Air variants serve fighters, each in high and low
    /// quality.
    /// </summary>
    public enum AirplaneModelQuality
    {
        Ground_High, // 水上機用
        Ground_Low, // 水上機用
        Air_High, // 戦闘機用
        Air_Low  // 戦闘機用
    }
}
