/*
 * Exposes a grid's label, vectors and orientation as read-only values reported by observers, each
 * falling back to a fixed default. Each value is held in an EddObservedValue, built in the
 * constructor with the observer interface it needs. OnInitialize and OnDeinitialize pass all three
 * to the base entity's observable-property handling. GridChanged spreads one handler across all
 * three values' change events.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
    /// <summary>
    /// A grid entity of a menu: its label, its vectors (observed through IEddGridVectorsObserver)
    /// and their orientation.
    /// </summary>
    public abstract class EddGridBase : EddMenuItemEntity
    {
        protected EddGridBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parent)
            : base(entityRef, menuQualifiers, parent)
        {
            _Label = new EddObservedValue<string>(this, typeof(IEddLabelObserver), string.Empty);
            // Defaults to an empty array, so Vectors is never null: an observer reporting null
            // fails the type test in Value and gets this default instead.
            _Vectors = new EddObservedValue<IEddVector[]>(this, typeof(IEddGridVectorsObserver), new IEddVector[0]);
            _Orientation = new EddObservedValue<EddGridOrientation>(this, typeof(IEddGridOrientationObserver), EddGridOrientation.Vertical);
        }

        public string Label { get { return _Label.Value; } }
        public IEddVector[] Vectors { get { return _Vectors.Value; } }
        public EddGridOrientation Orientation { get { return _Orientation.Value; } }

        /// <summary>Raised when the label, the vectors (or a value in them) or the orientation change.</summary>
        public event EventHandler GridChanged
        {
            // The same delegate is attached to all three values, so it runs once per changed value
            // and cannot tell which one changed; remove must mirror add exactly, or the handler
            // keeps firing from the value that was left out.
            add { _Label.ValueChanged += value; _Vectors.ValueChanged += value; _Orientation.ValueChanged += value; }
            remove { _Label.ValueChanged -= value; _Vectors.ValueChanged -= value; _Orientation.ValueChanged -= value; }
        }

        protected override void OnInitialize()
        {
            InitializeObservableProperty(_Label);
            InitializeObservableProperty(_Vectors);
            InitializeObservableProperty(_Orientation);
        }

        protected override void OnDeinitialize()
        {
            DeinitializeObservableProperty(_Label);
            DeinitializeObservableProperty(_Vectors);
            DeinitializeObservableProperty(_Orientation);
        }

        private readonly EddObservedValue<string> _Label;
        private readonly EddObservedValue<IEddVector[]> _Vectors;
        private readonly EddObservedValue<EddGridOrientation> _Orientation;
    }

    /// <summary>A value of an entity as its observer reports it; the default until there is an observer.</summary>
    public class EddObservedValue<T> : EddObservableProperty
    {
        public EddObservedValue(IEddEntity owner, Type observerType, T defaultValue)
            : base(owner, observerType)
        {
            _Default = defaultValue;
        }

        public event EventHandler ValueChanged { add { Changed += value; } remove { Changed -= value; } }

        /// <summary>
        /// The observer's value is used only when it is a T; no observer, a null value or a value
        /// of another type all give the default. For example, a label observer reporting null gives
        /// string.Empty.
        /// </summary>
        public T Value { get { return Observer != null && Observer.Value is T ? (T)Observer.Value : _Default; } }

        private readonly T _Default;
    }
}
