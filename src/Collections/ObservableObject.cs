/*
 * Routes all three Set overloads into the string one. The expression overload reads the member's
 * name from a lambda such as () => Name, and the parameterless one gets the calling property's
 * name from the compiler. The return value says whether the field was written, so a setter can run
 * follow-up work only on a real change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace FamilyTree.Collections
{
    /// <summary>
    /// Base of every view model. Each Set stores the value and raises PropertyChanged only when the
    /// value really changed.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool Set<T>(Expression<Func<T>> property, ref T field, T value)
        {
            // A lambda whose body is not a member access, such as () => a + b, makes this cast
            // throw InvalidCastException.
            return Set(((MemberExpression)property.Body).Member.Name, ref field, value);
        }

        protected bool Set<T>(string propertyName, ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return Set(propertyName, ref field, value);
        }
    }
}
