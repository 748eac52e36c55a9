// Stand-in for the Sax.Communications.Community serial library, which no registry serves. Lanvito
// uses nothing of it but CommErrorEventArgs, the argument of a comm device's CommError event.
using System;

namespace Sax.Communications.Community
{
    public class CommErrorEventArgs : EventArgs
    {
        private string _message;

        public CommErrorEventArgs(string Message)
        {
            _message = Message;
        }

        public string Message
        {
            get { return _message; }
        }

        public override string ToString()
        {
            return _message;
        }
    }
}
