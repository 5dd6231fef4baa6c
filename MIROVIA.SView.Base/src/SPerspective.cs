/*
 * Integer codes for preset view directions, 0 to 6, plus Custom at 9; the class holds nothing
 * else.
 */
namespace MIROVIA.SView.Base
{
    public class SPerspective
    {
        public const int Back = 1;
        public const int Bottom = 5;
        public const int Custom = 9;
        public const int Front = 0;
        public const int Isometric = 6;
        public const int Left = 2;
        public const int Right = 3;
        public const int Top = 4;
    }
}
