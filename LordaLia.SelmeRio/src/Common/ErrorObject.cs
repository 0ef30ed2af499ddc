/*
 * Keeps an error state, name and description for a source object and raises ErrorStateChanged
 * whenever any of them changes. SetErrorState can raise or keep the level but never lower it, so
 * the highest state reported stays until Clear resets it to Empty. CompareTo orders instances by
 * State, and ToString puts the source, localized state name, name and description on separate
 * lines.
 */
using System;
using System.ComponentModel;

using Owl.Windows.Forms;

namespace LordaLia.SelmeRio.Common
{
    public class ErrorObject<T> : IComparable where T : class
    {
        public event EventHandler ErrorStateChanged;
        protected virtual void OnErrorStateChanged()
        {
            ErrorStateChanged?.Invoke(this, EventArgs.Empty);
        }

        public string Name { get; private set; } = string.Empty;

        public string Description { get; private set; } = string.Empty;

        private ErrorObject() { }

        public ErrorObject(T source)
        {
            Source = source;
        }

        [Browsable(false)]
        public int CompareTo(object obj)
        {
            // A null argument sorts before any instance, as IComparable expects.
            if (obj == null) return 1;

            ErrorObject<T> otherErrorObject = obj as ErrorObject<T>;
            if (otherErrorObject != null)
                return State.CompareTo(otherErrorObject.State);
            else
                throw new ArgumentException("Object is not a ErrorObject");
        }

        [Browsable(false)]
        public ErrorStateEnum State { get; private set; }
        
        public System.Drawing.Icon StateIcon => ErrorObject.GetIconByState(State);

        /// <summary>
        /// Вернет значение не null, если вы использовали конструктор с параметрами
        /// </summary>
        [Browsable(false)]
        public T Source { get; private set; }

        [Browsable(false)]
        public virtual void Clear()
        {
            if (State == ErrorStateEnum.Empty) return;

            State = ErrorStateEnum.Empty;
            Name = string.Empty;
            Description = string.Empty;
            OnErrorStateChanged();
        }
        [Browsable(false)]
        public virtual void SetErrorState(ErrorStateEnum state, string name = "", string description = "")
        {
            // The comparison uses the enum's underlying values, so a lower value is ignored. An
            // equal state still passes, which lets only the name and description be replaced.
            if (State > state)
                return;

            // Repeating identical arguments raises no event, so listeners hear only real changes.
            if (State != state || Name != name || Description != description )
            {
                State = state;
                Name = name;
                Description = description;
                OnErrorStateChanged();
            }
        }

        public override string ToString()
        {
            string stateName = LocalizedEnum<ErrorStateEnum>.GetValue(State).Name;
            string sourceName = Source == null ? "Null" : Source.ToString();
            return $"{sourceName}\n{stateName}\n{Name}\n{Description} ";
        }
    }
}
