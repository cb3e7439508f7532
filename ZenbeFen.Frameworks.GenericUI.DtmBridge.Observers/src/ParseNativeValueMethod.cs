using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    /// <summary>
    /// Turns the native value that reached an observer into the value it holds.
    /// </summary>
    public delegate void ParseNativeValueMethod(ParseNativeValueMethodArgs args);

    /// <summary>
    /// The native value handed to a ParseNativeValueMethod. Value starts as the observer's current
    /// value; setting it marks the observer's value as changed.
    /// </summary>
    public class ParseNativeValueMethodArgs : EventArgs
    {
        public ParseNativeValueMethodArgs(IObserver observer, object nativeValue)
        {
            _Observer = observer;
            _NativeValue = nativeValue;
            _Value = observer.Value;
        }

        public IObserver Observer
        {
            get { return _Observer; }
        }

        public object NativeValue
        {
            get { return _NativeValue; }
        }

        public object Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                ValueChanged = true;
            }
        }

        public bool ValueChanged { get; set; }

        private readonly IObserver _Observer;
        private readonly object _NativeValue;
        private object _Value;
    }
}
