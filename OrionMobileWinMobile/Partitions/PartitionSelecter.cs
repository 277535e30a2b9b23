/*
 * Tracks a cursor over partitions laid out row by row in a grid of CountX columns and CountY rows,
 * keeping the linear number and the column and row in step. RefreshSelecter must be called first
 * to set the current number and the item count; the Move methods then shift the cursor and report
 * whether it moved. Moving down from the last row or up from the first wraps the row and sets
 * Direction to 1 or -1 without changing the number, so the caller can react to leaving the grid.
 */
using System.Windows.Forms;

namespace OrionMobileWinMobile.Partitions
{
    public class PartitionSelecter
    {
        int _partitionNum;
        int _partitionCount;
        int _coordX;
        int _coordY;
        int _countX;
        int _countY;
        int _direction;
        int _lastIndex;

        public PartitionSelecter(int cX, int cY)
        {
            _partitionCount = 0;
            _partitionNum = 0;
            _coordX = 0;
            _coordY = 0;
            _direction = 0;
            _lastIndex = 0;

            _countX = cX;
            _countY = cY;
            
        }

        public bool MoveLeft()
        {
            bool result = false;

            if (_coordX > 0 && _partitionNum > 0)
            {
                _partitionNum--;
                _coordX--;
                result = true;
            }
            
            return result;
        }

        public bool MoveRight()
        {
            bool result = false;

            // Right moves stay within the row and never pass the last item.
            if (_coordX < _countX - 1 && _partitionNum < _partitionCount - 1)
            {
                _partitionNum++;
                _coordX++;
                result = true;
            }

            return result;
        }

        public bool MoveDown()
        {
            bool result = false;

            if (_coordY == _countY - 1)
            {
                _coordY = 0;
                _direction = 1;
                return true;
            }
            // A move down needs an item directly below: with 3 columns and 7 items, number 4 stays
            // because 4 < 7 - 3 fails, while number 3 moves to 6.
            if (_coordY < _countY - 1 && _partitionNum < _partitionCount - _countX)
            {
                _partitionNum += _countX;
                _coordY++;
                result = true;
            }

            return result;
        }

        public bool MoveUp()
        {
            bool result = false;

            if (_coordY == 0)
            {
                _coordY = _countY - 1;
                _direction = -1;
                return true;
            }
            if (_coordY > 0 && _partitionNum >= _coordY * _countX)
            {
                _partitionNum -= _countX;
                _coordY--;
                result = true;
            }

            return result;            
        }

        public int CoordX
        {
            get { return _coordX; }
        }

        public int CoordY
        {
            get { return _coordY; }
        }

        public int PartitionNum
        {
            get { return _partitionNum; }
        }

        public int Direction
        {
            get { return _direction; }
        }

        public int CountX
        {
            get { return _countX; }
        }
        public int CountY
        {
            get { return _countY; }
        }
        public int LastIndex
        {
            get { return _lastIndex; }
            set { _lastIndex = value; }
        }

        public void RefreshSelecter(int num, int count)
        {
            _partitionNum = num;
            _partitionCount = count;

            // Splits the number into row and column: with 3 columns, number 7 gives row 2 and
            // column 1.
            _coordY = _partitionNum / _countX;
            _coordX = _partitionNum - _countX * _coordY;

            // Direction stays 0 until the next wrap.
            _direction = 0; 
        }
    }
}
