/*
 * Keeps a zoom factor and the top-left corner of a view of Size inside the frame enlarged by that
 * factor, moves them in 10-pixel and 0.3 steps, and formats them as query parameters for video
 * requests.
 */
using System.Drawing;

namespace OrionMobileWinMobile.Video
{
    public class Magnifier
    {
        private Point _position;
        private Size _size;
        private double _scale = 2;

        public Magnifier(int sx, int sy)
        {
            _size.Width = sx;
            _size.Height = sy;
        }

        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public Point Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public double Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        public string GetRequest()
        {
            string request = "";

            // Appends Scale, Top and Left as &Name=value pairs, ready to follow other query
            // parameters.
            request += "&Scale=" + _scale + "&Top=" + _position.Y + "&Left=" + _position.X;

            return request;
        }

        public void MoveRight()
        {
            // The view's right edge must stay inside the enlarged width: with width 160 and scale
            // 2, X grows to 160 and then stops.
            if (_position.X + _size.Width < _scale * _size.Width)
            {
                _position.X += 10;
            }
        }

        public void MoveLeft()
        {
            if (_position.X > 0)
            {
                _position.X -= 10;
            }
        }

        public void MoveUp()
        {
            if (_position.Y > 0)
            {
                _position.Y -= 10;
            }
        }

        public void MoveDown()
        {
            if (_position.Y + _size.Height < _scale * _size.Height)
            {
                _position.Y += 10;
            }
        }

        public void Enlarge()
        {
            if (_scale < 8)
                _scale += 0.3;
        }

        public void Decrease()
        {
            // Going from 2.3 to 2.0 with width 160 lowers the limit for X from 208 to 160, so an X
            // of 200 is cut to 160.
            if (_scale > 2)
                _scale -= 0.3;
            // The view stays inside the smaller frame
            if (_position.X + _size.Width > _scale * _size.Width)
                _position.X = (int)(_scale * _size.Width) - _size.Width;
            if (_position.Y + _size.Height > _scale * _size.Height)
                _position.Y = (int)(_scale * _size.Height) - _size.Height;
        }
    }
}
