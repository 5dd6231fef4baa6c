namespace AnimationDesignerCLI
{
    //点，对应SAniPoint。
    //维护与X、Y、Z分量有关的变量。
    public class CLIAniPoint
    {
        //X分量
        public float X;

        //Y分量
        public float Y;

        //Z分量
        public float Z;
    }
}
