using System;
using System.IO.Ports;

namespace Lanvito.Common.Settings
{
    /// <summary>
    /// The line settings of a serial port, written as in "9600,N,8,1".
    /// </summary>
    public class CommPortSettings
    {
        public int BaudRate = 9600;
        public Parity Parity = Parity.None;
        public int DataBits = 8;
        public StopBits StopBits = StopBits.One;

        public CommPortSettings FromString(string Settings)
        {
            string[] parts = Settings.Split(Constants.ElementDelimiter.ToCharArray());
            this.BaudRate = Convert.ToInt32(parts[0].Trim());
            switch (parts[1].Trim().ToUpper())
            {
                case "E": this.Parity = Parity.Even; break;
                case "O": this.Parity = Parity.Odd; break;
                case "M": this.Parity = Parity.Mark; break;
                case "S": this.Parity = Parity.Space; break;
                default: this.Parity = Parity.None; break;
            }
            this.DataBits = Convert.ToInt32(parts[2].Trim());
            switch (parts[3].Trim())
            {
                case "1.5": this.StopBits = StopBits.OnePointFive; break;
                case "2": this.StopBits = StopBits.Two; break;
                default: this.StopBits = StopBits.One; break;
            }
            return this;
        }

        public override string ToString()
        {
            string stopBits = this.StopBits == StopBits.Two ? "2" : this.StopBits == StopBits.OnePointFive ? "1.5" : "1";
            return string.Format("{0},{1},{2},{3}", this.BaudRate, this.Parity.ToString().Substring(0, 1), this.DataBits, stopBits);
        }
    }
}
