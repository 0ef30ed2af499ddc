/*
 * Event data that carries a topic string, fixed when it is constructed.
 */
using System;

namespace LordaLia.SelmeRio.View
{
    public class NormDocEventArgs : EventArgs
    {
        public NormDocEventArgs(string topic)
            => Topic = topic;

        public string Topic { get; }
    }
}
