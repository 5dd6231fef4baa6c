namespace AnimationDesignerCLI
{
    //四元数，对应SAniQuat。
    public class CLIAniQuat
    {
        //X分量
        public float X;

        //Y分量
        public float Y;

        //Z分量
        public float Z;

        //W分量
        public float W;
    }
}
