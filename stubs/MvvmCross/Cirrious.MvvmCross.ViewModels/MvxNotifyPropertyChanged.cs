// Stand-in for MvvmCross's MvxMainThreadDispatchingObject and MvxNotifyPropertyChanged: property change raised on the UI thread.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Cirrious.CrossCore.Core;

namespace Cirrious.MvvmCross.ViewModels
{
    public abstract class MvxMainThreadDispatchingObject
    {
        /// <summary>
        /// Runs the action at once when called on the UI thread, else queues it there.
        /// </summary>
        protected void InvokeOnMainThread(Action action)
        {
            MvxMainThreadDispatcher.RunOnMainThread(action);
        }
    }

    public abstract class MvxNotifyPropertyChanged : MvxMainThreadDispatchingObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            Expression body = property.Body;
            var unary = body as UnaryExpression;
            if (unary != null)
            {
                body = unary.Operand;
            }
            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must name a property, as in () => Property", "property");
            }
            RaisePropertyChanged(member.Member.Name);
        }

        public void RaisePropertyChanged(string whichProperty)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));
        }

        /// <summary>
        /// Nothing is raised while nobody listens; listeners are called on the UI thread.
        /// </summary>
        public virtual void RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            if (PropertyChanged == null)
            {
                return;
            }
            InvokeOnMainThread(() =>
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, changedArgs);
                }
            });
        }
    }
}
