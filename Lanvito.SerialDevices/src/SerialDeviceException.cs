/*
 * Exception that carries the comm port settings, the communication buffer and the comm event at
 * the moment of a serial failure, so a handler can inspect the port state alongside the message.
 * Its three constructors follow the usual Exception forms, without a message, with a message, and
 * with a message and inner exception, and each stores the same three values in public fields.
 */
using System;
using Lanvito.Comm;
using Lanvito.Common.Settings;

namespace Lanvito.SerialDevices
{
    /// <summary>
    /// Custom exception to aid in debugging. Provides the comm port settings and communication buffer at time of generation
    /// </summary>
    public class SerialDeviceException : Exception
    {
        public CommPortSettings CurrentSettings;
        public byte[] CurrentBuffer;
        public CommEvent CommEventType;

        public SerialDeviceException(CommPortSettings Settings, byte[] Buffer, CommEvent EventType)
            : base()
        {
            CurrentSettings = Settings;
            CurrentBuffer = Buffer;
            CommEventType = EventType;
        }

        public SerialDeviceException(CommPortSettings Settings, byte[] Buffer, CommEvent EventType, string Message)
            : base(Message)
        {
            CurrentSettings = Settings;
            CurrentBuffer = Buffer;
            CommEventType = EventType;
        }

        public SerialDeviceException(CommPortSettings Settings, byte[] Buffer, CommEvent EventType, string Message, Exception InnerException)
            : base(Message, InnerException)
        {
            CurrentSettings = Settings;
            CurrentBuffer = Buffer;
            CommEventType = EventType;
        }
    }
}
