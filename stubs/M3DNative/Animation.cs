/*
 * Stands in for the native engine's animation control file player (AnimationController, whose
 * first int is read as the playing state, and AnimationControlParser) as SAnimationControl in
 * 012_M3DCLI calls it. Nothing is parsed or played.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct AnimationController { }

public struct AnimationControlParser { }

public abstract unsafe partial class NativeModule
{
    public static void dxv(AnimationController* self) { }
    public static void dxx(AnimationController* self) { }
    public static void dxy(AnimationController* self) { }
    public static void dxt(AnimationController* self) { }
    public static void dxl(AnimationControlParser* self) { }
}
