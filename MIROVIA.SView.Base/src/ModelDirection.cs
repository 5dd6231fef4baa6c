/*
 * Integer codes for six directions, from right through back, numbered 0 to 5.
 */
namespace MIROVIA.SView.Base
{
    public class ModelDirection
    {
        public const int RIGHT = 0;
        public const int LEFT = 1;
        public const int UP = 2;
        public const int DOWN = 3;
        public const int FORWARD = 4;
        public const int BACK = 5;
    }
}
