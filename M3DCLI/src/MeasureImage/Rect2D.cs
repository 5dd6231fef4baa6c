/*
 * A 2D point and an axis-aligned rectangle given by its start and end corners.
 */
namespace MIROVIA.SView.MeasureImage.Model2D
{
    public class Point2D
    {
        public float x;
        public float y;

        public Point2D(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public class Rect2D
    {
        private Point2D m_start;
        private Point2D m_end;

        public Rect2D(Point2D start, Point2D end)
        {
            m_start = start;
            m_end = end;
        }

        public Point2D getStart()
        {
            return m_start;
        }

        public Point2D getEnd()
        {
            return m_end;
        }
    }
}
