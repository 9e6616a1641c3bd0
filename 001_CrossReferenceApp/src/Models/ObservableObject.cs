using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace CrossReferenceApp.Models
{
    /// <summary>
    /// Base for bindable view models: raises PropertyChanged by name, by caller name or from a
    /// property expression.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(ObservableObjectExtensions.MemberName(property));
        }
    }

    public static class ObservableObjectExtensions
    {
        /// <summary>
        /// The name comes from the member the lambda body reads, so the lambda may ignore its
        /// parameter: m => m.IsBusy and m => IsBusy both raise "IsBusy".
        /// </summary>
        public static void RaisePropertyChanged<TObj, TProp>(this TObj obj, Expression<Func<TObj, TProp>> property) where TObj : ObservableObject
        {
            obj.RaisePropertyChanged(MemberName(property));
        }

        internal static string MemberName(LambdaExpression property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
