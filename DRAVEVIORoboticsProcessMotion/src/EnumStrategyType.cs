namespace DRAVEVIO.Robotics.Process.Motion
{
    /// <summary>
    /// How a rotary table angle is chosen for each target (PositionerInterpolationSetting.type).
    /// </summary>
    public enum EnumStrategyType
    {
        /// <summary>The table stays at the given angle.</summary>
        Fixed = 0,
        /// <summary>The table turns the target point to the given direction about its axis.</summary>
        Position = 1,
        /// <summary>The table turns the tool axis to the given direction about its axis.</summary>
        Orientation = 2
    }
}
