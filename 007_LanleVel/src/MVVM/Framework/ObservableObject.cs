using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace LanleVel.MVVM.Framework
{
    /// <summary>
    /// Base of every bindable model: raises PropertyChanged for a property named by string or by
    /// an expression such as () => Name.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property name.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises PropertyChanged for the property that the expression reads, e.g. () => Title.
        /// </summary>
        public void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var member = (MemberExpression)propertyExpression.Body;
            RaisePropertyChanged(member.Member.Name);
        }
    }
}
