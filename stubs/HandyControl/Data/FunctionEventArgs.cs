// Stand-in for the HandyControl control library: event data carrying one value, e.g. the colour a
// ColorPicker confirms.
using System;

namespace HandyControl.Data
{
    public class FunctionEventArgs<T> : EventArgs
    {
        public FunctionEventArgs(T info) => Info = info;

        public T Info { get; }
    }
}
