namespace DRAVEVIO.Robotics.Process.Calibration {
    /// <summary>
    /// Values are cast to ints and used as icon indexes, so their order must match the order of the
    /// images in the tree's image list.
    /// </summary>
    public enum NodeImageIndex {
        Calibrations,
        Calibration,
        CalibPoint,
        WorkObject,
    }
}
