/*
 * Holds one event's identifier, event type identifier and text content, all fixed at construction
 * and exposed only through read-only properties.
 */
namespace OrionMobileWinMobile.Events
{
    public class Event
    {
        private int _id;
        private int _eventTypeID;
        private string _content;

        /// <summary>
        /// Content is stored as passed, including null.
        /// </summary>
        public Event(int id, int eventTypeID, string content)
        {
            _id = id;
            _eventTypeID = eventTypeID;
            _content = content;
        }

        public int ID
        {
            get { return _id; }
        }

        public int EventTypeID
        {
            get { return _eventTypeID; }
        }

        public string Content
        {
            get { return _content; }
        }
    }
}
