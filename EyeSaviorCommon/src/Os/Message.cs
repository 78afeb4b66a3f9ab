/*
 * Carries an integer What code plus an Async flag that starts false.
 */
namespace EyeSaviorCommon.Os
{
    public class Message
    {
        public int What { get; set; }
        public bool Async { get; set; }
        public Message()
        {
            Async = false;
        }
    }
}
