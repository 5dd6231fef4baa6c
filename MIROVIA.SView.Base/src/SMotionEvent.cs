/*
 * Wraps a WPF mouse event together with float X and Y coordinates, a touch count and a touch
 * phase, as a mutable holder whose properties are plain get/set over private fields. The
 * constructor fills only the event and the coordinates, so callers set EventType and TouchCount
 * afterwards.
 */
namespace MIROVIA.SView.Base
{
    using System.Windows;
    using System.Windows.Input;

    public class SMotionEvent
    {
        private TOUCH_MASK eventType;
        private MouseEventArgs mouseEvent;
        private int touchCount;
        private float x;
        private float y;

        public TOUCH_MASK EventType
        {
            get
            {
                return this.eventType;
            }
            set
            {
                this.eventType = value;
            }
        }

        public MouseEventArgs MouseEvent
        {
            get
            {
                return this.mouseEvent;
            }
            set
            {
                this.mouseEvent = value;
            }
        }

        public float X
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }

        public float Y
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }

        public int TouchCount
        {
            get
            {
                return this.touchCount;
            }
            set
            {
                this.touchCount = value;
            }
        }

        /// <summary>
        /// Until they are set, EventType stays at its default, TOUCH_DOWN (the enum's zero value),
        /// and TouchCount stays 0.
        /// </summary>
        public SMotionEvent(MouseEventArgs mouseEvent, float X, float Y)
        {
            this.MouseEvent = mouseEvent;
            this.X = X;
            this.Y = Y;
        }

        /// <summary>
        /// These alias the enum members so callers can write SMotionEvent.TOUCH_DOWN instead of
        /// SMotionEvent.TOUCH_MASK.TOUCH_DOWN; TOUCH_CANCELLED has no alias.
        /// </summary>
        public const TOUCH_MASK TOUCH_DOWN = TOUCH_MASK.TOUCH_DOWN;
        public const TOUCH_MASK TOUCH_MOVE = TOUCH_MASK.TOUCH_MOVE;
        public const TOUCH_MASK TOUCH_UP = TOUCH_MASK.TOUCH_UP;

        /// <summary>
        /// Members take the implicit values 0 to 3 in declaration order.
        /// </summary>
        public enum TOUCH_MASK
        {
            TOUCH_DOWN,
            TOUCH_MOVE,
            TOUCH_UP,
            TOUCH_CANCELLED
        }
    }
}
