// Stand-in for the VibrationUtils helper (not available here): vibrating is a device's job, so it does nothing.
public static class VibrationUtils
{
    public enum VibrationType { Medium, Strong }

    public static void Vibrate(VibrationType type) { }
}
