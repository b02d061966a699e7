/*
 * Plain serializable data holders for an error response and for paging, which has next and
 * previous links plus before and after cursors.
 */
using System;
namespace Facebook.Unity
{
    [Serializable]
    public class Error
    {
        public string message;

        public string type;

        public string fbtrace_id;

        public int code;
    }

    [Serializable]
    public class Paging
    {
        public PagingCursor cursors;

        public string next;

        public string previous;
    }

    [Serializable]
    public class PagingCursor
    {
        public string before;

        public string after;
    }
}
