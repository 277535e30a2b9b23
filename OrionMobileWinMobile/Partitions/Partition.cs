/*
 * Describes one partition by id, name and position index, plus a state and a display color that
 * callers may change at any time.
 */
using System;
using System.Drawing;

namespace OrionMobileWinMobile.Partitions
{
    public class Partition
    {
        private int _id;
        private string _name;
        private int _index;
        private int _state;
        private Color _stateColor;

        public Partition(int id, string name, int index)
        {
            _id = id;
            _name = name;
            _index = index;
            // A new partition starts with state -1 and a silver color until a caller assigns
            // others.
            _state = -1;
            _stateColor = Color.Silver;
        }

        public int Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public int Index
        {
            get { return _index; }
        }
        
        public int State
        {
            get { return _state; }
            set { _state = value; }
        }

        public Color StateColor
        {
            get { return _stateColor; }
            set { _stateColor = value; }
        }
    }
}
